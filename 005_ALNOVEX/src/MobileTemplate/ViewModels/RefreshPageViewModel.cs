/*
 * View model for the problem page. Its back command returns to the previous page with a
 * ForceRefresh flag set to true, so the page it returns to can tell it should reload.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Windows.Input;

namespace ALNOVEX.MobileTemplate.ViewModels
{
    public class RefreshPageViewModel : BindableBase
    {
        private INavigationService _navigationService { get; }
        private string _title;
        private ICommand _backCommand;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ICommand BackCommand
        {
            get { return _backCommand; }
            set { SetProperty(ref _backCommand, value); }
        }

        public RefreshPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackCommand = new DelegateCommand(NavigateBack);
            Title = "Problem";
        }

        /// <summary>
        /// This is async void, so DelegateCommand cannot await it. Control returns to the caller at
        /// the await, and a failure inside GoBackAsync does not reach that caller.
        /// </summary>
        private async void NavigateBack()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ForceRefresh", true);

            await _navigationService.GoBackAsync(parameters);
            return;
        }
    }
}
