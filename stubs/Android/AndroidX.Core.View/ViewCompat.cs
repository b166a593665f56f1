// Stand-in for androidx.core.view.ViewCompat.
namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        public static void SetTranslationZ(Android.Views.View view, float translationZ) => view.TranslationZ = translationZ;
    }
}
