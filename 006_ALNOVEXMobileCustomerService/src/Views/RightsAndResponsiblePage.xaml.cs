/*
 * Adds a header to the member rights page each time its binding context changes: a back button
 * whose command binds to a BackCommand path and a fixed "Member Rights" label, both passed to the
 * header layout. The title is a literal rather than a binding, and no check is made on the type of
 * the binding context. Transitions slide in from the right at normal duration.
 */
using System.Diagnostics.CodeAnalysis;
using ALNOVEX.Mobile.Behaviors;
using ALNOVEX.Mobile.CustomerService.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    public partial class RightsAndResponsiblePage : ContentPage, FormsControls.Base.IAnimationPage
    {
        public RightsAndResponsiblePage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            
            var backButton = new Button
            {
                AutomationId = "btn-back",
                ImageSource = "back",
                BackgroundColor = Color.Transparent,
            };

            // The path is a plain string, so it binds to a BackCommand property on whatever object
            // the button's inherited binding context holds; a context without that property leaves
            // the binding unresolved.
            backButton.SetBinding(Button.CommandProperty, "BackCommand");
            
            var titleLabel = new Label
            {
                AutomationId = "label-rights",
                FontSize = 16,
                FontFamily = "Karla",
                Text = "Member Rights",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.NoWrap,
            };
            
            globalPageHeaderLayout.AddViews(backButton, titleLabel, null);
        }

        #region IAnimationPage implementation

        public FormsControls.Base.IPageAnimation PageAnimation
        {
            get
            {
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
