/*
 * Supplies the SQLite connection that each GenericRepository fetches once in its constructor.
 */
using SQLite;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    public interface IDatabaseConnection
    {
        SQLiteConnection DbConnection();
    }
}
