/*
 * Lists the diagnostic tests a module offers and prepares the chosen one for the start page. On
 * appearing it sends the enter-tests command and collects the datapoints of the diagnostics
 * categories on a worker thread. It wraps each one as a DiagnosticTest with a type and info text
 * chosen by its UDI. Selecting a test reads key=value options from its reference URL and turns a
 * Preconditions entry into conditional values before navigating. Module is used directly
 * throughout and must be set before the view appears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Dorvodor.Xvds;
using Dorvodor.Rp1210;

namespace Torlalor.Mobile.ViewModel
{
    public class ModuleDiagnosticTestsViewModel : TorlalorViewModel
    {
        private readonly IModuleService moduleService;
        private readonly IDialogService dialog;
        private readonly ILogService log;

        private RelayCommand<DiagnosticTest> diagnosticTestSelectedCommand;

        public ModuleDiagnosticTestsViewModel(
            IModuleService moduleService,
            IDialogService dialog,
            ILogService log)
        {
            this.moduleService = moduleService;
            this.dialog = dialog;
            this.log = log;

            Tests = new ObservableCollection<DiagnosticTest>();
            Title = Strings.DiagnosticTests;
        }

        /// <summary>
        /// Read without a null check by the appear, disappear and selection paths.
        /// </summary>
        public ModuleModel Module { get; set; }

        public string Vin
        {
            get
            {
                return moduleService.Vin;
            }
        }

		public ObservableCollection<DiagnosticTest> Tests 
		{ 
			get; 
			private set; 
		}

        public RelayCommand<DiagnosticTest> DiagnosticTestSelectedCommand
        {
            get
            {
                // Selections are ignored while the start page is already current, so repeated taps
                // navigate only once; preconditions are refreshed before the test is passed to
                // that page.
                return diagnosticTestSelectedCommand ?? (diagnosticTestSelectedCommand = new RelayCommand<DiagnosticTest>(async test =>
                {
                    if (NavigationService.CurrentPageKey == "StartDiagnosticTestPageKey")
                    {
                        return;
                    }

                    ReadTestOptions(test);
                    NavigationService.NavigateTo("StartDiagnosticTestPageKey", test);
                }));
            }
        }

		/// <summary>
		/// Tests is replaced with an empty collection first, then filled after the datapoint search
		/// completes.
		/// </summary>
		protected override async void OnViewWillAppear()
		{
			base.OnViewWillAppear();

			// Request diagnostic test UDIs from the server. This will populate the datapoint list.
			Module.XvdsModule.RunVehicleAppCommand(VehicleAppCommand.EnterTestsView);

			// Retrieve test datapoints from XVDS.
			Tests = new ObservableCollection<DiagnosticTest>();
			foreach (IXvdsDatapoint datapoint in await GetTestDatapointsAsync())
			{
                string diagnosticTestInfo = GetDiagnosticTestInfo(datapoint.Udi);
                DiagnosticTestType diagnosticTestType = GetDiagnosticTestType(datapoint.Udi);

                Tests.Add(new DiagnosticTest(datapoint, diagnosticTestType, diagnosticTestInfo));
			}
		}

		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();

            // Paired with the EnterTestsView sent when the view appears.
            Module.XvdsModule.RunVehicleAppCommand(VehicleAppCommand.LeaveTestsView);
        }

        /// <summary>
        /// Uses the same UDIs as GetDiagnosticTestType, so a new test needs an entry in both; an
        /// unknown UDI gives null info.
        /// </summary>
        private string GetDiagnosticTestInfo(int udi)
        {
            switch (udi)
            {
                // Cylinder cutout test
                case 20001:
                    return Strings.DiagnosticTestCylinderCutoutInfo;

                // Fan override / forced fan speed
                case 20002:
                    return Strings.DiagnosticTestFanOverrideInfo;

                // Def doser air solenoid click
                case 20003:
                    return Strings.DiagnosticTestDefDoserAirSolenoidClickInfo;

                default:
                    return null;
            }
        }

        /// <summary>
        /// An unknown UDI gives the Unknown type.
        /// </summary>
        private DiagnosticTestType GetDiagnosticTestType(int udi)
        {
            switch (udi)
            {
                // Cylinder cutout test
                case 20001:
                    return DiagnosticTestType.CylinderCutout;

                // Fan override / forced fan speed
                case 20002:
                    return DiagnosticTestType.FanOverride;

                // Def doser air solenoid click
                case 20003:
                    return DiagnosticTestType.DoserPump;

                default:
                    return DiagnosticTestType.Unknown;
            }
        }

		/// <summary>
		/// The categories are read on a thread-pool thread, and the list is only returned after the
		/// await, so it is never read while being filled.
		/// </summary>
		private async Task<List<IXvdsDatapoint>> GetTestDatapointsAsync()
		{
			List<IXvdsDatapoint> testDatapoints = new List<IXvdsDatapoint>();
			await Task.Run(() =>
			{
				foreach (IXvdsCategory category in Module.XvdsModule.GetCategories(XvdsCategoryType.Diagnostics, true))
				{
					IList<IXvdsDatapoint> categoryDatapoints = category.GetDatapoints(DatapointAttributes.Udi);
					testDatapoints.AddRange(categoryDatapoints);
				}
			});

			return testDatapoints;
		}

        /// <summary>
        /// Entries are separated by '§', and each must be a key=value pair with exactly one '=';
        /// others are skipped. For example, "Preconditions=KOEO;VehicleStopped§X=1" passes
        /// "KOEO;VehicleStopped" on. An empty URL returns early and leaves the test's earlier
        /// preconditions in place.
        /// </summary>
        private void ReadTestOptions(DiagnosticTest test)
        {
            test.XvdsDatapoint.UpdateAttributes(DatapointAttributes.ReferenceUrl);

            string url = test.XvdsDatapoint.ReferenceUrl;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            string[] args = url.Split(new char[] { '§' });
            foreach (string arg in args)
            {
                if (string.IsNullOrEmpty(arg))
                {
                    continue;
                }

                string[] parts = arg.Split(new char[] { '=' });
                if (parts.Length != 2)
                {
                    continue;
                }

                string key = parts[0];
                string value = parts[1];

                switch (key)
                {
                    case "Preconditions":
                        ReadPreconditions(test, value);
                        break;
                }
            }
        }

        /// <summary>
        /// Existing preconditions are cleared, then one condition is added for each known token;
        /// unknown tokens are ignored, and repeated tokens add repeated conditions. A token whose
        /// datapoint the module lacks is skipped.
        /// </summary>
        private void ReadPreconditions(DiagnosticTest test, string message)
        {
            string[] preconditions = message.Split(new char[] { ';' });

            test.Preconditions.Clear();
            foreach (string value in preconditions)
            {
                switch (value)
                {
                    case "KOEO":
                        ConditionalValue KOEO1 = GetConditionalValue(Udi.EngineSpeed, TriggerType.Equal, "0");
                        if (KOEO1 == null)
                        {
                            continue;
                        }

                        test.Preconditions.Add(KOEO1);
                        break;

                    case "KOER":
                        ConditionalValue KOER1 = GetConditionalValue(Udi.EngineSpeed, TriggerType.Minimum, "400");
                        if (KOER1 == null)
                        {
                            continue;
                        }

                        test.Preconditions.Add(KOER1);
                        break;

                    case "VehicleStopped":
                        ConditionalValue vehicleStopped = GetConditionalValue(Udi.VehicleSpeed, TriggerType.Equal, "0");
                        if (vehicleStopped == null)
                        {
                            continue;
                        }

                        test.Preconditions.Add(vehicleStopped);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns null when the module has no such datapoint. The metric value defaults to the
        /// English one, and every call here passes only the English value, so "400" applies in both
        /// unit systems.
        /// </summary>
        private ConditionalValue GetConditionalValue(Udi udi, TriggerType trigger, string englishValue, string metricValue = null)
        {
            var datapoint = Module.XvdsModule.GetDatapoint(udi);
            if (datapoint != null)
            {
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);

                if (metricValue == null)
                {
                    metricValue = englishValue;
                }

                string value = Module.XvdsModule.UnitType == UnitType.English ? englishValue : metricValue;
                return new ConditionalValue(datapoint, trigger, value);
            }

            return null;
        }
	}
}
