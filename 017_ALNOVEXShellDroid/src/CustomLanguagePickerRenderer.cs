/*
 * Styles pickers that carry an image with a white one-pixel outline and that drawable resource at
 * the right edge, centres their text and fills it with a fixed prompt. OnElementChanged layers the
 * outline from AddPickerStyles under the bitmap from GetDrawable. Pickers with no image are left
 * unchanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Content;
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomLanguagePicker), typeof(ALNOVEX.Shell.Droid.CustomLanguagePickerRenderer))]
namespace ALNOVEX.Shell.Droid
{
    

    public class CustomLanguagePickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        private Context _context;
        public CustomLanguagePickerRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            CustomLanguagePicker ccsPicker = (CustomLanguagePicker)Element;
            if (Control != null && Element != null && !string.IsNullOrEmpty(ccsPicker.Image))
            {
                Control.Background = AddPickerStyles(ccsPicker.Image);
                Control.Gravity = GravityFlags.Center;
                // This is written after base setup, so it replaces whatever text the base renderer
                // had applied by then.
                Control.Text = "Select a Language";
            }
        }

        private LayerDrawable AddPickerStyles(string image)
        {
            var shape = new ShapeDrawable();
            shape.Paint.Color = Android.Graphics.Color.White;
            shape.Paint.SetStyle(Paint.Style.Stroke);
            shape.Paint.StrokeWidth = 1;
            // The 25 pixels of horizontal padding keep the text clear of the outline, and there is
            // no vertical padding.
            shape.SetPadding(25, 0, 25, 0);

            Drawable img = GetDrawable(image);

            // The outline is layer 0, drawn beneath the image, and the zero inset stretches it
            // over the whole background.
            LayerDrawable layerDrawable = new LayerDrawable(new Drawable[] { shape, img });
            layerDrawable.SetLayerInset(0, 0, 0, 0, 0);

            return layerDrawable;
        }

        private BitmapDrawable GetDrawable(string image)
        {
            int resID = Resources.GetIdentifier(image, "drawable", Context.PackageName); 
            // Looks the image up by resource name in this package, so the name must resolve to a
            // bitmap drawable for the cast to succeed.
            var bitmap = ((BitmapDrawable)AndroidX.Core.Content.ContextCompat.GetDrawable(Context, resID)).Bitmap;
            return new BitmapDrawable(Resources, bitmap)
            {
                Gravity = GravityFlags.Right
            };
        }
    }
}
