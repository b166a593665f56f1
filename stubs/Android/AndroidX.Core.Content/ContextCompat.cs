// Stand-in for androidx.core.content.ContextCompat: resources and permission checks through the context.
using Android.Content;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Reads the drawable from Resources with no theme, while Android's ContextCompat, from API
        /// 21, goes through the context's themed GetDrawable.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}
