/*
 * Shows contact details for the user's fitness programs and acts on phone and email taps. The
 * constructor adds one entry from the stored BENEFIT_NAME unless it is missing or "None", and
 * OnNavigatedTo adds another whenever the navigation parameters carry BENEFIT_NAME.
 * GetProgramContactInfo maps a benefit name to a program key, asks the contact-us data service for
 * that program's details and copies them into a ProgramInfo. The call command dials the tapped
 * entry's number, while the email command and the analytics labels read the first list entry.
 */
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Templates;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Prism.Navigation;
using Prism.Events;
using Prism.Logging;
using Prism.Services;
using Prism.AppModel;
using Xamarin.Forms;

using ALNOVEX.Mobile.FitApp.UserProfile.Models;

namespace ALNOVEX.Mobile.FitApp.UserProfile.ViewModels
{
    public class MyAccountContactUsPageViewModel : ViewModelBase
    {
        private readonly IApplicationStore _applicationStore;
        private readonly IMessagingHelper _messagingHelper;
        private readonly IXamarinFormsDevice _xamarinFormsDevice;
        private readonly IAnalyticsService _analyticsService;
        private readonly IContactUsDataService _contactUsDataService;
        /// <summary>
        /// An ObservableCollection, so entries added after construction still reach a bound list
        /// view.
        /// </summary>
        public ObservableCollection<ProgramInfo> ProgramInfoList { get; set; }

        public MyAccountContactUsPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IAnalyticsService analyticsService,
            IApplicationStore applicationStore,
            IMessagingHelper messagingHelper,
            IXamarinFormsDevice xamarinFormsDevice,
            IContactUsDataService contactUsDataService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            _messagingHelper = messagingHelper;
            _xamarinFormsDevice = xamarinFormsDevice;
            _analyticsService = analyticsService;
            _contactUsDataService = contactUsDataService;
            ProgramInfoList = new ObservableCollection<ProgramInfo>();
            MakePhoneCallCommand = new Command<object>(MakePhoneCallHandler);
            SendEmailCommand = new Command(SendEmailHandler);
            if (_applicationStore.Properties.ContainsKey("BENEFIT_NAME") && _applicationStore.Properties["BENEFIT_NAME"].ToString() != "None")
            {
                // The stored benefit is requested with the logged-in flag set to true.
                ProgramInfoList.Add(GetProgramContactInfo(_applicationStore.Properties["BENEFIT_NAME"].ToString(), true));
            }
            _analyticsService.SetPageName(AnalyticEventProperties.MyAccountContactUsPage.PageName);
        }

        public ProgramInfo GetProgramContactInfo(string benefitType, bool isUserLoggedIn = false)
        {
            var programInfo = new ProgramInfo();
            String targetControl = "";
            // HAS_INCENTIVES is parsed with Convert.ToBoolean. A missing key or a null value gives
            // false, and text other than "true" or "false" in any letter case throws.
            bool hasIncentive = _applicationStore.Properties.ContainsKey("HAS_INCENTIVES") ? Convert.ToBoolean(_applicationStore.Properties["HAS_INCENTIVES"]?.ToString()) : false;

            // Active and Fit maps to EXERCISEREWARDS when incentives are on, and to ACTIVEANDFIT
            // otherwise. An unknown benefit leaves the key empty, and the service is still called
            // with it.
            switch (benefitType)
            {
                case "HasActiveAndFit":
                    targetControl = (hasIncentive) ? "EXERCISEREWARDS" : "ACTIVEANDFIT";
                    break;
                case "HasSilverAndFit":
                    targetControl = "SILVERANDFIT";
                    break;
                case "HasHealthyRoads":
                    targetControl = "HEALTHYROADS";
                    break;
                default:
                    break;
            }

            // The lines below read BusinessInfo, its Address and its BusinessHrs from the result,
            // so the service has to return all three.
            var contactDetails = _contactUsDataService.GetContactUsDetails("All", targetControl, isUserLoggedIn);
            programInfo.ProgramName = contactDetails.BusinessInfo.Address.ProductName;
            // Keeps at most the first 14 characters of the phone text and then removes hyphens. A
            // missing or empty phone gives an empty number.
            programInfo.PhoneNumber = string.IsNullOrEmpty(contactDetails.BusinessInfo.Phone) ? "" : contactDetails.BusinessInfo.Phone.Substring(0, Math.Min(14, contactDetails.BusinessInfo.Phone.Length)).Replace("-", "");

            // The label keeps the phone text exactly as received, while PhoneNumber holds the
            // trimmed, hyphen-free form used for dialing.
            programInfo.PhoneNumberLabel = contactDetails.BusinessInfo.Phone;
            programInfo.DayOfOperation = contactDetails.BusinessInfo.BusinessHrs.Day;
            programInfo.TimeOfOperation = contactDetails.BusinessInfo.BusinessHrs.Time;
            programInfo.ProgramEmail = contactDetails.BusinessInfo.Email;
            programInfo.RecipientName = contactDetails.BusinessInfo.Address.ProductName;
            programInfo.ProgramAddress1 = contactDetails.BusinessInfo.Address.Address1;
            programInfo.ProgramAddress2 = contactDetails.BusinessInfo.Address.Address2;
            programInfo.SuperScript = getSuperScript(contactDetails);

            return programInfo;
        }

        /// <summary>
        /// Returns "®" for "registered" and "™" for "trademark", compared case-insensitively, and
        /// null for anything else, including a missing type or missing details.
        /// </summary>
        private string getSuperScript(ContactUsDetail contactDetails)
        {
            var IPType = contactDetails?.BusinessInfo?.IntellectualPropertyType;


            if (!string.IsNullOrEmpty(IPType))
            {
                if (IPType.ToLower() == "registered")
                {
                    return "®";
                }
                else if (IPType.ToLower() == "trademark")
                {
                    return "™";
                }
            }

            return null;


        }


        public ICommand MakePhoneCallCommand { get; set; }

        /// <summary>
        /// The tapped item is read with an "as" cast, and nothing happens unless the device reports
        /// that it can place a call. The analytics label uses the first entry's program name even
        /// when a later entry was tapped.
        /// </summary>
        private void MakePhoneCallHandler(object programInfo)
        {
            var sender = programInfo as ProgramInfo;

            if (_messagingHelper.CanMakePhoneCall())
            {
                _messagingHelper.MakePhoneCall(sender.PhoneNumber);
                _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Click, AnalyticEventProperties.CreateProperty("Phone Link Clicked", ProgramInfoList[0].ProgramName));
            }
        }

        public ICommand SendEmailCommand { get; set; }

        private void SendEmailHandler()
        {
            // Always emails the first entry's address, so this handler relies on ProgramInfoList
            // holding at least one entry.
            var programEmail = this.ProgramInfoList[0].ProgramEmail;
            _xamarinFormsDevice.OpenUri(new Uri("mailto:" + programEmail));
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Click, AnalyticEventProperties.CreateProperty("Email Link Clicked", ProgramInfoList[0].ProgramEmail));
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {   
            // Each navigation that carries BENEFIT_NAME appends a further entry with the logged-in
            // flag false, and nothing in this class clears the list.
            if (parameters != null && parameters.ContainsKey("BENEFIT_NAME"))
            {  
                ProgramInfoList.Add(GetProgramContactInfo(parameters.GetValue<string>("BENEFIT_NAME"), false));
            }
            
            base.OnNavigatedTo(parameters);
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageView);
        }
        
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Exit);
        }
    }
}
