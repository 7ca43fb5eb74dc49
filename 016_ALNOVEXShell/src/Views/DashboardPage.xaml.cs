/*
 * Builds the dashboard page, replaces its XAML content with a featured list built from the
 * injected services, and loads a stylesheet embedded in the assembly for the current platform. A
 * search event handler passes its arguments to the view model's command.
 */
using System.Reflection;
using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Shell.ViewModels;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;

namespace ALNOVEX.Shell.Views
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Casts on every access, so it throws if BindingContext is not a DashboardPageViewModel.
        /// </summary>
        private DashboardPageViewModel _Model => (DashboardPageViewModel)BindingContext;

        public DashboardPage(INavigationService navigationService, IAccountContext accountContext , IApplicationStore applicationStore, IEventAggregator eventAggregator)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Must follow InitializeComponent, because the XAML-built Content is what gets passed
            // to GetFeaturedList.
            Content = new ResourceLibrary.FeaturedList.Views.FeaturedList(navigationService, accountContext, applicationStore, eventAggregator).GetFeaturedList(Content);

            bool isAndroid = Device.RuntimePlatform.Equals("Android");
            string path = "ALNOVEX.Shell.Resources.Style.";
            // Every platform other than Android gets the iOS stylesheet.
            path += isAndroid ? "Android_Style.css" : "iOS_Style.css";
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(DashboardPage).GetTypeInfo().Assembly, path));

            NavigationPage.SetHasNavigationBar(this, true);
        }

        private void SearchExecuted(object sender, SearchExecutedEventArgs e)
        {
            // Skips the search whenever the command reports it cannot execute.
            if (_Model.SearchExecutedCommand.CanExecute(e))
            {
                _Model.SearchExecutedCommand.Execute(e);
            }
        }
    }
}
