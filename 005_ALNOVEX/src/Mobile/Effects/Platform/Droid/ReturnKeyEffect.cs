/*
 * Android effect that reads ReturnKeyText from the shared ReturnKeyEffect on the element and sets
 * the native EditText's keyboard action to match. The text is lowercased and matched against a
 * fixed list of action names; each case sets ImeOptions and passes the same action, with a fixed
 * label, to SetImeActionLabel. The text is read only in OnAttached, so a later change to it is not
 * applied, and detaching restores nothing. EnablesReturnKeyAutomatically is not read here.
 */
using ALNOVEX.Mobile.Effects.Platform.Droid;
using Xamarin.Forms;

[assembly: ExportEffect(typeof(ReturnKeyEffect), "ReturnKeyEffect")]

namespace ALNOVEX.Mobile.Effects.Platform.Droid
{
    public class ReturnKeyEffect : PlatformEffect<Effects.ReturnKeyEffect, View, Android.Widget.EditText>
    {
        protected override void OnAttached()
        {
            // Skips everything when the element has no ReturnKeyEffect or the text is null or
            // empty, so the control keeps its default IME settings.
            if (Effect != null && !string.IsNullOrEmpty(Effect.ReturnKeyText))
            {
                // Lowercasing first lets "Search" and "SEARCH" both reach the search case; ToLower
                // uses the current culture.
                switch (Effect.ReturnKeyText.ToLower())
                {
                    case "go":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Go;
                        Control.SetImeActionLabel("Go", Android.Views.InputMethods.ImeAction.Go);
                        break;

                    case "search":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Search;
                        Control.SetImeActionLabel("Search", Android.Views.InputMethods.ImeAction.Search);
                        break;

                    case "send":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Send;
                        Control.SetImeActionLabel("Send", Android.Views.InputMethods.ImeAction.Send);
                        break;

                    case "done":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
                        Control.SetImeActionLabel("Done", Android.Views.InputMethods.ImeAction.Done);
                        break;

                    case "next":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Next;
                        Control.SetImeActionLabel("Next", Android.Views.InputMethods.ImeAction.Next);
                        break;

                    case "previous":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Previous;
                        Control.SetImeActionLabel("Previous", Android.Views.InputMethods.ImeAction.Previous);
                        break;

                    // ImeNull and Unspecified are separate cases, distinct from the None set by
                    // the default branch.
                    case "imenull":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.ImeNull;
                        Control.SetImeActionLabel("ImeNull", Android.Views.InputMethods.ImeAction.ImeNull);
                        break;

                    case "unspecified":
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Unspecified;
                        Control.SetImeActionLabel("Unspecified", Android.Views.InputMethods.ImeAction.Unspecified);
                        break;

                    // Any other non-empty text, such as "return", lands here and sets action None
                    // with a "None" label.
                    default:
                        Control.ImeOptions = Android.Views.InputMethods.ImeAction.None;
                        Control.SetImeActionLabel("None", Android.Views.InputMethods.ImeAction.None);
                        break;
                }
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
