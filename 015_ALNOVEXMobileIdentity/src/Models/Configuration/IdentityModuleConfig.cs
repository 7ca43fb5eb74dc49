/*
 * Default settings for the identity part: resources, page keys, service switches and a custom text
 * service. Each is created fresh for every config object.
 */
using ALNOVEX.MobileIdentity.Services.Implementations;
using ALNOVEX.MobileIdentity.Services.Interfaces;

namespace ALNOVEX.MobileIdentity.Models.Configuration
{
    /// <summary>
    /// Default configuration: the part's own resources and texts. A host replaces any of the four.
    /// </summary>
    public class IdentityModuleConfig : IIdentityModuleConfig
    {
        /// <summary>
        /// Each config that is built gets its own default instances, so changing one config's key
        /// bag or switches doesn't affect another.
        /// </summary>
        public IIdentityModuleAppResources MobileIdentityAppResources { get; set; } = new IdentityModuleAppResources();

        public IIdentityModuleNavigationKeyBag IdentityModuleNavigationKeyBag { get; set; } = new IdentityModuleNavigationKeyBag();

        public IIdentityModuleServiceControl IdentityModuleServiceControl { get; set; } = new IdentityModuleServiceControl();

        public ICustomTextService CustomTextService { get; set; } = new CustomTextService();
    }

    /// <summary>
    /// Page keys; the host sets the login and logout keys before each sign-in or registration.
    /// </summary>
    public class IdentityModuleNavigationKeyBag : IIdentityModuleNavigationKeyBag
    {
        /// <summary>
        /// No default: it stays null until the host assigns it, as do the logout, editorial policy
        /// and rights keys.
        /// </summary>
        public string NavigationKey_WhenSuccesfulLogin { get; set; }

        public string NavigationKey_WhenSuccesfulLogout { get; set; }

        public string NavigationKey_Registeration { get; set; } = "RegistrationPageOne";

        public string NavigationKey_TermsPage { get; set; } = "TermsPage";

        public string NavigationKey_PrivacyStatementPage { get; set; } = "PrivacyStatementPage";

        public string NavigationKey_ContactUsPage { get; set; } = "ProgramSelectPage";

        public string NavigationKey_EditorialPolicyPage { get; set; }

        public string NavigationKey_RightsAndResponsiblePage { get; set; }

        public string NavigationKey_EmailVerificationResendPage { get; set; } = "EmailVerificationResendPage";

        public string NavigationKey_EmailVerificationPage { get; set; } = "EmailVerificationPage";

        public string NavigationKey_ChangeEmailPage { get; set; } = "ChangeEmailPage";

        public string NavigationKey_ChangePasswordPage { get; set; } = "ChangePasswordPage";

        public string NavigationKey_ChangeSecurityQuestionPage { get; set; } = "EnforceSecurityQuestionPage";
    }

    /// <summary>
    /// The switches all start false; only the validation delay has a default, 1000 ms, which is one
    /// second.
    /// </summary>
    public class IdentityModuleServiceControl : IIdentityModuleServiceControl
    {
        public bool ReportToAnalytics { get; set; }

        public bool UseSessionService { get; set; }

        public bool UseLoadingAnimation { get; set; }

        public bool UseBiometricIdLogin { get; set; }

        public double ValidationDelayDurationMs { get; set; } = 1000;
    }
}
