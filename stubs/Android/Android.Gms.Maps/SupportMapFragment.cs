// Stand-in for com.google.android.gms.maps.SupportMapFragment: a fragment owning one GoogleMap stand-in; GetMapAsync
// hands it to the callback (posted, as the map is "ready" after the fragment is shown); its view is a MapView of it.
using Android.OS;
using Android.Views;

namespace Android.Gms.Maps
{
    public class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        readonly GoogleMap map = new GoogleMap();
        public GoogleMapOptions Options { get; private set; }
        public static SupportMapFragment NewInstance() => new SupportMapFragment();
        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment { Options = options };
        public GoogleMap Map => map;
        public void GetMapAsync(IOnMapReadyCallback callback) => Android.Runtime.ActivityThread.Post(() => callback.OnMapReady(map));
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new MapView(Activity, map);
    }
}
