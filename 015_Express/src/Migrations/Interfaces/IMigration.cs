/*
 * A single migration step with one asynchronous execute method.
 */
using System.Threading.Tasks;

namespace Express.Migrations.Interfaces
{
    public interface IMigration
    {
        Task ExecuteMigrationAsync();
    }
}
