/*
 * Opens the app's SQLite database file, FitnessDb.db3, in the personal folder. Each call returns a
 * new connection, which the caller owns and must close.
 */
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using SQLite;
using System;
using System.IO;

namespace ALNOVEX.Shell.Droid
{
    public class DatabaseConnection_Android : IDatabaseConnection
    {
        public SQLiteConnection DbConnection()
        {

            var dbName = "FitnessDb.db3";
            var folderpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(folderpath, dbName);

            return new SQLiteConnection(path);
        }
    }
}
