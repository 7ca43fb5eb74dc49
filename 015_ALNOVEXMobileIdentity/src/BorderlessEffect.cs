/*
 * Xamarin.Forms routing effect that applies the platform effect registered as
 * "AlleDex.BorderlessEffect".
 */
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity
{
    public class BorderlessEffect : RoutingEffect
    {
        public BorderlessEffect() : base("AlleDex.BorderlessEffect")
        {
        }
    }
}
