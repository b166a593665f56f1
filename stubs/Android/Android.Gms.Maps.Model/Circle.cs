// Stand-in for com.google.android.gms.maps.model.Circle: a circle on a GoogleMap stand-in.
namespace Android.Gms.Maps.Model
{
    public class Circle : Java.Lang.Object
    {
        internal System.Action<Circle> RemoveFromMap;
        /// <summary>
        /// Visibility set on the options is not carried over to the circle, while a real circle
        /// keeps it.
        /// </summary>
        internal Circle(CircleOptions o) { Center = o.Center; Radius = o.Radius; StrokeColor = o.StrokeColor; StrokeWidth = o.StrokeWidth; FillColor = o.FillColor; ZIndex = o.ZIndex; }
        public LatLng Center { get; set; }
        public double Radius { get; set; }
        public int StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public int FillColor { get; set; }
        public float ZIndex { get; set; }
        public void Remove() => RemoveFromMap?.Invoke(this);
    }
}
