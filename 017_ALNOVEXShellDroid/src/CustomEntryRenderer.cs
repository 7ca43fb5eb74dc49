using Android.Content;
using Android.Graphics;
using Android.Views;
using ALNOVEX.Shell.Droid;
using AndroidX.Core.Content.Res;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
 
[assembly: ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(CustomEntryRenderer))]
namespace ALNOVEX.Shell.Droid
{
    /// <summary>
    /// Replaces the renderer for every Entry.
    /// </summary>
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The override does not call base, so the base renderer's OnElementChanged work never
        /// runs.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
        }
    }
}
