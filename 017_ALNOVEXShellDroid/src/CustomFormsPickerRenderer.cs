/*
 * Draws pickers that name an image with a white one-pixel outline and that drawable resource
 * pinned to the right, and left-aligns their text. OnElementChanged builds this background by
 * layering the outline from AddPickerStyles under the bitmap from GetDrawable. Pickers with no
 * image keep the default look.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Content;
using ALNOVEX.Mobile.UserReview.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(CustomFormsPicker), typeof(ALNOVEX.Shell.Droid.CustomFormsPickerRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomFormsPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        private Context _context;
        public CustomFormsPickerRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            CustomFormsPicker ccsPicker = (CustomFormsPicker)Element;
            // Element is checked before Image is read, so a detached renderer, where the cast
            // gives null, does not throw.
            if (Control != null && Element != null && !string.IsNullOrEmpty(ccsPicker.Image))
            {
                Control.Background = AddPickerStyles(ccsPicker.Image);
                Control.Gravity = GravityFlags.Start;
            }
        }

        private LayerDrawable AddPickerStyles(string image)
        {
            var shape = new ShapeDrawable();
            shape.Paint.Color = Android.Graphics.Color.White;
            shape.Paint.SetStyle(Paint.Style.Stroke);
            shape.Paint.StrokeWidth = 1;
            // Padding in pixels keeps the text inside the outline: 25 on each side, 15 above and
            // 10 below.
            shape.SetPadding(25, 15, 25, 10);

            Drawable img = GetDrawable(image);

            // Layer 0 is drawn first, so the image sits on top of the outline, and the zero inset
            // makes the outline fill the whole bounds.
            LayerDrawable layerDrawable = new LayerDrawable(new Drawable[] { shape, img });
            layerDrawable.SetLayerInset(0, 0, 0, 0, 0);

            return layerDrawable;
        }

        private BitmapDrawable GetDrawable(string image)
        {
            int resID = Resources.GetIdentifier(image, "drawable", Context.PackageName); //getting image from drawble by name   
            // The name must resolve to an existing bitmap drawable, or the cast to BitmapDrawable
            // fails.
            var bitmap = ((BitmapDrawable)AndroidX.Core.Content.ContextCompat.GetDrawable(Context, resID)).Bitmap;
            return new BitmapDrawable(Resources, bitmap)
            {
                Gravity = GravityFlags.Right
            };
        }
    }
}
