// Stand-in for android.location.Location: a position.
namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float DistanceTo(Location dest)
        {
            const double R = 6371000;
            double dLat = (dest.Latitude - Latitude) * System.Math.PI / 180, dLon = (dest.Longitude - Longitude) * System.Math.PI / 180;
            double a = System.Math.Sin(dLat / 2) * System.Math.Sin(dLat / 2) + System.Math.Cos(Latitude * System.Math.PI / 180) * System.Math.Cos(dest.Latitude * System.Math.PI / 180) * System.Math.Sin(dLon / 2) * System.Math.Sin(dLon / 2);
            return (float)(R * 2 * System.Math.Atan2(System.Math.Sqrt(a), System.Math.Sqrt(1 - a)));
        }
    }
}
