/*
 * Supplies the rows of the My Information screen: the app version as plain text, then Privacy
 * Policy and User Agreement rows that carry page names as command parameters. The rows are built
 * during construction, after the dependencies are stored. The constructor also sets the shared
 * TERMS_HIDE_HEADER flag to true.
 */
using Prism.AppModel;
using System.Collections.Generic;
using ALNOVEX.Mobile.FitApp.UserProfile.CustomView.Interfaces;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using InfoLabel = ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels.InfoLabel;

namespace ALNOVEX.Mobile.FitApp.UserProfile.CustomView.Implementations
{
    public class CustomMyInformation : ICustomMyInformation
    {
        private readonly IApplicationStore _applicationStore;
        private readonly IApplicationInfoService _applicationInfoService;
        private readonly IImageLogoService _imageLogoService;
        /// <summary>
        /// Initialized inline, so the list exists before the constructor calls SetInfoLabelsList.
        /// </summary>
        public List<InfoLabel> InfoLabelList { get; set; } = new List<InfoLabel>();
        public CustomMyInformation(IApplicationStore applicationStore, IApplicationInfoService applicationInfoService,
            IImageLogoService imageLogoService)
        {
            _applicationStore = applicationStore;
            _applicationInfoService = applicationInfoService;
            _imageLogoService = imageLogoService;
            _applicationStore.Properties["TERMS_HIDE_HEADER"] = true;
            SetInfoLabelsList();
        }

        /// <summary>
        /// Appends without clearing, so each extra call adds another copy of the three rows; after
        /// construction alone, the list holds exactly three.
        /// </summary>
        public void SetInfoLabelsList()
        {
            InfoLabel versionNumberLabelList = new InfoLabel
            {
                MainTitleText = "Version",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = false,
                SubTitleText = _applicationInfoService.GetVersion() ?? string.Empty
            };
            InfoLabel privacyStmtLabelList = new InfoLabel
            {
                MainTitleText = "Privacy Policy",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "PrivacyStatementPage"
            };
            InfoLabel termsOfUseLabelList = new InfoLabel
            {
                MainTitleText = "User Agreement",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "TermsPage"
            };
            InfoLabelList.Add(versionNumberLabelList);
            InfoLabelList.Add(privacyStmtLabelList);
            InfoLabelList.Add(termsOfUseLabelList);
        }
    }
}
