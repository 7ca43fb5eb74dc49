/*
 * Paints a Forms GradientLabel's text with a diagonal linear gradient on Android, replacing the
 * native text view's paint shader whenever any property of the label changes.
 */
using ALNOVEX.Mobile.SessionTracker.Controls;
using Android.Graphics;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GradientLabel), typeof(ALNOVEX.Shell.Droid.Controls.GradientLabelRenderer))]
namespace ALNOVEX.Shell.Droid.Controls
{
    public class GradientLabelRenderer : LabelRenderer
    {
        public GradientLabelRenderer()
        {
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null)
            {
                var view = (GradientLabel)Element;
                // The gradient runs from the control's top-left corner to its measured
                // bottom-right corner, from GradientTwo to GradientOne; before the control is
                // measured, both sizes are zero.
                var shader = new LinearGradient(0, 0, this.Control.MeasuredWidth, this.Control.MeasuredHeight, view.GradientTwo.ToAndroid(), view.GradientOne.ToAndroid(), Shader.TileMode.Clamp);
                this.Control.Paint.SetShader(shader);
                this.Control.SetTextColor(view.GradientOne.ToAndroid());
            }
        }
    }
}
