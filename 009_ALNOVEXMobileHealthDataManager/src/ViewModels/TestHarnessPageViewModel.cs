/*
 * Backs a test page that takes an access token and a member program, hands both to shared
 * services, and opens the apps and devices page.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;
using Prism.Mvvm;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Prism.Navigation;

namespace ALNOVEX.Mobile.HealthDataManager.ViewModels
{
    public class TestHarnessPageViewModel : BindableBase
    {
        #region -- Properties --

        private string _accessToken;
        private string _memberProgram;

        #endregion

        #region -- Public properties --

        public string AccessToken
        {
            get => _accessToken;
            set => SetProperty(ref _accessToken, value);
        }

        public string MemberProgram
        {
            get => _memberProgram;
            set => SetProperty(ref _memberProgram, value);
        }

        public ICommand AuthenticationCommand { get; }

        #endregion

        INavigationService _navigationService;
        IAccountContext _shellAccountContext;
        /// <summary>
        /// Provisioning service whose MemberProgram this page sets.
        /// </summary>
        IVLDUserProvisioningService _vldService;
        public TestHarnessPageViewModel(INavigationService navigationService, IAccountContext shellAccountContext, IVLDUserProvisioningService vldService)
        {
            AuthenticationCommand =  new Command(AuthenticationCommandHandler);
            _navigationService = navigationService;
            _shellAccountContext = shellAccountContext;
            _vldService = vldService;
        }


        /// <summary>
        /// Registers AccessToken as the last of four account properties, leaving the other three
        /// empty, then sets MemberProgram on the provisioning service. GetValidicUser sees that
        /// value only if the container gives both pages the same service instance.
        /// </summary>
        public async void AuthenticationCommandHandler()
        {
            _shellAccountContext.RegisterAccountProperties("", "", "", AccessToken);
            _vldService.MemberProgram = _memberProgram;
            // Navigates by page name only after both values are set.
            await _navigationService.NavigateAsync("AppsAndDevicesPage");

        }
    }
}
