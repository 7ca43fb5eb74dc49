/*
 * Code-behind for a Xamarin.Forms login page. Completing the username moves focus to the password,
 * and completing the password publishes a login request through the Prism event aggregator. While
 * the page is visible, it also listens for a focus-password event. It subscribes on appearing and
 * unsubscribes on disappearing using the stored token.
 */
using Prism.Events;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALNOVEX.MobileIdentity.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.MobileIdentity.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : ContentPage
	{
		private IEventAggregator _eventAggregator { get; }
		private IDeviceInfoService _deviceInfoService { get; }
		#region Events Subscriptions Tokens
		Prism.Events.SubscriptionToken focusPasswordEventSubscriptionToken;
		#endregion

		public LoginPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService)
		{
			_eventAggregator = eventAggregator;
			_deviceInfoService = deviceInfoService;

			InitializeComponent();

			AdjustTopAndBotPaddings();
		}

		void AdjustTopAndBotPaddings()
		{
			// The row heights change only when the machine name contains this exact text;
			// otherwise the XAML heights stay.
			if (_deviceInfoService.GetDeviceInfo().MachineName.Contains("iPhone X"))
			{
				LoginMainGrid_TopRowDef.Height = new GridLength(44);
				LoginMainGrid_BottomRowDef.Height = new GridLength(15);
			}
		}

		protected override void OnAppearing()
		{
			// Passing true keeps a strong reference to the page, so the unsubscribe in
			// OnDisappearing is what releases it.
			focusPasswordEventSubscriptionToken = _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Subscribe(FocusPasswordEntry, ThreadOption.UIThread, true);
		}

		protected override void OnDisappearing()
		{
			_eventAggregator.GetEvent<FocusPasswordEntryEvent>().Unsubscribe(focusPasswordEventSubscriptionToken);
		}

		void PasswordEntry_Completed(object sender, EventArgs e)
		{
			// The handler that runs the login is not in this file.
			_eventAggregator.GetEvent<PerformLoginEvent>().Publish(new PerformLoginEventArgs());
		}

		void FocusUsernameEntry(object sender, EventArgs e)
		{
			UsernameEntry.Focus();
		}
		
		void FocusPwEntry(object sender, System.EventArgs e)
		{
			PasswordEntry.Focus();
		}

		protected void FocusPasswordEntry(FocusPasswordEntryEventArgs args)
		{
			PasswordEntry.Focus();
		}

		void UsernameEntry_Completed(object sender, System.EventArgs e)
		{
			PasswordEntry.Focus();
		}
	}
}
