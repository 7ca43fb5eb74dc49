/*
 * Backs a page where the user picks one of three programs before seeing its contact details. The
 * constructor loads three embedded SVG logos through the image logo service into bindable image
 * sources. NavigateToContactInfoPageCommand passes the chosen program name on as "BENEFIT_NAME".
 * It then opens either the language assistance page or the contact-us page, depending on the
 * stored selection title. Analytics events for appearing, disappearing and each tap are reported
 * under the contact-us page name.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;
using Microsoft.AppCenter.Analytics;
using Prism.AppModel;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using static ALNOVEX.Mobile.SessionTracking.Utilities.Constants;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using Xamarin.Forms;
using Prism.Events;
using Device = Xamarin.Forms.Device;
using ImageSource = Xamarin.Forms.ImageSource;

namespace ALNOVEX.Shell.ViewModels
{
    public class ProgramSelectPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Nothing here assigns this list, so it stays null unless set from elsewhere.
        /// </summary>
        public ObservableCollection<ImageLogo> ProgramList { get; set; }

        private readonly IAppCenterAnalyticsService _analyticsService;
        private readonly IImageLogoService _imageLogoService;
        private readonly IApplicationStore _applicationStore;

        private ImageSource _AFImageSrc;
        public ImageSource AFImageSrc 
        { 
            get => _AFImageSrc; 
            set 
            { 
                SetProperty(ref _AFImageSrc, value); 
            } 
        }

        private ImageSource _HYRImageSrc;
        public ImageSource HYRImageSrc 
        { 
            get => _HYRImageSrc; 
            set 
            {
                SetProperty(ref _HYRImageSrc, value);
            }
        }

        private ImageSource _SFImageSrc;
        public ImageSource SFImageSrc { 
            get => _SFImageSrc; 
            set 
            { 
                SetProperty(ref _SFImageSrc, value); 
            } 
        }

        /// <summary>
        /// Starts null and is never changed here; the view binds to whatever is set later.
        /// </summary>
        private TimeSpan? _productImageCacheDuration = null;
        public TimeSpan? ProductImageCacheDuration
        {
            get => _productImageCacheDuration;
            set
            {
                SetProperty(ref _productImageCacheDuration, value);
            }
        }

        /// <summary>
        /// Stays 0 unless set from outside this class.
        /// </summary>
        private int _programLogoWidth;
        public int ProgramLogoWidth
        {
            get => _programLogoWidth;
            set
            {
                SetProperty(ref _programLogoWidth, value);
            }
        }

        public Command<string> NavigateToContactInfoPageCommand { get; }
        public ProgramSelectPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IAppCenterAnalyticsService analyticsService,
            IImageLogoService imageLogoService,
            IApplicationStore applicationStore
            ) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _imageLogoService = imageLogoService;         

            _analyticsService = analyticsService;
            // The page name is the contact-us page's, so this page's events are reported under
            // that name.
            _analyticsService.SetPageName(AnalyticEventProperties.ContactUsPage.PageName);
            
            _applicationStore = applicationStore;

            NavigateToContactInfoPageCommand = new Command<string>(NavigateToContactInfoPage);

            // Each logo is loaded once at construction from an embedded resource, so nothing is
            // reloaded when the page is shown again.
            AFImageSrc = GetProgramLogoSource("aflogocontactus.svg");
            HYRImageSrc = GetProgramLogoSource("hyrlogocontactus.svg");
            SFImageSrc = GetProgramLogoSource("sflogocontactus.svg");
        }


      
        private void NavigateToContactInfoPage(string attributeName)
        {

            var navigationParameters = new NavigationParameters();
            // The tapped program name, taken from the command parameter, becomes "BENEFIT_NAME" on
            // the next page.
            navigationParameters.Add("BENEFIT_NAME", attributeName);

            // "PROGRAM_SELECTION_TITLE" must already be in the store before the command runs.
            // Matching ignores case, e.g. "Language Assistance" opens LanguageAssistancePage,
            // while any other title opens MyAccountContactUsPage.
            if (_applicationStore.Properties["PROGRAM_SELECTION_TITLE"].ToString().ToLower().Equals("language assistance"))
            {
                // The navigation is not awaited, so the tap event below is sent as soon as
                // navigation starts.
                _navigationService.NavigateAsync("LanguageAssistancePage", navigationParameters);
            }
            else
            {
                _navigationService.NavigateAsync("MyAccountContactUsPage", navigationParameters);
            }
                

            // The event records the program name as "Selected Program" whichever page was opened.
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Tap, AnalyticEventProperties.CreateProperty("Selected Program", attributeName));
        }

        public ImageSource GetProgramLogoSource(string imageSource)
        {
            // Every logo is read from embedded resources, so the name passed in must match an
            // embedded file name.
            return _imageLogoService.GetImageAsString(ImageSourceType.Embedded, imageSource);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The base handling runs before the appearing event is sent, and OnNavigatedFrom below
            // keeps the same order.
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageAppearing);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageDisappearing);
        }
    }
}
