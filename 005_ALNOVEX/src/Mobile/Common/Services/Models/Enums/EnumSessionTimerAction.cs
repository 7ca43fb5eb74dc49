/*
 * Session timer actions; an unset value reads as Undefined.
 */
namespace ALNOVEX.Mobile.Common.Services.Models.Enums
{
    public enum EnumSessionTimerAction
    {
        Undefined,
        Start,
        End,
        Restart
    }
}
