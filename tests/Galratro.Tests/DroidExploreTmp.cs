using galratro.droid;
using Xunit;
using Xunit.Abstractions;

namespace Galratro.Tests
{
    public class DroidExploreTmp
    {
        readonly ITestOutputHelper o;
        public DroidExploreTmp(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Explore()
        {
            var core = Run.SignedIn();
            var d = DroidHost.Start();
            DroidHost.LogIn(d, core.CurrentUser.Account, "secret123");
            d.WaitFor(() => d.Current is HomeTabActivity, 20000);
            d.Wait(1500);
            o.WriteLine(d.Show());
            var tabs = (Android.Support.V4.App.FragmentTabHost)d.Current.FindViewById(Android.Resource.Id.TabHost);
            foreach (var t in new[] { "DAILY", "MORE" })
            {
                try { tabs.SetCurrentTabByTag(t); d.Wait(1500); o.WriteLine("=== " + t + "\n" + d.Show()); }
                catch (System.Exception e) { o.WriteLine("!!! " + t + " " + e); }
            }
            foreach (var a in new[] { typeof(BloodPressureHistoryActivity), typeof(HealthAnalysisActivity), typeof(ArticleFavoritesActivity), typeof(FollowRelatedActivity), typeof(SetEquipmentActivity), typeof(ScannerActivity) })
            {
                try { d.Current.StartActivity(a); d.Wait(1500); o.WriteLine("=== " + a.Name + "\n" + d.Show()); d.Back(); d.Wait(300); }
                catch (System.Exception e) { o.WriteLine("!!! " + a.Name + " " + e.ToString().Substring(0, System.Math.Min(1500, e.ToString().Length))); }
            }
        }
    }
}
