using Xamarin.Forms;

namespace ALNOVEX.Mobile.Effects
{
    public class DisableAutoCorrectEffect : RoutingEffect
    {
        /// <summary>
        /// Must resolve to ALNOVEX.Mobile.DisableAutoCorrectEffect to reach the Android export.
        /// </summary>
        public DisableAutoCorrectEffect() : base(Constants.GetEffectName("DisableAutoCorrectEffect"))
        {
        }
    }
}
