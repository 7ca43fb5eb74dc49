/*
 * A base model that runs DataAnnotations validation on a subclass's properties and keeps the
 * messages in Errors, keyed by property name. ValidateProperty rechecks one property, usually
 * called from a setter through CallerMemberName, and replaces only that property's entry. Validate
 * clears everything and rechecks every property. Both pass their results to
 * HandleValidationResults, which raises PropertyChanged for "Errors" so bindings refresh.
 * HasErrors is true while any entry remains.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ALNOVEX.Mobile.UserReview.Models
{
    public class BaseValidationModel : INotifyPropertyChanged
    {
        public BaseValidationModel()
        {
            Errors = new Dictionary<string, string>();
        }

        public IDictionary<string, string> Errors { get; set; }
        public bool HasErrors => Errors.Any();
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void ValidateProperty(object value, [CallerMemberName] string property = null)
        {
            // With CallerMemberName this is null only when a caller passes null explicitly, and
            // then nothing is validated.
            if (property == null) { return; }

            // The old entry is dropped first so that a value which is now valid leaves no stale
            // message behind.
            if (Errors.ContainsKey(property))
            {
                Errors.Remove(property);
            }

            var context = new ValidationContext(this, null) { MemberName = property };

            var validationResults = new List<ValidationResult>();
            Validator.TryValidateProperty(value, context, validationResults);

            HandleValidationResults(validationResults);
        }

        public void Validate()
        {
            Errors.Clear();

            var context = new ValidationContext(this, serviceProvider: null, items: null);
            var validationResults = new List<ValidationResult>();

            // validateAllProperties makes every validation attribute count, not only Required.
            Validator.TryValidateObject(this, context, validationResults, validateAllProperties: true);

            HandleValidationResults(validationResults);
        }

        void HandleValidationResults(List<ValidationResult> validationResults)
        {
            foreach (var vr in validationResults)
            {
                if (vr?.MemberNames != null)
                {
                    // Only the first member name of each result is used, and a later result for
                    // the same member overwrites an earlier one.
                    Errors[vr.MemberNames.First()] = vr?.ErrorMessage;
                }
            }

            OnPropertyChanged("Errors");
        }
    }
}
