/*
 * Queries the network search service for locations. A LocationsRequest becomes a query string
 * through IHttpService.CreateQueryString and is appended to the "locations" path under the
 * configured base address. The request is then sent as a GET carrying the account's access token
 * as a bearer header. HTTP failures come back as null from SendRequestAsync. Exceptions raised
 * here, such as from a missing or malformed base address or a null request reaching reflection,
 * are logged and also give null.
 */
using ALNOVEX.Connect.Models.Models.API.Search;
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using ALNOVEX.Mobile.NetworkSearch.Core.Logging;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.HttpService;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi.Requests;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ILogger = ALNOVEX.Mobile.NetworkSearch.Core.Logging.ILogger;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi
{
    public class NetworkSearchApi : INetworkSearchApi
    {
        private IApplicationStore _ApplicationStore;
        private IHttpService _HttpService;
        private ILogger _Logger;
        private IAccountContext _accountContext;

        public NetworkSearchApi(
            IApplicationStore applicationStore,
            IHttpService httpService,
            ILogger logger,
            IAccountContext accountContext)
        {
            _ApplicationStore = applicationStore;
            _HttpService = httpService;
            _Logger = logger;
            _accountContext = accountContext;
        }

        public async Task<Locations> GetLocations(LocationsRequest locationsRequest)
        {
            try
            {
                var baseUri = new Uri(_ApplicationStore.FindString("NETWORK_SEARCH_API_BASE_ADDRESS"));

                // Passing true strips every pair whose value is 0, so zero paging, tier or
                // code values are never sent.
                var parameters = _HttpService.CreateQueryString(locationsRequest, true);
                // The relative path resolves against the base address, so that base needs a
                // trailing slash to keep its last segment.
                var path = "locations?" + parameters;
                var uri = new Uri(baseUri, path);

                var headers = new Dictionary<string, string>();
                // The token is read on each call, so a refreshed token is used on the next
                // request; a null token yields the header "Bearer ".
                headers.Add("Authorization", "Bearer " + _accountContext.AccessToken);

                // Awaiting inside the try routes any exception from the send to the catch below.
                return await _HttpService.SendRequestAsync<Locations>(uri, HttpMethod.Get, headers, null);
            }
            catch (Exception ex)
            {
                _Logger.Log($"NetworkSearchApi.GetLocations exception: {ex.Message}", Category.Exception, Priority.High);
                return null;
            }
        }
    }
}
