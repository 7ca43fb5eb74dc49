/*
 * Stores ActiveSession rows in a local SQLite table reached through IDatabaseConnection, and
 * creates that table on construction. Every read, write and delete runs inside a lock on one
 * static object that all instances of this class share. Rows are keyed by an integer Id. The rows
 * of one session are tied together by a SessionGroupId string, which SaveActiveSession generates
 * when it is empty and which the group query and group delete later match.
 */
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;

namespace ALNOVEX.Mobile.SessionTracker.DataAccess
{
    public class ActiveSessionService : IActiveSessionService
    {
        /// <summary>
        /// Fetched once in the constructor and used by every method, always under collisionLock.
        /// </summary>
        SQLiteConnection database;

        static object collisionLock = new object();

        public ObservableCollection<ActiveSession> ActiveSessions { get; set; }
        readonly IFileLoggerService _fileLoggerService;

        IDatabaseConnection _databaseConnection { get; }

        public ActiveSessionService(IDatabaseConnection databaseConnection, IFileLoggerService fileLoggerService)
        {
            _databaseConnection = databaseConnection;
            database = _databaseConnection.DbConnection();
            // CreateTable adds the ActiveSession table when it is missing, so the queries below
            // also work on a fresh database.
            database.CreateTable<ActiveSession>();

            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// Save active session to DB
        /// </summary>
        /// <param name="activeSession"></param>
        /// <returns></returns>
        public int SaveActiveSession(ActiveSession activeSession)
        {
            // A null or empty group id starts a new group. A new id of the form session_ plus a
            // GUID is written onto the caller's own object, so later saves of that object stay in
            // the same group.
            if (string.IsNullOrEmpty(activeSession.SessionGroupId))
            {
                activeSession.SessionGroupId = $"session_{Guid.NewGuid()}";
                _fileLoggerService.Info("Creating new ActiveSession with ID {0}", activeSession.SessionGroupId);
            }

            _fileLoggerService.Info("Saving ActiveSession to DB. {0}", activeSession.ToString());
            lock (collisionLock)
            {
                // Id 0 marks a row that is not stored yet. A non-zero Id updates the row and
                // returns the Id unchanged, not the count of changed rows.
                if (activeSession.Id != 0)
                {
                    database.Update(activeSession);
                    return activeSession.Id;
                }
                else
                {
                    // Returns the Id that the object holds after Insert; SQLite-net writes the new
                    // key back into the object when the key is auto-increment.
                    database.Insert(activeSession);
                    return activeSession.Id;
                }
            }
        }

        /// <summary>
        /// Returns last inserted session
        /// </summary>
        /// <returns></returns>
        public ActiveSession GetLatestSession()
        {
            _fileLoggerService.Info("Retrieving latest session from DB");
            lock (collisionLock)
            {
                // Latest means highest Id, so this is the last inserted row, not the last updated
                // one; FindWithQuery gives null on an empty table.
                return database.FindWithQuery<ActiveSession>("SELECT * FROM ActiveSession ORDER BY Id DESC LIMIT 1");
            }
        }

        /// <summary>
        /// Updates session
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public int UpdateSession(ActiveSession session)
        {
            lock (collisionLock)
            {
                // Returns SQLite-net's count of updated rows, which is 0 when no row has this Id,
                // unlike SaveActiveSession, which returns the Id.
                return database.Update(session);
            }
        }

        /// <summary>
        /// Returns all sessions with given groupId
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public List<ActiveSession> GetSessionsByGroupId(string groupId)
        {
            _fileLoggerService.Info("Retrieving all sessions with group id {0}", groupId);
            lock (collisionLock)
            {
                // The group id is bound as a parameter; ascending Id returns the group in
                // insertion order, and an unknown group gives an empty list.
                return database.Query<ActiveSession>("SELECT * FROM ActiveSession WHERE SessionGroupId = ? ORDER BY Id ASC", groupId);
            }
        }

        /// <summary>
        /// Returns all sessions
        /// </summary>
        /// <returns></returns>
        public List<ActiveSession> GetAllSessions()
        {
            _fileLoggerService.Info("Retrieving all sessions from DB");
            lock (collisionLock)
            {
                return database.Query<ActiveSession>("SELECT * FROM ActiveSession ORDER BY Id");
            }
        }

        /// <summary>
        /// deletes session from DB
        /// </summary>
        /// <param name="session"></param>
        public void DeleteSession(ActiveSession session)
        {
            _fileLoggerService.Info("Deleting session with Id {0} and groupId {1}", session.Id, session.SessionGroupId);
            lock (collisionLock)
            {
                // Deletes by primary key only; the group id appears just in the log line above.
                database.Delete<ActiveSession>(session.Id);
            }
        }

        /// <summary>
        /// Deletes all session from database with given groupId
        /// </summary>
        /// <param name="sessionGroupId"></param>
        public void DeleteSessionGroup(string sessionGroupId)
        {
            _fileLoggerService.Info("Deleting all sessions with groupId {0}", sessionGroupId);
            lock (collisionLock)
            {
                database.Execute("DELETE FROM ActiveSession WHERE SessionGroupId = ?", sessionGroupId);
            }
        }

        /// <summary>
        /// deletes all sessions in DB
        /// </summary>
        public void DeleteAllSessions()
        {
            _fileLoggerService.Info("Deleting all sessions from DB");
            lock (collisionLock)
            {
                database.DeleteAll<ActiveSession>();
            }
        }
    }
}
