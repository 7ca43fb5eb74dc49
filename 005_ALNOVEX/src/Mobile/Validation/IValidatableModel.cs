/*
 * Contract for a model exposing a settable validity flag and error collection.
 */
using ALNOVEX.Mobile.Collections;

namespace ALNOVEX.Mobile.Validation
{
    public interface IValidatableModel
    {
        bool IsValid { get; set; }

        ObservableErrorCollection Errors { get; set; }
    }
}
