/*
 * Caps the number of saved locations at ten.
 */
namespace Express.Configuration
{
    public static class LocationServiceConfiguration
    {
        public const int SavedLocationsLimit = 10;
    }
}
