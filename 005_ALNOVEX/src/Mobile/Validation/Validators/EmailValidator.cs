using FluentValidation;

namespace ALNOVEX.Mobile.Validation.Validators
{
    /// <summary>
    /// Valid when the text is not empty and has the form of an e-mail address.
    /// </summary>
    public class EmailValidator : AbstractValidator<string>
    {
        public EmailValidator()
        {
            RuleFor(x => x).NotEmpty().EmailAddress();
        }
    }
}
