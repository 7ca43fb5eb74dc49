/*
 * Registers a renderer for every Xamarin.Forms Entry on Android whose element-change handling only
 * defers to the base EntryRenderer, so entries render as the default renderer draws them.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using ALNOVEX.Shell.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
 
[assembly: ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(CustomEntryRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
        }
    }
}
