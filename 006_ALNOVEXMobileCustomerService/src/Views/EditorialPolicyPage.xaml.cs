/*
 * Code-behind for a page that fills its header in code when a binding context is set: a back
 * button, a bold title and a staff-list button. The buttons' commands are bound by name to the
 * context. The page also supplies a slide-from-bottom transition and leaves the animation
 * callbacks empty.
 */
using ALNOVEX.Mobile.Views;
using FormsControls.Base;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    public partial class EditorialPolicyPage : ContentPage, IAnimationPage
    {
        public EditorialPolicyPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Add back button

            var backButton = new Button() { AutomationId = "btn-back", ImageSource = "back", BackgroundColor = Color.Transparent };
            // The path is looked up on the binding context, so the context must expose a
            // BackCommand property.
            backButton.SetBinding(Button.CommandProperty, "BackCommand");
            var staffButton = new Button() { AutomationId = "btn-back", ImageSource = "group", BackgroundColor = Color.Transparent };
            staffButton.SetBinding(Button.CommandProperty, "StaffListCommand");
            globalPageHeaderLayout.AddViews(
                backButton,
                new Label() { AutomationId = "label-policy", FontSize = 16, Text = "Editorial Policy", FontFamily = "Karla", FontAttributes = FontAttributes.Bold, TextColor = Color.White, LineBreakMode = LineBreakMode.NoWrap },
                staffButton
                );
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new animation object.
        /// </summary>
        public IPageAnimation PageAnimation => new SlidePageAnimation()
        {
            Subtype = AnimationSubtype.FromBottom,
            Duration = AnimationDuration.Medium
        };

        public void OnAnimationFinished(bool isPopAnimation)
        {

        }

        public void OnAnimationStarted(bool isPopAnimation)
        {

        }
    }
}
