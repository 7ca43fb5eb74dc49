/*
 * Read-only switches for analytics, sessions, loading animation and biometric login, plus a
 * validation delay in milliseconds.
 */
namespace ALNOVEX.MobileIdentity.Models.Configuration
{
    public interface IIdentityModuleServiceControl
    {
        bool ReportToAnalytics { get; }
        bool UseSessionService { get; }
        bool UseLoadingAnimation { get; }
        bool UseBiometricIdLogin { get; }
        double ValidationDelayDurationMs { get;}
    }
}
