// Stand-in for com.google.android.gms.maps.model.BitmapDescriptor: names the image of a marker (resource name or bitmap).
namespace Android.Gms.Maps.Model
{
    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string name) { Name = name; }
        public string Name { get; }
    }
}
