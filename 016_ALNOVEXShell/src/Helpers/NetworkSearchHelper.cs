/*
 * Builds the parameter object that the network-search feature reads from the application store,
 * and keeps its API token current. SetupNetworkSearchParameters fetches the member when none is
 * given, then fetches its search info. It then stores a fresh ExpandoObject that combines the
 * access token, app properties and camelCased JSON built from the search info. ResetSavedToken
 * later overwrites only apiToken in that stored object, and does nothing before a setup has stored
 * one. Fetch failures surface as null fields, because the request class returns empty objects
 * instead of throwing.
 */
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using ALNOVEX.Shell.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ALNOVEX.Shell.Helpers
{
    public class NetworkSearchHelper : INetworkSearchHelper
    {
        private readonly IFitnessAppMemberRequest _fitnessAppMemberRequest;

        private readonly IApplicationStore _applicationStore;

        private readonly IAccountContext _accountContext;

        /// <summary>
        /// Key shared by both public methods: setup writes it, and the token reset only updates
        /// what is already there.
        /// </summary>
        private const string NETWORK_SEARCH_STORE_KEY = "networkSearch.searchParameters";

        public NetworkSearchHelper(IFitnessAppMemberRequest fitnessAppMemberRequest,
            IApplicationStore applicationStore,
            IAccountContext accountContext)
        {
            _fitnessAppMemberRequest = fitnessAppMemberRequest;
            _applicationStore = applicationStore;
            _accountContext = accountContext;
        }

        #region Public Methods
        public void ResetSavedToken()
        {
            if (!_applicationStore.Properties.ContainsKey(NETWORK_SEARCH_STORE_KEY)) return;

            dynamic savedSearchParameter = _applicationStore.Properties[NETWORK_SEARCH_STORE_KEY];

            // Relies on the stored value being the ExpandoObject from setup, which accepts a new
            // value for a member by name.
            savedSearchParameter.apiToken = _accountContext.AccessToken;

            _applicationStore.Properties[NETWORK_SEARCH_STORE_KEY] = savedSearchParameter;
        }

        /// <summary>
        /// A caller that has just fetched the member passes it, so it is not fetched again.
        /// </summary>
        public async Task SetupNetworkSearchParameters(Member member = null)
        {
            // When the fetch yields no member, member stays null and search info is requested
            // without contract or group filters.
            member = member ?? (await _fitnessAppMemberRequest.GetFitnessAppMemberInfo())?.member;



            // GetSearchInfo allows for a null member.
            SearchInfo searchInfoResponse = await _fitnessAppMemberRequest.GetSearchInfo(member);

            dynamic obj = new System.Dynamic.ExpandoObject();

            // With FitnessAppMemberRequest, the fetches above have already awaited an
            // account-context renewal, so this reads the token after it.
            obj.apiToken = _accountContext.AccessToken;
            // Setup has no try, so an exception from these property reads reaches the caller.
            obj.envPrefix = _applicationStore.Properties["NETWORK_SEARCH_ENVIRONMENT"].ToString();
            // A value such as "A1,B2" becomes ["A1","B2"]; an empty string gives one empty entry.
            obj.contracts = _applicationStore.Properties["USER_CONTRACT_IDS"].ToString()?.Split(',');
            // The search-info request returns an empty SearchInfo (or null) on failure, so these
            // fields may be unset; they are then passed on as null.
            obj.tenantCode = searchInfoResponse?.TenantCode;
            obj.features = GetFeatures(searchInfoResponse?.Features);
            obj.user = GetUser(searchInfoResponse?.Program);
            obj.externalLinks = ConvertToJObject(searchInfoResponse?.ExternalLinks);
            // Each setup replaces the whole stored object, so fields from an earlier setup do not
            // carry over.
            _applicationStore.Properties[NETWORK_SEARCH_STORE_KEY] = obj;


        }
        #endregion Public Methods
        #region Private Methods

        /// <summary>
        /// Produces { isAuthenticated: true, subscription: { program: ... } }, with program null
        /// when the search info had none.
        /// </summary>
        private static dynamic GetUser(Program program)
        {
            dynamic user = JObject.Parse("{ isAuthenticated: true }");
            user.subscription = JObject.FromObject(new { program = ConvertToJObject(program) });
            return user;
        }


        private static dynamic GetFeatures(Features featureResponse)
        {
            // Json.NET accepts these unquoted property names; these flags are fixed and do not
            // depend on the response.
            dynamic featuresObject = JObject.Parse(@"{
                profileActions: {
                    enabled: false,
                    allows: {
                        upgrade: false
                    }
                },
                nomination:{
                    enabled: true,
                    openInCurrentWindow: true
                },
                guestPass: {
                    enabled: false
                },
                mobileAppSupport: {
                    enabled: true
                }
            }");


            // The only feature taken from the response; a missing MultipackageOptions leaves it
            // null.
            featuresObject.multipackageOptions = ConvertToJObject(featureResponse?.MultipackageOptions);

            return featuresObject;
        }

        /// <summary>
        /// Uses camelCase property names, so a Program property named TenantCode is written as
        /// tenantCode. A null obj gives null.
        /// </summary>
        private static JObject ConvertToJObject(object obj)
        {
            var serializer = new JsonSerializer
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
            };

            // The resolver camelCases the names inside nested objects as well.
            return obj == null ? null : JObject.FromObject(obj, serializer);
        }

        #endregion Private Methods
    }
}
