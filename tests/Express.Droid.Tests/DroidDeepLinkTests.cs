/*
 * Checks that a job link opens that job's details on Android, whether the link launches the app
 * before sign-in or reaches it while the tabs already show. Each test seeds a user ready to apply
 * plus jobs and offices, places the device and asks for location, and signs in. It then waits up
 * to 15 seconds for the apply button; on failure the assertion message is the screen dump followed
 * by the host errors.
 */
using Xunit;

namespace Express.Tests
{
    public class DroidDeepLinkTests
    {
        [Fact]
        public void AJobLinkOpensTheJobOnceSignedIn()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); }, Android.Net.Uri.Parse("https://jobs.staffing.example/job/2")))
            {
                // the job's details measure the distance from the device
                host.SetDeviceLocation(35.5, -97.5);
                // The request is answered with EssentialsHost.PermissionAnswer, which lets the
                // details measure distance from the device.
                Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>().Wait();
                host.SignInToTabs();
                Assert.True(host.App.WaitFor(() => host.App.Find("one_click_apply_button")?.IsShown == true, 15000), host.App.Show() + host.Errors);
                Assert.Contains("job_item_title_text TextView \"Warehouse Associate\"", host.App.Show());
            }
        }

        [Fact]
        public void AJobLinkOpenedWhileTheTabsShowOpensTheJob()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); }))
            {
                host.SetDeviceLocation(35.5, -97.5);
                Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>().Wait();
                host.SignInToTabs();

                // the device opens the link in the running app: its splash screen gets the VIEW intent
                Android.Runtime.ActivityThread.Launch(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("https://jobs.staffing.example/job/2"))
                    { ComponentType = typeof(Express.Droid.SplashScreen) }, null);

                Assert.True(host.App.WaitFor(() => host.App.Find("one_click_apply_button")?.IsShown == true, 15000), host.App.Show() + host.Errors);
                Assert.Contains("job_item_title_text TextView \"Warehouse Associate\"", host.App.Show());
            }
        }
    }
}
