/*
 * Reloads the page's search web view when a PageRefreshEvent arrives carrying true, and listens
 * for that event only between OnAppearing and OnDisappearing. Through IAnimationPage, the page
 * also supplies a short slide-from-bottom animation.
 */
using System;
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using FormsControls.Base;
using Plugin.Fingerprint.Abstractions;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.DORREZO.ResourceLibrary.Views
{
    /// <summary>
    /// Landing page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResourceLibraryLandingPage : ContentPage, IAnimationPage
    {

        /// <summary>
        /// Kept so that the same event instance can be subscribed and unsubscribed in the
        /// appearance hooks.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly IApplicationStore _applicationStore;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ALNOVEX.DORREZO.ResourceLibrary.Views.ResourceLibraryLandingPage"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation Service</param>
        public ResourceLibraryLandingPage(IEventAggregator eventAggregator,
                         IDeviceInfoService deviceInfoService,
                         INavigationService navigationService,
                         IFingerprint fingerprint, IApplicationStore applicationStore)
        {
            // Builds the XAML tree, which creates SearchWebView; RefreshPage depends on it
            // existing.
            InitializeComponent();
            _eventAggregator = eventAggregator;
            _applicationStore = applicationStore;
        }

        protected override void OnAppearing()
        {
            // Subscribes on every appearance; OnDisappearing removes the handler again, so the
            // page holds a single handler and one refresh event reloads the web view once.
            _eventAggregator.GetEvent<PageRefreshEvent>().Subscribe(RefreshPage);
        }

        protected override void OnDisappearing()
        {
            // Refresh events published while the page is hidden are dropped and not replayed when
            // the page returns.
            _eventAggregator.GetEvent<PageRefreshEvent>().Unsubscribe(RefreshPage);
            
        }

        public IPageAnimation PageAnimation
        {
            get
            {
                // A fresh animation object is built on every read of this property.
                return new SlidePageAnimation
                {
                    Duration = AnimationDuration.Short,
                    Subtype = AnimationSubtype.FromBottom,
                };
            }
        }

        /// <summary>
        /// Both animation hooks are empty; they exist only to satisfy IAnimationPage.
        /// </summary>
        public void OnAnimationFinished(bool isPopAnimation)
        {

        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }

        public void RefreshPage(bool ShouldPageRefresh)
        {
            // A false payload leaves the page as it is; true reloads the web view's current
            // content.
            if (ShouldPageRefresh)
            {
                SearchWebView.Refresh();
            }
        }

    }
}
