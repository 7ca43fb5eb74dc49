/*
 * Provides the base for slide-menu item views, holding a title and a visibility flag as two-way
 * bindable properties that subclasses set and read.
 */
using ALNOVEX.MobileTemplate.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileTemplate.CustomViews.SlideMenu
{
    
    public class NavItemView : ContentView
    {

        #region Bindable Properties

        public static readonly BindableProperty NavItemTitleProperty =
            BindableProperty.Create(nameof(NavItemTitle), typeof(string), typeof(NavItemView), default(string), BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true, so items show unless explicitly hidden.
        /// </summary>
        public static readonly BindableProperty NavItemIsVisibleProperty =
            BindableProperty.Create(nameof(NavItemIsVisible), typeof(bool), typeof(NavItemView), true, BindingMode.TwoWay);

        #endregion



        /// <summary>
        /// Typed as object over a string property, so subclasses cast when reading, as Title does.
        /// </summary>
        public object NavItemTitle
        {
            get { return GetValue(NavItemTitleProperty); }
            set { SetValue(NavItemTitleProperty, value); }
        }

        public object NavItemIsVisible
        {
            get { return GetValue(NavItemIsVisibleProperty); }
            set { SetValue(NavItemIsVisibleProperty, value); }
        }

    }
}
