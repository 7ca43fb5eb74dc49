/*
 * Code-behind for a login page that shows username and password entries, moves focus between them,
 * and publishes a login request through the Prism event aggregator when the password is completed.
 * While the page is visible it subscribes to an event that focuses the password entry, and it
 * drops that subscription when the page disappears.
 */
using System;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.Models.Events;
using Prism.Events;
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity.Views
{
    public partial class DefaultLoginPage : ContentPage
    {
        protected IEventAggregator _eventAggregator { get; }
        protected IDeviceInfoService _deviceInfoService { get; }
        
        public DefaultLoginPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService)
        {
            _eventAggregator = eventAggregator;
            _deviceInfoService = deviceInfoService;

            InitializeComponent();

            // Must run after InitializeComponent, which creates the grid row definitions this
            // method resizes.
            AdjustTopAndBotPaddings();
        }

        protected SubscriptionToken focusPasswordEventSubscriptionToken;

        private void AdjustTopAndBotPaddings()
        {
            // A model name containing "iPhone X" gets a 44-unit top row and a 15-unit bottom row.
            if (_deviceInfoService.GetDeviceInfo().ModelName.Contains("iPhone X"))
            {
                LoginMainGrid_TopRowDef.Height = new GridLength(44, GridUnitType.Absolute);
                LoginMainGrid_BottomRowDef.Height = new GridLength(15, GridUnitType.Absolute);
            }
        }

        protected override void OnAppearing()
        {
            // The third argument keeps a strong reference to this handler, so the token is kept
            // for OnDisappearing to unsubscribe.
            focusPasswordEventSubscriptionToken = _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Subscribe(FocusPasswordEntry, ThreadOption.UIThread, true);
        }

        protected override void OnDisappearing()
        {
            _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Unsubscribe(focusPasswordEventSubscriptionToken);
        }

        protected void FocusPasswordEntry(FocusPasswordEntryEventArgs args)
        {
            PasswordEntry.Focus();
        }

        private void PasswordEntry_Completed(object sender, EventArgs e)
        {
            // The login itself is left to whichever subscriber handles PerformLoginEvent.
            _eventAggregator.GetEvent<PerformLoginEvent>().Publish(new PerformLoginEventArgs());
        }

        private void FocusUsernameEntry(object sender, EventArgs e)
        {
            UsernameEntry.Focus();
        }

        private void FocusPwEntry(object sender, EventArgs e)
        {
            PasswordEntry.Focus();
        }

        private void UsernameEntry_Completed(object sender, EventArgs e)
        {
            PasswordEntry.Focus();
        }

        /// <summary>
        /// Expects the button's parent StackLayout to hold a BoxView at index 1, dimmed to 0.1 on
        /// press and set back to 0.5 on release.
        /// </summary>
        private void Link_Pressed(object sender, EventArgs e)
        {
            (((sender as Xamarin.Forms.Button).Parent as Xamarin.Forms.StackLayout).Children[1] as Xamarin.Forms.BoxView).Opacity = .1;
        }

        private void Link_Released(object sender, EventArgs e)
        {
            (((sender as Xamarin.Forms.Button).Parent as Xamarin.Forms.StackLayout).Children[1] as Xamarin.Forms.BoxView).Opacity = .5;
        }
    }
}
