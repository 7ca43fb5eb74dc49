/*
 * Checks a security answer in three steps, stopping at the first failure: blank input, more than
 * 200 characters, or text containing an angle-bracket pair. Each failure is a single
 * ValidationFailure whose ErrorCode names the failed check, and success is an empty
 * ValidationResult. The override adds no rules and returns already-completed tasks.
 */
using System;
using FluentValidation;
using FluentValidation.Results;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace ALNOVEX.MobileIdentity.Validation
{
    public class SecurityAnswerValidator : AbstractValidator<string>
    {

        public override Task<ValidationResult> ValidateAsync(ValidationContext<string> context, System.Threading.CancellationToken cancellation = default)
        {
            var input = context.InstanceToValidate;
            if (string.IsNullOrWhiteSpace(input))
            {
                return Task.FromResult(new ValidationResult(new List<ValidationFailure>
                {
                    new ValidationFailure("input", "Empty") { ErrorCode = "Empty" }
                }));
            }

            // The bound is inclusive: 200 characters pass and 201 fail.
            if (input.Length > 200)
            {
                return Task.FromResult(new ValidationResult(new List<ValidationFailure>
                {
                    new ValidationFailure("input", "InvalidLength") { ErrorCode = "InvalidLength" }
                }));
            }

            // The lookahead rejects any '<' later followed by '>', so "a<b>c" fails while "a<b"
            // and "b>a" pass. Since '.' stops at a newline, "a\nb" also fails, while "a\n" passes.
            // A match running past 250 ms throws RegexMatchTimeoutException, which is not caught
            // here.
            var isValid = Regex.IsMatch(input,
                                        @"^(?!.*(<.*>)).*$",
                                        RegexOptions.IgnoreCase,
                                        TimeSpan.FromMilliseconds(250));

            if (!isValid)
            {
                return Task.FromResult(new ValidationResult(new List<ValidationFailure>
                {
                    new ValidationFailure("input", "Invalid") { ErrorCode = "Invalid" }
                }));
            }

            return Task.FromResult(new ValidationResult());
        }
    }
}
