/*
 * Pairs an open SQLite connection with the name of its environment, plus a flag that
 * DatabaseInitializer sets once that connection's tables exist.
 */
using SQLite;

namespace Express.Services.Persistence.Impl
{
    public class SQLiteDatabaseConnection : IDatabaseConnection
    {
        private readonly SQLiteAsyncConnection _connection;
        private readonly string _environmentName;

        public SQLiteDatabaseConnection(SQLiteAsyncConnection connection, string environmentName)
        {
            _connection = connection;
            _environmentName = environmentName;
        }

        public SQLiteAsyncConnection Connection => _connection;
        public string EnvironmentName => _environmentName;
        public bool Initialized { get; set; }
    }
}
