/*
 * Keeps FacilityInfo records in a local SQLite table, creates the table on construction and guards
 * each database call with a class-wide static lock. Records are only inserted, never updated. The
 * newest record is found by highest Id and a specific one by FacilityId, and CleanupTable empties
 * the table.
 */
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using SQLite;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;

namespace ALNOVEX.Mobile.SessionTracker.DataAccess
{
    public class FacilityInfoService : IFacilityInfoService
    {
        SQLiteConnection database;

        static object collisionLock = new object();

        readonly IFileLoggerService _fileLoggerService;

        IDatabaseConnection _databaseConnection { get; }

        public FacilityInfoService(IDatabaseConnection databaseConnection, IFileLoggerService fileLoggerService)
        {
            _databaseConnection = databaseConnection;
            database = _databaseConnection.DbConnection();
            database.CreateTable<FacilityInfo>();

            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// Puts in DB facility info while starting active session
        /// </summary>
        /// <param name="facilityInfo"></param>
        /// <returns></returns>
        public int SaveFacilityInfo(FacilityInfo facilityInfo)
        {
            _fileLoggerService.Info("Inserting new FacilityInfo object to DB. DocId {0}, FacilityId {1}, LAT/LONG {2}/{3}, Name {4}", facilityInfo.DocId, facilityInfo.FacilityId, facilityInfo.Latitude, facilityInfo.Longitude, facilityInfo.Name);
            lock (collisionLock)
            {
                // Always inserts, even when a record with the same FacilityId exists, so
                // duplicates build up until CleanupTable runs; the Id returned is the one
                // SQLite-net writes back after Insert.
                database.Insert(facilityInfo);
                return facilityInfo.Id;
            }
        }

        /// <summary>
        /// Returns last inserted facility info. 
        /// Used when ending session
        /// </summary>
        /// <returns></returns>
        public FacilityInfo GetLast()
        {
            _fileLoggerService.Info("Retrieving last FacilityInfo object from DB");
            lock (collisionLock)
            {
                // Highest Id means most recently inserted; the result is null when the table is
                // empty.
                return database.FindWithQuery<FacilityInfo>("SELECT * FROM FacilityInfo ORDER BY Id DESC LIMIT 1");
            }
        }

        /// <summary>
        /// Removes all facility info records
        /// </summary>
        public void CleanupTable()
        {
            _fileLoggerService.Info("Deleting all FacilityInfo records from DB");
            lock (collisionLock)
            {
                database.DeleteAll<FacilityInfo>();
            }
        }

        /// <summary>
        /// Returns facility info with given facilityId
        /// </summary>
        /// <param name="facilityId"></param>
        /// <returns></returns>
        public FacilityInfo GetFacilityByFacilityId(int facilityId)
        {
            _fileLoggerService.Info("Retrieving FacilityInfo object with FacilityId {0}", facilityId);
            lock (collisionLock)
            {
                // FacilityId is bound as a parameter. There is no ORDER BY, so when several rows
                // share the FacilityId, SQLite decides which one LIMIT 1 returns; no match gives
                // null.
                return database.FindWithQuery<FacilityInfo>($"SELECT * FROM FacilityInfo WHERE FacilityId = ? LIMIT 1", facilityId);
            }
        }
    }
}
