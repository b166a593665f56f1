// Stand-in for Plugin.Geolocator.CrossGeolocator: the one geolocator of the device.
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        private static readonly GeolocatorImplementation current = new GeolocatorImplementation();

        public static IGeolocator Current => current;
    }
}
