/*
 * A Prism module that wires up the review feature. It registers the review service, the feedback
 * page for navigation and the review prompt dialog. On initialization it sets the resource culture
 * from the device, falling back to English where the multilingual plugin has no implementation.
 */
using System;
using System.Globalization;

using Prism.Ioc;
using Prism.Modularity;

using ALNOVEX.Mobile.UserReview.Resources;
using ALNOVEX.Mobile.UserReview.Services;
using ALNOVEX.Mobile.UserReview.ViewModels;
using ALNOVEX.Mobile.UserReview.Views;

using Plugin.Multilingual;

namespace ALNOVEX.Mobile.UserReview
{
    public class UserReview : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                // A platform with no CrossMultilingual implementation throws
                // NotImplementedException, which the catch below handles.
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                AppResources.Culture = new CultureInfo("en");
            }
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // One review service, since it keeps the member id between the prompt and the posts.
            containerRegistry.RegisterSingleton<IReviewService, ReviewService>();
            // The USER_FEEDBACK_PAGE store value that ReviewPromptViewModel navigates to has to
            // resolve to a page registered here.
            containerRegistry.RegisterForNavigation<UserFeedbackPage, UserFeedbackPageViewModel>();
            // The "ReviewPrompt" name that ReviewService passes to ShowDialog resolves to this
            // registration.
            containerRegistry.RegisterDialog<ReviewPrompt, ReviewPromptViewModel>();
        }
    }
}
