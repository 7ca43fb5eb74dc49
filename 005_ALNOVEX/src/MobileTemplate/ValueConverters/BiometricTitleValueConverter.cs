/*
 * Converts between a biometric type and its display title in both directions, with the strings
 * "Touch ID" and "Face ID" as the only titles.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Models.Enums;

namespace ALNOVEX.MobileTemplate.ValueConverters
{
    public class BiometricTitleValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be non-null because ToString is called on it. Enum.TryParse accepts a
            // name such as "FaceId" (giving "Face ID") or a numeric string. If parsing fails, the
            // variable keeps the enum's default value.
            Enum.TryParse(value.ToString(), out EnumBiometricIdType enumBiometricIdType);
            switch (enumBiometricIdType)
            {
                case EnumBiometricIdType.TouchId:
                    return "Touch ID";
                case EnumBiometricIdType.FaceId:
                    return "Face ID";
                default:
                    return String.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The match is exact and case-sensitive. A value that is not a string becomes null
                // here and, like any other unmatched text, falls through to None.
                switch (value as string)
                {
                    case "Touch ID":
                        return EnumBiometricIdType.TouchId;
                    case "Face ID":
                        return EnumBiometricIdType.FaceId;
                }
            }
            return EnumBiometricIdType.None;
        }
    }
}
