/*
 * Lists analytic event kinds. Unknown is first, so it is the default value, which
 * AnalyticEventArgs treats as unset.
 */
namespace ALNOVEX.Mobile.Common.Services.Models.Enums
{
    public enum EnumAnalyticEvent
    {
        Unknown,
        LoggedIn,
        LoggedOut,
        Registered,
        ActionItem,
        Appearing,
        Disappearing,
        PageDetail,
        PageView,
        AppearingPageTitle
    }
}
