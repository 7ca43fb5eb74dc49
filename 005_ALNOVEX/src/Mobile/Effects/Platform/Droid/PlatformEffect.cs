/*
 * Base for Android effects that retypes the base element and native control and finds the matching
 * shared effect.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ALNOVEX.Mobile.Effects.Platform.Droid
{
    public abstract class PlatformEffect<TEffect, TElement, TControl> : Xamarin.Forms.Platform.Android.PlatformEffect where TEffect : RoutingEffect where TElement : View where TControl : Android.Views.View
    {
        protected TElement Element => (TElement)base.Element;

        /// <summary>
        /// Takes the first TEffect on the element, or null.
        /// </summary>
        protected TEffect Effect => (TEffect)Element?.Effects?.FirstOrDefault(e => e is TEffect);

        protected TControl Control => (TControl)base.Control;
    }
}
