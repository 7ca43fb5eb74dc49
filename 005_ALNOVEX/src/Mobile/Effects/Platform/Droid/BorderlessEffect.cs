/*
 * Registers the Android effect in the ALNOVEX.Mobile group; on attach it removes the native
 * control's background, margins and padding, leaving a frameless view.
 */
using ALNOVEX.Mobile.Effects.Platform.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("ALNOVEX.Mobile")]
[assembly: ExportEffect(typeof(BorderlessEffect), "BorderlessEffect")]
namespace ALNOVEX.Mobile.Effects.Platform.Droid
{
    public class BorderlessEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            Control.Background = null;
            // Wraps the existing layout params so the size settings are kept while only the
            // margins are zeroed.
            var marginLayoutParams = new Android.Views.ViewGroup.MarginLayoutParams(Control.LayoutParameters);
            marginLayoutParams.SetMargins(0, 0, 0, 0);
            Control.LayoutParameters = marginLayoutParams;
            Control.SetPadding(0, 0, 0, 0);
        }

        protected override void OnDetached() { }
    }
}
