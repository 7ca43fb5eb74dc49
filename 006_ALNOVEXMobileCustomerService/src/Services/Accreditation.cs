/*
 * Fetches two kinds of accreditation content, member rights text and the editorial policy, from a
 * customer-service endpoint, and keeps each in memory after the first usable response. The
 * constructor builds the base URL once from application-store properties. Each method appends a
 * query made of the resource key and its own accreditation type. Exceptions are logged and turned
 * into a null result. Null results are never stored, so a later call retries the request.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using Prism.Logging;
using System;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.CustomerService.Services
{
    public class Accreditation : IAccreditation
    {
        /// <summary>
        /// Dependencies and URL parts are set once in the constructor and then only read by both
        /// fetch methods.
        /// </summary>
        private IAPIRequestService _apiRequestService { get; }
        private IApplicationStore _appStore { get; }
        private ILoggerFacade _logger { get; }
        private string _customerServiceUrl { get; }
        private string _tridionCode { get; }

        public Accreditation(IAPIRequestService apiRequestService, IApplicationStore appStore, ILoggerFacade logger)
        {
            _apiRequestService = apiRequestService ?? throw new ArgumentNullException("apiRequestService");
            _appStore = appStore ?? throw new ArgumentNullException("appStore");
            _logger = logger ?? throw new ArgumentNullException("logger");
            // The trailing slash is trimmed before the fixed path is appended, so "base/" and
            // "base" both give "base/site-content/accreditation".
            _customerServiceUrl = _appStore.Properties["TERMS_CUSTOMER_SERVICE_URL"].ToString().TrimEnd('/') + "/site-content/accreditation";
            _tridionCode = _appStore.Properties["TERMS_TRIDION_RESOURCE_PARAMETER"].ToString();
        }

        /// <summary>
        /// Holds the member rights text after the first fetch that returned non-null content.
        /// </summary>
        private string memberRights { get; set; }
        public async Task<string> GetMemberRightsAsync()

        {
            // A cached value that is blank or whitespace counts as missing, so the request is made
            // again.
            if (memberRights != null && !string.IsNullOrWhiteSpace(memberRights))
            {
                return memberRights;
            }
            try
            {
                // Produces
                // "?TridionResourceUniqueKey=<code>&AccreditationType=MemberRightsAndResponsibilities",
                // because the type constant already holds both name and value.
                string url = _customerServiceUrl + "?" + AccreditationRequestParms.TridionResourceUniqueKey + "=" + _tridionCode + "&" + AccreditationRequestParms.RightsAccrediation;
                AccreditationResponse response = await _apiRequestService.GetAsync<AccreditationResponse>(url, null, null);
                if (response != null)
                {
                    if (response.Accreditation?.Content != null) memberRights = response.Accreditation.Content;
                }

                // A missing response or payload gives null here, and that null is not cached.
                return response?.Accreditation?.Content;
            }
            catch (Exception e)
            {
                // Only the exception message is logged; the cache is left as it was.
                _logger.Log(e.Message, Category.Exception, Priority.High);
                return null;
            }
        }

        /// <summary>
        /// Stores the whole payload, including title, content and staff list, not just its text.
        /// </summary>
        private AccreditationResponseDto policy { get; set; }
        public async Task<AccreditationResponseDto> GetEditorialPolicyAsync()
        {
            if (policy != null) return policy;
            try
            {
                string url = _customerServiceUrl + "?" + AccreditationRequestParms.TridionResourceUniqueKey + "=" + _tridionCode + "&" + AccreditationRequestParms.EditorialAccrediation;
                AccreditationResponse response = await _apiRequestService.GetAsync<AccreditationResponse>(url, null, null);

                if (response?.Accreditation != null)
                {
                    policy = response.Accreditation;
                }

                return response?.Accreditation;
            }
            catch (Exception e)
            {
                _logger.Log(e.Message, Category.Exception, Priority.High);
                return null;
            }
        }
    }

}
