/*
 * A member's feedback record from a mobile app; ReviewDate is a string, so no date parsing or
 * check happens here.
 */
using System;
namespace ALNOVEX.Connect.Models.Models.API.MobileReviews
{
    [Serializable]
    public class MobileReview
    {
        public int Id { get; set; }
        public int MemberId { get; set; }
        public int UserSelection { get; set; }
        public string AppVersionNumber { get; set; }
        public string UserFeedback { get; set; }
        public string UserFeedbackTopic { get; set; }
        public string AppName { get; set; }
        public string ReviewDate { get; set; }
    }
}
