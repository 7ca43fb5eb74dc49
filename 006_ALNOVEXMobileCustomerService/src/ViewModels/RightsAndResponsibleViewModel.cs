/*
 * Shows the member rights and responsibilities content in a web view, fetched from the
 * accreditation service when the page is reached and fetched again on reload. Link taps are
 * intercepted so that mail, phone and web links open in device apps. A missing response or a
 * negative error code sends the user to RefreshPage.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using ALNOVEX.Mobile.CustomerService.Helpers;
using ALNOVEX.Mobile.CustomerService.Services;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Essentials;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomPages;

namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    public class RightsAndResponsibleViewModel : BaseTemplateViewModel, INavigationAware, INavigatedAware, IReloadBindingContext, IInitialize
    {
        #region properties

        private string _source;
        public string Source
        {
            get => _source;
            set
            {
                if (string.Equals(_source, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _source, value);
            }
        }

        private bool _isNavigating;
        public bool IsNavigating
        {
            get => _isNavigating;
            set
            {
                if (_isNavigating == value)
                {
                    return;
                }

                _isNavigating = value;
                RaisePropertyChanged(nameof(IsNavigating));
            }
        }
        #endregion
        #region commands
        public ICommand OnNavigatingCommand { get; }
        public ICommand BackCommand { get; }
        public RightsAndResponsibleViewModel(
            IAccreditation accreditation,
            IEventAggregator eventAggregator,
            INavigationService navigationService) :
            base(eventAggregator, navigationService)
        {
            _accreditation = accreditation;
            BackCommand = new DelegateCommand(BackHandler);
            OnNavigatingCommand = new DelegateCommand<DecisionHandlerDelegate>(OnNavigatingHandler);
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Set before OnNavigatedTo starts the fetch, so the loading flag covers the whole
            // request.
            IsNavigating = true;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            var editorialContent = await _accreditation.GetMemberRightsAsync();
            // Only a null response is checked here, and GetSource is applied to the response
            // itself. On null the loading flag stays true while RefreshPage opens.
            if (editorialContent == null)
            {
                await NavigationService.NavigateAsync($"RefreshPage");
                return;
            }
            Source = editorialContent.GetSource();
            IsNavigating = false;
        }

        public void ReloadBindingContext()
        {
            IsNavigating = true;
            // Clearing Source makes the next assignment raise a change even for identical content.
            // OnNavigatedTo does not read its parameters, so null is accepted.
            Source = null;
            OnNavigatedTo(null);
        }
        /// <summary>
        /// Each prefix sets Cancel and opens the link outside the web view. Mailto goes through the
        /// launcher, and tel: opens the dialer with the prefix removed ("tel:5551234" gives
        /// "5551234"). Http or https, in any letter case, goes to the external browser. The
        /// launches are not awaited, and other URIs load in place.
        /// </summary>
        private void OnNavigatingHandler(DecisionHandlerDelegate obj)
        {
            if (obj.Uri.StartsWith("mailto"))
            {
                obj.Cancel = true;
                Launcher.TryOpenAsync(new Uri(obj.Uri));
            }
            if (obj.Uri.StartsWith("tel:"))
            {
                obj.Cancel = true;

                PhoneDialer.Open(obj.Uri.Substring("tel:".Length));
            }
            if (obj.Uri.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                obj.Cancel = true;

                Browser.OpenAsync(obj.Uri, BrowserLaunchMode.External);
            }
        }
        private async void BackHandler()
        {
            await NavigationService.GoBackAsync();
        }

        private IAccreditation _accreditation { get; }
        private ICommand _navigationErrorCommand;
        public ICommand NavigationErrorCommand => _navigationErrorCommand ?? (_navigationErrorCommand = new DelegateCommand<int?>(async (x) =>
        {
            // Null, zero and positive codes are ignored. A negative code such as -1 clears the
            // loading flag and opens RefreshPage.
            if (x.HasValue && x < 0)
            {
                IsNavigating = false;
                await NavigationService.NavigateAsync($"RefreshPage");
            }
        }));

        #endregion
    }
}
