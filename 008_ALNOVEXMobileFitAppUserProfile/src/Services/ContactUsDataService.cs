/*
 * Fetches Contact Us details over HTTP and never lets a failure escape to the caller. For
 * logged-in users, the account access token is exchanged for a bearer token and the
 * client-customized URL is called. Other users hit a default URL with an empty token. Both paths
 * send Type and Site parameters. Any exception, including a response without BusinessInfo, is
 * logged and replaced by a fully built object whose strings are all empty, so callers can read
 * nested fields without null checks.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Models;
using ALNOVEX.Mobile.FitApp.UserProfile.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Prism.AppModel;
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Services
{
    public class ContactUsDataService : IContactUsDataService
    {
        private readonly IAPIRequestService _apiRequestService;
        private readonly IRequestService _requestService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAccountContext _accountContext;
        private IFileLoggerService _fileLoggerService;
        /// <summary>
        /// Kept as a field, so the token from the last call stays on the instance until the next
        /// call replaces it.
        /// </summary>
        private string _bearerToken = string.Empty;

        public ContactUsDataService(IAPIRequestService apiRequestService, IRequestService requestService,
            IApplicationStore applicationStore, IAccountContext accountContext, IFileLoggerService fileLoggerService)
        {
            _apiRequestService = apiRequestService;
            _requestService = requestService;
            _applicationStore = applicationStore;
            _accountContext = accountContext;
            _fileLoggerService = fileLoggerService;
        }

        public ContactUsDetail GetContactUsDetails(string Type, string ProgramName, bool isUserLoggedIn)
        {
            try
            {
                ContactUsDetail contactUsDetailResponse = new ContactUsDetail();

                // ProgramName is sent under the key "Site". A null Type or ProgramName is added as
                // it is, since Dictionary accepts null values.
                var parameters = new Dictionary<string, string>();
                parameters.Add("Type", Type);
                parameters.Add("Site", ProgramName);

                if (isUserLoggedIn)
                {
                    _fileLoggerService.Info($"Contact Us details for loggedin user");
                    // Two requests run in sequence: the auth URL turns the account access token
                    // into a bearer token, which then authorizes the Get. Both URLs are read from
                    // the store, so a null URL entry throws on ToString and lands in the catch.
                    _bearerToken = _requestService.Authenticate(
                            _applicationStore.Properties["CLIENT_CUSTOMIZATION_CONTACT_US_AUTH_URL"].ToString(),
                            _accountContext.AccessToken);
                    contactUsDetailResponse = _requestService.Get<ContactUsDetail>(
                          _applicationStore.Properties["CLIENT_CUSTOMIZATION_CONTACT_US_URL"].ToString(), _bearerToken, parameters);
                }
                else
                {
                    _fileLoggerService.Info($"Contact Us details for prelogin user");
                    // Pre-login requests carry an empty token.
                    _bearerToken = "";
                    contactUsDetailResponse = _requestService.Get<ContactUsDetail>(
                          _applicationStore.Properties["DEFAULT_CONTACT_US_URL"].ToString(), _bearerToken, parameters);
                }

                // A failed request comes back without BusinessInfo; the empty details below stand in.
                if (contactUsDetailResponse?.BusinessInfo == null)
                {
                    throw new InvalidOperationException("No business info");
                }

                _fileLoggerService.Info($"Retrieved Contact Us details from api");
                return contactUsDetailResponse;
            }
            catch (Exception exception)
            {
                _fileLoggerService.Info($"Contact Us api call failed - Error: {0}", exception.Message);
                // Every nested object and string is set, so the fallback has no null members for
                // bindings to trip on.
                Address addressObj = new Address();
                addressObj.ProductName = "";
                addressObj.Address1 = "";
                addressObj.Address2 = "";

                BusinessHours businessHoursObj = new BusinessHours();
                businessHoursObj.Day = "";
                businessHoursObj.Time = "";

                BusinessInfo businessObj = new BusinessInfo();
                businessObj.Id = "";
                businessObj.Email = "";
                businessObj.Phone = "";
                businessObj.IntellectualPropertyType = "";
                businessObj.Address = addressObj;
                businessObj.BusinessHrs = businessHoursObj;

                return new ContactUsDetail
                {
                    BusinessInfo = businessObj
                };
            }
        }
    }
}
