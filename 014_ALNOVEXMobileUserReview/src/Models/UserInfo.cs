namespace ALNOVEX.Mobile.UserReview.Models
{
    /// <summary>
    /// Holds the current member id as a string; PostReview parses it to an int.
    /// </summary>
    public class UserInfo
    {
        public string MemberId { get; set; }
    }
}
