/*
 * Drives the review service and its prompt and feedback view models over recording fakes. Every
 * fake call is kept with its method name and arguments, so assertions read URLs and posted bodies
 * straight from the Calls lists. The constructor seeds the app properties before any service is
 * built, because the review base URL, app name and feedback page come from them. The shared API
 * fake answers every call with _reviews, so each test sets that field before acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.UserReview.Helpers;
using ALNOVEX.Mobile.UserReview.Models;
using ALNOVEX.Mobile.UserReview.Services;
using ALNOVEX.Mobile.UserReview.ViewModels;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Xunit;

namespace ALNOVEX.Tests
{
    public class ReviewTests
    {
        readonly Fake<IDialogService> _dialogs = Fake<IDialogService>.Create();
        readonly Fake<INavigationService> _navigation = Fake<INavigationService>.Create();
        readonly Fake<IAPIRequestService> _api;
        /// <summary>
        /// Reply for every API call: a response object or a faulted task. It is read when the call
        /// happens, not when the fake is made.
        /// </summary>
        object _reviews;

        public ReviewTests()
        {
            TestPhone.StartApp(new Dictionary<string, object>
            {
                { "USER_REVIEW_BASE_URL", "https://review.example/MobileReviews/" },
                { "IDENTITY_USER_INFO_URL", "https://identity.example/userinfo" },
                { "APP_NAME", "App" },
                { "USER_FEEDBACK_PAGE", "/Home/UserFeedbackPage" }
            });
            _api = Fake<IAPIRequestService>.Create((name, args) => _reviews);
        }

        /// <summary>
        /// Default member id is "42". The account context answers "token" and the app info answers
        /// "1.2.3" to any call, which is the version expected in posted reviews.
        /// </summary>
        ReviewService Service(string memberId = "42") => new ReviewService(_dialogs.Object, _api.Object, new ApplicationStore(), Fake<IFileLoggerService>.Create().Object,
            Fake<IAccountContext>.Create((name, args) => "token").Object, Fake<IApplicationInfoService>.Create((name, args) => "1.2.3").Object) { MemberId = memberId };

        /// <summary>
        /// Unwraps the body of the single PostAsync call. It throws if there was no post or more
        /// than one.
        /// </summary>
        MobileReview Posted() => ((MobileReviewResponse)_api.Calls.Single(c => c.Name == "PostAsync").Args[1]).MobileReview;

        [Theory]
        [InlineData("42", "none", true)]
        [InlineData("42", "review", false)]
        [InlineData("42", "error", false)]
        [InlineData("42", "throws", false)]
        [InlineData(null, "none", false)]
        public void Prompt_OnlyForAMemberWithoutReviewOrError(string memberId, string reply, bool shown)
        {
            // Four replies: an existing review, a 404 error, a faulted task, and an empty
            // response. Only the empty one leads to the prompt.
            _reviews = reply == "review" ? new MobileReviewResponse { MobileReview = new MobileReview() }
                : reply == "error" ? new MobileReviewResponse { Error = new HttpResponseMessage(HttpStatusCode.NotFound) }
                : reply == "throws" ? Task.FromException<MobileReviewResponse>(new HttpRequestException("down"))
                : (object)new MobileReviewResponse();

            // The service's own MemberId is null here, so the argument decides. A null member
            // makes no lookup, hence zero API calls.
            Service(null).TryLaunchReviewPrompt("Enjoying the app?", memberId);

            Assert.Equal(shown, _dialogs.Calls.Any(c => (string)c.Args[0] == "ReviewPrompt" && (string)((IDialogParameters)c.Args[1])["title"] == "Enjoying the app?"));
            Assert.Equal(memberId == null ? 0 : 1, _api.Calls.Count);
            if (memberId != null)
                Assert.Equal("https://review.example/MobileReviews/42?appName=App", _api.Calls[0].Args[0]);
        }

        [Theory]
        [InlineData(UserReviewSelection.Review)]
        [InlineData(UserReviewSelection.Feedback)]
        [InlineData(UserReviewSelection.Cancel)]
        public void PromptSelection_RatesPostsOrOpensFeedback(UserReviewSelection selection)
        {
            var rating = Fake<IAppRating>.Create();
            var prompt = new ReviewPromptViewModel(Service(), new ApplicationStore(), _navigation.Object, rating.Object);
            var closed = 0;
            prompt.RequestClose += p => closed++;

            prompt.HandleUserSelection(selection);

            // Every choice, cancel included, closes the dialog exactly once.
            Assert.Equal(1, closed);
            Assert.Equal(selection == UserReviewSelection.Review ? 1 : 0, rating.Calls.Count);
            if (selection == UserReviewSelection.Feedback)
            {
                // Feedback only navigates to the configured page and posts nothing.
                Assert.Equal("/Home/UserFeedbackPage", _navigation.Calls.Single().Args[0]);
                Assert.Empty(_api.Calls);
                return;
            }
            // Review and Cancel both post to the base URL plus MobileReview. Review also asks the
            // rating service, once.
            Assert.Equal("https://review.example/MobileReviews/MobileReview", _api.Calls.Single().Args[0]);
            // The posted member id is the number 42 taken from the default "42", alongside the
            // selection, version and app name.
            Assert.Equal((42, selection, "1.2.3", "App"), (Posted().MemberId, Posted().UserSelection, Posted().AppVersionNumber, Posted().AppName));
        }

        [Theory]
        [InlineData("", "", false)]
        [InlineData("Report an Issue", "Crashes on start", true)]
        public void FeedbackSave_PostsOnlyAValidTopicAndMessage(string topic, string message, bool posted)
        {
            var page = new UserFeedbackPageViewModel(_navigation.Object, null, null, Fake<IPageDialogService>.Create().Object, Service());
            page.Feedback.Topic = topic;
            page.Feedback.Message = message;

            page.FeedbackCommand.Execute("Save");

            // Empty topic and message record errors under both keys and block the post. Valid ones
            // post a feedback review carrying the topic and text.
            Assert.Equal(!posted, page.Feedback.Errors.ContainsKey("Topic") && page.Feedback.Errors.ContainsKey("Message"));
            Assert.Equal(posted ? 1 : 0, _api.Calls.Count);
            if (posted)
                Assert.Equal((UserReviewSelection.Feedback, topic, message), (Posted().UserSelection, Posted().UserFeedbackTopic, Posted().UserFeedback));
        }
    }
}
