/*
 * Holds device details that are filled in by the caller. It decides whether the device has a notch
 * by checking ModelName against a fixed set of iOS hardware identifiers.
 */
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService
{
    public class DeviceInfo
    {
        public string ModelName { get; set; }

        public bool isSimulator { get; set; }

        public string SystemName { get; set; }

        public string SystemVersion { get; set; }

        public TargetIdiom Idiom { get; set; }

        public string MachineName { get; set; }

        public EnumBiometricIdType BiometricIdType { get; set; }


        /// <summary>
        /// Built once per instance in the constructor, and never changed afterwards.
        /// </summary>
        private HashSet<string> _notchModelNames { get; set; }

        public DeviceInfo()
        {
            _notchModelNames = new HashSet<string>
            {
                "iPhone10,3",
                "iPhone10,6",
                "iPhone11,2",
                "iPhone11,4",
                "iPhone11,6",
                "iPhone11,8",
                "iPhone12,1",
                "iPhone12,3",
                "iPhone12,5",
                "iPhone13,1",
                "iPhone13,2",
                "iPhone13,3",
                "iPhone13,4",
            };
        }

        /// <summary>
        /// Returns true only for an exact, case-sensitive match, so "iPhone11,2" gives true and
        /// "iphone11,2" gives false. A null ModelName gives false.
        /// </summary>
        public bool HasNotch()
        {
            return _notchModelNames.Contains(ModelName);
        }
    }
}
