using Xamarin.Forms;

namespace ALNOVEX.Shell.Helpers
{
    /// <summary>
    /// The image shown while the login page signs in again by itself.
    /// </summary>
    public class CustomImage : Image
    {
    }

    /// <summary>
    /// A picker whose platform renderer draws the named drawable beside the text.
    /// </summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), string.Empty);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
