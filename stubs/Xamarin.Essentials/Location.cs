// Stand-in for Xamarin.Essentials.Location: a position with its time.
using System;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
            : this(latitude, longitude, DateTimeOffset.UtcNow)
        {
        }

        public Location(double latitude, double longitude, DateTimeOffset timestamp)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = timestamp;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}
