/*
 * Lets a signed-in member change the password. The password fields, PasswordStatus and
 * ShowUnexpectedErrorAsync come from PasswordPageViewModel, and this class supplies only the
 * service call through the SubmitAsync override, turning the reply into IsPwUpdated, a field
 * status or the generic alert.
 */
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using ALNOVEX.MobileIdentity.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Changes the signed-in member's password.
    /// </summary>
    public class ChangePasswordPageViewModel : PasswordPageViewModel
    {
        private readonly IUserService _userService;

        private bool _isPwUpdated;
        public bool IsPwUpdated
        {
            get => _isPwUpdated;
            set => SetProperty(ref _isPwUpdated, value);
        }

        public ICommand BackCommand { get; }

        public ChangePasswordPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig,
            IUserService userService) : base(navigationService, logger, eventAggregator, pageDialogService, identityModuleConfig)
        {
            _userService = userService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
        }

        protected override async Task SubmitAsync()
        {
            // Cleared before each attempt so an earlier success is not still shown while a retry
            // fails.
            IsPwUpdated = false;
            var result = await _userService.ChangePasswordAsync(CurrentPassword, Password, ConfirmPassword);
            // A null reply is handled like a transport error.
            if (result == null || result.HasError)
            {
                await ShowUnexpectedErrorAsync();
            }
            else if (result.status == EnumChangePasswordStatus.Changed)
            {
                IsPwUpdated = true;
                PasswordStatus = EnumPasswordFieldStatus.changed;
            }
            else if (result.status == EnumChangePasswordStatus.InvalidCurrentPassword)
            {
                // Only a wrong current password gets a field status; every other status that is
                // not Changed falls through to the generic alert below.
                PasswordStatus = EnumPasswordFieldStatus.incorrect;
            }
            else
            {
                await ShowUnexpectedErrorAsync();
            }
        }
    }
}
