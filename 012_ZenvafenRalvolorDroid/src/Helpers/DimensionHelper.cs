/*
 * Caches two dimension resources as static pixel sizes. InitStaticVariable must be called with a
 * Context first; until then both values are 0.
 */
using Android.Content;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public static class DimensionHelper
    {
        public static int ContentPadding { get; private set; }

        public static int MediumTextSize { get; private set; }

        public static void InitStaticVariable(Context context)
        {
            ContentPadding = GetSize(context, Resource.Dimension.size_padding_normal);
            MediumTextSize = GetSize(context, Resource.Dimension.size_text_normal);
        }

        private static int GetSize(Context context, int id)
        {
            // GetDimension returns a density-scaled pixel float, and the cast truncates it, so
            // 15.75 becomes 15.
            return (int)context.Resources.GetDimension(id);
        }
    }
}
