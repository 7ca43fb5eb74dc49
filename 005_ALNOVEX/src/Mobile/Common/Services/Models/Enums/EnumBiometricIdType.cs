namespace ALNOVEX.Mobile.Common.Services.Models.Enums
{
    /// <summary>
    /// None is the zero value, so an unset BiometricIdType reads as None.
    /// </summary>
    public enum EnumBiometricIdType
    {
        /// <summary>
        /// Biometric id not available
        /// </summary>
        None,
        /// <summary>
        /// Android Fingerprint or Apple TouchId
        /// </summary>
        TouchId,
        /// <summary>
        /// Apple FaceId
        /// </summary>
        FaceId
    }
}
