// Stand-in for android.support.v4.content.res.ResourcesCompat.
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content.Res
{
    public static class ResourcesCompat
    {
        /// <summary>
        /// The theme is ignored here, unlike the support library, which passes it on.
        /// </summary>
        public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => res.GetDrawable(id);
        public static int GetColor(Resources res, int id, Resources.Theme theme) => res.GetColor(id);
    }
}
