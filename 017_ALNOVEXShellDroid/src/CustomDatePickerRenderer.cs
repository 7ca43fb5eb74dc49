/*
 * Gives every Xamarin.Forms DatePicker on Android a centred native control with 5 px padding and a
 * fixed RGB background colour. A gray-outlined layer is assigned as the background before that
 * colour is applied.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using ALNOVEX.Shell.Droid;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.DatePicker), typeof(CustomDatePickerRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        public CustomDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);
            // Control is null until the base renderer has created the native view, so styling is
            // skipped until then.
            if (Control != null)
            {
                Control.Gravity = GravityFlags.Center;
                Control.Background = AddPickerStyles();
                Control.SetPadding(5, 5, 5, 5);
                Control.SetBackgroundColor(Color.Rgb(4, 53, 109));
            }
        }

        /// <summary>
        /// Builds a one-layer drawable: a stroked gray ShapeDrawable with zero inset on every side.
        /// </summary>
        private Android.Graphics.Drawables.LayerDrawable AddPickerStyles()
        {
            var border = new Android.Graphics.Drawables.ShapeDrawable();
            border.Paint.Color = Android.Graphics.Color.Gray;
            border.Paint.SetStyle(Paint.Style.Stroke);
            var layers = new Android.Graphics.Drawables.LayerDrawable(new Android.Graphics.Drawables.Drawable[] { border });
            layers.SetLayerInset(0, 0, 0, 0, 0);
            return layers;
        }
    }
}
