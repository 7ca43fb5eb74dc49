using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.HttpService
{
    /// <summary>
    /// Http Service for providing http client usage
    /// </summary>
    public interface IHttpService
    {
        /// <summary>
        /// Method to send an http request
        /// </summary>
        /// <typeparam name="T">Return type of the http request</typeparam>
        /// <param name="url">Request url</param>
        /// <param name="httpMethod">Type of http request</param>
        /// <param name="headers">Headers with additional request information</param>
        /// <param name="requestData">Anonymous type with additional information to append to http request</param>
        /// <returns>Task that has data response from the http request</returns>
        Task<T> SendRequestAsync<T>(Uri url, HttpMethod httpMethod, IDictionary<string, string> headers, object requestData);

        /// <summary>
        /// Creates query string based on anonymous object properties
        /// </summary>
        /// <param name="o">Anonymous type to be converted into a query string</param>
        /// <param name="excludeZeros">Whether to filter out 0 valued properties</param>
        /// <returns>Query string text</returns>
        string CreateQueryString(object o, bool excludeZeros);
    }
}
