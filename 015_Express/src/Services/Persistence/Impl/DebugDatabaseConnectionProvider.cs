/*
 * Uses the same per-environment caching as DatabaseConnectionProvider, but is built from the debug
 * connection factory. Each provider instance keeps its own dictionary, so debug connections are
 * cached separately.
 */
using Express.Interfaces;

namespace Express.Services.Persistence.Impl
{
    public class DebugDatabaseConnectionProvider : DatabaseConnectionProvider, IDebugDatabaseConnectionProvider
    {
        public DebugDatabaseConnectionProvider(IDebugDatabaseConnectionFactory databaseConnectionFactory,
            IConfigurationService configurationService)
            : base(databaseConnectionFactory, configurationService)
        {
        }
    }
}
