/*
 * Builds the privacy statement page's header in code once a PrivacyStatementPageViewModel becomes
 * its binding context: a back button bound to the view model's BackCommand and a title label bound
 * to its Title, both handed to the header layout. The page also supplies a slide-from-the-right
 * animation for page transitions and takes no action when an animation starts or ends.
 */
using System.Diagnostics.CodeAnalysis;
using ALNOVEX.Mobile.Behaviors;
using ALNOVEX.Mobile.CustomerService.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyStatementPage : ContentPage, FormsControls.Base.IAnimationPage
    {
        public PrivacyStatementPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var viewModel = BindingContext as PrivacyStatementPageViewModel;

            // Any other binding context, including null, or a view model with HideHeader set,
            // returns here and leaves the header without these views.
            if(viewModel == null || viewModel.HideHeader) return;
            
            var backButton = new Button()
            {
                AutomationId = "btn-back",
                ImageSource = "back",
                BackgroundColor = Color.Transparent,
            };

            // The path is resolved against the binding context the button inherits, so it reaches
            // BackCommand only on that view model.
            backButton.SetBinding(Button.CommandProperty, nameof(PrivacyStatementPageViewModel.BackCommand));
            
            var titleLabel = new Label
            {
                AutomationId = "label-privacy",
                FontSize = 16,
                FontFamily = "Karla",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center
            };

            titleLabel.SetBinding(Label.TextProperty, nameof(PrivacyStatementPageViewModel.Title));
            
            globalPageHeaderLayout.AddViews(backButton, titleLabel, null);
        }

        #region IAnimationPage implementation

        public FormsControls.Base.IPageAnimation PageAnimation
        {
            get
            {
                // A new animation object is returned on every read of the property.
                return new FormsControls.Base.SlidePageAnimation()
                {
                    Subtype = FormsControls.Base.AnimationSubtype.FromRight,
                    Duration = FormsControls.Base.AnimationDuration.Normal
                };
            }
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        #endregion
    }
}
