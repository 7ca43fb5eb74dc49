using Xamarin.Forms;

namespace ALNOVEX.Mobile.Views.CustomEntryView
{
    /// <summary>
    /// The entry used inside InputField; a platform renderer may style it.
    /// </summary>
    public class CustomEntry : Entry
    {
    }
}
