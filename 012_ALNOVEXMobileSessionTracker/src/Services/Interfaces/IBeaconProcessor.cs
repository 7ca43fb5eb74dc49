using System.Threading;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracker.Services.Interfaces
{
    /// <summary>
    /// Called with each incoming device position during a session.
    /// </summary>
    public interface IBeaconProcessor
    {
        /// <summary>
        /// Attempts to process the current geoLocation to see if it is 
        /// within the gym notifiation range
        /// </summary>
        Task<bool> ProcessBeacon(double latitude, double longitude, CancellationToken cancellationToken);

    }
}
