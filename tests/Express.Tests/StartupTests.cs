/*
 * Checks the app's startup paths in a fresh DroidTestHost per test, each disposed by its using
 * block. After the tour is marked complete, navigating to the extra splash reaches the tab bar. A
 * block that fails under the process HUD's faded dialogs does not stop the next dialog from
 * appearing. A server whose minimal version is above the app's brings up the required-update
 * dialog.
 */
using System;
using System.Threading.Tasks;
using Express.Droid.Views;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Dialog.Parameters;
using Express.ViewModels;
using MvvmCross.Navigation;
using Xunit;

namespace Express.Tests
{
    public class StartupTests
    {
        [Fact]
        public void AfterTheTourTheSplashOpensTheTabBar()
        {
            using (var host = new DroidTestHost())
            {
                host.WaitForActivity<TourGetStartedView>();
                // Storing the tour-complete value before navigating is what the test relies on to
                // land on the tab bar instead of the tour.
                host.Resolve<IKeyValueStoreService>().SetValueForKey("TourComplete", "Launched");

                // The navigation task is dropped; the outcome is checked through the activity that
                // appears.
                _ = host.Resolve<IMvxNavigationService>().Navigate<ExtraSplashScreenViewModel>();

                host.WaitForActivity<TabBarView>();
            }
        }

        [Fact]
        public void ADialogShowsAfterABlockRunUnderFadedDialogsFailed()
        {
            using (var host = new DroidTestHost())
            {
                host.WaitForActivity<TourGetStartedView>();
                var hud = host.Resolve<IProcessHUDService>();
                var failing = hud.FadeOutUntilBlockExecutionAsync(false, () => Task.FromException(new InvalidOperationException("navigation failed")));
                // CoreSteps.Run rethrows the task's exception through GetAwaiter().GetResult(), so
                // the block's own InvalidOperationException is what Assert.Throws catches.
                Assert.Throws<InvalidOperationException>(() => host.Run(failing));

                var showing = hud.ShowDialogAsync(new AsyncOkDialogParameters("Saved") { Duration = 500 });

                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("\"Saved\""), 5000), host.App.Show());
                // The show task is awaited only after its text is found in the dump, so the test
                // covers the dialog being on screen, not only the task finishing.
                host.Run(showing);
            }
        }

        [Fact]
        public void ATooOldAppIsAskedToUpdate()
        {
            // The server reports a minimal version of 2.0 and a current one of 2.1, and the
            // running app is expected to count as below the minimum.
            using (var host = new DroidTestHost(s => { s.MinimalVersion = "2.0"; s.CurrentVersion = "2.1"; }))
            {
                // the required update's dialog (its own message, no Cancel), not the recommended one's
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Please download and install the latest version of the app"), 15000), host.App.Show());
                Assert.DoesNotContain("\"Cancel\"", host.App.Show());
                // The log shows the check reached the server with the app's current version as a
                // query parameter.
                Assert.Contains(host.Server.Store.RequestLog, r => r.StartsWith("GET api/appversion?parameters.CurrentAppVersion="));
            }
        }
    }
}
