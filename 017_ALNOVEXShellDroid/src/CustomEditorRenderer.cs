/*
 * Replaces the Android renderer for every Forms Editor, removing the native control's default
 * background so that none is drawn.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Editor), typeof(ALNOVEX.Shell.Droid.CustomEditorRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomEditorRenderer : EditorRenderer
    {
        public CustomEditorRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            // Runs after base setup has created the native control; the null check covers updates
            // where no control exists.
            Control?.SetBackgroundColor(Xamarin.Forms.Color.Transparent.ToAndroid());
        }
    }
}
