using Android.Graphics;
using Android.Widget;

namespace Sense
{
    /// <summary>
    /// Column header cell of MyGrid: a text view that also draws the column's header bitmap.
    /// </summary>
    public class MyGridLabel : TextView
    {
        public Bitmap bitmap;

        public MyGridLabel(ClassAppBase app)
            : base(app)
        {
        }

        /// <summary>
        /// The header's picture is drawn centred in the cell, under the header text.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (bitmap != null)
            {
                canvas.DrawBitmap(bitmap, (Width - bitmap.Width) / 2f, (Height - bitmap.Height) / 2f, null);
            }
            base.OnDraw(canvas);
        }
    }
}
