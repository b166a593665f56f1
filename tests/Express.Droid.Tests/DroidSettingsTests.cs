/*
 * Signs in, opens the fifth tab's Settings and flips the shown switch. It checks that the
 * ISettingsService resolved from the MvvmCross container changed its EnableScreenTips value, then
 * goes back and opens the licences list.
 */
using Express.Interfaces;
using Google.Android.Material.Tabs;
using MvvmCross;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → settings (a switch reaches the stored setting) and the open source licences list.</summary>
    public class DroidSettingsTests
    {
        [Fact]
        public void ASettingIsToggledAndTheLicencesAreListed()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("Settings");
                Assert.True(host.App.WaitFor(() => host.App.Find("cell_switch")?.IsShown == true), host.App.Show());
                var settings = Mvx.IoCProvider.Resolve<ISettingsService>();
                // The value is read before the tap, so the assertion holds whichever state the
                // setting starts in.
                var tips = settings.EnableScreenTips;
                host.App.Check("cell_switch");
                Assert.NotEqual(tips, settings.EnableScreenTips);

                host.App.Tap("settings_back");
                host.TapText("Open source software licences");
                Assert.True(host.App.WaitFor(() => host.App.Find("licence_title")?.IsShown == true), host.App.Show());
            }
        }
    }
}
