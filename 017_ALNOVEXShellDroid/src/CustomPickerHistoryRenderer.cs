/*
 * Styles CustomPicker controls on Android with centred white text, a fixed width of 114 dp and,
 * when the element names an image, a background that layers a transparent shape under that
 * drawable pinned to the right edge. OnElementChanged builds that background through
 * AddPickerStyles, which calls GetDrawable. GetDrawable also widens the control's right padding to
 * make room for the image, so it must run while Control exists. Property changes only touch the
 * text colour.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Shell.Droid;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using static Android.Graphics.Drawables.BitmapDrawable;
using static Android.Views.View;
using BitmapDrawable = Android.Graphics.Drawables.BitmapDrawable;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomPicker), typeof(CustomPickerHistoryRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomPickerHistoryRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        Context _context;
        public CustomPickerHistoryRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            var element = (CustomPicker)Element;
            if (Control != null && element != null)
            {
                // A null or empty Image leaves the default background in place.
                if (!string.IsNullOrEmpty(element.Image))
                    Control.Background = AddPickerStyles(element.Image);
                Control.Gravity = GravityFlags.Center;
                DisplayMetrics displaymetrics = _context.Resources.DisplayMetrics;
                // Converts the dp constant to pixels for this screen: at density 2.0, 114 dp
                // becomes 228 px.
                int pickerSizeInPX = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, pickerSizeInDP, displaymetrics);
                Control.SetWidth(pickerSizeInPX);
                Control.SetTextColor(Android.Graphics.Color.White);
            }
        }

        private const int pickerSizeInDP = 114;

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals("IsEnabled") && Control != null)
            {
                // Both branches set white, so enabling or disabling the picker never changes its
                // text colour.
                if (Element.IsEnabled)
                {
                    Control.SetTextColor(Android.Graphics.Color.White);
                }
                else
                {
                    Control.SetTextColor(Android.Graphics.Color.White);
                }
            }
        }


        private Android.Graphics.Drawables.LayerDrawable AddPickerStyles(string image)
        {
            var border = new Android.Graphics.Drawables.ShapeDrawable();
            border.Paint.Color = Android.Graphics.Color.Transparent;
            var layers = new Android.Graphics.Drawables.LayerDrawable(new Android.Graphics.Drawables.Drawable[] { border, GetDrawable(image) });
            layers.SetLayerInset(0, 0, 0, 0, 0);
            return layers;
        }

        private Android.Graphics.Drawables.BitmapDrawable GetDrawable(string image)
        {
            // Looks up the drawable resource by name in the app package. The resource must be a
            // bitmap because the result is cast to BitmapDrawable.
            var image_background_id = Resources.GetIdentifier(
                                                    image,
                                                    "drawable",
                                                    Context.PackageName);

            Android.Graphics.Bitmap b = ((BitmapDrawable)ContextCompat.GetDrawable(Context, image_background_id)).Bitmap;
            var bitmap = new BitmapDrawable(Resources, b);
            bitmap.Gravity = GravityFlags.Right;
            // Right padding is the image width plus 10 px so the text does not run under the
            // image. For example, a 48 px wide image gives 58 px.
            Control.SetPadding(0, 5, bitmap.IntrinsicWidth + 10, 5);
            return bitmap;
        }
    }
}
