/*
 * Runs the whole set of migrations in one asynchronous call.
 */
using System.Threading.Tasks;

namespace Express.Migrations.Interfaces
{
    public interface IMigrator
    {
        Task ExecuteMigrationsAsync();
    }
}
