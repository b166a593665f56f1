// Stand-in for androidx.browser.customtabs.CustomTabsIntent: LaunchUrl sends a VIEW intent for the url (to the browser,
// i.e. another app: the host records it).
namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabsIntent : Java.Lang.Object
    {
        CustomTabsIntent() { }
        public Android.Content.Intent Intent { get; } = new Android.Content.Intent(Android.Content.Intent.ActionView);
        public bool ShowTitle { get; private set; }
        public int ToolbarColor { get; private set; }
        public bool UrlBarHiding { get; private set; }

        public void LaunchUrl(Android.Content.Context context, Android.Net.Uri url)
        {
            Intent.SetData(url);
            context.StartActivity(Intent);
        }

        public class Builder : Java.Lang.Object
        {
            readonly CustomTabsIntent intent = new CustomTabsIntent();
            public Builder() { }
            public Builder(CustomTabsSession session) { }
            public Builder SetShowTitle(bool show) { intent.ShowTitle = show; return this; }
            public Builder SetToolbarColor(int color) { intent.ToolbarColor = color; return this; }
            public Builder EnableUrlBarHiding() { intent.UrlBarHiding = true; return this; }
            /// <summary>
            /// Each call returns the one instance the builder writes to, unlike the library, which
            /// makes a new intent on each build.
            /// </summary>
            public CustomTabsIntent Build() => intent;
        }
    }
}
