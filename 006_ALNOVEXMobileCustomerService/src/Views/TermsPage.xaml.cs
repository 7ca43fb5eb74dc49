/*
 * Code-behind for the terms page. It builds the header row in code once a TermsPageViewModel
 * becomes the binding context, binding a title label, an accept button and a back button to the
 * view model's properties and commands. The hardware back button is routed to the same command as
 * the header's back button, and the page supplies a slide-in-from-right transition animation.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.CustomerService.ViewModels;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsPage : ContentPage, IAnimationPage
    {
        public TermsPage(DeviceInfo deviceInfo)
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Nothing is added when the context is some other type or when the view model sets
            // HideHeader. The typed variable is used only for that check, because the bindings
            // below refer to properties by name.
            if (!(BindingContext is TermsPageViewModel vmContext) || vmContext.HideHeader) return;

            var titleLabel = new Label
            {
                AutomationId = "label-terms",
                FontSize = 16,
                FontFamily = "Karla",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Name-based bindings resolve against the binding context the label inherits from the
            // page, so the title follows the view model's change notifications.
            titleLabel.SetBinding(Label.TextProperty, nameof(TermsPageViewModel.Title));

            var acceptButton = new Button
            {
                AutomationId = "btn-accept",
                Text = "Accept",
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
            };
            acceptButton.SetBinding(Button.CommandProperty, nameof(TermsPageViewModel.AcceptCommand));
            // The accept button is visible only while HasNotAccepted is true and hides as soon as
            // that property turns false.
            acceptButton.SetBinding(VisualElement.IsVisibleProperty, nameof(TermsPageViewModel.HasNotAccepted));

            var backButton = new Button
            {
                AutomationId = "btn-back-decline",
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
            };

            globalPageHeaderLayout.AddViews(backButton, titleLabel, acceptButton);

            // The back button has no fixed text or image. Its command, icon, text, vertical
            // placement, size and margin all come from the view model, which decides how it looks
            // and acts.
            backButton.SetBinding(Button.CommandProperty, nameof(TermsPageViewModel.LeftButtonCommand));
            backButton.SetBinding(Button.ImageSourceProperty, nameof(TermsPageViewModel.LeftButtonImageSource));
            backButton.SetBinding(Button.TextProperty, nameof(TermsPageViewModel.LeftButtonText));
            backButton.SetBinding(View.VerticalOptionsProperty, nameof(TermsPageViewModel.LeftButtonVerticalOptions));
            backButton.SetBinding(VisualElement.WidthRequestProperty, nameof(TermsPageViewModel.LeftButtonWidthRequest));
            backButton.SetBinding(VisualElement.HeightRequestProperty, nameof(TermsPageViewModel.LeftButtonHeightRequest));
            backButton.SetBinding(View.MarginProperty, nameof(TermsPageViewModel.LeftButtonMargin));
        }

        protected override bool OnBackButtonPressed()
        {
            // True is returned in both branches, so the hardware back press is always consumed and
            // the default pop never happens here. Without a TermsPageViewModel the press does
            // nothing.
            if (!(BindingContext is TermsPageViewModel vm)) return true;

            vm.LeftButtonCommand.Execute(null);
            return true;
        }

        /// <summary>
        /// A new animation object is created on each read of this property.
        /// </summary>
        public IPageAnimation PageAnimation => new SlidePageAnimation
        {
            Subtype = AnimationSubtype.FromRight,
            Duration = AnimationDuration.Standard,
        };

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }
    }
}
