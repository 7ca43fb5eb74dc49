/*
 * Query-string pieces for accreditation requests; each type entry already holds its own name and
 * value.
 */
namespace ALNOVEX.Mobile.CustomerService.Services
{
    public static class AccreditationRequestParms
    {
        public static string TridionResourceUniqueKey = "TridionResourceUniqueKey";
        public static string EditorialAccrediation = "AccreditationType=EditorialPolicy";
        public static string RightsAccrediation = "AccreditationType=MemberRightsAndResponsibilities";
    }
}
