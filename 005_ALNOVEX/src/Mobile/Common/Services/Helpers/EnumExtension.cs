/*
 * Converts a string to an enum value, falling back to a default the caller gives.
 */
using System;

namespace ALNOVEX.Mobile.Common.Services.Helpers
{
    public static class EnumExtension
    {
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            // Null or empty input returns the default without trying to parse.
            if(String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            T result = default;

            // A name that matches no member, such as "Bogus", also returns the default.
            if (!Enum.TryParse<T>(value, out result))
            {
                return defaultValue;
            }
            return result;
        }
    }
}
