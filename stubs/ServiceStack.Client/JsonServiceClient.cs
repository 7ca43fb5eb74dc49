// Stand-in for ServiceStack.Client's JsonServiceClient and the Authenticate DTOs: the calls the
// featured list makes, over HttpClient, with JSON through the served ServiceStack.Text. A DTO is
// posted to ServiceStack's predefined route {BaseUri}/json/reply/{DtoName}, with the bearer token
// in the Authorization header. Calls block, as the synchronous client does; a status outside 2xx
// throws.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ServiceStack.Text;

namespace ServiceStack
{
    public interface IReturn<T>
    {
    }

    public class Authenticate : IReturn<AuthenticateResponse>
    {
        public string provider { get; set; }

        public string oauth_token { get; set; }
    }

    public class AuthenticateResponse
    {
        public string BearerToken { get; set; }
    }

    public class JsonServiceClient
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        public JsonServiceClient(string baseUri)
        {
            BaseUri = baseUri;
        }

        public string BaseUri { get; set; }

        public string BearerToken { get; set; }

        public TResponse Post<TResponse>(IReturn<TResponse> requestDto)
        {
            var url = BaseUri.TrimEnd('/') + "/json/reply/" + requestDto.GetType().Name;
            var body = new StringContent(JsonSerializer.SerializeToString(requestDto, requestDto.GetType()), Encoding.UTF8, "application/json");
            return Send<TResponse>(HttpMethod.Post, url, body);
        }

        /// <summary>
        /// An absolute address is used as given, a relative one is joined to BaseUri. Asked for an
        /// HttpWebResponse, the raw response is returned.
        /// </summary>
        public TResponse Get<TResponse>(string relativeOrAbsoluteUrl)
        {
            var url = Uri.IsWellFormedUriString(relativeOrAbsoluteUrl, UriKind.Absolute)
                ? relativeOrAbsoluteUrl
                : BaseUri.TrimEnd('/') + "/" + relativeOrAbsoluteUrl.TrimStart('/');
            return Send<TResponse>(HttpMethod.Get, url, null);
        }

        private TResponse Send<TResponse>(HttpMethod method, string url, HttpContent content)
        {
            if (typeof(TResponse) == typeof(HttpWebResponse))
            {
                // An HttpWebResponse cannot be built by hand here, so this one call goes through
                // HttpWebRequest, which the runtime also runs over HttpClient.
                var webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.Method = method.Method;
                webRequest.Accept = "application/json";
                if (!string.IsNullOrEmpty(BearerToken))
                {
                    webRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + BearerToken;
                }
                return (TResponse)(object)(HttpWebResponse)webRequest.GetResponse();
            }

            var request = new HttpRequestMessage(method, url) { Content = content };
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrEmpty(BearerToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", BearerToken);
            }

            // Run off the caller's thread so a blocked main thread cannot stall the continuation.
            var json = Task.Run(async () =>
            {
                using (var response = await _httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }).GetAwaiter().GetResult();
            return JsonSerializer.DeserializeFromString<TResponse>(json);
        }
    }
}
