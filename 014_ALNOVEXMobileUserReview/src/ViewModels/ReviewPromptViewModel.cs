/*
 * Backs the review prompt dialog. The view's buttons send a UserReviewSelection through
 * HandleUserSelectionCommand, and the handler acts on that choice and then asks Prism to close the
 * dialog. Review opens app rating and records the choice, Cancel only records it, and Feedback
 * navigates to the feedback page, whose view model does the posting. OnDialogOpened does nothing,
 * so Title depends on IAutoInitialize letting Prism copy the "title" dialog parameter onto the
 * matching property.
 */
using System;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Xamarin.Forms;

using ALNOVEX.Mobile.UserReview.Helpers;
using ALNOVEX.Mobile.UserReview.Models;
using ALNOVEX.Mobile.UserReview.Services;
using Prism.Navigation;

namespace ALNOVEX.Mobile.UserReview.ViewModels
{
    public class ReviewPromptViewModel : BindableBase, IDialogAware, IAutoInitialize
    {
        readonly IReviewService _reviewService;
        readonly IApplicationStore _applicationStore;
        readonly INavigationService _navigationService;
        readonly IAppRating _appRating;
        string _title;

        public ReviewPromptViewModel(IReviewService reviewService, IApplicationStore applicationStore, INavigationService navigationService, IAppRating appRating)
        {
            // The command parameter must convert to UserReviewSelection; the command runs the
            // async void handler, so it cannot await it.
            HandleUserSelectionCommand = new Command<UserReviewSelection>((selection) => HandleUserSelection(selection));
            _reviewService = reviewService;
            _applicationStore = applicationStore;
            _navigationService = navigationService;
            _appRating = appRating;
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public ICommand HandleUserSelectionCommand { get; }

        public event Action<IDialogParameters> RequestClose;

        public async void HandleUserSelection(UserReviewSelection selection)
        {
            switch (selection)
            {
                case UserReviewSelection.Feedback:
                    // Nothing is posted here; UserFeedbackPageViewModel posts the Feedback choice
                    // when its page is saved or dismissed.
                    var feedbackPageKey = _applicationStore.Properties["USER_FEEDBACK_PAGE"].ToString();
                    await _navigationService.NavigateAsync(feedbackPageKey);
                    break;
                case UserReviewSelection.Review:
                    // Rating is launched before the post, so a failed post cannot hold it back,
                    // and PostReview logs its own errors.
                    _appRating.RateApp();
                    await _reviewService.PostReview(selection);
                    break;
                case UserReviewSelection.Cancel:
                    await _reviewService.PostReview(selection);
                    break;
            }

            // This runs for every selection, including after navigating to the feedback page; null
            // means the dialog returns no result parameters.
            RequestClose?.Invoke(null);
        }

        public bool CanCloseDialog()
        {
            // Closing is never vetoed.
            return true;
        }

        public void OnDialogClosed()
        {
            
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
          
        }
    }
}
