/*
 * Sends JSON HTTP requests and builds query strings from object properties for the other services.
 * SendRequestAsync serializes any request body to JSON, adds the headers, sends with a new
 * HttpClient per call, and deserializes the body into T only on a success status. A non-success
 * status returns default(T) without logging, while any exception inside the try is logged and also
 * returns default(T). CreateQueryString turns an object's non-null public properties into
 * name=value pairs.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using ALNOVEX.Mobile.NetworkSearch.Core.Logging;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.HttpService
{
    public class HttpService : IHttpService
    {
        private ILogger _Logger;

        public HttpService(
            ILogger logger)
        {
            _Logger = logger;
        }

        public async Task<T> SendRequestAsync<T>(
            Uri url,
            HttpMethod httpMethod,
            IDictionary<string, string> headers,
            object requestData)
        {
            // Stays default when the status is not a success, so a 404 yields null for reference
            // types.
            T result = default(T);
            var method = httpMethod ?? HttpMethod.Get;
            var data = requestData == null ? null : JsonConvert.SerializeObject(requestData);

            // url is used before the try, so a null url throws out of the method instead of being
            // logged.
            _Logger.Log($"HttpService sending request to {url.AbsolutePath}", Category.Debug, Priority.Low);
            try
            {
                using (var request = new HttpRequestMessage(method, url))
                {
                    if (data != null)
                    {
                        request.Content = new StringContent(data, Encoding.UTF8, "application/json");
                    }

                    if (headers != null)
                    {
                        foreach (var h in headers)
                        {
                            // Headers.Add validates each name and value; an invalid one throws and
                            // reaches the catch below, so the call returns default(T).
                            request.Headers.Add(h.Key, h.Value);
                        }
                    }

                    // The handler and client are created and disposed on each call, at the end of
                    // this block.
                    using (var handler = new HttpClientHandler())
                    using (var client = new HttpClient(handler))
                    using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead))
                    {
                        var content = response.Content == null ? null : await response.Content.ReadAsStringAsync();
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<T>(content);
                        }

                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                _Logger.Log($"HttpService exception: {ex.Message}", Category.Exception, Priority.High);
                return default(T);
            }
        }

        public string CreateQueryString(object o, bool excludeZeros)
        {
            var parameters = new List<string>();
            // Null values are filtered here, so unset strings add no pair; each remaining
            // property's getter runs again below.
            var properties =
                from p in o.GetType().GetProperties()
                where p.GetValue(o, null) != null
                select p;

            foreach (var p in properties)
            {
                var value = p.GetValue(o, null);
                // Arrays are ICollection, so each element repeats the key: Tiers {1,2} gives
                // "Tiers=1&Tiers=2", and an empty array adds nothing. Strings are not ICollection
                // and take the else branch.
                var enumerable = value as ICollection;
                if (enumerable != null)
                {
                    parameters.AddRange(
                        from object v in enumerable
                        select string.Format("{0}={1}", p.Name, HttpUtility.UrlEncode(v.ToString())));
                }
                else
                {
                    // ToString on a decimal follows the current culture, so the decimal separator
                    // can differ between devices.
                    parameters.Add(string.Format("{0}={1}", p.Name, HttpUtility.UrlEncode(value.ToString())));
                }
            }

            // The filter also applies to collection elements: a 0 in Tiers drops "Tiers=0". A
            // decimal 0 with scale 0 prints "0" and is dropped, while 0.0 prints "0.0" and is
            // kept.
            if (excludeZeros)
            {
                // Only pairs whose whole value is 0 are dropped; "Distance=0.5" is kept.
                parameters = parameters.Where(p => !p.EndsWith("=0")).ToList();
            }

            // No pairs gives "", so a caller's path ends with a bare "?".
            return string.Join("&", parameters.ToArray());
        }
    }
}
