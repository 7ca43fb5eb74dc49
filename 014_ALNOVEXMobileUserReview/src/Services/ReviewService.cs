/*
 * Decides whether to show the in-app review prompt and records the user's answer through the
 * review API. TryLaunchReviewPrompt stores the member id and calls GetReviews to ask whether a
 * review already exists for this member and app. It opens the "ReviewPrompt" dialog only when that
 * fetch returned neither a review nor an error. PostReview later reads the same stored id, so it
 * posts nothing unless a non-null id was set beforehand and DeleteUserInfo has not cleared it
 * since. The URLs and the app name are read from application store properties once, in the
 * constructor.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.UserReview.Models;
using Prism.AppModel;
using Prism.Services.Dialogs;

namespace ALNOVEX.Mobile.UserReview.Services
{
    public class ReviewService : IReviewService
    {
        readonly IDialogService _dialogService;
        readonly IAPIRequestService _apiRequestService;
        readonly IApplicationInfoService _applicationInfoService;
        readonly IFileLoggerService _fileLoggerService;
        readonly string _userReviewBaseUrl;
        readonly string _userInfoUrl;
        readonly string _appName;
        readonly IAccountContext _accountContext;
        UserInfo _userInfo;

        public ReviewService(IDialogService dialogService, IAPIRequestService apiRequestService, 
                            IApplicationStore applicationStore, IFileLoggerService fileLoggerService, 
                            IAccountContext accountContext, IApplicationInfoService applicationInfoService)
        {
            _dialogService = dialogService;
            _apiRequestService = apiRequestService;
            _applicationInfoService = applicationInfoService;
            _accountContext = accountContext;
            _fileLoggerService = fileLoggerService;
            // These three store keys are read once here; later changes to the store are not seen
            // by this instance.
            _userReviewBaseUrl = applicationStore.Properties["USER_REVIEW_BASE_URL"].ToString();
            _userInfoUrl = applicationStore.Properties["IDENTITY_USER_INFO_URL"].ToString();
            _appName = applicationStore.Properties["APP_NAME"].ToString();
            _userInfo = new UserInfo();
        }

        public void DeleteUserInfo()
        {
            // With the id cleared, ShowReviewPrompt returns false and PostReview does nothing
            // until a new id is set.
            MemberId = null;
        }

        public string MemberId
        {
            get => _userInfo?.MemberId;
            set
            {
                // The holder is recreated if it is null, so the setter always has an object to
                // write to.
                if (_userInfo == null)
                {
                    _userInfo = new UserInfo();

                }

                _userInfo.MemberId = value;
            }
        }

        /// <summary>
        /// Being async void, this cannot be awaited by callers, and the dialog's result callback is
        /// ignored.
        /// </summary>
        public async void TryLaunchReviewPrompt(string promptTitle, string memberId)
        {
            MemberId = memberId;

            if (await ShowReviewPrompt())
            {
                _dialogService.ShowDialog("ReviewPrompt", new DialogParameters
                {
                    { "title", promptTitle }
                }, (r) => { });
            }
        }

        private async Task<bool> ShowReviewPrompt()
        {
            // A user without a member id never sees the prompt and triggers no lookup.
            if (MemberId == null)
            {
                return false;
            }

            var reviews = await GetReviews();
            // A response with no review and no error returns true; a failed fetch carries an Error
            // and returns false. A null response also yields true, because both null-conditional
            // checks compare null with null.
            return reviews?.MobileReview == null && reviews?.Error == null;
        }
        
        private async Task<MobileReviewResponse> GetReviews()
        {
            MobileReviewResponse response;
            // No separator is added, so the base URL must end with one: for a base ending in a
            // slash, member "42" and app "App", the request goes to {base}42?appName=App.
            var endpoint = $"{_userReviewBaseUrl}{MemberId}?appName={_appName}";

            try
            {
                response = await _apiRequestService.GetAsync<MobileReviewResponse>(endpoint, _accountContext?.AccessToken);
            }
            catch (Exception ex)
            {
                // Any failure is logged and turned into a 500 response, so ShowReviewPrompt treats
                // it as "don't prompt".
                _fileLoggerService.Error("ReviewService.GetReviews - Exception: {0}", ex.Message);
                response = new MobileReviewResponse { Error = new HttpResponseMessage(HttpStatusCode.InternalServerError) };
            }

            return response;
        }

        public async Task PostReview(UserReviewSelection selection, Feedback feedback = null)
        {
            try
            {
                // When no member is stored, for example after DeleteUserInfo, nothing is sent.
                if (MemberId == null)
                {
                    return;
                }

                // int.Parse throws on a non-numeric id, and the catch below then logs it without
                // posting. Feedback is null for Review and Cancel, which leaves the topic and text
                // null.
                var mobileReview = new MobileReview
                {
                    MemberId = int.Parse(MemberId),
                    AppVersionNumber = _applicationInfoService.GetVersion(),
                    AppName = _appName,
                    UserSelection = selection,
                    UserFeedback = feedback?.Message,
                    UserFeedbackTopic = feedback?.Topic
                };

                // The review is wrapped in the same envelope type that the GET returns and is
                // posted to {base}MobileReview.
                var mobileReviewResponse = new MobileReviewResponse
                {
                    MobileReview = mobileReview
                };

                var endpoint = $"{_userReviewBaseUrl}MobileReview";
                // The response is awaited but not used.
                await _apiRequestService.PostAsync<MobileReviewResponse>(endpoint, mobileReviewResponse, _accountContext?.AccessToken);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so awaiting callers carry on, closing the
                // dialog or leaving the page, even when the post fails.
                _fileLoggerService.Error("ReviewService.PostReview - Exception: {0}", ex.Message);
            }
        }
    }
}
