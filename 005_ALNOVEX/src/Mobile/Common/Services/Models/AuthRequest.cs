/*
 * Body that PostAuthenticateAsync serializes, with these lowercase member names used as the JSON
 * keys.
 */
namespace ALNOVEX.Mobile.Common.Services.Models
{
    public class AuthRequest
    {
        public string oauth_token { get; set; }
        public string provider { get; set; }
    }
}
