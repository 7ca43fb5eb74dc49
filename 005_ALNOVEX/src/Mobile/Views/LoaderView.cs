/*
 * Layers a main view and a loading overlay in one grid. The overlay is an activity indicator on
 * its own grid, created once and bound to this view's IsLoaderVisible and LoaderBackgroundColor.
 * The MainView change handler swaps the main view in underneath it. Both children sit in the same
 * single cell, so the overlay covers the main view whenever it is visible.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Views
{
    /// <summary>
    /// Shows MainView and, while IsLoaderVisible is true, a loader over it on LoaderBackgroundColor.
    /// </summary>
    public class LoaderView : ContentView
    {
        /// <summary>
        /// Changes to this property go through OnMainViewChanged, which updates the grid's
        /// children.
        /// </summary>
        public static readonly BindableProperty MainViewProperty =
            BindableProperty.Create(nameof(MainView), typeof(View), typeof(LoaderView), null, propertyChanged: OnMainViewChanged);

        public static readonly BindableProperty IsLoaderVisibleProperty =
            BindableProperty.Create(nameof(IsLoaderVisible), typeof(bool), typeof(LoaderView), false);

        public static readonly BindableProperty LoaderBackgroundColorProperty =
            BindableProperty.Create(nameof(LoaderBackgroundColor), typeof(Color), typeof(LoaderView), Color.Default);

        public static readonly BindableProperty LoaderSourceProperty =
            BindableProperty.Create(nameof(LoaderSource), typeof(string), typeof(LoaderView), null);

        private readonly Grid _grid;
        private readonly Grid _loader;

        public LoaderView()
        {
            _loader = new Grid { Children = { new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center } } };
            // source: this ties the overlay to this view's own properties rather than to the
            // inherited BindingContext.
            _loader.SetBinding(IsVisibleProperty, new Binding(nameof(IsLoaderVisible), source: this));
            _loader.SetBinding(BackgroundColorProperty, new Binding(nameof(LoaderBackgroundColor), source: this));
            // At this point the grid holds only the overlay; MainView is inserted before it later.
            _grid = new Grid { Children = { _loader } };
            Content = _grid;
        }

        public View MainView
        {
            get => (View)GetValue(MainViewProperty);
            set => SetValue(MainViewProperty, value);
        }

        public bool IsLoaderVisible
        {
            get => (bool)GetValue(IsLoaderVisibleProperty);
            set => SetValue(IsLoaderVisibleProperty, value);
        }

        public Color LoaderBackgroundColor
        {
            get => (Color)GetValue(LoaderBackgroundColorProperty);
            set => SetValue(LoaderBackgroundColorProperty, value);
        }

        /// <summary>
        /// Name of the loader animation file, e.g. "loader.json".
        /// </summary>
        public string LoaderSource
        {
            get => (string)GetValue(LoaderSourceProperty);
            set => SetValue(LoaderSourceProperty, value);
        }

        private static void OnMainViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (LoaderView)bindable;
            // Removing the old view first stops a reassignment from stacking two main views in the
            // grid. A null old or new value is skipped by the pattern checks.
            if (oldValue is View oldView)
            {
                view._grid.Children.Remove(oldView);
            }
            if (newValue is View newView)
            {
                // Index 0 keeps the loader on top of the main view.
                view._grid.Children.Insert(0, newView);
            }
        }
    }
}
