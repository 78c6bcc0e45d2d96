/*
 * Abstracts opening a SQLite connection to a database file named by the caller.
 */
using SQLite;

namespace MistaksInHaramin.Helpers
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection(string fileName);
    }
}
