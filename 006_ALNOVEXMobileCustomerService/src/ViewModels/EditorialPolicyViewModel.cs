/*
 * Shows the editorial policy in a web view. On arrival it fetches the policy from the
 * accreditation service, turns its content into the web view source and clears the loading flag.
 * Link taps inside the page are intercepted so that mail, phone and web links open in device apps.
 * A missing response or a negative error code sends the user to RefreshPage. The staff list
 * command fetches the policy again and hands its staff list to the staff list page.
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
    public class EditorialPolicyViewModel : BaseTemplateViewModel, INavigationAware, INavigatedAware, IReloadBindingContext, IInitialize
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
        private ICommand _onNavigatingCommand;
        private ICommand _staffCommand;
        private ICommand _navigationErrorCommand;
        public EditorialPolicyViewModel(
            IAccreditation accreditation,
            IEventAggregator eventAggregator,
            INavigationService navigationService) :
            base(eventAggregator, navigationService)
        {
            _accreditation = accreditation;
            BackCommand = new DelegateCommand(BackHandler);
        }
        public ICommand BackCommand { get; }
        /// <summary>
        /// Runs before OnNavigatedTo, so the loading flag is already set while the policy is
        /// fetched.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            IsNavigating = true;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            var editorialContent = await _accreditation.GetEditorialPolicyAsync();
            // A null response or null content leaves IsNavigating true and opens RefreshPage
            // without touching Source.
            if (editorialContent?.Content == null)
            {
                await NavigationService.NavigateAsync($"RefreshPage");
                return;
            }
            Source = editorialContent.Content.GetSource();
            IsNavigating = false;
        }

        public void ReloadBindingContext()
        {
            // Clearing Source first makes the next assignment a real change even when the fetched
            // content is identical, since the setter ignores equal values. OnNavigatedTo never
            // reads its parameters, so passing null works.
            IsNavigating = true;
            Source = null;
            OnNavigatedTo(null);
        }

        public ICommand OnNavigatingCommand => _onNavigatingCommand ?? (_onNavigatingCommand = new DelegateCommand<DecisionHandlerDelegate>(OnNavigatingHandler));
        /// <summary>
        /// Each matching prefix sets Cancel so the web view stays put and the link opens outside
        /// it. Mailto opens through the launcher, and tel: opens the dialer with the prefix
        /// stripped ("tel:5551234" dials "5551234"). Http or https, in any letter case, opens the
        /// external browser. Other URIs load normally, and the launch calls are not awaited.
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
        /// <summary>
        /// Fetches the policy again so the staff list travels as a navigation parameter. A null
        /// response leaves the page as it is.
        /// </summary>
        public ICommand StaffListCommand => _staffCommand ?? (_staffCommand = new DelegateCommand<int?>(async (x) =>
        {
            var editorialResponse = await _accreditation.GetEditorialPolicyAsync();
            if (editorialResponse == null)
            {
                return;
            }
            // The key must match the one StaffListViewModel reads back in OnNavigatedTo.
            NavigationParameters parameters = new NavigationParameters { { "staffList", editorialResponse.StaffList } };
            await NavigationService.NavigateAsync($"StaffListPage", parameters);
        }));

        public ICommand NavigationErrorCommand => _navigationErrorCommand ?? (_navigationErrorCommand = new DelegateCommand<int?>(async (x) =>
        {
            // Only a negative code counts as an error, and null, zero and positive values do
            // nothing. For -1 the loading flag is cleared and RefreshPage opens.
            if (x.HasValue && x < 0)
            {
                IsNavigating = false;
                await NavigationService.NavigateAsync($"RefreshPage");
            }
        }));
        #endregion
    }
}
