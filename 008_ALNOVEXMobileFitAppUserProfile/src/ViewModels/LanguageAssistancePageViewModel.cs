/*
 * Builds the language assistance list each time the page is navigated to. OnNavigatedTo resolves
 * the benefit name from the navigation parameters or the application store, then fills a single
 * list in two passes. AddSupportedLanguageOptions adds an entry for each culture that has its own
 * AppResources resource set, and AddCustomLanguageOptions appends fixed texts for further
 * languages. Every text embeds the phone number that GetProgramPhoneNumber chose for the benefit,
 * and Arabic, Urdu and Farsi receive its groups in reverse order. The finished list is published,
 * English is preselected when present, and page-view and exit events go to analytics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Events;
using Prism.Logging;
using Prism.Services;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.FitApp.UserProfile.Resources;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;
using ALNOVEX.Mobile.FitApp.UserProfile.Models;
using Prism.AppModel;

namespace ALNOVEX.Mobile.FitApp.UserProfile.ViewModels
{
    public class LanguageAssistancePageViewModel : ViewModelBase
    {
        private List<LanguageOption> _languageOptions;
        private LanguageOption _selectedLanguage;
        private readonly IAppCenterAnalyticsService _analyticsService;
        private readonly IApplicationStore _applicationStore;

        public List<LanguageOption> LanguageOptions
        {
            get => _languageOptions;
            set
            {
                _languageOptions = value;
                RaisePropertyChanged("LanguageOptions");
            }
        }
        public ICommand NavigateBackCommand { get; set; }
        /// <summary>
        /// Set in OnNavigatedTo before either Add method runs, and both Add methods read it to pick
        /// the phone number.
        /// </summary>
        private string BenefitName { get; set; }
        public LanguageOption SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                _selectedLanguage = value;
                RaisePropertyChanged("SelectedLanguage");
            }
        }
        public LanguageAssistancePageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore,
            IAppCenterAnalyticsService analyticsService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _analyticsService = analyticsService;
            _applicationStore = applicationStore;

            // GoBackAsync is started and not awaited, so the command returns before back
            // navigation completes.
            NavigateBackCommand = new DelegateCommand(() => _navigationService.GoBackAsync());
        }

        /// <summary>
        /// Appends one entry per culture that has its own resource set for AppResources.
        /// </summary>
        private void AddSupportedLanguageOptions(List<LanguageOption> supportedLanguageOptions)
        {
            // GetResourceSet is called with createIfNotExists true and tryParents false, so it
            // returns null when the exact culture has no resources of its own, and that culture is
            // skipped.
            ResourceManager rm = new ResourceManager(typeof(AppResources));
            string phoneNumber = GetProgramPhoneNumber(BenefitName);
            // Reverses the three dot-separated groups of the number. For example, "555.010.0101"
            // takes characters 8 to 11 ("0101"), 4 to 6 ("010") and 0 to 2 ("555"), giving
            // "0101.010.555". The input must be at least 12 characters long.
            string phoneNumberArabicAndUrdu = $"{phoneNumber.Substring(8, 4)}.{phoneNumber.Substring(4, 3)}.{phoneNumber.Substring(0, 3)}";

            // AllCultures covers neutral and specific cultures alike, so a language and each of
            // its regional variants are checked separately.
            CultureInfo[] cultures =
                CultureInfo.GetCultures(CultureTypes.AllCultures);
            foreach (CultureInfo ci in cultures)
            {
                // The invariant culture is excluded, so only named cultures can become entries.
                if (!ci.Equals(CultureInfo.InvariantCulture))
                {
                    ResourceSet rs = rm.GetResourceSet(ci, true, false);
                    if (rs is null) continue;

                    // The localized LanguageAssistance string acts as a format string whose {0}
                    // receives the phone number, and a missing string yields empty text. Cultures
                    // whose lower-cased DisplayName is "urdu" or "arabic" receive the reversed
                    // number.
                    string translatedText = string.Format(rm.GetString("LanguageAssistance", new CultureInfo(ci.Name)) ?? "", (ci.DisplayName.ToLower() is "urdu" || ci.DisplayName.ToLower() is "arabic") ? phoneNumberArabicAndUrdu : phoneNumber);
                    // TranslatedName comes from the culture's own resources and is later the sort
                    // key for the whole list.
                    string translatedName = string.Format(rm.GetString("TranslatedName", new CultureInfo(ci.Name)));
                    TextInfo textInfo = new CultureInfo(ci.Name).TextInfo;
                    string languageName;
                    // Picks the name shown to the user. The listed languages use their native name
                    // title-cased with that culture's rules, a few get fixed spellings, and any
                    // other culture shows its DisplayName.
                    switch (ci.DisplayName.ToLower())
                    {
                        case "english":
                        case "spanish":
                        case "vietnamese":
                        case "arabic":
                        case "french":
                        case "korean":
                        case "russian":
                        case "german":
                        case "portuguese":
                        case "italian":
                        case "polish":
                        case "urdu":
                        case "greek":
                            languageName = textInfo.ToTitleCase(ci.NativeName);
                            break;
                        case "albanian":
                            languageName = "Shqiptar";
                            break;
                        case "filipino":
                            languageName = "Tagalog";
                            break;
                        case "chinese (simplified)":
                            languageName = "繁體中文";
                            break;
                        case "bangla":
                            languageName = "বাংলা";
                            break;
                        case "hindi":
                            languageName = "हिंदी";
                            break;
                        default:
                            languageName = ci.DisplayName;
                            break;
                    }

                    // LanguageCode holds the culture name, which OnNavigatedTo matches against
                    // "en" to preselect English.
                    supportedLanguageOptions.Add(new LanguageOption() { LanguageName = languageName, LanguageCode = ci.Name, TranslatedText = translatedText, TranslatedName = translatedName });
                }
            }
        }



        /// <summary>
        /// Appends entries for languages defined in code rather than in resources. These entries
        /// set no LanguageCode, so none of them can be the preselected language.
        /// </summary>
        private void AddCustomLanguageOptions(List<LanguageOption> customLanguageOptions)
        {
            string phoneNumber = GetProgramPhoneNumber(BenefitName);
            // Same reversal of the phone groups as in AddSupportedLanguageOptions, here used only
            // by the Farsi text.
            string phoneNumberArabicAndUrdu = $"{phoneNumber.Substring(8, 4)}.{phoneNumber.Substring(4, 3)}.{phoneNumber.Substring(0, 3)}";
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Navajo",
                TranslatedText = "<b>Díí baa akó nínízin:</b> Díí saad bee yáníłti’go Diné Bizaad, saad bee áká’ánída’áwo’dę́ę́’, t’áá jiik’eh, éí ná hólǫ́, kojį’ hódíílnih 1." + phoneNumber + " (TTY/TDD: 711).",
                TranslatedName = "Navajo"
            });
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Pennsylvania Dutch",
                TranslatedText = "Wann du [Deitsch (Pennsylvania German / Dutch)] schwetzscht, kannscht du mitaus Koschte ebber gricke, ass dihr helft mit die englisch Schprooch. <br><Br><p>Ruf selli Nummer uff: Call 1." + phoneNumber + " (TTY/TDD: 711).</p>",
                TranslatedName = "Pennsyvlania Dutch"
            });
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Farsi",
                TranslatedText = "اگر فارسی زبان ھستيد، خدمات زبانی به صورت رايگان در دسترس است. با شماره (711: TDD/TTY (" + phoneNumberArabicAndUrdu + ".1 تماس بگيريد.",
                TranslatedName = "Farsi"
            });
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Cambodian",
                TranslatedText = "ចំណំ៖ ប្រសិនបរើបោកអ្នកនិយាយខ្មែរ បសវាជំនួយ ភាសាមានផ្ដល់ជូនបោយឥតគិតថ្លៃដល់បោកអ្នក។ សូមបៅទូរសព្ទបៅបលម 1." + phoneNumber + " (TTY/TDD: 711)។",
                TranslatedName = "Cambodian"
            });
            // This entry's LanguageName is written in its own script while its TranslatedName is
            // in Latin letters, which places it among the Latin names when the list is sorted.
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "אידיש",
                TranslatedText = "אכטונג: אויב רעדט איר ענגליש, איז דא אוועילעבל פאר אייך שפראך הילף סערוויסעס, פריי פון אפצאל. רופט  1." + phoneNumber + " (TTY / TDD: 711)",
                TranslatedName = "Yiddish"
            });
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Kreyòl Ayisyen",
                TranslatedText = "ATANSYON: Si w pale Kreyòl Ayisyen, gen sèvis èd pou lang ki disponib gratis pou ou. Rele " + phoneNumber + " (TTY/TDD: 711)",
                TranslatedName = "Kreyòl Ayisyen"
            });
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Bassa",
                TranslatedText = "<b>Dè ɖɛ nìà kɛ dyéɖé gbo:</b> Ɔ jǔ ké m̀ [Ɓàsɔ́ɔ̀-wùɖù-po-nyɔ̀] jǔ ní, nìí, à wuɖu kà kò ɖò po-poɔ̀ ɓɛ́ìn m̀ gbo kpáa. Ɖá 1." + phoneNumber + " (TTY/TDD: 711)",
                TranslatedName = "Bassa"
            }) ;
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Hmong",
                TranslatedText = "<b>LUS CEEV:</b> Yog tias koj hais lus Hmoob, cov kev pab txog lus, muaj kev pab dawb rau koj. Hu rau 1." + phoneNumber + " (TTY/TDD: 711).",
                TranslatedName = "Hmong"
            }) ;
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Tongan",
                TranslatedText = "<b>FAKATOKANGA’I:</b> Kapau ‘oku ke Lea-Fakatonga, ko e kau tokoni fakatonu lea ‘oku nau fai atu ha tokoni ta’etotongi, pea teke lava ‘o ma’u ia." +
                "Telefoni mai 1." + phoneNumber + " (TTY/TDD: 711).",
                TranslatedName = "Tongan"
            });
            // This text is passed through DecodeUnicodeString before it is stored.
            customLanguageOptions.Add(new LanguageOption()
            {
                LanguageName = "Assyrian",
                TranslatedText = DecodeUnicodeString("<p dir=\"rtl\">ܙܘܼܗܵܪܵܐ: ܐܸܢ ܐܲܚܬܘܿܢ ܟܹܐ ܗܲܡܙܸܡܝܼܬܘܿܢ ܠܸܫܵܢܵܐ ܐܵܬܘܿܪܵܝܵܐ، ܡܵܨܝܼܬܘܿܢ ܕܩܲܒܠܝܼܬܘܿܢ ܚܸܠܡܲܬܹܐ ܕܗܲܝܲܪܬܵܐ ܒܠܸܫܵܢܵܐ ܡܲܓܵܢܵܐܝܼܬ. ܩܪܘܿܢ ܥܲܠ ܡܸܢܝܵܢܵܐ (TTY/TDD: 711) 1." + phoneNumber + " </p>"),
                TranslatedName = "Assyrian"
            });

            // Sorts the whole list passed in, including the entries AddSupportedLanguageOptions
            // already added, by TranslatedName using culture-sensitive String.Compare. Any null
            // names sort first.
            customLanguageOptions.Sort(delegate (LanguageOption a, LanguageOption b) { return String.Compare(a.TranslatedName, b.TranslatedName); });
        }
        /// <summary>
        /// Encodes the text as UTF-16 bytes and decodes those bytes again with the same encoding.
        /// </summary>
        static string DecodeUnicodeString(string unicodeString)
        {
            UnicodeEncoding unicode = new UnicodeEncoding();
            byte[] encodedBytes = unicode.GetBytes(unicodeString);
            return unicode.GetString(encodedBytes);
        }
        /// <summary>
        /// Maps a benefit name to a program phone number, and any other value, including null,
        /// falls to the default. All three results are 12 characters in groups of 3, 3 and 4
        /// separated by dots, which the substring offsets in both Add methods depend on.
        /// </summary>
        private static string GetProgramPhoneNumber(string benefitName)
        {
            switch (benefitName)
            {
                case "HasSilverAndFit":
                    return "555.010.0101";
                case "HasHealthyRoads":
                    return "555.010.0102";
                default:
                    return "555.010.0103";
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A BENEFIT_NAME navigation parameter wins. When that yields null, the stored
            // BENEFIT_NAME property is used, and that property must then exist.
            BenefitName = parameters.GetValue<string>("BENEFIT_NAME") ?? _applicationStore.Properties["BENEFIT_NAME"].ToString();
            var languageOptions = new List<LanguageOption>();
            AddSupportedLanguageOptions(languageOptions);
            AddCustomLanguageOptions(languageOptions);
            // The list is built locally and assigned once, so bound views receive a single change
            // notification with the complete, sorted list.
            LanguageOptions = languageOptions;
            // Selects the entry whose culture name is "en", ignoring case, or null when no such
            // culture has its own resource set.
            SelectedLanguage = LanguageOptions.Find(l => l.LanguageCode?.ToLower() == "en");
            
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
