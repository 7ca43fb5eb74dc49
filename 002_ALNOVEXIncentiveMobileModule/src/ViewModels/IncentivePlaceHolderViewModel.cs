/*
 * View model for a placeholder page where an access token can be typed and saved into the
 * application store. It also offers commands that navigate to the plan summary and reward pages by
 * name.
 */
using ALNOVEX.Mobile.Mvvm;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace ALNOVEX.Incentive.Mobile.Module.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class IncentivePlaceHolderViewModel : ViewModelBase
    {
        private string _accessToken;
        public string AccessToken
        {
            get { return _accessToken; }
            set { SetProperty(ref _accessToken, value); }
        }

        public ICommand SetCommand { get; }

        public ICommand PlanSummaryPageCommand { get; }

        public ICommand RewardPageCommand { get; }


        private readonly IApplicationStore _applicationStore;
        public IncentivePlaceHolderViewModel(
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            SetCommand = new DelegateCommand(Set);
            PlanSummaryPageCommand = new DelegateCommand(
                async () =>
                {
                    // Prism registers a page under its type name by default when
                    // RegisterForNavigation is given no name, so these strings must match the page
                    // class names registered in the module.
                    await _navigationService.NavigateAsync("PlanSummaryPage");
                });
            RewardPageCommand = new DelegateCommand(
                async () =>
                {
                    await _navigationService.NavigateAsync("RewardPage");
                });
        }

        private void Set()
        {
            // Writes AccessToken under the INCENTIVE_MOCK_ACCESS_TOKEN key, replacing any value
            // stored there earlier.
            _applicationStore.Properties["INCENTIVE_MOCK_ACCESS_TOKEN"] = AccessToken;
        }
    }
}
