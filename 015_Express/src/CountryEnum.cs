namespace Express
{
    /// <summary>
    /// Country ids of the lookup service.
    /// </summary>
    public enum CountryEnum
    {
        USA = 1,
        Canada = 44
    }
}
