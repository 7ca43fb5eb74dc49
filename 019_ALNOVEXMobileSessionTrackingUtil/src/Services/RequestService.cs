/*
 * Sends GET requests through RestSharp, building a new client for each call's URI. Get and
 * GetContent send the token as a Bearer Authorization header plus any optional parameters. They
 * catch every exception and return a default object or an empty string instead. Get deserializes
 * the JSON body into TResponse, and GetContent returns the raw body text. Authenticate sends the
 * token as form-style parameters, returns only the BearerToken field, and has no catch, so its
 * failures reach the caller.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public class RequestService : IRequestService
    {

        public TResponse Get<TResponse>(string uri, string token, IDictionary<string, string> param = null) where TResponse : new()
        {
            try
            {
                var client = new RestClient(uri);
                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + token);
                // A null or empty dictionary adds nothing. Otherwise each pair becomes a request
                // parameter, which on a GET goes into the query string.
                if (param != null && param.Count > 0)
                {
                    foreach (var keyValuePair in param)
                    {
                        request.AddParameter(keyValuePair.Key, keyValuePair.Value);
                    }
                }
                var response = client.Execute(request);
                return JsonConvert.DeserializeObject<TResponse>(response.Content);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Failure yields a new TResponse with default members. For example, an
                // ImageCustomLogo with a null CustomLogo.
                return new TResponse();
            }
        }

        public string GetContent(string uri, string token, IDictionary<string, string> param = null)
        {
            try
            {
                var client = new RestClient(uri);
                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + token);
                if (param != null && param.Count > 0)
                {
                    foreach (var keyValuePair in param)
                    {
                        request.AddParameter(keyValuePair.Key, keyValuePair.Value);
                    }
                }
                // RestSharp's Execute reports HTTP errors through the response object rather than
                // throwing, so an error status still returns whatever body came back.
                var response = client.Execute(request);
                return response.Content;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// If the body deserializes to null, reading BearerToken throws. Network and JSON errors
        /// also propagate, because this method has no catch.
        /// </summary>
        public string Authenticate(string uri, string token)
        {
            var client = new RestClient(uri);
            var request = new RestRequest(Method.GET);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("provider", "BearerTokenAuthProvider");
            request.AddParameter("oauth_token", token);
            var response = client.Execute(request);
            return JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content).BearerToken;
        }
    }
}
