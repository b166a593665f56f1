/*
 * Feeds two adapters to the driver feed before the scan screen opens. It then walks the adapter
 * picker as a user would, and checks what the stored preferences hold once the choice is
 * confirmed.
 */
using GalaSoft.MvvmLight.Ioc;
using Rp1210Drivers;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Xunit;

namespace Torlalor.Tests
{
    /// <summary>From the home screen's adapter tile: the adapter model, then a scan for adapters of the driver it selects.</summary>
    public class AdapterTests
    {
        [Fact]
        public void AFoundAdapterIsListedAndConfirmedAsTheDefault()
        {
            var d = TorlalorHost.Start();
            // Both adapters are fed under the same driver name, so the driver picked in the first
            // list decides which adapters the scan can report. Only the first adapter is expected
            // to be listed.
            Rp1210DriverFeed.AddAdapter("nblr32", "BL_0042", 0, "00:11:22:33:44:55");
            Rp1210DriverFeed.AddAdapter("nblr32", "OTHER_7", 0, "00:11:22:33:44:66");
            d.Open<ScanVehicleActivity>();

            d.Tap("Select Adapter");
            d.Select("listView", 0);
            // The scan finishes off the UI thread, so the screen is polled for up to 15 seconds
            // rather than read once.
            Assert.True(d.WaitFor(() => d.Show().Contains("BL_0042"), 15000));
            Assert.DoesNotContain("OTHER_7", d.Show());

            d.Select("device_list", 0);
            d.Tap("positive");

            // Both the discovery string and the description of the chosen adapter are expected in
            // the preferences.
            var prefs = SimpleIoc.Default.GetInstance<IUserPreferences>();
            Assert.Equal("00:11:22:33:44:55", prefs.Rp1210DiscoveryString);
            Assert.Equal("BL_0042", prefs.Rp1210DeviceDescription);
            // Confirming with the positive button must also close the adapter screen.
            Assert.False(d.Current is SelectAdapterActivity);
        }
    }
}
