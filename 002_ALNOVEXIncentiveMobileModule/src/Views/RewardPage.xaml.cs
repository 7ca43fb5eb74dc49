/*
 * Code-behind for the reward page, matching the plan summary page. Its animation callbacks are
 * empty and it uses a short default page animation. The loading animation is played or paused as
 * visibility is about to change, and the reward view model's loader flag is cleared when the web
 * view reports a navigation error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ALNOVEX.Incentive.Mobile.Module.ViewModels;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.Templates.MainNavigation;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Incentive.Mobile.Module.Views
{
    [ExcludeFromCodeCoverage]
    public partial class RewardPage : ContentPage, IAnimationPage
    {
        public RewardPage(
            IMainNavTemplateControl mainNavTemplateControl,
            IDeviceInfoService deviceInfoService)
        {
            InitializeComponent();

            mainNavigationLayout.Rearrange(true);
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public IPageAnimation PageAnimation => new EmptyPageAnimation
        {
            Subtype = AnimationSubtype.Default,
            Duration = AnimationDuration.Short
        };

        /// <summary>
        /// Handles the change before it takes effect. A hidden animation that is not playing starts
        /// over progress 0 to 1; any other state pauses it.
        /// </summary>
        private void Handle_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("IsVisible"))
            {
                if (!AnimationViewContext.IsVisible && !AnimationViewContext.IsPlaying)
                {
                    AnimationViewContext.PlayProgressSegment(0, 1);
                }
                else
                {
                    AnimationViewContext.Pause();
                }
            }
        }

        private void Handle_OnNavigationError(object sender, int e)
        {
            // Acts only when the binding context is a RewardPageViewModel. It hides the loader so
            // it does not spin after a failed navigation.
            if (BindingContext is RewardPageViewModel viewModel)
            {
                viewModel.IsNavigating = false;
            }
        }
    }
}
