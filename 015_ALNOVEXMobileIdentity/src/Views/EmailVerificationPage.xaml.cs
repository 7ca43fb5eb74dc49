/*
 * Code-behind for the email verification page. At construction it loads the XAML layout and, on
 * notched iPhones or simulators, gives the header grid fixed row heights. While the page is
 * visible it listens for network error events and shows a toast for each one. It subscribes in
 * OnAppearing and unsubscribes in OnDisappearing.
 */
using Prism.Mvvm;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Events;
using ALNOVEX.Mobile.Events;
using ALNOVEX.MobileIdentity.Shared;
using FormsControls.Base;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.Models;
using ALNOVEX.MobileIdentity.Models.Configuration;

namespace ALNOVEX.MobileIdentity.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmailVerificationPage : ContentPage, IAnimationPage
	{
		readonly IDeviceInfoService _deviceInfoService;

		IEventAggregator _eventAggregator { get; set; }

		public IIdentityModuleConfig _identityModuleConfig { get; set; }

		readonly IToastMessage _toastMessage;

		protected SubscriptionToken _networkErrorEventToken { get; set; }

		/// <summary>
		/// A new animation object is built on every read. It slides the page in from the bottom at
		/// normal speed.
		/// </summary>
		public IPageAnimation PageAnimation => new SlidePageAnimation
		{
			Subtype = AnimationSubtype.FromBottom,
			Duration = AnimationDuration.Normal
		};

		public EmailVerificationPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig, IToastMessage toastMessage)
		{
			_deviceInfoService = deviceInfoService;
			_eventAggregator = eventAggregator;
			_identityModuleConfig = identityModuleConfig;
			_toastMessage = toastMessage;

			// This must run before AdjustHeaderHeights, because verifyEmailGrid exists only after
			// the XAML loads.
			InitializeComponent();

			AdjustHeaderHeights();
		}

		//Create a hook for paged views who wish to do any stuff when animation started from outside
		public void OnAnimationStarted(bool isPopAnimation)
		{
		}

		//Create a hook for paged views who wish to do any stuff when animation finished from outside
		public void OnAnimationFinished(bool isPopAnimation)
		{
		}

		protected override async void OnAppearing()
		{
			if(Device.RuntimePlatform == Device.Android)
			{
				// On Android the page scrolls back to the top, with no animation, each time it
				// appears.
				await emailVerificationScrollview.ScrollToAsync(0, 0, false);
			}

			// The token is kept so OnDisappearing removes only this subscription. Each appearance
			// replaces it.
			_networkErrorEventToken = _eventAggregator.GetEvent<NetworkErrorEvent>().Subscribe(NoInternetHandler);

			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			_eventAggregator.GetEvent<NetworkErrorEvent>().Unsubscribe(_networkErrorEventToken);

			base.OnDisappearing();
		}

		private void AdjustHeaderHeights()
		{
			Grid header = verifyEmailGrid;
			if (Device.RuntimePlatform == Device.iOS)
			{
				ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService.DeviceInfo deviceInfo = _deviceInfoService.GetDeviceInfo();
				if (deviceInfo.IsPhoneWithNotch() || deviceInfo.isSimulator)
				{
					// Row 0 becomes 44 units and row 4 becomes 15, so the grid needs at least five
					// rows.
					header.RowDefinitions[0].Height = new GridLength(44.0, GridUnitType.Absolute);
					header.RowDefinitions[4].Height = new GridLength(15.0, GridUnitType.Absolute);
				}
			}
		}

		public void NoInternetHandler(NetworkErrorEventArgs args)
		{
			string noInternetMessage = _identityModuleConfig.MobileIdentityAppResources.No_Internet_Toast_Message;
			// A null, empty or whitespace-only resource falls back to the built-in English text.
			_toastMessage.DisplayToast(string.IsNullOrWhiteSpace(noInternetMessage) ? "No Internet Connection." : noInternetMessage);
		}
	}
}
