/*
 * Drives the screens of a connected vehicle through the Android host, with a FedVehicle whose
 * engine call handlers the tests replace or wrap to inject answers, errors and delays. Each test
 * runs TorlalorHost.Start first, which resets the driver feeds and the SimpleIoc instances, then
 * connects the vehicle and opens the screens by list row. The app answers on worker threads, so
 * checks poll with WaitFor and read the vehicle's Commands and the engine's Calls under their
 * locks. ManualResetEventSlim gates hold an engine handler at a chosen point until the test
 * releases it.
 */
using System.IO;
using System.Linq;
using System.Threading;
using AndroidHost;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using Xunit;

namespace Torlalor.Tests
{
    /// <summary>The screens of a connected vehicle, with a test-fed XVDS client.</summary>
    public class VehicleScreenTests
    {
        /// <summary>
        /// xUnit makes a new test class instance for each test, so every test gets its own
        /// FedVehicle.
        /// </summary>
        private readonly FedVehicle vehicle = new FedVehicle();

        /// <summary>
        /// Starts the host before connecting, since Start drops the SimpleIoc instances, then opens
        /// row 1 of the equipment summary, which is the module overview.
        /// </summary>
        private AppDriver OpenOverview()
        {
            var d = TorlalorHost.Start();
            vehicle.Connect();
            d.Open<EquipmentSummaryActivity>();
            d.Select("equipment_summary_list", 1);
            return d;
        }

        /// <summary>
        /// Summary row 0 opens the equipment dataplate; row 1 opens the overview, and overview row
        /// 0 then opens the module dataplate. An overviewRow of -1 skips that second selection.
        /// </summary>
        [Theory]
        [InlineData(0, -1, typeof(EquipmentDataplateActivity))]
        [InlineData(1, -1, typeof(ModuleOverviewActivity))]
        [InlineData(1, 0, typeof(ModuleDataplateActivity))]
        public void TheEquipmentSummaryListsTheEngineAndItsRowsOpenTheDataplatesAndTheOverview(int summaryRow, int overviewRow, System.Type screen)
        {
            var d = TorlalorHost.Start();
            vehicle.Connect();
            d.Open<EquipmentSummaryActivity>();
            Assert.Contains("Torlalor Engine", d.Show());

            d.Select("equipment_summary_list", summaryRow);
            if (overviewRow >= 0)
            {
                d.Select("ModuleSelection", overviewRow);
            }

            Assert.IsType(screen, d.Current);
        }

        [Fact]
        public void TripInformationShowsTheTripData()
        {
            var d = OpenOverview();

            // Overview row 4 is trip information; the other tests use row 1 for faults, 2 for data
            // categories and 3 for diagnostic tests.
            d.Select("ModuleSelection", 4);

            Assert.IsType<ModuleTripInformationActivity>(d.Current);
            // The trip data comes in after the screen opens, so the test waits for the 120 mi
            // value to show.
            Assert.True(d.WaitFor(() => d.Show().Contains("120 mi")), d.Show());
            Assert.Contains("Trip Distance", d.Show());
        }

        [Fact]
        public void DataCategoriesLeadToTheMonitorOfTheChosenCategory()
        {
            var d = OpenOverview();

            d.Select("ModuleSelection", 2);
            Assert.IsType<ModuleDataCategoriesActivity>(d.Current);
            Assert.True(d.WaitFor(() => d.Show().Contains("Engine Data")), d.Show());

            d.Select("DatapointList", 0);

            Assert.IsType<ModuleDataMonitorActivity>(d.Current);
            Assert.True(d.WaitFor(() => d.Show().Contains("Engine Speed")), d.Show());
        }

        [Fact]
        public void FaultsAreListedClearedAndShownInDetail()
        {
            var d = OpenOverview();

            d.Select("ModuleSelection", 1);
            Assert.IsType<ModuleFaultsActivity>(d.Current);
            Assert.True(d.WaitFor(() => d.Show().Contains("Engine Coolant Temperature")), d.Show());

            d.Select("list_view", 0);
            Assert.IsType<ModuleFaultDetailActivity>(d.Current);
            Assert.Contains("Engine Coolant Temperature", d.Show());
        }

        [Fact]
        public void LeavingTheFaultDetailWhileItsDatapointsAreReadLeavesThemUnsubscribed()
        {
            var d = OpenOverview();
            // read holds the datapoint lookup so the test can leave the detail screen before the
            // lookup answers.
            var read = new ManualResetEventSlim();
            // The fault's datapoints (UDIs 1942, 10 and 28) are the live engine speed and coolant
            // temperature (100 + 4 and 5), answered once the test lets the read go on.
            vehicle.Engine.Handlers["WI_GetVdsIdsFromUdiList"] = a =>
            {
                // The wait is capped at ten seconds, so a test that never releases read cannot
                // block the worker for good.
                read.Wait(10000);
                new uint[] { 104, 105, 0 }.CopyTo((uint[])a[3], 0);
                return 0;
            };
            d.Select("ModuleSelection", 1);
            Assert.True(d.WaitFor(() => d.Show().Contains("Engine Coolant Temperature")), d.Show());
            d.Select("list_view", 0);
            Assert.IsType<ModuleFaultDetailActivity>(d.Current);
            // The view model is taken while the detail is open, so its state can still be checked
            // after Back.
            var detail = SimpleIoc.Default.GetInstance<ModuleFaultDetailViewModel>();

            d.Back();
            // The lookup is released only after Back, so the read finishes on a screen that has
            // already been left.
            read.Set();

            // The freeze frame command shows the detail kept reading after the lookup came back.
            Assert.True(d.WaitFor(() => { lock (vehicle.Commands) return vehicle.Commands.Contains(VehicleAppCommand.GetFreezeFrameCategoryIdByIndex); }), d.Show());
            Assert.True(d.WaitFor(() => detail.Datapoints.Count == 2 && !detail.ReadingFreezeFrame), d.Show());
            // Both datapoints arrived, yet none is left subscribed once the screen is gone.
            Assert.Empty(detail.Fault.XvdsFault.Module.SubscribedDatapoints);
        }

        [Fact]
        public void ClearingFaultsAsksTheModuleToClearThem()
        {
            var d = OpenOverview();
            d.Select("ModuleSelection", 1);
            Assert.Contains("Clear Faults", d.Show());

            d.Tap("button_clear_faults");

            // the engine is called from the app's worker threads: read its lists under their locks
            Assert.True(d.WaitFor(() => { lock (vehicle.Engine.Calls) return vehicle.Engine.Calls.Contains("WI_ClearControllerFaultCodes"); }), d.Show());
        }

        [Fact]
        public void ADiagnosticTestIsChosenAndStartedOnTheModule()
        {
            var d = OpenOverview();

            d.Select("ModuleSelection", 3);
            Assert.IsType<ModuleDiagnosticTestsActivity>(d.Current);
            Assert.True(d.WaitFor(() => d.Show().Contains("Cylinder Cutout Test")), d.Show());

            d.Select("DatapointList", 0);
            Assert.IsType<StartDiagnosticTestActivity>(d.Current);

            d.Tap("btnStartTest");

            Assert.True(d.WaitFor(() => { lock (vehicle.Commands) return vehicle.Commands.Contains(VehicleAppCommand.RunProcedureByVdsid); }), d.Show());
        }

        [Fact]
        public void ADiagnosticTestTheModuleDoesNotSupportCanBeStartedAgain()
        {
            var d = OpenOverview();
            // the module answers the procedure command with 11, XvdsResult.ApplicationNotSupported
            var run = vehicle.Engine.Handlers["WI_RunVehicleAppCommand"];
            // The wrapper runs the original handler so the command is recorded, and then replaces
            // its result with 11 for the procedure command only.
            vehicle.Engine.Handlers["WI_RunVehicleAppCommand"] = a =>
            {
                var result = run(a);
                return (VehicleAppCommand)a[1] == VehicleAppCommand.RunProcedureByVdsid ? (short)11 : result;
            };
            d.Select("ModuleSelection", 3);
            Assert.True(d.WaitFor(() => d.Show().Contains("Cylinder Cutout Test")), d.Show());
            d.Select("DatapointList", 0);

            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => { lock (vehicle.Commands) return vehicle.Commands.Contains(VehicleAppCommand.RunProcedureByVdsid); }), d.Show());
            // The wait for TestRunning to turn false is capped at two seconds and not asserted, so
            // the second tap goes ahead either way.
            d.WaitFor(() => !SimpleIoc.Default.GetInstance<IGxService>().TestRunning, 2000);
            d.Tap("btnStartTest");

            // A count of two shows the second tap sent the procedure command again after the
            // refusal.
            Assert.True(d.WaitFor(() => { lock (vehicle.Commands) return vehicle.Commands.Count(c => c == VehicleAppCommand.RunProcedureByVdsid) == 2; }), d.Show());
        }

        [Fact]
        public void AVariableArgumentTestWithoutAStatusDatapointTurnsActiveOnTheModulesAcknowledgement()
        {
            var d = OpenOverview();
            var loaded = new ManualResetEventSlim();
            var ended = new ManualResetEventSlim();
            // startTapped separates the UI responses sent before the start button from the one
            // that answers it.
            var startTapped = false;
            var run = vehicle.Engine.Handlers["WI_RunVehicleAppCommand"];
            var respond = vehicle.Engine.Handlers["WI_SendUIMsgResp"];
            // The host starts the test's screen at once, before the test's description is read:
            // the engine knows no datapoint 0 and no category 0.
            var describe = vehicle.Engine.Handlers["WI_GetDatapointBinInfo"];
            // Datapoint 0 is answered with 1, while other IDs go to the original handler.
            vehicle.Engine.Handlers["WI_GetDatapointBinInfo"] = a => (uint)a[1] == 0 ? (short)1 : describe(a);
            vehicle.Engine.Handlers["WI_GetCategoryBinInfoByID"] = a => 1;
            // The procedure loads the plugin, describes a test with one argument (0 - 100 s) and no
            // status datapoint, and runs until the test ends; the start is acknowledged with 206.
            vehicle.Engine.Handlers["WI_RunVehicleAppCommand"] = a =>
            {
                // The original handler runs first, so the command is recorded before the injected
                // messages.
                var result = run(a);
                if ((VehicleAppCommand)a[1] == VehicleAppCommand.RunProcedureByVdsid)
                {
                    vehicle.Client.CallbackDataInputMessageReceived(7, "", "221", 0, "", "", "", 0);
                    // The description is held back until the app has answered the first message,
                    // which sets loaded.
                    loaded.Wait(10000);
                    vehicle.Client.CallbackDataInputMessageReceived(7, "", "201§15§106§999§55§1§104§1§0§100§s", 0, "", "", "", 0);
                    // The command stays open until the test sets ended, which keeps the procedure
                    // running.
                    ended.Wait(10000);
                }

                return result;
            };
            vehicle.Engine.Handlers["WI_SendUIMsgResp"] = a =>
            {
                var result = respond(a);
                // Every UI response releases loaded; only responses after the start tap also get
                // the 206 acknowledgement.
                loaded.Set();
                if (startTapped)
                {
                    vehicle.Client.CallbackDataInputMessageReceived(7, "", "206", 0, "", "", "", 0);
                }

                return result;
            };
            try
            {
                d.Select("ModuleSelection", 3);
                Assert.True(d.WaitFor(() => d.Show().Contains("Cylinder Cutout Test")), d.Show());
                d.Select("DatapointList", 0);
                d.Tap("btnStartTest");
                Assert.True(d.WaitFor(() => d.Current is DiagTestVariableArgumentActivity), d.Show());

                // the screen took its entry's length limit before the description came: the argument
                // goes to the view model as the entry's two-way binding passes it
                SimpleIoc.Default.GetInstance<DiagTestVariableArgumentViewModel>().Argument = "50";
                // The flag is set before the tap, so the response the start sends gets the
                // acknowledgement.
                startTapped = true;
                d.Tap("start_button");

                // An enabled stop button shows the test turned active on the acknowledgement
                // alone.
                Assert.True(d.WaitFor(() => d.Find("stop_button").Enabled), d.Show());
            }
            finally
            {
                // ended is set in finally, so the held engine handler is released even when an
                // assertion fails.
                ended.Set();
            }
        }

        [Fact]
        public void TheReportMenuWritesAPdfAndOffersToShareIt()
        {
            var d = TorlalorHost.Start();
            vehicle.Connect();
            d.Open<EquipmentSummaryActivity>();

            d.Menu("menu_report");

            // A sent intent means the share was offered; making the PDF can take a while, hence
            // the 20 second wait.
            Assert.True(d.WaitFor(() => d.SentIntents.Any(), 20000), d.Show());
            var reports = Directory.GetFiles(Path.Combine(d.Current.CacheDir.Path, "Reports"), "Report_*.pdf");
            Assert.Single(reports);
            // Reading the first four characters checks the PDF file signature.
            Assert.StartsWith("%PDF", File.ReadAllText(reports[0]).Substring(0, 4));
        }

        [Fact]
        public void TheReportMenuTellsTheUserWhenThePdfCannotBeWritten()
        {
            var d = TorlalorHost.Start();
            vehicle.Connect();
            d.Open<EquipmentSummaryActivity>();
            // A file with the reports folder's name keeps the folder from being made, so writing
            // the PDF fails.
            File.WriteAllText(Path.Combine(d.Current.CacheDir.Path, "Reports"), "");   // a file where the reports folder goes

            d.Menu("menu_report");

            // The failure is expected as a dialog whose text mentions Reports.
            Assert.True(d.WaitFor(() => d.Dialog != null && d.Show().Contains("Reports"), 20000), d.Show());
        }
    }
}
