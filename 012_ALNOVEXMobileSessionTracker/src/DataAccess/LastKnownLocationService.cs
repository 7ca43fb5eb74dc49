/*
 * Keeps the device's last known location in a local SQLite table that holds a single row after
 * each save. A save clears the table and inserts the new location under a class-wide lock, and a
 * read returns the row with the latest LocationDate. The overload that takes coordinates builds a
 * LastKnownLocation and passes it to the overload that takes the object.
 */
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using SQLite;
using System;
using System.Linq;

namespace ALNOVEX.Mobile.SessionTracker.DataAccess
{
    public class LastKnownLocationService : ILastKnownLocationService
    {
        SQLiteConnection database;

        static object collisionLock = new object();

        readonly IFileLoggerService _fileLoggerService;

        IDatabaseConnection _databaseConnection { get; }

        public LastKnownLocationService(IDatabaseConnection databaseConnection, IFileLoggerService fileLoggerService)
        {
            _databaseConnection = databaseConnection;
            database = _databaseConnection.DbConnection();
            database.CreateTable<LastKnownLocation>();

            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// Returns last known location was saved
        /// </summary>
        /// <returns></returns>
        public LastKnownLocation GetLastKnownLocation()
        {
            _fileLoggerService.Info("Retrieving last LastKnownLocation record from DB");
            lock (collisionLock)
            {
                // Orders by LocationDate rather than Id. Because each save leaves one row, this is
                // normally that row, and it is null when nothing has been saved yet.
                return database.FindWithQuery<LastKnownLocation>("SELECT * FROM LastKnownLocation ORDER BY LocationDate DESC LIMIT 1");
            }
        }

        /// <summary>
        /// Saves last known location in database
        /// </summary>
        /// <param name="lastKnownLocation"></param>
        public void SetLastKnownLocation(LastKnownLocation lastKnownLocation)
        {
            _fileLoggerService.Info("Saving LastKnownLocation object to DB. LAT/LONG {0}/{1}", lastKnownLocation.Latitude, lastKnownLocation.Longitude);

            lock (collisionLock)
            {
                // Clearing first keeps the table at one row. Delete and insert share one lock, so
                // readers in this class never see two rows or an empty gap; the deleted and
                // inserted counts are logged.
                var deleted = database.DeleteAll<LastKnownLocation>();
                _fileLoggerService.Info($"Delete Status - {deleted}");
                var inserted = database.Insert(lastKnownLocation);
                _fileLoggerService.Info($"Insert Status - {inserted}");
            }
        }

        /// <summary>
        /// Saves last known location in database with given parameters
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <param name="date"></param>
        /// </summary>
        public void SetLastKnownLocation(double latitude, double longitude, DateTime date)
        {
            // LocationDate comes from the caller, not the clock, so the ordering in
            // GetLastKnownLocation follows the date supplied here.
            var lastKnownLocation = new LastKnownLocation
            {
                Latitude = latitude,
                Longitude = longitude,
                LocationDate = date
            };

            _fileLoggerService.Info("Saving LastKnownLocation object to DB. LAT/LONG {0}/{1}", lastKnownLocation.Latitude, lastKnownLocation.Longitude);

            SetLastKnownLocation(lastKnownLocation);
        }
    }
}
