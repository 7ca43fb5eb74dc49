/*
 * An observable range collection that holds only ValidationError items.
 */
using ALNOVEX.Mobile.Validation;

namespace ALNOVEX.Mobile.Collections
{
    public class ObservableErrorCollection : ObservableRangeCollection<ValidationError>
    {
        public ObservableErrorCollection()
        {

        }
    }
}
