/*
 * The base for migrations: subclasses implement ExecuteMigrationAsync and call GetConnection to
 * reach the initialized database. The database initializer is resolved from the MvvmCross
 * container each time an instance is created.
 */
using System.Threading.Tasks;
using Express.Migrations.Interfaces;
using Express.Services.Persistence;
using MvvmCross;
using SQLite;

namespace Express.Migrations
{
    public abstract class BaseMigration : IMigration
    {
        public abstract Task ExecuteMigrationAsync();

        private readonly IDatabaseInitializer _databaseInitializer = Mvx.IoCProvider.Resolve<IDatabaseInitializer>();
        
        protected async Task<SQLiteAsyncConnection> GetConnection()
        {
            return await _databaseInitializer.GetConnectionToInitializedDataBase();
        }
    }
}
