// Stand-in for com.google.android.gms.maps.model.BitmapDescriptorFactory.
namespace Android.Gms.Maps.Model
{
    /// <summary>
    /// FromBitmap ignores the image it is given.
    /// </summary>
    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(Android.Runtime.ResourceTable.GetName("Drawable", resourceId) ?? resourceId.ToString());
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor("bitmap");
    }
}
