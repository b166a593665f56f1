// Stand-in for android.location.Geocoder: no geocoding service on this machine. It knows only the places put into
// Geocoder.KnownPlaces (by a test); GetFromLocation answers those within 100 m of the position, nearest first.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Locations
{
    public class Geocoder : Java.Lang.Object
    {
        public static readonly List<Address> KnownPlaces = new List<Address>();

        public Geocoder(Context context) { }
        public Geocoder(Context context, Java.Util.Locale locale) { }

        public static bool IsPresent => true;

        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults)
        {
            lock (KnownPlaces)
                return KnownPlaces.Select(a => new { a, d = Distance(latitude, longitude, a.Latitude, a.Longitude) })
                    .Where(x => x.d <= 100).OrderBy(x => x.d).Take(maxResults).Select(x => x.a).ToList();
        }

        static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double r = 6371000, p1 = lat1 * Math.PI / 180, p2 = lat2 * Math.PI / 180;
            double dp = p2 - p1, dl = (lon2 - lon1) * Math.PI / 180;
            double h = Math.Sin(dp / 2) * Math.Sin(dp / 2) + Math.Cos(p1) * Math.Cos(p2) * Math.Sin(dl / 2) * Math.Sin(dl / 2);
            return 2 * r * Math.Asin(Math.Sqrt(h));
        }
    }
}
