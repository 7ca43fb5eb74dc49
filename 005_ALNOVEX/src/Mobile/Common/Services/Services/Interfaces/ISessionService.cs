/*
 * Contract exposing the current inactive and active System.Threading timers.
 */
using System.Threading;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface ISessionService
    {
        Timer GetCurrentInActiveTimer();

        Timer GetCurrentActiveTimer();
    }
}
