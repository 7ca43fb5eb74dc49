namespace ALNOVEX.Mobile.UserReview.Models
{
    /// <summary>
    /// The user's answer to the review prompt. Numbering starts at 1, so Feedback is 2 and Cancel
    /// is 3.
    /// </summary>
    public enum UserReviewSelection
    {
        Review = 1,
        Feedback,
        Cancel
    }
}
