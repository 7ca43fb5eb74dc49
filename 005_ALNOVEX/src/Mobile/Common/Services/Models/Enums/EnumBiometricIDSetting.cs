/*
 * A two-state biometric ID setting; Enabled is the default value.
 */
namespace ALNOVEX.Mobile.Common.Services.Models.Enums
{
    public enum EnumBiometricIDSetting
    {
        Enabled,
        Disabled
    }
}
