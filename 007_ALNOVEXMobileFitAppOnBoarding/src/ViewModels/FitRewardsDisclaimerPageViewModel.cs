/*
 * Shows a disclaimer whose accept command sends the user to their home page and then records in
 * property storage that the disclaimer was accepted.
 */
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels
{
    public class FitRewardsDisclaimerPageViewModel : ViewModelBase
    {
        readonly IApplicationStore _applicationStore;
        readonly IPropertyStorageRepository _propertyStorageRepository;
        public ICommand AcceptCommand { set; get; }

        public FitRewardsDisclaimerPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService, IApplicationStore applicationStore, IPropertyStorageRepository propertyStorageRepository)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            AcceptCommand = new Command(AcceptHandler);
            _applicationStore = applicationStore;
            _propertyStorageRepository = propertyStorageRepository;
        }

        private async void AcceptHandler(object obj)
        {
            // Puts USER_HOME_PAGE in place of the $HomePage placeholder; e.g. Dashboard gives
            // /FitnessMasterDetailPage/CustomNavigationPage/Dashboard. A missing key makes the
            // indexer throw before any navigation happens.
            var fitnessHomePageName = "/FitnessMasterDetailPage/CustomNavigationPage/$HomePage".Replace("$HomePage", _applicationStore.Properties["USER_HOME_PAGE"].ToString());
            await _navigationService.NavigateAsync(fitnessHomePageName);

            // Saved only after NavigateAsync returns, so a navigation that throws leaves the flag
            // unset.
            var fitRewardsDisclaimer = new PropertyStorage() { Key = "fitRewardsDisclaimer", Value = "true" };
            _propertyStorageRepository.Save(fitRewardsDisclaimer);
        }
    }
}
