/*
 * Backs the feedback page. The view binds Feedback to its inputs, takes topic choices from
 * FeedbackTopicOptions and sends a string through FeedbackCommand. A "Save" argument validates the
 * form and, if it is valid, posts the Feedback selection with topic and message, goes back and
 * thanks the user. Any other argument posts the Feedback selection without content and goes back.
 * Both paths rely on ReviewService still holding the member id it stored when the prompt was
 * launched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.UserReview.Models;
using ALNOVEX.Mobile.UserReview.Services;

using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;

using Xamarin.Forms;

namespace ALNOVEX.Mobile.UserReview.ViewModels
{
    public class UserFeedbackPageViewModel : ViewModelBase
    {
        readonly IReviewService _reviewService;

        public ICommand FeedbackCommand { get; set; }
        public Feedback Feedback { get; set; }
        public List<string> FeedbackTopicOptions { get; set; }
        public bool ShouldSaveFeedback { get; set; }

        public UserFeedbackPageViewModel(INavigationService navigationService, ILoggerFacade logger, 
                                        IEventAggregator eventAggregator, IPageDialogService pageDialogService,
                                        IReviewService reviewService) 
                        : base(navigationService, logger, eventAggregator, pageDialogService)
        {
           
            FeedbackTopicOptions = new List<string>
            {
                "Send Feedback",
                "Report an Issue"
            };

            FeedbackCommand = new Command<string>(SaveFeedback);
            _reviewService = reviewService;
            Feedback = new Feedback();
        }

        async void SaveFeedback(string feedbackOption)
        {
            // Invalid input stops here, leaving Errors filled for the view to show; nothing is
            // posted and the page stays open.
            if (feedbackOption == "Save")
            {
                Feedback.Validate();

                if (Feedback.HasErrors)
                {
                    return;
                }

                // Once set, this stays true for the life of this view model instance.
                ShouldSaveFeedback = true;
            }

            if (ShouldSaveFeedback)
            {
                // The steps run in order: post, leave the page, then thank. PostReview swallows
                // its own errors, so the thanks appears even when the post failed.
                await _reviewService.PostReview(UserReviewSelection.Feedback, Feedback);
                await _navigationService.GoBackAsync();
                await _pageDialogService.DisplayAlertAsync("Thank You!", $"Your feedback is greatly appreciated and extremely valuable in helping us improve the experience.", "Close");
            }
            else
            {
                // For any argument other than "Save", the choice is still recorded as Feedback,
                // with a null topic and message.
                await _reviewService.PostReview(UserReviewSelection.Feedback);
                await _navigationService.GoBackAsync();
            }
        }
    }
}
