/*
 * Creates a new DatabaseContext on every call, passing the requested access level and the shared
 * database service; contexts are neither cached nor reused.
 */
using Express.Interfaces;

namespace Express.Services.Persistence.Impl
{
    public class DatabaseContextFactory : IDatabaseContextFactory
    {
        private readonly IDatabaseService _databaseService;

        public DatabaseContextFactory(IDatabaseService databaseService)
        {
            _databaseService = databaseService;
        }

        public IDatabaseContext CreateContext(DatabaseAccess accessLevel)
        {
            return new DatabaseContext(accessLevel, _databaseService);
        }
    }
}
