// Stand-in for com.google.android.gms.maps.Projection: screen points <-> coordinates (a plain linear projection around
// the camera target: one pixel = 360 / (256 * 2^zoom) degrees; the screen is the map view's size, else 1080x1920).
using Android.Gms.Maps.Model;
using Android.Graphics;

namespace Android.Gms.Maps
{
    public class Projection : Java.Lang.Object
    {
        readonly GoogleMap map;
        internal Projection(GoogleMap map) { this.map = map; }
        double DegreesPerPixel => 360.0 / (256 * System.Math.Pow(2, map.CameraPosition.Zoom));
        public Point ToScreenLocation(LatLng location)
        {
            var c = map.CameraPosition.Target;
            return new Point((int)(map.ScreenWidth / 2 + (location.Longitude - c.Longitude) / DegreesPerPixel), (int)(map.ScreenHeight / 2 - (location.Latitude - c.Latitude) / DegreesPerPixel));
        }
        public LatLng FromScreenLocation(Point point)
        {
            var c = map.CameraPosition.Target;
            return new LatLng(c.Latitude - (point.Y - map.ScreenHeight / 2) * DegreesPerPixel, c.Longitude + (point.X - map.ScreenWidth / 2) * DegreesPerPixel);
        }
        public VisibleRegion VisibleRegion => new VisibleRegion(new LatLngBounds(FromScreenLocation(new Point(0, map.ScreenHeight)), FromScreenLocation(new Point(map.ScreenWidth, 0))));
    }
}
