/*
 * Decides whether a device has a notched screen by substring-matching its model name against a
 * fixed list of identifiers kept as string constants; the extension method reads
 * DeviceInfo.ModelName and holds no state.
 */
using System;

namespace ALNOVEX.MobileIdentity.Shared
{
    public static class DeviceInfoEx
    {
        /// <summary>
        /// Matching uses string.Contains, which is ordinal and case-sensitive, so "iPhone13,2"
        /// matches the "iPhone13" entry while "iPhone10,1" matches none and yields false. A null
        /// ModelName throws NullReferenceException rather than returning false.
        /// </summary>
        public static bool IsPhoneWithNotch(this ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService.DeviceInfo deviceInfo)
        {
            return deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_XGlobal) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_XGSM) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_X) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_XR) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_XS) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_XS_Max) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_11) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_12) ||
                   deviceInfo.ModelName.Contains(DeviceModelConstants.DeviceInfo_Model_iPhone_13); 
        }
    }
    /// <summary>
    /// Entries without a comma, such as "iPhone12", match every model name containing that text,
    /// whereas "iPhone10,3" matches only names containing that exact variant.
    /// </summary>
    public class DeviceModelConstants
    {
        public const string DeviceInfo_Model_iPhone_XGlobal = "iPhone10,3";
        public const string DeviceInfo_Model_iPhone_XGSM = "iPhone10,6";
        public const string DeviceInfo_Model_iPhone_X = "iPhone X";
        public const string DeviceInfo_Model_iPhone_XR = "iPhone11,8";
        public const string DeviceInfo_Model_iPhone_XS = "iPhone11,2";
        public const string DeviceInfo_Model_iPhone_XS_Max = "iPhone11,4";
        public const string DeviceInfo_Model_iPhone_11 = "iPhone12";
        public const string DeviceInfo_Model_iPhone_12 = "iPhone13";
        public const string DeviceInfo_Model_iPhone_13 = "iPhone14";
    }
}
