// Stand-in for android.support.v4.content.ContextCompat: colours from Resources/values, permissions from the host.
using Android.Content;
using Android.Content.Res;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id).ToArgb();
        /// <summary>
        /// A colour state list resource gives only one colour here, unlike Android, which keeps its
        /// states.
        /// </summary>
        public static ColorStateList GetColorStateList(Context context, int id) => ColorStateList.ValueOf(context.Resources.GetColor(id));
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}
