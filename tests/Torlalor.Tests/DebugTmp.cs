using GalaSoft.MvvmLight.Ioc;
using Rp1210Drivers;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Xunit;
using Xunit.Abstractions;
namespace Torlalor.Tests
{
    public class DebugTmp
    {
        private readonly ITestOutputHelper o;
        public DebugTmp(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Dbg()
        {
            var d = TorlalorHost.Start();
            var prefs = SimpleIoc.Default.GetInstance<IUserPreferences>();
            prefs.Rp1210Implementation = "nblr32";
            prefs.Rp1210DiscoveryString = "00:11:22:33:44:55";
            prefs.Rp1210DeviceDescription = "BL_0042";
            Rp1210DriverFeed.AddAdapter("cmlnr32", "BL_0042", 0, "00:11:22:33:44:55");
            d.Open<ScanVehicleActivity>();
            d.Tap("datalink");
            d.WaitFor(() => d.Current is ErrorMessageActivity, 30000);
            o.WriteLine("ctx=" + System.Threading.SynchronizationContext.Current);
            o.WriteLine("root=" + (d.Current.ContentRoot == null));
            d.Pump();
            o.WriteLine(d.Show());
            foreach (var l in d.Output) o.WriteLine(l);
        }
    }
}
