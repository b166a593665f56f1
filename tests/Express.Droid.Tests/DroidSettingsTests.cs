/*
 * Covers the profile tab's settings and licences screens and the contextual help presenter. The
 * first test resolves the settings service from the MvvmCross container and reads it before and
 * after toggling the switch, so the switch is checked against the stored value. The second test
 * calls the presenter directly for each tip style. It pumps the UI queue, checks that exactly one
 * copy of the tip's layout is on screen, and taps its button to complete the returned task.
 */
using Android.Views;
using Android.Widget;
using Express.Droid.Views;
using Express.Interfaces;
using Express.Services.ContextualHelp;
using Google.Android.Material.Tabs;
using MvvmCross;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → settings (a switch reaches the stored setting), the open source licences list and the screen tips.</summary>
    public class DroidSettingsTests
    {
        [Fact]
        public void ASettingIsToggledAndTheLicencesAreListed()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                host.SignInToTabs();
                // Tab index 4 is the profile tab, where Settings is listed.
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("Settings");
                Assert.True(host.App.WaitFor(() => host.App.Find("cell_switch")?.IsShown == true), host.App.Show());
                var settings = Mvx.IoCProvider.Resolve<ISettingsService>();
                // Whatever its starting value, toggling cell_switch must flip EnableScreenTips in
                // the resolved service.
                var tips = settings.EnableScreenTips;
                host.App.Check("cell_switch");
                Assert.NotEqual(tips, settings.EnableScreenTips);

                host.App.Tap("settings_back");
                host.TapText("Open source software licences");
                Assert.True(host.App.WaitFor(() => host.App.Find("licence_title")?.IsShown == true), host.App.Show());
            }
        }

        [Fact]
        public void EachScreenTipPutsUpOneCopyOfItsLayout()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                // Skipping the tour without signing in still reaches the tab bar, whose content
                // view is the parent the tips are laid over.
                host.WaitForActivity<TourGetStartedView>();
                host.TapWhenReady("tvSkip");
                host.WaitForActivity<TabBarView>();
                var parent = host.App.Find<ViewGroup>("tab_bar_content");
                var presenter = Mvx.IoCProvider.Resolve<IContextualHelpPresenter>();

                var simple = presenter.PresentSimpleContextualHelpDialog(parent, 40, 100, "Tap a job to see its details");
                // The presenter returns a task at once; Pump runs the UI queue so the tip's layout
                // is added before the lookups.
                host.App.Pump();
                Assert.NotNull(host.App.Find("button_ok"));
                // A lookup with "#1" asks for a second view of the same id, and null shows the
                // layout was added once.
                Assert.Null(host.App.Find("button_ok#1"));
                host.App.Tap("button_ok");
                // Tapping OK completes the task with true.
                Assert.True(simple.IsCompletedSuccessfully && simple.Result, host.App.Show());

                // The trailing true asks for the upside-down tip, whose button is confirmButton
                // rather than button_ok.
                var upsideDown = presenter.PresentSimpleContextualHelpDialog(parent, 40, 100, "Tap to clock out", true);
                host.App.Pump();
                Assert.NotNull(host.App.Find("confirmButton"));
                Assert.Null(host.App.Find("confirmButton#1"));
                host.App.Tap("confirmButton");
                Assert.True(upsideDown.IsCompletedSuccessfully && upsideDown.Result, host.App.Show());

                var arrows = presenter.PresentSideArrowsContextualHelpDialog(parent, 100, "Swipe to see the other shifts");
                host.App.Pump();
                Assert.NotNull(host.App.Find("button_ok"));
                Assert.Null(host.App.Find("button_ok#1"));
                Assert.Equal("Swipe to see the other shifts", host.App.Find<TextView>("textview_content").Text);
                host.App.Tap("button_ok");
                // For the side arrows tip only its completion is checked, not its result.
                Assert.True(arrows.IsCompletedSuccessfully, host.App.Show());
            }
        }
    }
}
