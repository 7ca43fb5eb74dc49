/*
 * Plain data holder for a dialog's title, its body, and the text of its accept and decline
 * buttons.
 */
namespace ALNOVEX.MobileIdentity.Models
{
    public class DialogCustomText
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Accept { get; set; }
        public string Decline { get; set; }
    }
}
