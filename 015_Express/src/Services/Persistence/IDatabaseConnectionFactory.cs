/*
 * Creates an async SQLite connection from a configuration environment.
 */
using Express.Configuration;
using SQLite;

namespace Express.Services.Persistence
{
    public interface IDatabaseConnectionFactory
    {
        SQLiteAsyncConnection CreateConnection(IConfigurationEnvironment configuration);
    }
}
