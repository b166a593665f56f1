/*
 * Returns an async SQLite connection to an initialized database, and can clear all data.
 */
using System.Threading.Tasks;
using SQLite;

namespace Express.Services.Persistence
{
    public interface IDatabaseInitializer
    {
        Task<SQLiteAsyncConnection> GetConnectionToInitializedDataBase();

        Task ClearAllData();
    }
}
