/*
 * A contract for the app's RestSharp network calls: sessions by date range, session saves and
 * updates with distance and end action, nearby facilities, bearer token and banner image.
 */
using ALNOVEX.Mobile.SessionTracker.Models;
using RestSharp;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ALNOVEX.Mobile.SessionTracker.Helpers
{
    public interface IRequestHelper
    {
        /// <summary>
        /// The raw response is returned here, unlike the other calls, so callers check its status
        /// and parse its content themselves.
        /// </summary>
        Task<IRestResponse> GetSessions(string startDate, string endDate);
        Task<bool> SaveSession(ActiveSession session, FacilityInfo facilityInfo, double distanceFromFacility, string sessionEndAction, CancellationToken cancelationToken);
        Task<bool> UpdateSession(ActiveSession session, TimeSpan duration, double distanceFromFacility, string sessionEndAction, CancellationToken cancellationToken);
        Task<FacilitiesListResponse> GetFacilitiesAroundUser(Location userLocation, double distance);
        Task<string> GetBearerToken(CancellationToken cancellationToken);
        Task<string> GetBannerImage(int clinicId);
    }
}
