// Stand-in for com.google.android.gms.maps.GoogleMapOptions: the options a map fragment is made with.
namespace Android.Gms.Maps
{
    public class GoogleMapOptions : Java.Lang.Object
    {
        /// <summary>
        /// Unset values read as 0 or false here, while the real options leave them unset so the map
        /// keeps its own defaults.
        /// </summary>
        public int MapType { get; private set; }
        public bool CompassEnabled { get; private set; }
        public bool MapToolbarEnabled { get; private set; }
        public bool RotateGesturesEnabled { get; private set; }
        public bool ScrollGesturesEnabled { get; private set; }
        public bool TiltGesturesEnabled { get; private set; }
        public bool ZoomControlsEnabled { get; private set; }
        public bool ZoomGesturesEnabled { get; private set; }
        public bool UseViewLifecycleInFragment { get; private set; }
        public GoogleMapOptions InvokeMapType(int mapType) { MapType = mapType; return this; }
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) { CompassEnabled = enabled; return this; }
        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled) { MapToolbarEnabled = enabled; return this; }
        public GoogleMapOptions InvokeRotateGesturesEnabled(bool enabled) { RotateGesturesEnabled = enabled; return this; }
        public GoogleMapOptions InvokeScrollGesturesEnabled(bool enabled) { ScrollGesturesEnabled = enabled; return this; }
        public GoogleMapOptions InvokeTiltGesturesEnabled(bool enabled) { TiltGesturesEnabled = enabled; return this; }
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) { ZoomControlsEnabled = enabled; return this; }
        public GoogleMapOptions InvokeZoomGesturesEnabled(bool enabled) { ZoomGesturesEnabled = enabled; return this; }
        public GoogleMapOptions InvokeUseViewLifecycleInFragment(bool use) { UseViewLifecycleInFragment = use; return this; }
    }
}
