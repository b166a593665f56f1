namespace Express
{
    /// <summary>
    /// Country ids of the lookup service (UserPrimaryLanguageHelper maps French speakers to 70).
    /// </summary>
    public enum CountryEnum
    {
        USA = 1,
        Canada = 70
    }
}
