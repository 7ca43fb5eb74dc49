/*
 * Registers the Android implementations of the app's shared service interfaces with the Prism
 * container when the platform is initialized. Almost every entry is a singleton mapping, so the
 * container builds each implementation once, on first resolve, and hands the same object to every
 * later consumer. The dialog service and the account store are built here first and then
 * registered as ready-made instances.
 */
using ALNOVEX.Mobile.Common.Services.Android.Services;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Android.Services.Implementations;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Utilities.Android.Helpers;
using ALNOVEX.Mobile.SessionTracking.Utilities.Android.UserNotifications;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using ALNOVEX.Mobile.UserReview.Helpers;
using ALNOVEX.Shell.Droid.Helpers;
using ALNOVEX.Shell.Droid.Services;
using ALNOVEX.Shell.Helpers;
using ALNOVEX.DORREZO.ResourceLibrary.Helpers;
using Prism.Ioc;
using Prism;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Views;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using Xamarin.Auth;
using ALNOVEX.Shell.Droid.helpers;

namespace ALNOVEX.Shell.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        /// <summary>
        /// Runs during Prism start-up. The mappings it adds take effect for every later Resolve
        /// call against this container, so an interface that shared code resolves must be mapped by
        /// then.
        /// </summary>
        void IPlatformInitializer.RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IDatabaseConnection, DatabaseConnection_Android>();
            containerRegistry.RegisterSingleton<IDeviceConfigHandler, DeviceConfigHandler>();
            containerRegistry.RegisterSingleton<ITrackerService, TrackerService>();
            containerRegistry.RegisterSingleton<IPDFHandler, PDFHandler_Android>();         
            containerRegistry.RegisterSingleton<IDeviceInfoService, AndroidDeviceInfoService>();
            containerRegistry.RegisterSingleton<IThreadHelper, ThreadHelper>();
            containerRegistry.RegisterSingleton<IApplicationInfoService, ApplicationInfoService>();
            containerRegistry.RegisterSingleton<IDeviceInfoService, AndroidDeviceInfoService>();
            containerRegistry.RegisterSingleton<ISnackbarInterface, AndroidSnackbar>();
            // UserDialogs.Instance is read here and registered as an instance, so the container
            // returns that same object rather than constructing one of its own.
            Acr.UserDialogs.IUserDialogs instance = UserDialogs.Instance;
            containerRegistry.RegisterInstance(instance);
            containerRegistry.RegisterSingleton<IDeviceDisplay, DeviceDisplay_Android>();
            containerRegistry.RegisterSingleton<ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces.IDisplayInfo, ALNOVEX.Mobile.SessionTracking.Utilities.Android.Helpers.DisplayInfo>();
            // The implementation comes from the lowercase ALNOVEX.Shell.Droid.helpers namespace,
            // which is a different namespace from ALNOVEX.Shell.Droid.Helpers imported above.
            containerRegistry.RegisterSingleton<ALNOVEX.DORREZO.ResourceLibrary.Helpers.IPDFHelper, ALNOVEX.Shell.Droid.helpers.PDFHelper>();
            containerRegistry.RegisterSingleton<IAppRating, AppRating>();
            containerRegistry.RegisterSingleton<IMyLocation, MyLocation_Android>();
            containerRegistry.RegisterSingleton<IUserNotificationService, UserNotificationService>();
            containerRegistry.RegisterSingleton<IUserNotificationPermissions, UserNotificationPermissions>();
            // The account store is created against the application context, not an activity. It is
            // registered as an instance, so anything that asks the container for an AccountStore
            // receives this one object.
            AccountStore accountStore = AccountStore.Create(Application.Context, "ACCOUNT_STORE_PASSWORD");
            containerRegistry.RegisterInstance(accountStore);
            
            containerRegistry.RegisterSingleton<IAccountService, AccountService>();
            containerRegistry.RegisterSingleton<IVLDSessionManagerService, VLDSessionManagerService>();
        }
    }
}
