/*
 * Keeps the last known device location, set from a LastKnownLocation model or from raw latitude,
 * longitude and time.
 */
using System;
using ALNOVEX.Mobile.SessionTracker.Models;

namespace ALNOVEX.Mobile.SessionTracker.DataAccess
{
    public interface ILastKnownLocationService
    {
        LastKnownLocation GetLastKnownLocation();

        void SetLastKnownLocation(LastKnownLocation lastKnownLocation);

        void SetLastKnownLocation(double latitude, double longitude, DateTime date);
    }
}
