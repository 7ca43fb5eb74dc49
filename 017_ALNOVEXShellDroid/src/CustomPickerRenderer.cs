/*
 * Gives the shared picker control on Android a custom background whenever the picker names an
 * image: a grey stroked shape with that image drawn on the right. OnElementChanged applies the
 * background, AddPickerStyles builds the layered drawable and GetDrawable loads the image by
 * resource name.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using ALNOVEX.Shell.Droid;
using ALNOVEX.Shell.Helpers;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(CustomPicker), typeof(CustomPickerRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomPickerRenderer : PickerRenderer
    {
        private Context _context;
        public CustomPickerRenderer(Context context) : base(context)
        {
            _context = context;
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            var customPicker = (CustomPicker)Element;

            // A null or empty Image leaves the default background and gravity untouched.
            if (Control != null && Element != null && !string.IsNullOrEmpty(customPicker.Image))
            {
                Control.Background = AddPickerStyles(customPicker.Image);
                Control.Gravity = GravityFlags.Left;
            }
        }

        private LayerDrawable AddPickerStyles(string image)
        {
            ShapeDrawable gd = new ShapeDrawable();
            gd.Paint.Color = Android.Graphics.Color.Gray;
            gd.Paint.SetStyle(Paint.Style.Stroke);
            // The padding values are in pixels and give the layered background its inner spacing.
            gd.SetPadding(25, 10, 25, 10);

            LayerDrawable ld = new LayerDrawable(new Drawable[] { gd, GetDrawable(image) });
            ld.SetLayerInset(0, 0, 0, 0, 0);
            return ld;
        }

        private Android.Graphics.Drawables.BitmapDrawable GetDrawable(string image)
        {
            // Image must be the name of a drawable resource that is a bitmap. GetIdentifier
            // returns 0 for an unknown name, and the cast fails for drawables that are not
            // bitmaps.
            int resId = this.Resources.GetIdentifier(image, "drawable", Context.PackageName);
            Bitmap bitmap = ((BitmapDrawable)ContextCompat.GetDrawable(Context, resId)).Bitmap;
            return new BitmapDrawable(this.Resources, bitmap) { Gravity=GravityFlags.Right};
        }  
    }
}
