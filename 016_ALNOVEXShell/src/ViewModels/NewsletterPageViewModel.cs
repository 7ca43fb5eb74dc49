/*
 * Backs a newsletter page that lists issues by year for the program stored under "BENEFIT_NAME".
 * The constructor builds the yearly groups from literals, derives the year list from them and
 * preselects the first year. Setting SelectedYear refills NewsletterListByYear with that year's
 * issues, so the picker drives the list through that setter. Tapping an issue sends an analytics
 * tap with its volume and issue, then asks the PDF handler to open its file. Appearing and
 * disappearing analytics events are sent from Initialize and OnNavigatedFrom.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ALNOVEX.Shell.Helpers;
using ALNOVEX.Shell.Model;
using Microsoft.AppCenter.Analytics;
using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using ALNOVEX.Mobile.Mvvm;
using Xamarin.Forms;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;

namespace ALNOVEX.Shell.ViewModels
{
    public class NewsletterPageViewModel : ViewModelBase, IInitialize
    {
        #region Variables

        /// <summary>
        /// Read once in the constructor for the program name that picks which newsletters exist.
        /// </summary>
        private IApplicationStore _applicationStore { get; set; }

        /// <summary>
        /// Opens an issue's PDF by file name when OpenPDFCommand runs.
        /// </summary>
        public IPDFHandler _PDFHandler;

        private readonly IAppCenterAnalyticsService _analyticsService;

        private readonly IFileLoggerService _fileLoggerService;
        
        private string _volume;
        private string _issue;
        private string _volumeAndIssue;
        private string _coverImage;
        private string _summary;
        private string _year;
        private ObservableCollection<YearlyNewsletters> _newsletterPickerList;
        private List<YearsIssuedNewsletter> _yearList;
        private YearsIssuedNewsletter _selectedYear;
        private ObservableCollection<Newsletter> _newsletterListByYear;

        #endregion

        #region Properties

        /// <summary>
        /// The command parameter is the tapped Newsletter, passed unchanged to OpenPDF.
        /// </summary>
        public ICommand OpenPDFCommand { get; }

        private string programName { get; set; }

        public string Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                SetProperty(ref _volume, value);
            }
        }

        public string Issue
        {
            get
            {
                return _issue;
            }
            set
            {
                SetProperty(ref _issue, value);
            }
        }

        public string VolumeAndIssue
        {
            get
            {
                // The getter builds the text from Volume and Issue each time, e.g. "Volume 12" and
                // "Issue 3" give "Volume 12, Issue 3".
                return _volume + ", " + _issue;
            }
            set
            {
                SetProperty(ref _volumeAndIssue, value);
            }
        }

        public string CoverImage
        {
            get
            {
                return _coverImage;
            }
            set
            {
                SetProperty(ref _coverImage, value);
            }
        }

        public string Summary
        {
            get
            {
                return _summary;
            }
            set
            {
                SetProperty(ref _summary, value);
            }
        }

        public string Year
        {
            get
            {
                return _year;
            }
            set
            {
                SetProperty(ref _year, value);
            }
        }

        public ObservableCollection<YearlyNewsletters> NewsletterPickerList
        {
            get
            {
                return _newsletterPickerList;
            }
            set
            {
                SetProperty(ref _newsletterPickerList, value);
            }
        }

        public List<YearsIssuedNewsletter> YearList
        {
            get
            {
                return _yearList;
            }
            set
            {
                SetProperty(ref _yearList, value);
            }
        }

        public YearsIssuedNewsletter SelectedYear
        {
            get
            {
                return _selectedYear;
            }
            set
            {
                SetProperty(ref _selectedYear, value);
                // A null selection leaves the current list in place instead of clearing it.
                if (_selectedYear != null)
                {
                    // The list is rebuilt from NewsletterPickerList, so that collection must be
                    // set before a year is selected.
                    NewsletterListByYear = RenderNewsletterList(_selectedYear.Year);
                }
            }
        }

        public ObservableCollection<Newsletter> NewsletterListByYear
        {
            get
            {
                return _newsletterListByYear;
            }
            set
            {
                SetProperty(ref _newsletterListByYear, value);
            }
        }
        #endregion

         #region Constructor

        public NewsletterPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IApplicationStore applicationStore, IPageDialogService pageDialogService, IPDFHandler PDFHandler, IAppCenterAnalyticsService analyticsService, IFileLoggerService fileLoggerService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            _analyticsService = analyticsService;
            _fileLoggerService = fileLoggerService;
            OpenPDFCommand = new Command<Newsletter>(OpenPDF);
            _PDFHandler = PDFHandler;
            // Without a stored program name, the picker, year and issue lists all stay null.
            if(_applicationStore.Properties.ContainsKey("BENEFIT_NAME"))
            {
                // The stored value is turned into text with ToString before it is matched against
                // known program names.
                NewsletterPickerList = GetAllNewsletters(_applicationStore.Properties["BENEFIT_NAME"].ToString());

                // Years keep the order of the yearly groups, and the first one is preselected; a
                // program without newsletters gets an empty list.
                YearList = GetYearList();
                SelectedYear = YearList.Count > 0 ? YearList[0] : null;
                NewsletterListByYear = RenderNewsletterList(SelectedYear?.Year);
            }            

            // The page name is set at construction so the later appearing, tap and disappearing
            // events are reported under this page.
            _analyticsService.SetPageName(AnalyticEventProperties.NewsletterPage.PageName);
        }

        #endregion
        #region Private Function

        /// <summary>
        /// This function gets the newsletter list for the year that is selected in the Picker. 
        /// </summary>
        /// <param name="year"> This is the selected year from year picker </param>
        private YearlyNewsletters GetSelectedNewsletter(string year)
        {
            //This is the newsletter that matches the year from Picker
            var requestedNewsletter = new YearlyNewsletters();

            //Get the selected Year's newsletter
            foreach (var newsletter in NewsletterPickerList)
            {
                // The loop does not stop at a match, so if two groups share a year the last one
                // wins. With no match, the empty group created above is returned.
                if (newsletter.YearIssued.Equals(year))
                {
                    requestedNewsletter = newsletter;
                }
            }
            return requestedNewsletter;
        }

        /// <summary>
        /// This functions renders a list of years to show in the year picker. 
        /// </summary>
        /// <returns> This return a list of years. </returns>
        private List<YearsIssuedNewsletter> GetYearList()
        {
            // One entry per yearly group, in group order. The year texts are copied as they stand,
            // without sorting or removing duplicates.
            var YearList = new List<YearsIssuedNewsletter>();
            foreach (var newsletter in NewsletterPickerList)
            {
                YearList.Add(new YearsIssuedNewsletter { Year = newsletter.YearIssued });
            }
            return YearList;
        }

        /// <summary>
        /// This functions returns newsletter details depending on the program. 
        /// </summary>
        /// <param name="programName"> It is selected program </param>
        /// <returns> It returns a list of YearlyNewsletter depending on the program. </returns>
        private ObservableCollection<YearlyNewsletters> GetAllNewsletters(string programName)
        {

            var newsletterPickerList = new ObservableCollection<YearlyNewsletters>();

            // The match is exact and case-sensitive. Any other program name, such as
            // "hasactiveandfit", yields an empty collection.
            if (programName.Equals("HasActiveAndFit"))//check if the program is Active and Fit
            {
                newsletterPickerList = new ObservableCollection<YearlyNewsletters>
                {
                   new YearlyNewsletters
                   {
                       // The only data here is one year, 2021, holding one issue, so the year
                       // picker has a single entry.
                       YearIssued = "2021",
                       NewsletterList = new ObservableCollection<Newsletter>()
                       {
                           new Newsletter
                           {
                               VolumeAndIssue = "Volume 12, Issue 3",
                               Volume = "Volume 12",
                               Issue = "Issue 3",
                               CoverImage = "newslettercover_af_q3.png",
                               Summary = "This issue of the Active&Fit® newsletter catches you up on digital gyms and virtual workouts, eating clean, tips when coming back from an injury, and a checklist for smart outdoor adventures.",
                               PDFName = "af_q3_2021.pdf"
                           },
                       }
                   },
                };
            }


            // A new collection is returned on each call, so the bound list is replaced rather than
            // changed in place.
            return newsletterPickerList;
        }

        /// <summary>
        /// This function fills the newsletter for the year selected
        /// </summary>
        /// <param name="year"> It is the selected year from year picker </param>
        private ObservableCollection<Newsletter> RenderNewsletterList(string year)
        {
            // The result is never null, because GetSelectedNewsletter returns an empty group when
            // no year matches.
            var newsletterList = GetSelectedNewsletter(year);
            ObservableCollection<Newsletter> newsletters = new ObservableCollection<Newsletter>();
            // The items are copied into a new collection, so changing the displayed list leaves
            // the yearly group's own collection untouched.
            foreach (Newsletter newsletter in newsletterList?.NewsletterList)
            {
                newsletters.Add(newsletter);
            }
            return newsletters;
        }

        public void OpenPDF(Newsletter newsletter)
        {
            // The tap is recorded with the issue's combined label before the file opens, so it is
            // logged even if opening fails.
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Tap, AnalyticEventProperties.CreateProperty(AnalyticEventProperties.NewsletterPage.IssueKey, newsletter.VolumeAndIssue));
            // Only the PDF file name is passed on, e.g. the single issue here opens its file by
            // the name set in GetAllNewsletters.
            _PDFHandler.OpenPDF(newsletter.PDFName);
        }


        #endregion

        public void Initialize(INavigationParameters parameters)
        {
            // Runs after construction, so the page name set in the constructor already applies to
            // this event.
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageAppearing);
            _fileLoggerService.Info("Navigated to NewsletterPage");
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // The base handling runs first, then the disappearing event is sent and logged.
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageDisappearing);
            _fileLoggerService.Info("Navigating from NewsletterPage");
        }
    }
}
