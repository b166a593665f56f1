/*
 * Exposes an async SQLite connection, its environment name and a settable initialized flag.
 */
using SQLite;

namespace Express.Services.Persistence
{
    public interface IDatabaseConnection
    {
        SQLiteAsyncConnection Connection { get; }

        string EnvironmentName { get; }

        bool Initialized { get; set; }
    }
}
