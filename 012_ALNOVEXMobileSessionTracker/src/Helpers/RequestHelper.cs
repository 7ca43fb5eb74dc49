/*
 * Sends the app's HTTP calls with RestSharp: session records go to the session tracking API (read,
 * create, update), and facility lists and banner images come from the network search API. Each
 * call builds a new RestClient whose base address is read from the application store's Properties.
 * Authentication is chained. GetAccessTokenFromMainApp renews the account context and reads its
 * access token, GetAccessToken passes that on, and GetBearerToken trades it at the tracking auth
 * endpoint for a "Bearer ..." header value used by the session calls; the facility calls send the
 * access token directly. The public calls catch exceptions and answer with an empty response,
 * false, null or an empty string.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Extensions;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Newtonsoft.Json;
using Prism.AppModel;
using RestSharp;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ALNOVEX.Mobile.SessionTracking.Services.Services;

namespace ALNOVEX.Mobile.SessionTracker.Helpers
{
    public class RequestHelper : IRequestHelper
    {
        IApplicationStore _applicationStore;
        IAccountContext _accountContext;
        IAccountContextService _accountContextService;
        readonly IFileLoggerService _fileLoggerService;
        string _accessToken;

        public RequestHelper(IApplicationStore applicationStore, IAccountContext accountContext, IAccountContextService accountContextService, IFileLoggerService fileLoggerService)
        {
            _applicationStore = applicationStore;
            _accountContext = accountContext;
            _accessToken = string.IsNullOrEmpty(_accountContext.AccessToken) ? string.Empty : _accountContext.AccessToken;
            _accountContextService = accountContextService;
            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// Returns all sessions between given dates
        /// </summary>
        /// <param name="startDate">Start date of the session</param>
        /// <param name="endDate">End date of the session</param>
        /// <returns></returns>
        public async Task<IRestResponse> GetSessions(string startDate, string endDate)
        {
            try
            {
                var clientGetSession = new RestClient();
                // The URL is read on every call, so a null or malformed SESSION_TRACKING_URL value
                // throws inside the try and the caller gets the blank response below.
                clientGetSession.BaseUrl = new Uri(_applicationStore.Properties["SESSION_TRACKING_URL"].ToString());

                // A bearer token is fetched for each request; when the exchange fails it is an
                // empty string, and the Authorization header below goes out empty.
                var bearerToken = await GetBearerToken(new CancellationTokenSource().Token);

                _fileLoggerService.Info("Sending request to {0}\n Payload - StartDate: {1}, EndDate: {2}", clientGetSession.BaseUrl, startDate, endDate);

                var clientGetSessionRequest = new RestRequest(Method.GET);
                clientGetSessionRequest.AddHeader("Authorization", bearerToken);
                // Both dates pass through the ToUSFormat extension before they are added as query
                // parameters of this GET.
                clientGetSessionRequest.AddParameter("StartDate", startDate.ToUSFormat());
                clientGetSessionRequest.AddParameter("EndDate", endDate.ToUSFormat());

                var responseGetSession = await clientGetSession.ExecuteTaskAsync(clientGetSessionRequest);
                _fileLoggerService.Info($"Session Tracker: Get response {responseGetSession.IsSuccessful}, {responseGetSession.ErrorMessage}, {responseGetSession.ErrorException}");

                // The raw response is returned even for non-2xx statuses, so callers must check it
                // themselves.
                return responseGetSession;
            }
            catch (Exception ex)
            {
                _fileLoggerService.Error("Session Tracker: post response - Error: {0}", ex.Message);

                // A blank RestResponse has no status code, so its IsSuccessful is false.
                return new RestResponse();
            }
        }

        /// <summary>
        /// Request to start new session
        /// </summary>
        /// <param name="session"></param>
        /// <param name="facilityInfo"></param>
        /// <param name="distanceFromFacility"></param>
        /// <param name="sessionEndAction"></param>
        /// <param name="cancelationToken"></param>
        /// <returns></returns>
        public async Task<bool> SaveSession(ActiveSession session, FacilityInfo facilityInfo, double distanceFromFacility, string sessionEndAction, CancellationToken cancelationToken)
        {
            var clientSaveSession = new RestClient();
            try
            {
                clientSaveSession.BaseUrl = new Uri(_applicationStore.Properties["SESSION_TRACKING_URL"].ToString());

                var bearerToken = await GetBearerToken(cancelationToken);

                _fileLoggerService.Info($"Sending request to {clientSaveSession.BaseUrl}");
                _fileLoggerService.Info($"Session: {session.ToString()}");

                var clientSaveSessionRequest = new RestRequest(Method.POST);
                clientSaveSessionRequest.AddHeader("Authorization", bearerToken);
                // ReferenceId carries the local SessionGroupId, the same value UpdateSession later
                // sends, which ties the POST and the PUT to one record.
                clientSaveSessionRequest.AddParameter("ReferenceId", session.SessionGroupId);
                clientSaveSessionRequest.AddParameter("StartDate", session.EntryTime.ToUSFormat());
                clientSaveSessionRequest.AddParameter("MemberLongitude", session.Longitude);
                clientSaveSessionRequest.AddParameter("MemberLatitude", session.Latitude);
                // A null facilityInfo throws NullReferenceException here, and the catch turns that
                // into false.
                clientSaveSessionRequest.AddParameter("FacilityId", facilityInfo.FacilityId);
                clientSaveSessionRequest.AddParameter("FacilityDocId", facilityInfo.DocId);
                clientSaveSessionRequest.AddParameter("FacilityPhoneNumber", facilityInfo.PhoneNumber);
                clientSaveSessionRequest.AddParameter("FacilityName", facilityInfo.Name);
                clientSaveSessionRequest.AddParameter("FacilityAddress", facilityInfo.Address);
                clientSaveSessionRequest.AddParameter("FacilityCity", facilityInfo.City);
                clientSaveSessionRequest.AddParameter("FacilityZip", facilityInfo.Zip);
                clientSaveSessionRequest.AddParameter("FacilityLongitude", facilityInfo.Longitude);
                clientSaveSessionRequest.AddParameter("FacilityLatitude", facilityInfo.Latitude);
                clientSaveSessionRequest.AddParameter("FacilityImage", facilityInfo.ImageUrl);
                // Sent as given; LocationService computes such distances in meters.
                clientSaveSessionRequest.AddParameter("DistanceFromFacility", distanceFromFacility);
                clientSaveSessionRequest.AddParameter("SessionEndAction", sessionEndAction);

                var response = await clientSaveSession.ExecuteTaskAsync(clientSaveSessionRequest);
                _fileLoggerService.Info($"Session Tracker: post response {response.IsSuccessful}, {response.ErrorMessage}, {response.ErrorException}");

                // True only for a completed response with a 2xx status; the body is not read.
                return response.IsSuccessful;
            }
            catch (Exception ex)
            {
                _fileLoggerService.Error("Session Tracker: post response - Error: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Update session
        /// </summary>
        /// <param name="session"></param>
        /// <param name="duration"></param>
        /// <param name="distanceFromFacility"></param>
        /// <param name="sessionEndAction"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<bool> UpdateSession(ActiveSession session, TimeSpan duration, double distanceFromFacility, string sessionEndAction, CancellationToken cancellationToken)
        {
            try
            {
                var clientUpdateSession = new RestClient();
                clientUpdateSession.BaseUrl = new Uri(_applicationStore.Properties["SESSION_TRACKING_URL"].ToString());

                var bearerToken = await GetBearerToken(cancellationToken);

                _fileLoggerService.Info($"Sending request to {clientUpdateSession.BaseUrl}");

                var clientUpdateSessionRequest = new RestRequest(Method.PUT);
                clientUpdateSessionRequest.AddHeader("Authorization", bearerToken);
                clientUpdateSessionRequest.AddParameter("ReferenceId", session.SessionGroupId);
                clientUpdateSessionRequest.AddParameter("EndDate", session.EntryTime.ToUSFormat());
                // Rebuilding the TimeSpan from Hours, Minutes and Seconds drops whole days and
                // fractions of a second: 1 day 02:03:04.5 is sent as 02:03:04.
                clientUpdateSessionRequest.AddParameter("Duration", new TimeSpan(duration.Hours, duration.Minutes, duration.Seconds));
                // 1 only when the local entry was closed by the user; every other EntryType sends
                // 0.
                clientUpdateSessionRequest.AddParameter("IsSessionDone", session.EntryType == EntryType.ClosedByUser ? 1 : 0);
                clientUpdateSessionRequest.AddParameter("MemberLatitude", session.Latitude);
                clientUpdateSessionRequest.AddParameter("MemberLongitude", session.Longitude);
                clientUpdateSessionRequest.AddParameter("DistanceFromFacility", distanceFromFacility);
                clientUpdateSessionRequest.AddParameter("SessionEndAction", sessionEndAction);

                var response = await clientUpdateSession.ExecuteTaskAsync(clientUpdateSessionRequest);
                _fileLoggerService.Info($"Session Tracker: put response {response.IsSuccessful}, {response.ErrorMessage}, {response.ErrorException}");

                // The result comes from the body, not the HTTP status. An empty body deserializes
                // to null, so the next line throws and the catch reports false.
                var genericResponse = JsonConvert.DeserializeObject<GenericResponse<string>>(response.Content);

                // Exact, case-sensitive match: any ResponseMessage other than "Failed" counts as
                // success, and a null message throws into the catch.
                return !genericResponse.ResponseMessage.Equals("Failed");
            }
            catch (Exception ex)
            {
                _fileLoggerService.Error("Session Tracker: put response - Error: {0}, {1}, {2}", ex.Message, ex.InnerException, ex.Source);
                _fileLoggerService.Error("Exception:", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Calls wrapper API to retrive list of all facilities around current User Location
        /// </summary>
        /// <param name="userLocation">
        /// Current or last known User Location</param>
        /// <param name="distance">
        /// Distance range in Miles to return the list of Facilities from User Location</param>
        /// <returns></returns>
        public async Task<FacilitiesListResponse> GetFacilitiesAroundUser(Location userLocation, double distance)
        {
            // Created before the try so the catch can log its fields even when the failure comes
            // before the request is sent.
            IRestResponse<FacilitiesListResponse> response = new RestResponse<FacilitiesListResponse>();
            try
            {
                var clientGetFacilities = new RestClient();
                var accessToken = await GetAccessToken(new CancellationTokenSource().Token);

                clientGetFacilities.BaseUrl = new Uri(_applicationStore.Properties["NETWORK_SEARCH_URL"].ToString());
                // USER_CONTRACT_IDS holds comma-separated ids, and each piece becomes its own
                // repeated Contracts parameter below; for example "A,B" sends Contracts twice.
                var contractIDs = _applicationStore.Properties["USER_CONTRACT_IDS"].ToString().Split(',').ToList();

                _fileLoggerService.Info($"Sending request to {clientGetFacilities.BaseUrl}");

                var clientGetFacilitiesRequest = new RestRequest(Method.GET);
                clientGetFacilitiesRequest.AddHeader("Authorization", $"Bearer {accessToken}");
                // A null userLocation throws here, and the method returns null.
                clientGetFacilitiesRequest.AddParameter("Latitude", userLocation.Latitude);
                clientGetFacilitiesRequest.AddParameter("Longitude", userLocation.Longitude);
                clientGetFacilitiesRequest.AddParameter("Amenities", 0);
                clientGetFacilitiesRequest.AddParameter("Filters", 0);
                // The argument is multiplied by 0.00062137, the miles-per-meter factor, so a range
                // of 5000 is sent as about 3.107.
                clientGetFacilitiesRequest.AddParameter("Distance", distance * 0.00062137);
                clientGetFacilitiesRequest.AddParameter("SiteId", 22);
                contractIDs.ForEach(contract => {
                    clientGetFacilitiesRequest.AddParameter("Contracts", contract);
                });

                response = await clientGetFacilities.ExecuteGetTaskAsync<FacilitiesListResponse>(clientGetFacilitiesRequest);

                _fileLoggerService.Info($"Session Tracker: get response {response.IsSuccessful}");

                // Only HTTP 200 gives a result; other statuses give null, as exceptions do, so
                // callers must handle null.
                return response.StatusCode == HttpStatusCode.OK ? JsonConvert.DeserializeObject<FacilitiesListResponse>(response.Content) : null;
            }
            catch (Exception ex)
            {
                _fileLoggerService.Info($"Session Tracker: get response {response.IsSuccessful}, {response.ErrorMessage}, {response.ErrorException}, EXCEPTION - {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Calls wrapper API to retrieve the banner image from the Network API, passing the Facility ID
        /// </summary>
        /// <param name="clinicId">
        /// Current Facility Clinic Id</param>
        /// <returns></returns>
        public async Task<string> GetBannerImage(int clinicId)
        {
            // Initialized before the try so the catch log can read it when the failure comes
            // first.
            IRestResponse<FacilityBannerImage> response = new RestResponse<FacilityBannerImage>();
            try
            {
                var clientGetFacilities = new RestClient();
                var accessToken = await GetAccessToken(new CancellationTokenSource().Token);

                // The clinic id is appended to NETWORK_SEARCH_BANNER_URL with no separator, so the
                // setting must end where the id belongs; a base ending in "/clinic/" and id 42
                // give "/clinic/42".
                clientGetFacilities.BaseUrl = new Uri(string.Format("{0}{1}", _applicationStore.Properties["NETWORK_SEARCH_BANNER_URL"].ToString(), clinicId));

                _fileLoggerService.Info($"Sending request to {clientGetFacilities.BaseUrl}");

                var clientGetFacilitiesRequest = new RestRequest(Method.GET);
                // The whole comma-separated contract string goes as one ContractId parameter,
                // unlike the repeated Contracts in GetFacilitiesAroundUser.
                clientGetFacilitiesRequest.AddParameter("ContractId", _applicationStore.Properties["USER_CONTRACT_IDS"].ToString());
                clientGetFacilitiesRequest.AddHeader("Authorization", $"Bearer {accessToken}");

                response = await clientGetFacilities.ExecuteGetTaskAsync<FacilityBannerImage>(clientGetFacilitiesRequest);

                _fileLoggerService.Info($"Session Tracker: get response {response.IsSuccessful}");

                // On 200 the URL is read from Clinic.bannerUrl. A body without Clinic throws, and
                // the catch returns an empty string, the same as any non-200 status.
                return response.StatusCode == HttpStatusCode.OK ? JsonConvert.DeserializeObject<FacilityBannerImage>(response.Content).Clinic.bannerUrl : string.Empty;
            }
            catch (Exception ex)
            {
                _fileLoggerService.Info($"Session Tracker: get response {response.IsSuccessful}, {response.ErrorMessage}, {response.ErrorException}, EXCEPTION - {ex.Message}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns bearer token used to authenticate active sessions API
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<string> GetBearerToken(CancellationToken cancellationToken)
        {
            // There is no try/catch here, so a failure in the token exchange goes up to the
            // calling method, whose own catch handles it.
            _fileLoggerService.Info("Session Tracker: getting access token");
            var accessToken = await GetAccessToken(cancellationToken);

            RestClient clientBearerToken = new RestClient();
            clientBearerToken.BaseUrl = new Uri(_applicationStore.Properties["SESSION_TRACKING_AUTH_URL"].ToString());

            var clientBearerTokenRequest = new RestRequest(Method.POST);
            // The auth endpoint takes a form-encoded POST carrying the configured provider name
            // and the access token from the main app.
            clientBearerTokenRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            clientBearerTokenRequest.AddParameter("provider", _applicationStore.Properties["SESSION_TRACKING_AUTH_PROVIDER"].ToString());
            clientBearerTokenRequest.AddParameter("oauth_token", accessToken);

            IRestResponse bearerTokenResponse = await clientBearerToken.ExecuteTaskAsync(clientBearerTokenRequest);
            _fileLoggerService.Info($"Session Tracker: bearer token response={bearerTokenResponse.StatusCode}");

            // A 200 reply gives "Bearer " plus the BearerToken field, ready for an Authorization
            // header; any other status gives an empty string.
            var accessBearerToken = bearerTokenResponse.StatusCode == HttpStatusCode.OK ? $"Bearer {JsonConvert.DeserializeObject<BearerTokenResponse>(bearerTokenResponse.Content).BearerToken}" : string.Empty;
            // Only whether a token arrived is logged, not the token itself.
            _fileLoggerService.Info($"Session Tracker:{_applicationStore.Properties["SESSION_TRACKING_AUTH_URL"].ToString()} - bearer token received={!string.IsNullOrEmpty(accessBearerToken)}");

            return accessBearerToken;
        }

        /// <summary>
        /// Returns access token used to get bearer token for active session API
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<string> GetAccessToken(CancellationToken cancellationToken)
        {
            // The access token always comes from the main app's renewed account context.
            return await GetAccessTokenFromMainApp();
        }

        /// <summary>
        /// Returns a temporal access token used to get bearer token for active session API
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<string> GetAccessTokenForModule(CancellationToken cancellationToken)
        {
            RestClient clientAccessToken = new RestClient();
            clientAccessToken.BaseUrl = new Uri(_applicationStore.Properties["IDENTITY_SERVER_TOKEN_URL"].ToString());

            // Asks the identity server's token endpoint for a token directly; grant type, client,
            // scope and user credentials all come from the application store.
            var clientAccessTokenRequest = new RestRequest(Method.POST);
            clientAccessTokenRequest.AddHeader("content-type", "application/x-www-form-urlencoded");
            clientAccessTokenRequest.AddParameter("grant_type", _applicationStore.Properties["IDENTITY_GRANT_TYPE"].ToString());
            clientAccessTokenRequest.AddParameter("client_id", _applicationStore.Properties["IDENTITY_CLIENT_ID"].ToString());
            clientAccessTokenRequest.AddParameter("client_secret", _applicationStore.Properties["IDENTITY_CLIENT_SECRET"].ToString());
            clientAccessTokenRequest.AddParameter("scope", _applicationStore.Properties["IDENTITY_SCOPE"].ToString());
            clientAccessTokenRequest.AddParameter("username", _applicationStore.Properties["IDENTITY_USER_NAME"].ToString());
            clientAccessTokenRequest.AddParameter("password", _applicationStore.Properties["IDENTITY_USER_PASSWORD"].ToString());
            // Here the cancellation token goes to RestSharp, so this request can be cancelled;
            // exceptions are not caught in this method.
            IRestResponse response = await clientAccessToken.ExecuteTaskAsync(clientAccessTokenRequest, cancellationToken);
            // A non-200 status gives an empty string; on 200 the Access_Token field of the JSON
            // body is used.
            var accesstoken = response.StatusCode == HttpStatusCode.OK ? JsonConvert.DeserializeObject<TokenResponse>(response.Content).Access_Token : string.Empty;

            // Turns a null token from a body without access_token into an empty string, so callers
            // always get a string.
            return string.IsNullOrEmpty(accesstoken) ? string.Empty : accesstoken;
        }

        /// <summary>
        /// Json.NET matches property names case-insensitively, so these bind to access_token,
        /// expires_in and token_type in the token reply.
        /// </summary>
        public class TokenResponse
        {
            public string Access_Token { get; set; }
            public int Expires_In { get; set; }
            public string Token_Type { get; set; }
        }

        /// <summary>
        /// Access token extracted from User Context when user was logged in main app
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetAccessTokenFromMainApp()
        {
            // Renews the main app's account context first so the token read below is current;
            // whatever result is logged, the method returns the token the context holds
            // afterwards.
            var resul = await _accountContextService.RenewAccountContextAsync();
            _fileLoggerService.Info($"Session Tracker: access token, result={resul}");

            return _accountContext.AccessToken;
        }

        /// <summary>
        /// Shape of the auth endpoint's JSON reply; only BearerToken is read, in GetBearerToken.
        /// </summary>
        public class BearerTokenResponse
        {
            public string BearerToken { get; set; }
            public string SessionId { get; set; }
            public string UserName { get; set; }
        }
    }
}
