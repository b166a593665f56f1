using System.IO;
using System.Linq;
using AndroidHost;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Xunit;

namespace Torlalor.Tests
{
    /// <summary>The screens of a connected vehicle, with a test-fed XVDS client.</summary>
    public class VehicleScreenTests
    {
        private readonly FedVehicle vehicle = new FedVehicle();

        private AppDriver OpenOverview()
        {
            var d = TorlalorHost.Start();
            vehicle.Connect();
            d.Open<EquipmentSummaryActivity>();
            d.Select("equipment_summary_list", 1);
            return d;
        }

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

            d.Select("ModuleSelection", 4);

            Assert.IsType<ModuleTripInformationActivity>(d.Current);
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
            d.WaitFor(() => !SimpleIoc.Default.GetInstance<IGxService>().TestRunning, 2000);
            d.Tap("btnStartTest");

            Assert.True(d.WaitFor(() => { lock (vehicle.Commands) return vehicle.Commands.Count(c => c == VehicleAppCommand.RunProcedureByVdsid) == 2; }), d.Show());
        }

        [Fact]
        public void TheReportMenuWritesAPdfAndOffersToShareIt()
        {
            var d = TorlalorHost.Start();
            vehicle.Connect();
            d.Open<EquipmentSummaryActivity>();

            d.Menu("menu_report");

            Assert.True(d.WaitFor(() => d.SentIntents.Any(), 20000), d.Show());
            var reports = Directory.GetFiles(Path.Combine(d.Current.CacheDir.Path, "Reports"), "Report_*.pdf");
            Assert.Single(reports);
            Assert.StartsWith("%PDF", File.ReadAllText(reports[0]).Substring(0, 4));
        }
    }
}
