/*
 * A review record sent to and read from the review API: the member, their prompt choice, the app
 * name and version, and any feedback topic and text.
 */
namespace ALNOVEX.Mobile.UserReview.Models
{
    public class MobileReview
    {
        public int Id { get; set; }
        public int? MemberId { get; set; }
        public UserReviewSelection UserSelection { get; set; }
        public string AppVersionNumber { get; set; }
        public string UserFeedback { get; set; }
        public string UserFeedbackTopic { get; set; }
        public string AppName { get; set; }
        public string ReviewDate { get; set; }
    }
}
