using System.Threading.Tasks;
using ALNOVEX.Mobile.UserReview.Models;

namespace ALNOVEX.Mobile.UserReview.Services
{
    /// <summary>
    /// Decides whether to show the prompt for a member, forgets that member, and posts the user's
    /// choice with optional feedback.
    /// </summary>
    public interface IReviewService
    {
        void TryLaunchReviewPrompt(string promptTitle, string memberId);
        void DeleteUserInfo();
        Task PostReview(UserReviewSelection selection, Feedback feedback = null);
    }
}
