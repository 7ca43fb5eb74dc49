using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.CustomerService.Resources;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    /// <summary>
    /// Xaml page, inherit from contentpage and IAnimationPage
    /// </summary>
    public partial class ContactUsPage : ContentPage, IAnimationPage
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates globalPageHeaderLayout. The
        /// deviceInfo argument is not used here.
        /// </summary>
        public ContactUsPage(DeviceInfo deviceInfo)
        {
            InitializeComponent();

            //Binding back button
            Button backButton = new Button
            {
                AutomationId = "btn-back",
                ImageSource = "back",
                BackgroundColor = Color.Transparent
            };
            // Resolves against the page's BindingContext, which must expose BackCommand. If it
            // does not, the button does nothing.
            backButton.SetBinding(Button.CommandProperty, "BackCommand");

            //Binding label
            Label titleLabel = new Label
            {
                AutomationId = "label-contactUs",
                FontSize = 16,
                FontFamily = "Karla",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.Transparent
            };
            // Takes the header text from the context's Title property.
            titleLabel.SetBinding(Label.TextProperty, "Title");

            //Adding left view as back button, middle view as label
            globalPageHeaderLayout.AddViews(backButton, titleLabel, null);
        }

        /// <summary>
        /// Gets the page animation
        /// </summary>
        public IPageAnimation PageAnimation => new SlidePageAnimation
        {
            Subtype = AnimationSubtype.FromBottom,
            Duration = AnimationDuration.Normal
        };

        /// <summary>
        /// set on screen appearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The soft input mode is a setting on the whole application, not on this page. Resize
            // shrinks the window so fields stay above the keyboard while this page shows.
            Application.Current
            .On<Android>()
                .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        /// <summary>
        /// set on screen disappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Puts back Pan when the page goes away, so pages shown afterwards do not keep Resize.
            Application.Current
            .On<Android>()
                .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }

        /// <summary>
        /// Pages the animation finished.
        /// </summary>
        /// <param name="isPopAnimation">If set to <c>true</c>, the animation is a pop animation.</param>
        public void OnAnimationFinished(bool isPopAnimation)
        {
            //ignored
        }

        /// <summary>
        /// Pages the animation started.
        /// </summary>
        /// <param name="isPopAnimation">If set to <c>true</c>, the animation is a pop animation.</param>
        public void OnAnimationStarted(bool isPopAnimation)
        {
            //ignored
        }
    }
}
