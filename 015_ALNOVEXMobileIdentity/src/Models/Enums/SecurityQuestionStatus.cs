/*
 * Security question outcomes, including whether a question is assigned; Error is the default.
 */
namespace ALNOVEX.MobileIdentity.Models.Enums
{
    public enum SecurityQuestionStatus
    {
        Error,
        Changed,
        InvalidPassword,
        NotAuthorized,
        InvalidAnswer,
        QuestionAssigned,
        NoQuestionAssigned,
        NoInternet 
    }
}
