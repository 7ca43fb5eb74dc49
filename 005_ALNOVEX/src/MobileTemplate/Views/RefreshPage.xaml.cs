/*
 * Code-behind for the problem page. It puts a logo image in the centre of the shared page header,
 * leaving the side slots empty, and sends the hardware back button to the view model's back
 * command.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.MobileTemplate.ViewModels;
using Prism.Events;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALNOVEX.MobileTemplate.Templates.PageHeader;

namespace ALNOVEX.MobileTemplate.Views
{
    public partial class RefreshPage : ContentPage
    {
        public RefreshPage(DeviceInfo deviceInfo, IEventAggregator _eventAggregator)
        {
            InitializeComponent();

            var centerView = new Xamarin.Forms.Image
            {
                Source = "ic_emdlogo.png",           
                Margin = new Thickness(0, 4, 0, 4)
            };

            globalPageHeader.AddViews(null, centerView, null);
        }

        /// <summary>
        /// Requires the binding context to be a RefreshPageViewModel, because the cast result is
        /// used without a check. Returning true stops the platform's own back handling, so only the
        /// command navigates.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as RefreshPageViewModel).BackCommand.Execute(null);
            return true;
        }
    }
}
