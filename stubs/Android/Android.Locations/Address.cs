// Stand-in for android.location.Address: a place with its position and address lines.
using System.Collections.Generic;

namespace Android.Locations
{
    public class Address : Java.Lang.Object
    {
        readonly SortedDictionary<int, string> lines = new SortedDictionary<int, string>();

        public Address(Java.Util.Locale locale) { Locale = locale; }

        public Java.Util.Locale Locale { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public string GetAddressLine(int index) => lines.TryGetValue(index, out var line) ? line : null;
        public void SetAddressLine(int index, string line) => lines[index] = line;
    }
}
