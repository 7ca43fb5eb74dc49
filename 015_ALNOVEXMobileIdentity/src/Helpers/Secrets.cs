/*
 * Holds constants used only inside this assembly for the identity module: a contact page key, two
 * session timeouts, several service and portal addresses, API keys and tokens, and one app secret
 * per platform. Because they are const, each value is compiled into every caller within the
 * assembly.
 */
using ALNOVEX.MobileIdentity;
using ALNOVEX.MobileIdentity.Helpers;
using System.Net.Http;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ALNOVEX.MobileIdentity.Helpers
{
    internal static class Secrets
    {
        internal const string CONTACT_US_PAGE = "ContactUsPage";
    /// <summary>
    /// The activity timeout is four times the inactivity timeout (7200 / 1800 = 4); the unit is set
    /// by whatever code reads the values.
    /// </summary>
    internal const int SESSION_MANAGEMENT_ACTIVITY_TIMEOUT = 7200;
    internal const int SESSION_MANAGEMENT_INACTIVITY_TIMEOUT = 1800;
    internal const string MOBILE_IDENTITY_BASE_URL = "https://dev.mobileidentity.api.company.example";
    internal const string IDENTITY_API_TOKEN = "YOUR_IDENTITY_API_TOKEN";
    internal const string IDENTITY_BASE_URL = "https://dev.identity.api.company.example";
    internal const string DORREZO_API_KEY = "YOUR_DORREZO_API_KEY";
    internal const string IDENTITY_FORGOTUSERNAME_URL = "https://dev.portal.example/identity/forgotUsername";
    internal const string APPCENTER_IOS_SECRET = "00000000-0000-0000-0000-000000000000";
    internal const string ASHCONNECT_API_KEY = "YOUR_CONNECT_API_KEY";
    internal const string APPCENTER_ANDROID_SECRET = "00000000-0000-0000-0000-000000000000";
    internal const string IDENTITY_FORGOTPASSWORD_URL = "https://dev.portal.example/identity/forgotPassword";
    internal const string ASHCOMPANIES_URL = "https://www.company.example";
    internal const string IDENTITY_PROVIDER_URL = "https://dev.portal.example/api/authenticate";
    }
}
