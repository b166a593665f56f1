// Stand-in for Plugin.Geolocator.GeolocatorImplementation: a GPS device with no receiver. It has a position only
// when one is given to it (DeviceFix, set by a test); then location is available and enabled, and each request
// answers that fix. Without one, a request waits out its timeout and is cancelled, as on a device without a fix.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public class GeolocatorImplementation : IGeolocator
    {
        public Position DeviceFix { get; set; }

        public double DesiredAccuracy { get; set; } = 100;

        public bool IsGeolocationAvailable => DeviceFix != null;

        public bool IsGeolocationEnabled => DeviceFix != null;

        public async Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            Position fix = DeviceFix;
            if (fix != null)
            {
                return new Position(fix.Latitude, fix.Longitude) { Accuracy = DesiredAccuracy };
            }
            await Task.Delay(timeout ?? Timeout.InfiniteTimeSpan, token ?? CancellationToken.None);
            throw new TaskCanceledException("No position from the GPS device within the timeout");
        }
    }
}
