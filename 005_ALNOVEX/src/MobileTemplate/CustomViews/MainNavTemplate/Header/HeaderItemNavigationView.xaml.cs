/*
 * Renders one header button that asks the app to navigate when tapped. It does this by publishing
 * a TemplateNavigationEvent through Prism's event aggregator instead of navigating itself. Two
 * constructors cover an image button and a text label button. Each copies its settings from the
 * given model and makes the view its own binding context, so bindings resolve against these
 * properties and TapOnButtonCommand. The command runs TapOnButton, which chooses the event payload
 * from the stored navigation type.
 */
using ALNOVEX.MobileTemplate.Enums;
using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Models;
using ALNOVEX.MobileTemplate.Models.Events;
using ALNOVEX.MobileTemplate.Models.HeaderItems;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Navigation;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileTemplate.CustomViews.MainNavTemplate.Header
{
    public partial class HeaderItemNavigationView : ContentView
    {
        private ICommand tapOnButtonCommand;

        #region Public Properties

        public string ViewAutomationId { get; }


        public string ImageName { get; }
        public string ButtonText { get; }

        public Color ButtonTextColor { get; }
        #endregion


        #region Private Properties

        private string _navigationToPageKey { get; }
        private IEventAggregator _eventAggregator { get; }

        private EnumNavigationType _navigationType { get; }

        #endregion



        /// <summary>
        /// Image-button form, where ButtonText and ButtonTextColor keep their defaults.
        /// </summary>
        public HeaderItemNavigationView(IEventAggregator eventAggregator, HeaderItemNavigationButton headerItemNavigationButton)
        {
            InitializeComponent();
            // The automation id is suffixed with the image name: an image name "menu" yields
            // "HeaderItemNavigationView_Button_menu".
            NavigationButton.SetAutomationId("HeaderItemNavigationView_Button_" + headerItemNavigationButton.ImageName);// added for automation testing
            _eventAggregator = eventAggregator;
            ImageName = headerItemNavigationButton.ImageName;
            _navigationToPageKey = headerItemNavigationButton.NavigationToPageKey;
            _navigationType = headerItemNavigationButton.NavigationType;

            BindingContext = this;
        }

        /// <summary>
        /// Text-button form, where ImageName stays null and the automation id is suffixed with the
        /// button text.
        /// </summary>
        public HeaderItemNavigationView(IEventAggregator eventAggregator, HeaderItemNavigationLabelButton headerItemNavigationLabelButton)
        {
            InitializeComponent();
            NavigationButton.SetAutomationId("HeaderItemNavigationView_Button_" + headerItemNavigationLabelButton.ButtonText);// added for automation testing

            _eventAggregator = eventAggregator;
            ButtonText = headerItemNavigationLabelButton.ButtonText;
            ButtonTextColor = headerItemNavigationLabelButton.ButtonTextColor;
            _navigationToPageKey = headerItemNavigationLabelButton.NavigationToPageKey;
            _navigationType = headerItemNavigationLabelButton.NavigationType;

            BindingContext = this;
        }

        /// <summary>
        /// The command is created on first read and the same instance is reused afterwards.
        /// </summary>
        public ICommand TapOnButtonCommand => tapOnButtonCommand ?? (tapOnButtonCommand = new DelegateCommand(TapOnButton));

        private void TapOnButton()
        {
            // Any navigation type other than these two publishes nothing.
            switch (_navigationType)
            {
                case EnumNavigationType.NavigateToKey:
                    // Subscribers receive the page key stored at construction.
                    _eventAggregator.GetEvent<TemplateNavigationEvent>().Publish(new TemplateNavigationEventArgs() { NavigateToPageKey = _navigationToPageKey });
                    break;
                case EnumNavigationType.NavigateGoBack:
                    // Go-back uses the same event with a different args type, so subscribers tell
                    // the two cases apart by that type.
                    _eventAggregator.GetEvent<TemplateNavigationEvent>().Publish(new TemplateGoBackNavigationEventArgs());
                    break;
            }
        }
    }
}
