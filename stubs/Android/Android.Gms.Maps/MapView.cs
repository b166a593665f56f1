// Stand-in for com.google.android.gms.maps.MapView: the view a SupportMapFragment shows, holding its GoogleMap stand-in;
// no drawing (the host lists the map's markers and taps one).
using Android.Content;

namespace Android.Gms.Maps
{
    public class MapView : Android.Widget.FrameLayout
    {
        internal MapView(Context context, GoogleMap map) : base(context) { Map = map; }
        /// <summary>Host hook: the map this view shows.</summary>
        public GoogleMap Map { get; }
    }
}
