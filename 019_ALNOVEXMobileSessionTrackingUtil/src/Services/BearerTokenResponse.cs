/*
 * Deserialized authenticate response; RequestService.Authenticate returns only its BearerToken to
 * callers.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public class BearerTokenResponse
    {
        public string BearerToken { get; set; }

        public string SessionId { get; set; }

        public string UserName { get; set; }
    }
}
