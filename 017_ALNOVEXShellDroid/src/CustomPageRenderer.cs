/*
 * Tracks the ContentPage behind each rendered page and sends a "FocusChanged" MessagingCenter
 * message, with that page as sender, whenever the page's window becomes visible. Shared code can
 * subscribe to react when a page comes back into view.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using ALNOVEX.Shell.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ContentPage), typeof(CustomPageRenderer))]
namespace ALNOVEX.Shell.Droid
{

    public class CustomPageRenderer : PageRenderer
    {

        private ContentPage page;

        public CustomPageRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // A page that is not a ContentPage leaves this field null, and a null NewElement
                // keeps the previous value.
                page = e.NewElement as ContentPage;
            }
        }

        protected override void OnWindowVisibilityChanged([GeneratedEnum] ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);
            if (visibility == ViewStates.Visible)
            {
                MessagingCenter.Send(page, "FocusChanged");
            }

        }
    }
}
