// Stand-in for the KProgressHUD Android binding: a progress overlay that holds its label and whether it is shown.
using Android.Content;
using Android.Graphics;

namespace KProgressHUD
{
    public class KProgressHUD : Java.Lang.Object
    {
        public enum Style
        {
            SpinnerIndeterminate,
            PieDeterminate,
            AnnularDeterminate,
            BarDeterminate
        }

        bool showing;

        KProgressHUD(Context context, Style style) { Context = context; HudStyle = style; }

        public Context Context { get; }
        public Style HudStyle { get; }
        public string Label { get; private set; }
        public Color WindowColor { get; private set; }
        public float DimAmount { get; private set; }

        public static KProgressHUD Create(Context context, Style style) => new KProgressHUD(context, style);

        public KProgressHUD SetWindowColor(Color color) { WindowColor = color; return this; }
        public KProgressHUD SetDimAmount(float dimAmount) { DimAmount = dimAmount; return this; }
        public KProgressHUD SetLabel(string label) { Label = label; return this; }
        /// <summary>
        /// Show only sets a flag and draws nothing, unlike KProgressHUD, which puts a dialog on
        /// screen.
        /// </summary>
        public KProgressHUD Show() { showing = true; return this; }
        public bool IsShowing() => showing;
        public void Dismiss() { showing = false; }
    }
}
