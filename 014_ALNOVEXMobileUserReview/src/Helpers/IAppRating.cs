/*
 * A one-action contract that the review prompt calls when the user chooses Review.
 */
namespace ALNOVEX.Mobile.UserReview.Helpers
{
    public interface IAppRating
    {
        void RateApp();
    }
}
