/*
 * Four HTTP request verbs; GET is the default value.
 */
namespace ALNOVEX.Mobile.Common.Services.Models.Enums
{
    public enum EnumRequestVerb
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
