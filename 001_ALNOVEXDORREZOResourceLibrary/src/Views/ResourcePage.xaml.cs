/*
 * Code-behind for a page whose header shows a back button and a title. Its view model handles back
 * presses through BackClickedCommand. The title follows PageNavigationEvent messages: the previous
 * page name picks "Digital Workouts" or "Resource Library". The chosen title is stored in a static
 * field, so a newly built instance shows the last title straight away. The page slides in from the
 * bottom.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Events;
using FormsControls.Base;

namespace ALNOVEX.DORREZO.ResourceLibrary.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class ResourcePage : IAnimationPage
    {
        
        private readonly IEventAggregator _eventAggregator ;          
        /// <summary>
        /// Static, so every instance shares the title, and it outlives the page object.
        /// </summary>
        private static string _pageHeader = string.Empty;

        public ResourcePage(IEventAggregator eventAggregator, ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService.DeviceInfo deviceInfo)
        {            
            InitializeComponent();
            _eventAggregator = eventAggregator;
            // Each instance subscribes. The stored title is then applied if an earlier event has
            // already set one.
            _eventAggregator.GetEvent<Events.PageNavigationEvent>().Subscribe(SetPageHeader);
            if (!string.IsNullOrEmpty(_pageHeader))
            {
                middleView.Text = _pageHeader;
            }
            var headerBackButton = new Xamarin.Forms.Button() { BackgroundColor = Xamarin.Forms.Color.Transparent, AutomationId = "btn-back", Image="ic_action_arrow_back_ios.png", TextColor = Xamarin.Forms.Color.White, FontFamily= "Karla", FontSize=16 };           
            // Binds to BackClickedCommand on the page's binding context, the same command the
            // hardware back button runs.
            headerBackButton.SetBinding(Xamarin.Forms.Button.CommandProperty, "BackClickedCommand");
            pageHeader.AddViews(headerBackButton, middleView, null); 
        }

        public IPageAnimation PageAnimation 
        { 
                get 
                {  
                    // Each get returns a new animation object.
                    return new SlidePageAnimation {
                                                      Subtype    = AnimationSubtype.FromBottom, 
                                                      Duration   = AnimationDuration.Short
                                                  }; 
                } 
        }

        public void OnAnimationFinished(bool isPopAnimation)
        { }

        public void OnAnimationStarted(bool isPopAnimation)
        { }
        public void SetPageHeader(string prevPageName)
        {
            // A null name or any other name falls back to "Resource Library".
            if ((prevPageName!=null) && (prevPageName.Equals("DigitalWorkoutsLandingPage") || prevPageName.Equals("FeaturedList")))
            {
                _pageHeader = "Digital Workouts";
            }            
            else
            {
                _pageHeader = "Resource Library";
            }
            middleView.Text = _pageHeader;
        }

        /// <summary>
        /// The cast requires the BindingContext to be a ResourcePageViewModel.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true allow us to overrides the native logic
            ((ViewModels.ResourcePageViewModel)this.BindingContext).BackClickedCommand.Execute(null);
            return true;
        }

    }

}
