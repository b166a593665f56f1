/*
 * Opens the settings screen in a started host and taps the units preference. It checks the stored
 * preference and its summary text and, with a connected vehicle, the unit type of every module of
 * the app's client.
 */
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Xunit;

namespace Torlalor.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void TheUnitsSettingSwitchesToMetricAndItsSummarySaysSo()
        {
            var d = TorlalorHost.Start();
            d.Open<SettingsActivity>();
            // English is the starting value of the units preference, and the summary states it.
            Assert.Contains("Metric units: English", d.Show());

            d.Tap("UseMetricUnits");

            Assert.True(SimpleIoc.Default.GetInstance<IUserPreferences>().UseMetricUnits);
            // The summary must follow the new value without reopening the screen.
            Assert.Contains("Metric units: Metric", d.Show());
        }

        [Fact]
        public void SettingsShowTheChosenAdapterAndMetricUnitsSwitchTheConnectedModules()
        {
            var d = TorlalorHost.Start();
            var vehicle = new FedVehicle();
            vehicle.Connect();
            d.Open<EquipmentSummaryActivity>();
            // The description is stored before the settings screen opens, and that screen's
            // summary is expected to show it.
            SimpleIoc.Default.GetInstance<IUserPreferences>().Rp1210DeviceDescription = "BL_0042";
            d.Open<SettingsActivity>();
            Assert.Contains("DataLink Adapter: BL_0042", d.Show());

            d.Tap("UseMetricUnits");

            // The switch must reach every module of the connected client, not only the preference.
            Assert.All(vehicle.Client.Modules, m => Assert.Equal(UnitType.Metric, m.UnitType));
        }
    }
}
