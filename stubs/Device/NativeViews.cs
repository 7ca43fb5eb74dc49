// Stand-in device: the native side of the pages on the screen. As Android does, it makes the renderers (part 017
// exports its own for NavigationPage and ContentPage) on the stand-in views, lays them out and tells them when
// their window shows or hides, so that what those renderers add (toolbar buttons, messages) reaches a person.
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace StandIn.Device
{
    public class NativeViews
    {
        readonly List<IVisualElementRenderer> _attached = new List<IVisualElementRenderer>();
        bool _away;

        /// <summary>
        /// Runs on the main thread after each piece of work: the navigation pages and the content page in front get
        /// their renderer once (kept on the page) and a layout.
        /// </summary>
        public void Follow(Application app, List<Page> chain, bool changed)
        {
            var away = Android.StandInDevice.IsSleeping;
            if (away != _away)
            {
                _away = away;
                foreach (var renderer in _attached.ToList())
                {
                    renderer.View.DispatchWindowVisibilityChanged(away ? ViewStates.Gone : ViewStates.Visible);
                    renderer.View.DispatchWindowFocusChanged(!away);
                }
            }
            var activity = Android.StandInDevice.CurrentActivity;
            if (activity == null)
                return;
            if (changed)
            {
                var held = new HashSet<Page>(app.MainPage.Navigation.ModalStack.Prepend(app.MainPage).SelectMany(Held));
                // As a view leaving the window does, a page's renderer that goes (and the views' renderers in it) hears it is gone.
                foreach (var renderer in _attached.Where(r => !(r.Element is Page page) || !held.Contains(page)).ToList())
                {
                    _attached.Remove(renderer);
                    renderer.View.DispatchWindowVisibilityChanged(ViewStates.Gone);
                }
            }
            foreach (var page in chain.Where(p => p is NavigationPage || (p == chain.Last() && p is ContentPage)))
            {
                var renderer = Platform.GetRenderer(page);
                var created = renderer == null;
                if (created)
                {
                    renderer = Platform.CreateRendererWithContext(page, activity);
                    _attached.Add(renderer);
                }
                // Each pass is a frame: a renderer's own changes (a page's bar shown, a title) show on the next layout.
                renderer.View.Layout(0, 0, Android.StandInDevice.WidthPixels, Android.StandInDevice.HeightPixels);
                if (created)
                    renderer.View.DispatchWindowVisibilityChanged(_away ? ViewStates.Gone : ViewStates.Visible);
                if (page == chain.Last())
                    FollowViews(page, (ViewGroup)renderer.View);
            }
        }

        /// <summary>
        /// The views inside the page in front that an exported renderer is for (part 017's map, entries...) get it once
        /// (kept on the view), inside the page's native view, and a layout in the box the page gives them.
        /// </summary>
        void FollowViews(Page page, ViewGroup pageView)
        {
            var density = Android.StandInDevice.Density;
            foreach (var view in Descendants(page).OfType<Xamarin.Forms.View>().ToList())
            {
                var renderer = Platform.GetRenderer(view);
                if (renderer == null)
                {
                    var type = Xamarin.Forms.Internals.Registrar.Registered.GetHandlerTypeForObject(view);
                    if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
                        continue;
                    renderer = Platform.CreateRendererWithContext(view, pageView.Context);
                    pageView.AddView(renderer.View);
                    renderer.View.DispatchWindowVisibilityChanged(_away ? ViewStates.Gone : ViewStates.Visible);
                }
                var box = view.Bounds.Width > 0 ? view.Bounds : new Rectangle(0, 0, Android.StandInDevice.WidthPixels / density, view.HeightRequest > 0 ? view.HeightRequest : Android.StandInDevice.HeightPixels / density);
                renderer.View.Layout((int)(box.X * density), (int)(box.Y * density), (int)(box.Right * density), (int)(box.Bottom * density));
            }
        }

        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>The native views the renderer of a navigation page shows in its toolbar, when the toolbar shows.</summary>
        public static IEnumerable<Android.Widget.TextView> ToolbarViews(NavigationPage page)
        {
            var toolbar = Platform.GetRenderer(page)?.View.Descendants().OfType<Toolbar>().FirstOrDefault();
            if (toolbar == null || toolbar.Visibility != ViewStates.Visible)
                return Enumerable.Empty<Android.Widget.TextView>();
            return toolbar.Children.OfType<Android.Widget.TextView>().Where(v => v.Visibility == ViewStates.Visible && !string.IsNullOrEmpty(v.Text));
        }

        /// <summary>The page and the pages it holds (a navigation stack, a menu and its detail, tabs).</summary>
        static IEnumerable<Page> Held(Page page) =>
            new[] { page }.Concat(((IElementController)page).LogicalChildren.OfType<Page>().SelectMany(Held));
    }
}
