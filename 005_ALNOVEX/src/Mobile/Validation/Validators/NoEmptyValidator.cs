using FluentValidation;

namespace ALNOVEX.Mobile.Validation.Validators
{
    /// <summary>
    /// Valid when the text is neither null, empty nor white space.
    /// </summary>
    public class NoEmptyValidator : AbstractValidator<string>
    {
        public NoEmptyValidator()
        {
            RuleFor(x => x).NotEmpty();
        }
    }
}
