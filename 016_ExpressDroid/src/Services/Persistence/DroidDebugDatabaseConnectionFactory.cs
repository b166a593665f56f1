/*
 * Uses the configuration's DebugDatabasePath but reuses the base class's connection setup, so the
 * debug and regular databases differ only in file location.
 */
using Express.Configuration;
using Express.Droid.Services.Persistence;
using Express.Services.Persistence;
using SQLite;

namespace Express.Droid.Services.Persistence
{
    public class DroidDebugDatabaseConnectionFactory : DroidDatabaseConnectionFactory, IDebugDatabaseConnectionFactory
    {
        public override SQLiteAsyncConnection CreateConnection(IConfigurationEnvironment configuration)
        {
            var path = configuration.DebugDatabasePath;
            return CreateConnection(path);
        }
    }
}
