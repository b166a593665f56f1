/*
 * Read-only pairing of a SQLite connection with the name of the environment it belongs to.
 */
using SQLite;

namespace Express.Services.Persistence
{
    public class DatabaseConnection
    {
        public DatabaseConnection(SQLiteConnection connection, string environmentName)
        {
            Connection = connection;
            EnvironmentName = environmentName;
        }

        public SQLiteConnection Connection { get; }

        public string EnvironmentName { get; }
    }
}
