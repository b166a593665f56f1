using System.Linq;
using System.Reflection;
using Android.Views;
using Android.Widget;
using Express.Droid.Views;
using Express.Presentation;
using Express.ViewModels;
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
            return host.WaitForActivity<TabBarView>();
        }

        /// <summary>Waits until the screen presented last has a view model of this type whose activation (its load) has run.</summary>
        public static void WaitForLoaded<T>(this DroidTestHost host) where T : BaseViewModel
        {
            var running = typeof(BaseViewModel).GetProperty("IsOnActivatedRunning", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True(host.App.WaitFor(() => PresentationSource.CurrentPresentedViewModel is T vm && !(bool)running.GetValue(vm), 15000), host.App.Show());
        }

        /// <summary>Waits for a shown, enabled text on the screen, then taps it (or the row holding it).</summary>
        public static void TapText(this DroidTestHost host, string text)
        {
            TextView found = null;
            Assert.True(host.App.WaitFor(() => (found = All(host.App.Dialog?.ContentRoot).Concat(All(host.App.Current.ContentRoot)).OfType<TextView>().FirstOrDefault(t => t.Text == text && t.IsShown && t.Enabled)) != null, 30000), host.App.Show());
            for (View v = found; v != null && !v.PerformClick(); v = v.Parent as View) { }
            host.App.Pump();
        }

        static System.Collections.Generic.IEnumerable<View> All(View v) =>
            v == null ? Enumerable.Empty<View>() : new[] { v }.Concat(v is ViewGroup g ? g.Children.ToList().SelectMany(All) : Enumerable.Empty<View>());
    }
}
