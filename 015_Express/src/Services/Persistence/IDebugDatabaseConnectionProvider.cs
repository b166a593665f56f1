namespace Express.Services.Persistence
{
    /// <summary>
    /// Hands out the shared connection to the debug (log) database.
    /// </summary>
    public interface IDebugDatabaseConnectionProvider : IDatabaseConnectionProvider
    {
        new IDatabaseConnection GetConnection();
    }
}
