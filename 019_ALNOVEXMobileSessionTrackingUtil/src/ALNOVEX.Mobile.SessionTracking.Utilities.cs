/*
 * Registers the module's shared services and picks the resource culture, then defines two view
 * models and the row type one of them lists. Utilities registers five interface-to-class pairs as
 * singletons and sets AppResources.Culture from the device culture, falling back to English.
 * TestPageViewModel's constructor wires its commands, writes fixed account properties into the
 * injected account context and builds four InfoLabel rows. It then saves one image logo and one
 * property and reads each back by key. ViewAViewModel loads the script for ViewA from an embedded
 * resource and renews the account context each time the view appears.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Extensions;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Resources;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Utilities.Views;
using Plugin.Multilingual;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Modularity;
using Prism.Navigation;
using Prism.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Utilities
{
    public class Utilities : IModule
    {
        /// <summary>
        /// Sets the culture that AppResources uses to look up localized strings.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                // If the multilingual plugin throws NotImplementedException for the device
                // culture, strings resolve for the neutral "en" culture instead.
                AppResources.Culture = new CultureInfo("en");
            }
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // With RegisterSingleton, every resolve of one of these interfaces returns the same
            // instance for the container's lifetime, so ImageLogoService's cached bearer token
            // persists across callers.
            containerRegistry.RegisterSingleton<IPropertyStorageRepository, PropertyStorageRepository>();
            containerRegistry.RegisterSingleton<IImageLogoRepository, ImageLogoRepository>();
            containerRegistry.RegisterSingleton<IRequestService, RequestService>();
            containerRegistry.RegisterSingleton<IImageLogoService, ImageLogoService>();
            containerRegistry.RegisterSingleton<IAccountContextService, AccountContextService>();
        }
    }

}

namespace ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels
{
    public class TestPageViewModel : ContentPage
    {
        /// <summary>
        /// Filled by SetInfoLabelsList from the constructor. Each further call appends four more
        /// rows, which repeats the entries.
        /// </summary>
        public List<InfoLabel> InfoLabelList { get; set; } = new List<InfoLabel>();

        private readonly IUserNotificationService _notificationService;
        private readonly IImageLogoRepository _imageLogoRepository;
        private readonly IImageLogoService _imageLogoService;
        private readonly IAccountContext _accountContext;
        private readonly IUserNotificationPermissions _userNotificationPermissions;
        private readonly IPropertyStorageRepository _propertyStorageRepository;
        public TestPageViewModel(IUserNotificationService notificationService,
                                 IUserNotificationPermissions userNotificationPermissions,
                                 IImageLogoRepository imageLogoRepository,
                                 IAccountContext accountContext,
                                 IImageLogoService imageLogoService, IPropertyStorageRepository propertyStorageRepository)
        {
            // SendNotification is created before the dependencies are stored, but its handler runs
            // only when the command executes, after construction has finished.
            SendNotification = new Prism.Commands.DelegateCommand(SendNotificationHandler);
            this._notificationService = notificationService;
            this._imageLogoRepository = imageLogoRepository;
            _imageLogoService = imageLogoService;
            this._accountContext = accountContext;
            _userNotificationPermissions = userNotificationPermissions;
            _propertyStorageRepository = propertyStorageRepository;

            // Puts a fixed user and token into the account context. If AccountContextService sees
            // this same context, the non-null token makes RenewAccountContextAsync skip loading
            // saved accounts.
            _accountContext.RegisterAccountProperties(
                    "jane",
                     "jane",
                     "doe",
                     "<ACCESS_TOKEN>"
                );

            SetInfoLabelsList();

            // The string parameter is an InfoLabel's CommandParam, such as "TermsPage" or
            // "Logout".
            InfoLabelCommand = new Command<string>(InfoLabelCommandHandler);

            var test = new PropertyStorage()
            {
                Key = "sam_test",
                Value = "test"
            };

            var imageEntity = new ImageLogoEntity
            {
                Name = "jane_db",
                Source = "somewhere",
                ImageSourceType = Constants.ImageSourceType.DbBase64
            };
            // Write-then-read round trip on the image table. Get looks the row up by Name, which
            // is the entity's primary key.
            imageLogoRepository.Save(imageEntity);
            var r = imageLogoRepository.Get("jane_db");

            // Same round trip on the key-value table. Key is the primary key that Get uses.
            propertyStorageRepository.Save(test);
            var storedValue = propertyStorageRepository.Get("sam_test");

        }

        public System.Windows.Input.ICommand InfoLabelCommand { get; }

        private async void InfoLabelCommandHandler(string parameter)
        {
        }

        public System.Windows.Input.ICommand SendNotification { get; set; }

        /// <summary>
        /// The result of WasPermissionDenied is awaited but not used. The branch depends only on
        /// IsEnabled, checked after that await.
        /// </summary>
        private async void SendNotificationHandler()
        {
            await _userNotificationPermissions.WasPermissionDenied();

            if (_userNotificationPermissions.IsEnabled())
            {
                // Local clock time plus ten seconds. For example, a tap at 14:00:00 passes
                // 14:00:10 to Send.
                var nextTime = DateTime.Now.AddSeconds(10);
                _notificationService.Send("hello", "whatever", true, 101, "note99", nextTime);
            }
            else
            {
                // Without permission, nothing is sent on this call. A later execution of the
                // command sends only if permission is enabled by then.
                _userNotificationPermissions.GetUserPermissionsToEnableNotifications();
            }
        }

        /// <summary>
        /// Appends the rows in display order. The three rows that show the arrow image carry a
        /// CommandParam, and the "Version" row keeps the empty default, so its command parameter is
        /// an empty string.
        /// </summary>
        public void SetInfoLabelsList()
        {
            var test = new InfoLabel { MainTitleText = "Version", SubTitleText = "test" };
            var privacyStatement = new InfoLabel
            {
                MainTitleText = "Privacy Policy",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "PrivacyStatementPage"
            };
            var termsPage = new InfoLabel
            {
                MainTitleText = "User Agreement",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "TermsPage"
            };
            var logoutPage = new InfoLabel
            {
                MainTitleText = "Log out",
                SubTitleImage = "arrow_btn.png",
                HasSubTiltleImage = true,
                CommandParam = "Logout"
            };
            InfoLabelList.Add(test);
            InfoLabelList.Add(privacyStatement);
            InfoLabelList.Add(termsPage);
            InfoLabelList.Add(logoutPage);
        }
    }

    /// <summary>
    /// Data for one settings row. The string properties default to empty, so bindings see "" rather
    /// than null unless a caller assigns null.
    /// </summary>
    public class InfoLabel
    {
        public string MainTitleText { get; set; } = string.Empty;
        public string SubTitleText { get; set; } = string.Empty;
        public string SubTitleImage { get; set; } = string.Empty;
        public bool HasSubTiltleImage { get; set; }
        public string CommandParam { get; set; } = string.Empty;
    }
}

namespace ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels
{
    public class ViewAViewModel : ViewModelBase
    {
        private IAccountContextService _accountContextService;

        private string _onContentLoadedScript;
        /// <summary>
        /// Goes through SetProperty so a binding to the script text is notified when it changes.
        /// </summary>
        public string OnContentLoadedScript
        {
            get { return _onContentLoadedScript; }
            set { SetProperty(ref _onContentLoadedScript, value); }
        }

        public ViewAViewModel(INavigationService navigationService,
                              ILoggerFacade logger,
                              IEventAggregator eventAggregator,
                              IPageDialogService pageDialogService,
                              IEmbeddedResourceService embeddedResourceService,
                              IAccountContextService accountContextService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            Title = AppResources.ViewATitle;
            // The script text is read once, when the view model is constructed, not on each
            // appearance.
            OnContentLoadedScript = embeddedResourceService.GetJavascriptPage<ViewA>();

            _accountContextService = accountContextService;
        }

        /// <summary>
        /// base.OnAppearing runs only after the renew call completes, so the context has its
        /// account when base code runs. The returned AccountContextState is not checked.
        /// </summary>
        public override async void OnAppearing()
        {
            await _accountContextService.RenewAccountContextAsync();
            base.OnAppearing();
        }

        private System.Windows.Input.ICommand _navigationStartedCommand;
        public System.Windows.Input.ICommand NavigationStartedCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance. The handler ignores its DecisionHandlerDelegate argument.
                return _navigationStartedCommand ?? (_navigationStartedCommand = new Prism.Commands.DelegateCommand<Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate>(nav => { }));
            }
        }

        private System.Windows.Input.ICommand _fooCallbackCommand;
        public System.Windows.Input.ICommand FooCallbackCommand
        {
            get
            {
                // Lazily created and cached like NavigationStartedCommand. The string argument is
                // discarded.
                return _fooCallbackCommand ?? (_fooCallbackCommand = new Prism.Commands.DelegateCommand<string>(_ => { }));
            }
        }

    }
}
