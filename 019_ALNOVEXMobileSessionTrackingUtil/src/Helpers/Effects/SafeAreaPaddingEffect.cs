/*
 * Routing effect resolved under the given fully qualified name; TopPadding is exposed for that
 * resolved effect.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Helpers.Effects
{
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public double TopPadding { get; set; }

        public SafeAreaPaddingEffect() : base("ALNOVEX.Mobile.SessionTracking.Utilities.Helpers.Effects.SafeAreaPaddingEffect")
        {
        }
    }
}
