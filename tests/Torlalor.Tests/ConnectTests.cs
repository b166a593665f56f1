using System.Collections.Generic;
using System.Threading.Tasks;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using Rp1210Drivers;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Xunit;

namespace Torlalor.Tests
{
    /// <summary>Connecting to the vehicle from the home screen, through the RP1210 driver stand-ins.</summary>
    public class ConnectTests
    {
        private const string Adapter = "00:11:22:33:44:55";

        [Fact]
        public void WithoutAChosenAdapterTheAppAsksToSelectOne()
        {
            var d = TorlalorHost.Start();
            d.Open<ScanVehicleActivity>();

            d.Tap("datalink");
            Assert.Contains("A datalink adapter is required.", d.Show());

            d.Select("dialog", 0);

            Assert.IsType<SelectAdapterActivity>(d.Current);
            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity, 15000));
            Assert.Contains("No adapters found", d.Show());
        }

        [Fact]
        public void AChosenAdapterThatIsNotThereGivesTheDriversConnectionError()
        {
            var d = TorlalorHost.Start();
            ChooseAdapter();
            d.Open<ScanVehicleActivity>();

            d.Tap("datalink");

            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity, 15000));
            Assert.Contains("Datalink Adapter Connection Error", d.Show());
            Assert.Contains("Could not connect to the datalink adapter BL_0042.", d.Show());
        }

        [Fact]
        public void AnAdapterOnASilentBusFindsNoModules()
        {
            var d = TorlalorHost.Start();
            ChooseAdapter();
            Rp1210DriverFeed.AddAdapter("cmlnr32", "BL_0042", 0, Adapter);
            d.Open<ScanVehicleActivity>();

            d.Tap("datalink");

            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity, 30000));
            Assert.True(d.Show().Contains("No Devices Detected"), d.Show());
        }

        [Fact]
        public void AnEngineAnsweringOnTheBusIsIdentifiedAndAnEngineOtherThanTorlalorsIsRefused()
        {
            var d = TorlalorHost.Start();
            ChooseAdapter();
            Rp1210DriverFeed.AddAdapter("cmlnr32", "BL_0042", 0, Adapter);
            // RP1210 J1939 read format: timestamp (4), PGN 0xEE00 address claimed (3), priority, source 0, destination, data (8).
            Rp1210DriverFeed.AddMessage("cmlnr32", "J1939", new byte[] { 0, 0, 0, 1, 0x00, 0xEE, 0x00, 6, 0x00, 0xFF, 1, 2, 3, 4, 5, 6, 7, 8 });
            d.Open<ScanVehicleActivity>();

            d.Tap("datalink");

            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity, 30000));
            Assert.True(d.Show().Contains("Engine Not Supported"), d.Show());
        }

        [Fact]
        public void TheEngineStandInRefusesTheModuleRegistrationAndTheAppReportsIt()
        {
            var d = TorlalorHost.Start();
            ChooseAdapter();
            d.Open<ScanVehicleActivity>();
            var connection = SimpleIoc.Default.GetInstance<IConnectionService>();

            // The modules an AutoId scan found: the Torlalor engine.
            var engine = new AutoIdItem { ModuleId = 1350, IsVisible = true, ApplicationName = "Torlalor Engine" };
            Task.Run(() => connection.ConnectAsync(new List<AutoIdItem> { engine })).Wait();
            d.Pump();

            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity), d.Show());
            Assert.Contains("Module Registration Error", d.Show());
            Assert.Contains("(11)", d.Show());
            Assert.Equal(ConnectionType.Disconnected, connection.ConnectionType);
        }

        private static void ChooseAdapter()
        {
            var prefs = SimpleIoc.Default.GetInstance<IUserPreferences>();
            prefs.Rp1210Implementation = "nblr32";
            prefs.Rp1210DiscoveryString = Adapter;
            prefs.Rp1210DeviceDescription = "BL_0042";
            prefs.Save();
        }
    }
}
