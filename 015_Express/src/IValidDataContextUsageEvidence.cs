namespace Express
{
    /// <summary>
    /// Marks an object that may hand itself to IDataContext.SetValidDataContextUsageEvidence.
    /// </summary>
    public interface IValidDataContextUsageEvidence
    {
    }
}
