/*
 * Builds a slide-menu row from a NavItemSwitch: a label bound to this view's title, and a switch
 * that starts at the item's IsToggled value and forwards each toggle to the item's command.
 */
using ALNOVEX.MobileTemplate.Models;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.CustomViews.SlideMenu
{
    /// <summary>
    /// Slide-menu item with a switch; each toggle runs the item's TappedOnSwitchCommand with the
    /// new value.
    /// </summary>
    public class NavItemSwitchView : NavItemView
    {
        public NavItemSwitchView(NavItemSwitch navItem)
        {
            NavItemTitle = navItem.Title;
            var label = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            label.SetBinding(Label.TextProperty, new Binding(nameof(NavItemTitle), source: this));
            var itemSwitch = new Switch { IsToggled = navItem.IsToggled, VerticalOptions = LayoutOptions.Center };
            itemSwitch.Toggled += (sender, e) =>
            {
                // When the command is missing or CanExecute returns false, the switch stays moved
                // but nothing runs; the value is not reverted.
                if (navItem.TappedOnSwitchCommand?.CanExecute(e.Value) == true)
                {
                    navItem.TappedOnSwitchCommand.Execute(e.Value);
                }
            };
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(17, 10), Children = { label, itemSwitch } };
        }
    }
}
