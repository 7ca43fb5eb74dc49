/*
 * Gets a user token from the identity service with an OAuth password grant. GetUserTokenAsync
 * posts the user name, password, client values, scope and grant type as a form to the token
 * endpoint. After awaiting the reply it reads the body as text and parses it into
 * AuthenticateResponse. ResourceCardModel.GetIdentityToken calls it and blocks on the result.
 */
using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Net.Http.Headers;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Threading.Tasks;
using ResourceLibrary.FeaturedList.Models;

namespace ResourceLibrary.FeaturedList.Services
{
    public static class AuthService
    {
        private static string IdentityBaseUrl = "https://stg.api.service.example/identity";
        private const string identity_endpoint = "connect/token/";
        private const string RL_auth_endpoint = "/authenticate/";
        private const string _mediatype_applicationJson = "application/json";
        private const string _mediatype_applicationForm = "application/x-www-form-urlencoded";

        public static async Task<AuthenticateResponse> GetUserTokenAsync(string usr, string pwd)
        {
            var client = new HttpClient();
            var userName = usr;
            var password = pwd;
            var serializerSettings = new JsonSerializerSettings()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            // Joins the base and the endpoint with one slash between them.
            string url = string.Format("{0}/{1}", IdentityBaseUrl, identity_endpoint);
            // Form-encoded fields for the password grant; the scope asks for openid and read
            // access.
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[] {
                                                   new KeyValuePair<string, string>("username", usr),
                                                   new KeyValuePair<string, string>("password", pwd),
                                                   new KeyValuePair<string, string>("client_id", "<client-id>"),
                                                   new KeyValuePair<string, string>("scope", "openid read"),
                                                   new KeyValuePair<string, string>("grant_type", "password"),
                                                   new KeyValuePair<string, string>("client_secret", "<client-secret>")});
            // This awaits the post, so the calling thread is not held during the network round trip.
            HttpResponseMessage response = await client.PostAsync(url, formContent);
            string content = await response.Content.ReadAsStringAsync();
            string serialized = content;
            // This parse uses camelCase names, skips nulls and treats dates as UTC, but its result
            // is not what the method returns.
            AuthenticateResponse parsed = Task.Run(() =>JsonConvert.DeserializeObject<AuthenticateResponse>(serialized, serializerSettings)).Result;                   
            // The returned object comes from reading the body a second time and parsing it with
            // default Json.NET settings; the reply status is never checked, so an error body is
            // parsed the same way.
            return JsonConvert.DeserializeObject<AuthenticateResponse>(response.Content.ReadAsStringAsync().Result);
        }   

    }
}
