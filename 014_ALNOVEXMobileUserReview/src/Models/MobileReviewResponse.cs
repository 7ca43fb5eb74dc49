using System.Net.Http;

namespace ALNOVEX.Mobile.UserReview.Models
{
    /// <summary>
    /// An envelope for review API calls; ReviewService sets Error when a fetch fails.
    /// </summary>
    public class MobileReviewResponse
    {
        public MobileReview MobileReview { get; set; }
        public HttpResponseMessage Error { get; set; }
    }
}
