using System;
using System.Reflection;
using Express.Services.Support;
using MvvmCross;
using Xunit;

namespace Express.Tests
{
    /// <summary>The app lock: a signed-in user idle for the server's minimal idle time (1 minute) on a secured tab signs in again with the password.</summary>
    public class DroidDeviceAuthTests
    {
        [Fact]
        public void AfterBeingIdleTheLockAsksForThePasswordThenTheScreenGoesOn()
        {
            using (var host = new DroidTestHost(s => { Seeds.Account(s); s.FeatureSettings[17] = true; s.Settings[14] = "1"; }))
            {
                host.SignInToTabs();
                // the idle time is the server's setting once its answer is in (the app asks without waiting); the tap
                // on the tab is the last user activity, from which the lock counts that time
                var idle = Mvx.IoCProvider.Resolve<IUserIdleService>();
                var idleTime = idle.GetType().GetProperty("MinimalIdleTime", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.True(host.App.WaitFor(() => (TimeSpan)idleTime.GetValue(idle) == TimeSpan.FromMinutes(1), 15000));
                host.App.Tap("Profile");
                // the lock comes at the first idle check that finds the minute gone: the app's one-shot timer (whole
                // milliseconds, on the runtime's coarse timer clock) can fall due a few milliseconds early, and that check
                // then starts another minute, so the lock may come at the second
                Assert.True(host.App.WaitFor(() => host.App.Find("deviceAuthPassword")?.IsShown == true, 150000), host.App.Show());
                host.App.Type("deviceAuthPassword", Seeds.Password);
                host.TapWhenReady("deviceAuthButton");
                Assert.True(host.App.WaitFor(() => host.App.Find("deviceAuthPassword") == null, 15000), host.App.Show());
                host.TapText("Employment history");
            }
        }
    }
}
