/*
 * Android Entry effect that stops keyboard suggestions by setting the no-suggestions flag on the
 * native EditText's input type.
 */
using ALNOVEX.Mobile.Effects.Platform.Droid;
using Xamarin.Forms;

[assembly: ExportEffect(typeof(DisableAutoCorrectEffect), "DisableAutoCorrectEffect")]

namespace ALNOVEX.Mobile.Effects.Platform.Droid
{
    public class DisableAutoCorrectEffect : PlatformEffect<Effects.DisableAutoCorrectEffect, Entry, Android.Widget.EditText>
    {
        protected override void OnAttached()
        {
            // ORs the flag in, keeping the existing type bits; a null control is skipped.
            if (Control != null)
                Control.InputType = Control.InputType | Android.Text.InputTypes.TextFlagNoSuggestions;
        }

        protected override void OnDetached()
        {
        }
    }
}
