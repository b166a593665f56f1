/*
 * Hands out one database connection per configuration environment. It creates each connection
 * through the factory on first request and caches it by environment name. The current
 * configuration is read on every call, so after a switch the new environment gets its own
 * connection while earlier ones stay cached. The lock on the instance keeps two threads from both
 * adding a connection for one name.
 */
using System.Collections.Generic;
using Express.Interfaces;

namespace Express.Services.Persistence.Impl
{
    public class DatabaseConnectionProvider : IDatabaseConnectionProvider
    { 
        private readonly IDatabaseConnectionFactory _databaseConnectionFactory;
        private readonly IConfigurationService _configurationService;

        private readonly IDictionary<string, IDatabaseConnection> _connections =
            new Dictionary<string, IDatabaseConnection>();

        public DatabaseConnectionProvider(IDatabaseConnectionFactory databaseConnectionFactory,
            IConfigurationService configurationService)
        {
            _databaseConnectionFactory = databaseConnectionFactory;
            _configurationService = configurationService;
        }
        
        public IDatabaseConnection GetConnection()
        {
            lock (this)
            {
                // Example: two calls while the configuration is on environment A return one cached
                // object. After a switch to B, a connection is created for B, and A's stays in the
                // dictionary.
                var environment = _configurationService.GetCurrentConfiguration();
                if (!_connections.ContainsKey(environment.Name))
                {
                    _connections.Add(environment.Name, new SQLiteDatabaseConnection(
                        _databaseConnectionFactory.CreateConnection(environment), environment.Name));
                }

                return _connections[environment.Name];
            }
        }
    }
}
