namespace Express.Services.Persistence
{
    /// <summary>
    /// Builds connections to the debug (log) database of an environment.
    /// </summary>
    public interface IDebugDatabaseConnectionFactory : IDatabaseConnectionFactory
    {
    }
}
