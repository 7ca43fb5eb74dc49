using Xamarin.Forms;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Helpers
{
    /// <summary>
    /// Picker with a drop-down image drawn by the platform renderer.
    /// </summary>
    public class CustomLanguagePicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomLanguagePicker), string.Empty);

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }
    }
}
