// Stand-in for com.google.android.gms.location.LocationRequest: priority and intervals of a location request.
namespace Android.Gms.Location
{
    /// <summary>
    /// Starts at zero; the real Create defaults to balanced priority and a one-hour interval.
    /// </summary>
    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;
        public static LocationRequest Create() => new LocationRequest();
        public int Priority { get; private set; }
        public long Interval { get; private set; }
        public long FastestInterval { get; private set; }
        public LocationRequest SetPriority(int priority) { Priority = priority; return this; }
        public LocationRequest SetInterval(long millis) { Interval = millis; return this; }
        public LocationRequest SetFastestInterval(long millis) { FastestInterval = millis; return this; }
    }
}
