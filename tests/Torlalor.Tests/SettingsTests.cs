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
            Assert.Contains("Metric units: English", d.Show());

            d.Tap("UseMetricUnits");

            Assert.True(SimpleIoc.Default.GetInstance<IUserPreferences>().UseMetricUnits);
            Assert.Contains("Metric units: Metric", d.Show());
        }
    }
}
