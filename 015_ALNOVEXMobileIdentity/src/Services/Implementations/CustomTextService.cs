/*
 * Holds the default texts for dialogs, page titles and validation errors used by the identity view
 * models, which read them through IIdentityModuleConfig.CustomTextService. Every property has a
 * public setter, so a host app can replace any text after construction; the initializers supply
 * only defaults. Some defaults come from AppResources instead of literals, so they follow the
 * resource values.
 */
using ALNOVEX.MobileIdentity.Models;
using ALNOVEX.MobileIdentity.Resources;
using ALNOVEX.MobileIdentity.Services.Interfaces;

namespace ALNOVEX.MobileIdentity.Services.Implementations
{
    /// <summary>
    /// Default dialog, label and error texts of the registration and account pages.
    /// </summary>
    public class CustomTextService : ICustomTextService
    {
        /// <summary>
        /// Each dialog has a title and body plus Accept and Decline captions.
        /// </summary>
        public DialogCustomText CancelRegistrationDialog { get; set; } = new DialogCustomText
        {
            Title = "Cancel Registration",
            Body = "Are you sure you want to cancel your registration?",
            Accept = "Yes",
            Decline = "No"
        };

        /// <summary>
        /// Decline reuses the shared cancel caption from AppResources, as NotEligible does.
        /// </summary>
        public DialogCustomText AlreadyRegisteredDialog { get; set; } = new DialogCustomText
        {
            Title = "Already Registered",
            Body = "You are already registered. Please log in.",
            Accept = "Log In",
            Decline = AppResources.Global_alert_cancel_button
        };

        public DialogCustomText NotEligible { get; set; } = new DialogCustomText
        {
            Title = "Not Eligible",
            Body = "We could not confirm your eligibility. Please contact us.",
            Accept = "Contact Us",
            Decline = AppResources.Global_alert_cancel_button
        };

        /// <summary>
        /// Decline is not set here, unlike the other three dialogs, so it keeps DialogCustomText's
        /// own default.
        /// </summary>
        public DialogCustomText TermCondition { get; set; } = new DialogCustomText
        {
            Title = "Terms and Conditions",
            Body = "Please accept the terms and conditions to continue.",
            Accept = AppResources.Global_alert_confirm_button
        };

        public string PageOneTitle { get; set; } = "Registration";

        public string PasswordBlankErrorMessage { get; set; } = "Password cannot be blank.";

        public string PasswordInvalidErrorMessage { get; set; } = "Password does not meet the requirements.";

        public string ConfirmPasswordBlankErrorMessage { get; set; } = "Confirm password cannot be blank.";

        public string ConfirmPasswordInvalidErrorMessage { get; set; } = "Passwords do not match.";

        public string UsernameBlankErrorMessage { get; set; } = "Username cannot be blank.";

        public string UsernameInvalidErrorMessage { get; set; } = "Username is not valid.";

        public string UsernameTakenErrorMessage { get; set; } = "Username is already taken.";

        public string EmailBlankErrorMessage { get; set; } = "Email cannot be blank.";

        /// <summary>
        /// ChangeEmailPageViewModel shows this when the server answers InvalidEmail, not only on
        /// local checks.
        /// </summary>
        public string EmailInvalidErrorMessage { get; set; } = "Email is not valid.";

        public string TermAndConditionDisplayText { get; set; } = "Terms and Conditions";

        public string TermAndConditionCheckBoxText { get; set; } = "I accept the";

        /// <summary>
        /// Exposed as SecurityQuestionBlankError on the enforce-security-question page.
        /// </summary>
        public string SecurityQuestionBlankError { get; set; } = "Please select a security question.";

        /// <summary>
        /// Describes the rule PasswordValidator enforces: 8 to 20 characters with at least one
        /// letter and one digit. Change the text and the validator together.
        /// </summary>
        public string PasswordRequirement { get; set; } = "Password must be 8 to 20 characters long and contain a letter and a number.";

        public string FirstNameErrorMessage { get; set; } = "First name cannot be blank.";

        public string LastNameErrorMessage { get; set; } = "Last name cannot be blank.";

        public string SecurityAnswerBlankErrorMessage { get; set; } = "Security answer cannot be blank.";

        /// <summary>
        /// Replaces the blank-answer text on the enforce-security-question page when the server
        /// answers InvalidAnswer.
        /// </summary>
        public string SecurityAnswerErrorMessage { get; set; } = "Security answer is not valid.";

        public string SecurityAnswerLengthErrorMessage { get; set; } = "Security answer is too long.";

        /// <summary>
        /// Becomes the PageTitle of the enforce-password page.
        /// </summary>
        public string EnforcePasswordLabel { get; set; } = "Update Password";

        public string EnforceSecurityQuestionLabel { get; set; } = "Update Security Question";

        /// <summary>
        /// The resend page overwrites the verification page's title with
        /// EmailVerificationResendTitle.
        /// </summary>
        public string EmailVerificationTitle { get; set; } = "Verify Your Email";

        public string EmailVerificationResendTitle { get; set; } = "Verification Email Sent";

        /// <summary>
        /// The shown view models build their unexpected-error alerts from
        /// MobileIdentityAppResources, not from this property.
        /// </summary>
        public string UnexpectedError { get; set; } = AppResources.LoginPage_alert_message_unexpected_errors;
    }
}
