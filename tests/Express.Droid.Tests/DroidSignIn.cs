using System.Linq;
using Android.Views;
using Android.Widget;
using Express.Droid.Views;
using Xunit;

namespace Express.Tests
{
    public static class DroidSignIn
    {
        /// <summary>Signs in through the sign-in screen from the tour, then skips the tour to the tab bar.</summary>
        public static TabBarView SignInToTabs(this DroidTestHost host)
        {
            host.WaitForActivity<TourGetStartedView>();
            host.TapWhenReady("btnSignIn");
            host.App.WaitFor(() => host.App.Find("et_Username") != null);
            host.App.Type("et_Username", Seeds.User);
            host.App.Type("et_Password", Seeds.Password);
            host.TapWhenReady("btnSignInSubmit");
            Assert.True(host.App.WaitFor(() => host.App.Find("tourViewPager") != null, 15000), host.App.Show());
            host.TapWhenReady("tvSkip");
            var tabBar = host.WaitForActivity<TabBarView>();
            // a warning dialog the app may show over the tab bar is dismissed once
            if (host.App.WaitFor(() => host.App.Dialog != null && host.App.Find("dialog_confirm_btn")?.IsShown == true, 2000)) host.App.Tap("dialog_confirm_btn");
            return tabBar;
        }

        /// <summary>Waits for a shown text on the screen, then taps it (or the row holding it).</summary>
        public static void TapText(this DroidTestHost host, string text)
        {
            TextView found = null;
            Assert.True(host.App.WaitFor(() => (found = All(host.App.Dialog?.ContentRoot).Concat(All(host.App.Current.ContentRoot)).OfType<TextView>().FirstOrDefault(t => t.Text == text && t.IsShown)) != null, 30000), host.App.Show());
            for (View v = found; v != null && !v.PerformClick(); v = v.Parent as View) { }
            host.App.Pump();
        }

        static System.Collections.Generic.IEnumerable<View> All(View v) =>
            v == null ? Enumerable.Empty<View>() : new[] { v }.Concat(v is ViewGroup g ? g.Children.ToList().SelectMany(All) : Enumerable.Empty<View>());
    }
}
