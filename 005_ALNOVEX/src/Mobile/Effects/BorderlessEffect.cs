using Xamarin.Forms;

namespace ALNOVEX.Mobile.Effects
{
    public class BorderlessEffect : RoutingEffect
    {
        /// <summary>
        /// Must resolve to ALNOVEX.Mobile.BorderlessEffect, the Android resolution group plus
        /// export name.
        /// </summary>
        public BorderlessEffect() : base(Constants.GetEffectName("BorderlessEffect"))
        {
        }
    }
}
