/*
 * View model for the My Account page. At construction it pulls the user's first name, initial and
 * navigation rows from ICustomMyAccount. It then wires a row-tap command that sends an analytics
 * event, logs, and navigates to the page name stored in the tapped row. Entering or leaving the
 * page sends one analytics event and one log line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Prism.Mvvm;
using ALNOVEX.Mobile.FitApp.UserProfile.CustomView;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using InfoLabel = ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels.InfoLabel;

namespace ALNOVEX.Mobile.FitApp.UserProfile.ViewModels
{
    public class MyAccountPageViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private readonly ICustomMyAccount _customMyAccount;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IApplicationStore _applicationStore;
        private readonly IImageLogoService _imageLogoService;
        private bool _linksDisabled;
        private string _userName;
        private string _userInitials;
        /// <summary>
        /// Assigned the list reference from ICustomMyAccount, so a later rebuild there changes
        /// these rows too, without raising a change notification.
        /// </summary>
        private List<InfoLabel> _infoLabelList;
        private int _navigationLabelsSectionHeight;

        public string UserName { get { return _userName; } set { SetProperty(ref _userName, value); } }
        public string UserInitials { get { return _userInitials; } set { SetProperty(ref _userInitials, value); } }
        public List<InfoLabel> InfoLabelList { get { return _infoLabelList; } set { SetProperty(ref _infoLabelList, value); } }
        public int NavigationLabelsSectionHeight { get { return _navigationLabelsSectionHeight; } set { SetProperty(ref _navigationLabelsSectionHeight, value); } }

        public MyAccountPageViewModel(ICustomMyAccount customMyAccount, IApplicationStore applicationStore, INavigationService navigationService
            , ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService, IFileLoggerService fileLoggerService, IAnalyticsService analyticsService,
            IImageLogoService imageLogoService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _customMyAccount = customMyAccount;
            _applicationStore = applicationStore;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _imageLogoService = imageLogoService;
            SetUserNameSection();
            SetInfoLabelsDataTemplate();
            // Command<object> hands whatever parameter the binding supplies to the handler.
            InfoLabelCommand = new Command<object>(InfoLabelCommandHandler);
            _analyticsService.SetPageName(AnalyticEventProperties.MyAccountPage.PageName);
        }

        public void SetUserNameSection()
        {

            // Writes the backing fields directly, skipping SetProperty, so no PropertyChanged is
            // raised. That works in the constructor, before binding, but a later call would not
            // refresh the view.
            _userName = _customMyAccount.GetUserFirstName();
            _userInitials = _customMyAccount.GetUserFirstNameInitial();
        }

        public void SetInfoLabelsDataTemplate()
        {
            // The list must be built before it is read; this call order is what fills it.
            _customMyAccount.SetInfoLabelsList();
            _infoLabelList = _customMyAccount.InfoLabelList;
        }

        public ICommand InfoLabelCommand { get; }

        /// <summary>
        /// Declared async void so it fits the command delegate, so exceptions after the await reach
        /// no caller. A null parameter or a row with an empty CommandParam is ignored. Any non-null
        /// parameter that is not an InfoLabel throws InvalidCastException at the cast.
        /// </summary>
        public async void InfoLabelCommandHandler(object selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }
            var commandParam = ((InfoLabel)selectedItem)?.CommandParam;
            if (string.IsNullOrEmpty(commandParam))
            {
                return;
            }
            var itemSelected = ((InfoLabel)selectedItem).CommandParam;
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Selected,
                    AnalyticEventProperties.CreateProperty("Item Selected", itemSelected));
            _fileLoggerService.Info($"Tapped on " + itemSelected + " in My Account");
            // CommandParam is used directly as the navigation path; for example, tapping Contact
            // Us navigates to "MyAccountContactUsPage".
            await _navigationService.NavigateAsync(itemSelected);
        }


        public override void OnNavigatedTo(INavigationParameters parameters)
        {

            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Loaded);
            _fileLoggerService.Info($"Navigated to MyAccountPage");
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Idle);
            _fileLoggerService.Info($"Navigating away from MyAccountPage");
        }
    }
}
