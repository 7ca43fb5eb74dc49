/*
 * Code-behind for the slide menu page. It slides in from the left and rebuilds its list of
 * navigation views from the injected template control each time it appears. Groups are flattened
 * into a category header, their child views and a grey spacer. The back button is routed to the
 * view model's close command.
 */
using FormsControls.Base;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ALNOVEX.MobileTemplate.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALNOVEX.MobileTemplate.CustomViews.SlideMenu;
using ALNOVEX.MobileTemplate.Templates.MainNavigation;
using ALNOVEX.MobileTemplate.Models;

namespace ALNOVEX.MobileTemplate.Views
{
    public partial class SlideMenu : ContentPage, IAnimationPage
    {
        private readonly IMainNavTemplateControl _mainNavTemplateControl;
        public SlideMenu(IMainNavTemplateControl mainNavTemplateControl)
        {
            _mainNavTemplateControl = mainNavTemplateControl;
            InitializeComponent();
        }

        /// <summary>
        /// Clears the stack first so repeated appearances do not duplicate entries. For example,
        /// [group A with children c1, c2; item X] becomes header A, c1, c2 (divider hidden),
        /// spacer, X. If the group were last, no spacer would follow it.
        /// </summary>
        private void BuildContent(IList<NavItemView> navItemViews)
        {
          navStackLayout.Children.Clear();
          for (var i = 0; i < navItemViews.Count; i++)
          {
            // This is an exact type comparison, so a subclass of NavItemGroupView is added as a
            // single view instead of being flattened.
            if (navItemViews[i].GetType() == typeof(NavItemGroupView))
            {
              var navItemGroupView = (NavItemGroupView) navItemViews[i];
              navStackLayout.Children.Add(new NavItemCategoryView(new NavItemCategory(navItemGroupView.Title, 1)));
              for (var j = 0; j < navItemGroupView.ChildNavItemViews.Count; j++)
              {
                var childNavigationItemView = navItemGroupView.ChildNavItemViews[j];
                navStackLayout.Children.Add(childNavigationItemView);
                // Only the last child of a group loses its divider, and only if it is a
                // NavItemNavigationView. The spacer that follows separates it from the next entry.
                if (j + 1 == navItemGroupView.ChildNavItemViews.Count && childNavigationItemView is NavItemNavigationView)
                {
                  (childNavigationItemView as NavItemNavigationView).Divider.IsVisible = false;
                }
              }

              var dividerView = new BoxView
              {
                BackgroundColor = Color.FromHex("#f9f9f9"),
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.Center
              };
              // The spacer is skipped only when the group is the last entry of the whole list.
              if (i != navItemViews.Count-1)
              {
                navStackLayout.Children.Add(dividerView);
              }

            }
            else
            {
              navStackLayout.Children.Add(navItemViews[i]);
            }
          }

        }

        /// <summary>
        /// A new animation object is returned on every read: a short slide from the left.
        /// </summary>
        public IPageAnimation PageAnimation { get => new SlidePageAnimation { Subtype = AnimationSubtype.fromLeft, Duration = AnimationDuration.Short }; }

        public void OnAnimationFinished(bool isPopAnimation)
        {

        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var navItemViews = _mainNavTemplateControl.GetNavItemViews();
            // A null or empty list leaves the previously built content in place.
            if (navItemViews !=null && navItemViews.Count > 0)
            {
              BuildContent(navItemViews);
            }
        }

        /// <summary>
        /// Requires the binding context to be a SlideMenuViewModel. Returning true leaves closing
        /// to the view model's command.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((SlideMenuViewModel)BindingContext).TapOnCloseButtonCommand.Execute(null);
            return true;
        }
    }
}
