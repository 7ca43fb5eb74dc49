/*
 * Data carrier for an authentication reply: session, user and token fields plus a string-keyed
 * Meta map. Every property has a public setter, so a JSON deserializer can fill it.
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Models
{
    public class AuthResponse
    {
        public string BearerToken { get; set; }
        public string DisplayName { get; set; }
        public Dictionary<string, string> Meta { get; set; }
        public string ReferrerUrl { get; set; }
        public string RefreshToken { get; set; }
        public string SessionId { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
