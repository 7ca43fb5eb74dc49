/*
 * Custom text for registration and related screens: four dialog texts, a page title, and per-field
 * error messages for password, username, email, names and security answers.
 */
using ALNOVEX.MobileIdentity.Models;

namespace ALNOVEX.MobileIdentity.Services.Interfaces
{
    public interface ICustomTextService
    {
        /// <summary>
        /// The dialogs use DialogCustomText, while every other member is a plain string.
        /// </summary>
        DialogCustomText CancelRegistrationDialog { get;  }

        DialogCustomText AlreadyRegisteredDialog { get; }

        DialogCustomText NotEligible { get;  }

        DialogCustomText TermCondition { get; }

        string PageOneTitle { get; }

        string PasswordBlankErrorMessage { get; }

        string PasswordInvalidErrorMessage { get; }

        string ConfirmPasswordBlankErrorMessage { get; }

        string ConfirmPasswordInvalidErrorMessage { get; }

        string UsernameBlankErrorMessage { get; }

        string UsernameInvalidErrorMessage { get; }

        string UsernameTakenErrorMessage { get; }

        string EmailBlankErrorMessage { get; }

        string EmailInvalidErrorMessage { get; }

        string TermAndConditionDisplayText { get; }

        string TermAndConditionCheckBoxText { get; }

        string SecurityQuestionBlankError { get; }

        string PasswordRequirement { get; }

        string FirstNameErrorMessage { get; }

        string LastNameErrorMessage { get; }

        string SecurityAnswerBlankErrorMessage { get; }

        string SecurityAnswerErrorMessage { get; }

        string SecurityAnswerLengthErrorMessage { get; }

        /// <summary>
        /// This property and the four below it are the only settable ones, so only these five can
        /// be changed through the interface.
        /// </summary>
        string EnforcePasswordLabel { get; set; }

        string EnforceSecurityQuestionLabel { get; set; }

        string EmailVerificationTitle { get; set; }
        string EmailVerificationResendTitle { get; set; }

        string UnexpectedError { get; set; }

    }
}
