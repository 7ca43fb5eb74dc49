/*
 * Read-only navigation keys for the identity screens: where to go after login and logout, and how
 * to reach registration, the legal and contact pages, and the email, password and security
 * question screens. There are thirteen keys in all, each a string.
 */
namespace ALNOVEX.MobileIdentity.Models.Configuration
{
    public interface IIdentityModuleNavigationKeyBag
    {
        string NavigationKey_WhenSuccesfulLogin { get; }

        string NavigationKey_WhenSuccesfulLogout { get; }

        string NavigationKey_Registeration { get; }

        string NavigationKey_TermsPage { get; }

        string NavigationKey_PrivacyStatementPage { get; }

        string NavigationKey_ContactUsPage { get; }

        string NavigationKey_EditorialPolicyPage { get; }

        string NavigationKey_RightsAndResponsiblePage { get; }

        string NavigationKey_EmailVerificationResendPage { get; }

        string NavigationKey_EmailVerificationPage { get; }

        string NavigationKey_ChangeEmailPage { get; }

        string NavigationKey_ChangePasswordPage { get;  }

        string NavigationKey_ChangeSecurityQuestionPage { get; }
    }
}
