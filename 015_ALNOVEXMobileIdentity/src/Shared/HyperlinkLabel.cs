/*
 * A Label that opens its Url through the Xamarin.Essentials launcher when tapped.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity.Shared
{
    public class HyperlinkLabel : Label
    {
        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }
        /// <summary>
        /// Making Url a bindable property lets it be set from XAML or a binding.
        /// </summary>
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(HyperlinkLabel));

        public HyperlinkLabel()
        {
            // The command reads Url at tap time, so later changes to Url take effect without
            // registering the gesture again.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () => await Launcher.OpenAsync(Url))
            });
        }
    }
}
