/*
 * Implements IToastMessage by building one bold, centred toast that lasts 3.5 seconds with a fixed
 * background color. On Android it is shown at the top through the snackbar service with a smaller
 * font and no margin. On other platforms it is shown through Acr UserDialogs, with a top margin
 * that depends on whether the device has a notch.
 */
using System;
using ALNOVEX.Mobile.Common.Services.Models.UserDialogs;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Acr.UserDialogs;
using Xamarin.Forms;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;

namespace ALNOVEX.MobileIdentity.Shared
{
    public class ToastMessage : IToastMessage
    {
        private IDeviceInfoService _deviceInfoService { get; }
        protected ISnackbarInterface _snackbarService { get; }
        protected IUserDialogs _userDialogs { get; }

        public ToastMessage(
            ISnackbarInterface snackbarService,
            IDeviceInfoService deviceInfoService,
            IUserDialogs userDialogs)
        {
            // Each dependency is required; a null one throws ArgumentNullException here rather
            // than on the first toast.
            _snackbarService = snackbarService ?? throw new ArgumentNullException(nameof(snackbarService));
            _deviceInfoService = deviceInfoService ?? throw new ArgumentNullException(nameof(deviceInfoService));
            _userDialogs = userDialogs ?? throw new ArgumentNullException(nameof(userDialogs));
        }

        public void DisplayToast(string message)
        {
            // The defaults set in this initializer are those used on platforms other than Android.
            var toastMessage = new ALNOVEXToastConfig(message)
            {
                Position = ToastPosition.Bottom,
                FontWeight = EnumALNOVEXToastConfigFontWeight.Bold,
                LabelTextAlignment = EnumTextAlignment.Center,
                BackgroundColor = (System.Drawing.Color)Color.FromHex("DC5E68"),
                TopMargin = 44,
                Duration = new TimeSpan(0, 0, 0, 3, 500)
            };

            if (Device.RuntimePlatform == "Android")
            {
                toastMessage.Position = ToastPosition.Top;
                toastMessage.FontSize = 12;
                toastMessage.TopMargin = 0;

                _snackbarService.SnackbarShow(toastMessage);
                // Returning here keeps Android from also getting the UserDialogs toast.
                return;
            }

            // Devices without a notch get 64 instead of 44; notched phones keep the 44 set above.
            if (!_deviceInfoService.GetDeviceInfo().IsPhoneWithNotch())
            {
                toastMessage.TopMargin = 64;
            }

            _userDialogs.Toast(toastMessage);
        }
    }
}
