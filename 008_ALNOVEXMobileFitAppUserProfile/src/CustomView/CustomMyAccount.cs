/*
 * Builds the My Account screen's data from the shared application store. It provides the user's
 * first name and its initial, and an ordered list of navigation rows, each carrying a page name as
 * its command parameter. The constructor sets a store flag and starts with an empty list.
 * SetInfoLabelsList must be called to fill the list, and each call rebuilds it in place.
 */
using System.Collections.Generic;
using Prism.AppModel;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using InfoLabel = ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels.InfoLabel;


namespace ALNOVEX.Mobile.FitApp.UserProfile.CustomView
{
    public class CustomMyAccount : ICustomMyAccount
    {
        private readonly IApplicationStore _applicationStore;
        private readonly IApplicationInfoService _applicationInfoService;

        /// <summary>
        /// A single list instance: SetInfoLabelsList clears and refills this same object, so
        /// anything holding the reference sees the new rows.
        /// </summary>
        public List<InfoLabel> InfoLabelList { get; set; }
        public CustomMyAccount(IApplicationStore applicationStore, IApplicationInfoService applicationInfoService)
        {
            _applicationStore = applicationStore;
            _applicationInfoService = applicationInfoService;
            // Writes the TERMS_HIDE_HEADER flag into the shared store as soon as the object is
            // built, overwriting any earlier value.
            _applicationStore.Properties["TERMS_HIDE_HEADER"] = true;
            InfoLabelList = new List<InfoLabel>();
        }
        public string GetUserFirstName()
        {
            // A missing FIRST_NAME key yields an empty string rather than an exception. A present
            // key is assumed non-null, because ToString is called on it.
            if (!_applicationStore.Properties.ContainsKey("FIRST_NAME"))
            {
                return string.Empty;
            }
            return _applicationStore.Properties["FIRST_NAME"].ToString();
        }
        public string GetUserFirstNameInitial()
        {
            var firstName = GetUserFirstName();
            if (!string.IsNullOrEmpty(firstName))
            {
                // Only the first UTF-16 char is kept, so "abc" gives "a"; a null or empty name
                // returns an empty string instead.
                return firstName.Substring(0, 1);
            }
            return string.Empty;
        }

        public void SetInfoLabelsList()
        {
            InfoLabelList.Clear();
            var appName = _applicationStore.Properties.ContainsKey("BENEFIT_NAME") ? _applicationStore.Properties["BENEFIT_NAME"].ToString() : string.Empty;
            InfoLabel notificationsLabelList = new InfoLabel
            {
                MainTitleText = "Notifications",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "NotificationsPage"
            };
            InfoLabel contactUsLabelList = new InfoLabel
            {
                MainTitleText = "Contact Us",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "MyAccountContactUsPage"
            };
            InfoLabel informationLabelList = new InfoLabel
            {
                MainTitleText = "Information",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "InformationPage"
            };
            InfoLabel languageAssistanceLabelList = new InfoLabel
            {
                MainTitleText = "Language Assistance",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "LanguageAssistancePage"
            };
            // Row order is fixed: Notifications, then Apps and Devices, then Contact Us,
            // Information and Language Assistance, and the last three are always added. When
            // BENEFIT_NAME is "HasActiveAndFitOnDemand", the first two rows are left out, leaving
            // three rows.
            if (appName!= "HasActiveAndFitOnDemand")
            {
                InfoLabelList.Add(notificationsLabelList);
            }

            // Apps and Devices needs HasAppleWatch stored as a boolean true; the cast throws if
            // that key holds any other type.
            if (_applicationStore.Properties.ContainsKey("HasAppleWatch") && ((bool)_applicationStore.Properties["HasAppleWatch"]) && appName != "HasActiveAndFitOnDemand")
            {
                InfoLabelList.Add(new InfoLabel
                {
                    MainTitleText = "Apps and Devices",
                    SubTitleImage = "arrow_btn.png",
                    HasSubTiltleImage = true,
                    CommandParam = "AppsAndDevicesPage"
                });
            }
            InfoLabelList.Add(contactUsLabelList);
            InfoLabelList.Add(informationLabelList);
            InfoLabelList.Add(languageAssistanceLabelList);
        }
    }
}
