/*
 * Shared routing effect holding the return-key text and a string auto-enable setting, which
 * platform effects read from the element.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Effects
{
    [Description("Specify the text for the return key and if the return key should be enabled automatically for an app using an"
            + "Editor or Entry control. You can also control if the return key should be automatically enabled for the app.")]
    public class ReturnKeyEffect : RoutingEffect
    {
        /// <summary>
        /// Matched case-insensitively on Android; unknown values map to action None.
        /// </summary>
        public string ReturnKeyText { get; set; }
        public string EnablesReturnKeyAutomatically { get; set; }
        public ReturnKeyEffect() : base(Constants.GetEffectName("ReturnKeyEffect"))

        {
        }
    }
}
