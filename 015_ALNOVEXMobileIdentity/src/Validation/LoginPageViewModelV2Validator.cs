/*
 * Registers FluentValidation rules for the login view model: Username and Password must each be
 * non-empty, each failing with its own message.
 */
using ALNOVEX.MobileIdentity.ViewModels;
using FluentValidation;
namespace ALNOVEX.MobileIdentity.Validation
{
    public class LoginPageViewModelV2Validator : AbstractValidator<LoginPageViewModelV2>
    {
        public LoginPageViewModelV2Validator()
        {
            RuleFor(x => x.Username).NotEmpty().WithMessage("UserName should not be empty.");
            RuleFor(x => x.Password).NotEmpty().WithMessage("Password should not be empty.");
        }
    }
}
