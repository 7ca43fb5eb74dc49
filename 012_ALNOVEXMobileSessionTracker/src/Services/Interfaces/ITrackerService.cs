/*
 * Starts a tracking job at facility coordinates, reporting success as a bool.
 */
namespace ALNOVEX.Mobile.SessionTracker.Services.Interfaces
{
    public interface ITrackerService
    {
        bool StartTrackerJob(double facilityLatitude, double facilityLongitude);
        void EndTrackerJob();
    }
}
