/*
 * Presents the editorial board list page: each binding context change adds a back button bound to
 * a BackCommand path and a fixed title label to the header layout. Tapping a list item that is a
 * Staff opens a StaffDetailPage for it as a modal page through the page's Navigation. Pushes and
 * pops of this page slide from the right at normal duration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ALNOVEX.Mobile.Behaviors;
using ALNOVEX.Mobile.CustomerService.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    public partial class StaffListPage : ContentPage, FormsControls.Base.IAnimationPage
    {
        public StaffListPage()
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

            backButton.SetBinding(Button.CommandProperty, "BackCommand");
            
            // NoWrap keeps this title on one line, so text wider than the space is clipped rather
            // than wrapped.
            var titleLabel = new Label
            {
                AutomationId = "label-staff",
                Text = "Editorial Board Members",
                FontSize = 14,
                FontFamily = "Karla",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.NoWrap
            };

            globalPageHeaderLayout.AddViews(backButton, titleLabel, null);
        }

        private async void OnStaffSelected(object sender, ItemTappedEventArgs e)
        {
            // A null item, or an item that is not a Staff, fails the cast and is ignored, so no
            // page is pushed.
            var selectedStaff = e.Item as Staff;
            if (selectedStaff != null)
            {
                await Navigation.PushModalAsync(new StaffDetailPage(selectedStaff));
            }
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
