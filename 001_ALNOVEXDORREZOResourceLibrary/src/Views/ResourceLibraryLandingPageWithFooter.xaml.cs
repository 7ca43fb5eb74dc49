/*
 * Builds a Xamarin.Forms page that wraps its content in a shared main-navigation template, with a
 * centered bold "Resource Library" title, and reloads an embedded web view when asked. The
 * constructor first builds the header label and the template, then hands the template to the
 * XAML-defined navigation control and rearranges it. While the page is visible it listens for
 * PageRefreshEvent, and a true payload reloads SearchWebView. Through IAnimationPage it also
 * supplies a fast slide-from-bottom transition.
 */
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.MobileTemplate.Templates.MainNavigation;
using Plugin.Fingerprint.Abstractions;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using System;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.DORREZO.ResourceLibrary.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResourceLibraryLandingPageWithFooter : ContentPage, IAnimationPage
    {
        /// <summary>
        /// Used only to subscribe to and unsubscribe from PageRefreshEvent as the page appears and
        /// disappears.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly IApplicationStore _applicationStore;

        public ResourceLibraryLandingPageWithFooter(IMainNavTemplateControl mainNavTemplateControl,
                                         IEventAggregator eventAggregator,
                                         IDeviceInfoService deviceInfoService,
                                         INavigationService navigationService,
                                         IFingerprint fingerprint,
                                         IApplicationStore applicationStore)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            _applicationStore = applicationStore;

            Label label = new Label
            {
                FontSize = 16,
                FontFamily = "Karla",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Resource Library"
            };


            // The header fills only its middle slot with the title; the first and last slots are
            // passed as null.
            MainNavHeaderControl topBar = new MainNavHeaderControl(null, label, null);

            // Tab items come from the injected control under the "ResourceLibrary" key, but this
            // page's own header goes into a newly built template.
            MainNavTemplateControl mainNavTemplate = new MainNavTemplateControl(eventAggregator, navigationService, deviceInfoService, fingerprint, null, mainNavTemplateControl.GetTabItemDic("ResourceLibrary"), topBar);

            myNavigation.SetMainNavTemplateControl(mainNavTemplate);
            myNavigation.Rearrange(true);

        }

        protected override void OnAppearing()
        {
            // Runs on every appearance; OnDisappearing removes the subscription again, so a
            // refresh runs once while this page is shown.
            _eventAggregator.GetEvent<PageRefreshEvent>().Subscribe(RefreshPage);
        }

        protected override void OnDisappearing()
        {
            // Passes the same method as Subscribe so the matching subscription is removed;
            // otherwise the hidden page would keep reacting to refresh events.
            _eventAggregator.GetEvent<PageRefreshEvent>().Unsubscribe(RefreshPage);
        }


        /// <summary>
        /// Each read of this property creates a new animation object.
        /// </summary>
        public IPageAnimation PageAnimation => new SlidePageAnimation
        {
            Subtype = AnimationSubtype.FromBottom,
            Duration = AnimationDuration.Fast
        };

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }



        /// <summary>
        /// Handler for PageRefreshEvent; a false payload leaves the web view untouched.
        /// </summary>
        public void RefreshPage(bool ShouldPageRefresh)
        {
            if (ShouldPageRefresh)
                SearchWebView.Refresh();
        }


    }
}
