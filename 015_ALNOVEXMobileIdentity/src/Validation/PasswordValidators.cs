using FluentValidation;
using FluentValidation.Results;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.Validation
{
    /// <summary>
    /// A password is 8 to 20 characters with at least one letter and one digit. Codes: "Empty",
    /// "WrongFormat".
    /// </summary>
    public class PasswordValidator : AbstractValidator<string>
    {
        public override Task<ValidationResult> ValidateAsync(ValidationContext<string> context, CancellationToken cancellation = default)
        {
            var input = context.InstanceToValidate;
            if (string.IsNullOrEmpty(input))
            {
                return Failure("Empty");
            }
            if (input.Length < 8 || input.Length > 20 || !Regex.IsMatch(input, "[A-Za-z]") || !Regex.IsMatch(input, "[0-9]"))
            {
                return Failure("WrongFormat");
            }
            return Task.FromResult(new ValidationResult());
        }

        internal static Task<ValidationResult> Failure(string code)
        {
            return Task.FromResult(new ValidationResult(new List<ValidationFailure>
            {
                new ValidationFailure("input", code) { ErrorCode = code }
            }));
        }
    }

    /// <summary>
    /// Compares with Password, which the page sets to the new password. Codes: "Empty", "NotMatch".
    /// </summary>
    public class ConfirmPasswordValidator : AbstractValidator<string>
    {
        public string Password { get; set; }

        public override Task<ValidationResult> ValidateAsync(ValidationContext<string> context, CancellationToken cancellation = default)
        {
            var input = context.InstanceToValidate;
            if (string.IsNullOrEmpty(input))
            {
                return PasswordValidator.Failure("Empty");
            }
            if (input != Password)
            {
                return PasswordValidator.Failure("NotMatch");
            }
            return Task.FromResult(new ValidationResult());
        }
    }

    /// <summary>
    /// The phone is optional: empty passes; otherwise it must be the masked "(XXX)-XXX-XXXX".
    /// Code: "WrongFormat".
    /// </summary>
    public class PhoneValidator : AbstractValidator<string>
    {
        public override Task<ValidationResult> ValidateAsync(ValidationContext<string> context, CancellationToken cancellation = default)
        {
            var input = context.InstanceToValidate;
            if (string.IsNullOrEmpty(input) || Regex.IsMatch(input, @"^\(\d{3}\)-\d{3}-\d{4}$"))
            {
                return Task.FromResult(new ValidationResult());
            }
            return PasswordValidator.Failure("WrongFormat");
        }
    }
}
