/*
 * Shows a page whose header carries a transparent close button, with the button's command bound by
 * name to a view-model command resolved from the page's binding context; the constructor builds
 * the XAML first, then adds the button and middleView to the header.
 */
namespace ALNOVEX.DORREZO.ResourceLibrary.Views
{
    using ALNOVEX.DORREZO.ResourceLibrary.ViewModels;
    using FormsControls.Base;
    using Prism.Events;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfPage : ContentPage, IAnimationPage
    {
        public PdfPage(IEventAggregator eventAggregator, DeviceInfo deviceInfo)
        {
            // This must run first, because pageHeader and middleView stay null until the XAML is
            // loaded.
            InitializeComponent();
            
            var CloseButton = new Button()
            {
                BackgroundColor = Color.Transparent,
                AutomationId = "btn-close",
                Image = "ic_action_close.png",
                TextColor = Color.White,
                FontFamily = "Karla",
                FontSize = 16
            };

            // The command is bound by name to PdfPageViewModel's member.
            CloseButton.SetBinding(Button.CommandProperty, nameof(PdfPageViewModel.CloseClickedCommand));
            
            pageHeader.AddViews(CloseButton, middleView, null);
        }
        /// <summary>
        /// Each read builds a new animation object that slides the page in from the right.
        /// </summary>
        public IPageAnimation PageAnimation => new SlidePageAnimation 
        {
            Subtype = AnimationSubtype.FromRight,
            Duration = AnimationDuration.Normal,
        };

        public void OnAnimationFinished(bool isPopAnimation){}
        public void OnAnimationStarted(bool isPopAnimation){}
    }
}
