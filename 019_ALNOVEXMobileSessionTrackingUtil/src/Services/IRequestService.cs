/*
 * Contract for calls to a uri with a token, returning raw string content or a response mapped to
 * TResponse.
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public interface IRequestService
    {
        string Authenticate(string uri, string token);

        TResponse Get<TResponse>(string uri, string token, IDictionary<string, string> param = null) where TResponse : new();

        string GetContent(string uri, string token, IDictionary<string, string> param = null);

    }
}
