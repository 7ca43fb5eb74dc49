/*
 * Takes an access token entered on a test page, registers it with the account context with the
 * other three account fields left empty, then navigates to the session home page.
 */
using System;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.ViewModels
{
    public class TestHarnessPageViewModel : BindableBase
    {
        private string _accessToken;
        private INavigationService _navigationService;
        private IAccountContext _shellAccountContext;

        public string AccessToken
        {
            get => _accessToken;
            set => SetProperty(ref _accessToken, value);
        }

        public TestHarnessPageViewModel(INavigationService navigationService, IAccountContext shellAccountContext)
        {
            // The command is created before the services are assigned, but it only reads them when
            // it runs, and by then both are set.
            AuthenticationCommand = new Command(AuthenticationCommandHandler);
            _navigationService = navigationService;
            _shellAccountContext = shellAccountContext;
        }

        public System.Windows.Input.ICommand AuthenticationCommand { get; }

        public async void AuthenticationCommandHandler()
        {
            _shellAccountContext.RegisterAccountProperties("", "", "", AccessToken);

            await _navigationService.NavigateAsync("SessionHomePage");
        }
    }
}
