/*
 * Hands out the IDatabaseConnection wrapper rather than a raw SQLite connection.
 */
namespace Express.Services.Persistence
{
    public interface IDatabaseConnectionProvider
    {
        IDatabaseConnection GetConnection();
    }
}
