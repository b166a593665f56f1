/*
 * Opens sqlite-net async connections at the configuration's DatabasePath and stores DateTime
 * values as ticks. The protected overload lets subclasses choose another path while keeping the
 * same options.
 */
using Express.Configuration;
using Express.Services.Persistence;
using SQLite;

namespace Express.Droid.Services.Persistence
{
    public class DroidDatabaseConnectionFactory : IDatabaseConnectionFactory
    {
        public virtual SQLiteAsyncConnection CreateConnection(IConfigurationEnvironment configuration)
        {
            var path = configuration.DatabasePath;
            return CreateConnection(path);
        }

        protected SQLiteAsyncConnection CreateConnection(string path)
        {
            return new SQLiteAsyncConnection(path, true);
        }
    }
}
