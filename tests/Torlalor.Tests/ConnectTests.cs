using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Ioc;
using Dorvodor.Xvds;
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
        public void WithoutAChosenAdapterTheAppAsksForTheAdapterModelAndScansOnceWithItsDriver()
        {
            var d = TorlalorHost.Start();
            d.Open<ScanVehicleActivity>();

            d.Tap("Connect to vehicle");
            Assert.Contains("A datalink adapter is required.", d.Show());

            d.Select("dialog", 0);
            Assert.IsType<SelectAdapterModelActivity>(d.Current);
            d.Select("listView", 0);

            Assert.IsType<SelectAdapterActivity>(d.Current);
            Assert.Equal("nblr32", SimpleIoc.Default.GetInstance<IUserPreferences>().Rp1210Implementation);
            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity, 15000));
            Assert.Contains("No adapters found", d.Show());

            // Back from the error returns to the adapter list without a new scan.
            d.Back();
            Assert.IsType<SelectAdapterActivity>(d.Current);
            Assert.DoesNotContain("Searching for datalink adapters", d.Show());
        }

        /// <summary>
        /// Connect with the chosen adapter stops at the first step that fails: the adapter, the
        /// scan, the engine's make (only a Torlalor engine goes on), the engine's registration
        /// (the engine stand-in answers 11, XvdsResult.ApplicationNotSupported).
        /// </summary>
        [Theory]
        [InlineData(false, null, "Could not connect to the datalink adapter BL_0042.")]
        [InlineData(true, null, "No Devices Detected")]
        [InlineData(true, "PACCR", "Engine Not Supported")]
        [InlineData(true, "CMMNS", "Module Registration Error.\n\nTorlalor (11)")]
        public void ConnectEndsInTheErrorOfTheFirstStepThatFails(bool adapterThere, string engineMake, string error)
        {
            var d = TorlalorHost.Start();
            d.Open<ScanVehicleActivity>();

            // with no adapter chosen the app asks for one and connects as the screen appears again once one is chosen
            d.Tap("datalink");
            d.Select("dialog", 0);
            ChooseAdapter();
            if (adapterThere)
            {
                Rp1210DriverFeed.AddAdapter("cmlnr32", "BL_0042", 0, Adapter);
            }

            if (engineMake != null)
            {
                // RP1210 J1939 read format: timestamp (4), PGN (3, LSB first), priority, source 0 (the engine), destination, data.
                Rp1210DriverFeed.AddMessage("cmlnr32", "J1939", J1939Frame(0xEE00, new byte[8]));
                Rp1210DriverFeed.AddMessage("cmlnr32", "J1939", J1939Frame(0xFEEB, Encoding.ASCII.GetBytes(engineMake + "*X15*79123456*")));
                Rp1210DriverFeed.AddMessage("cmlnr32", "J1939", J1939Frame(0xFEEC, Encoding.ASCII.GetBytes("1M8GDM9AXKP042788*")));
            }

            d.Back();

            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity, 30000), d.Show());
            Assert.Contains(error, d.Show());
            Assert.Equal(ConnectionType.Disconnected, SimpleIoc.Default.GetInstance<IConnectionService>().ConnectionType);
        }

        [Fact]
        public void AModuleThatFailsToRegisterBeforeTheRegisteredEngineIsReportedAndTheConnectGoesOnWithTheEngine()
        {
            var vehicle = new FedVehicle();
            var d = TorlalorHost.Start();
            vehicle.Use();
            d.Open<ScanVehicleActivity>();
            // the engine refuses the brake module's application (11, XvdsResult.ApplicationNotSupported)
            var register = vehicle.Engine.Handlers["WI_RegisterWithModuleInfo"];
            vehicle.Engine.Handlers["WI_RegisterWithModuleInfo"] = a => (int)a[1] == 2000 ? (short)11 : register(a);

            vehicle.Connect(new AutoIdItem { ModuleId = 2000, IsVisible = true, EcuLongName = "Brakes", ApplicationName = "Torlalor Brakes" });

            Assert.True(d.WaitFor(() => d.Current is ErrorMessageActivity), d.Show());
            Assert.Contains("Torlalor Brakes (11)", d.Show());
            Assert.Equal(ConnectionType.Connected, SimpleIoc.Default.GetInstance<IConnectionService>().ConnectionType);
        }

        private static byte[] J1939Frame(int pgn, byte[] data)
        {
            return new byte[] { 0, 0, 0, 1, (byte)pgn, (byte)(pgn >> 8), 0, 6, 0, 0xF9 }.Concat(data).ToArray();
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
