/*
 * A Label subclass that adds two colours, GradientOne and GradientTwo, kept in the bindable
 * property system through GetValue and SetValue so styles and bindings can set them; this class
 * only stores them.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.Controls
{
    public class GradientLabel : Label
    {
        /// <summary>
        /// The generic Create overload reads the property name from the lambda; the default is
        /// opaque white (all RGBA parts 1), and binding flows one way from source to label.
        /// </summary>
        public static readonly BindableProperty GradientOneProperty = BindableProperty.Create<GradientLabel, Color>(
                prop => prop.GradientOne,
                Color.FromRgba(1d, 1d, 1d, 1d),
                BindingMode.OneWay, null, null, null, null, null);

        public static readonly BindableProperty GradientTwoProperty = BindableProperty.Create<GradientLabel, Color>(
                prop => prop.GradientTwo,
                Color.FromRgba(1d, 1d, 1d, 1d),
                BindingMode.OneWay, null, null, null, null, null);

        public Color GradientOne
        {
            get { return (Color)GetValue(GradientOneProperty); }
            set { SetValue(GradientOneProperty, value); }
        }

        public Color GradientTwo
        {
            get { return (Color)GetValue(GradientTwoProperty); }
            set { SetValue(GradientTwoProperty, value); }
        }
    }
}
