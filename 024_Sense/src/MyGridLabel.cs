using Android.Graphics;
using Android.Widget;

namespace Sense
{
    /// <summary>
    /// Column header cell of MyGrid: a text view that also carries the column's header bitmap.
    /// </summary>
    public class MyGridLabel : TextView
    {
        public Bitmap bitmap;

        public MyGridLabel(ClassAppBase app)
            : base(app)
        {
        }
    }
}
