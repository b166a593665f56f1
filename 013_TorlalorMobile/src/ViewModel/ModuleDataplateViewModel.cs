/*
 * Loads one module's dataplate into Datapoints as four sections (calibration, ECM, engine
 * information from module, system), each a header row followed by that category's datapoint rows,
 * with the category reads run off the calling thread. Once loading completes, the page attaches a
 * DatapointReceived handler and subscribes every row that carries an XvdsDatapoint. Received
 * values are written into the matching row through the Dispatcher, and ValueChanged is raised.
 * loadVersion is shared by the appear and did-disappear handlers so that a load finishing after
 * the page was left attaches nothing. Disappearing unsubscribes the rows currently in Datapoints
 * and detaches the handler.
 */
using Torlalor.Mobile.Model;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
    /// <summary>
    /// Provides data for the module dataplate View.
    /// </summary>
    public class ModuleDataplateViewModel : TorlalorViewModel
    {
        /// <summary>
        /// Symbolic names of SpecialMeasures categories. GetDatapointsAsync matches them ignoring
        /// case, so the casing here need not match the module's.
        /// </summary>
        private const string CategoryNameEcm = "ECM_FFM";
        private const string CategoryNameEngineInformationFromModule = "ENGINE_INFORMATION_FROM_MODULE";
        private const string CategoryNameCalibration = "CALIBRATION";
        private const string CategoryNameSystem = "SYSTEM";

        private readonly IModuleService moduleService;
        private readonly ILogService log;
        /// <summary>
        /// Counter identifying the newest load. Each appear and each did-disappear increments it,
        /// and a load whose captured number no longer equals it stops before subscribing.
        /// </summary>
        private int loadVersion;

        /// <summary>
        /// Notifies clients that datapoint's value has been changed.
        /// </summary>
        public event EventHandler<DatapointModel> ValueChanged;

        /// <summary>
        /// Initializes a new instance of the ModuleDataplateViewModel class.
        /// </summary>
        /// <param name="moduleService">The IModuleService.</param>
        /// <param name="log">Log for recording notable events.</param>
        public ModuleDataplateViewModel(IModuleService moduleService, ILogService log)
            : base()
        {
            this.moduleService = moduleService;
            this.log = log;

            Datapoints = new ObservableCollection<DatapointModel>();
        }

        /// <summary>
        /// Gets or sets the module.
        /// </summary>
        public ModuleModel Module { get; set; }

        /// <summary>
        /// Gets the description for the module.
        /// </summary>
        public string ModuleDescription
        {
            get { return Module?.Description; }
        }

        /// <summary>
        /// Gets the vehicle's VIN.
        /// </summary>
        public string Vin
        {
            get { return moduleService.Vin; }
        }

        /// <summary>
        /// Gets the datapoints for the module.
        /// </summary>
        public ObservableCollection<DatapointModel> Datapoints { get; private set; }

        protected override async void OnViewWillAppear()
        {
            base.OnViewWillAppear();

            // Example: the first appear sets loadVersion to 1 and captures 1. If the page is left
            // before loading ends, did-disappear raises it to 2, so 1 != 2 and the method returns
            // without attaching the handler.
            var version = ++loadVersion;
            Datapoints = new ObservableCollection<DatapointModel>();
            await GetDataplateAsync(Module);
            if (version != loadVersion)
                return;

            // The handler is attached only after all rows exist, so every received value can be
            // looked up among complete rows.
            Module.XvdsModule.DatapointReceived += XvdsModule_DatapointReceived;

            SubscribeDatapoints();
        }

        protected override void OnViewWillDisappear()
        {
            base.OnViewWillDisappear();
            UnsubscribeDatapoints();
            Module.XvdsModule.DatapointReceived -= XvdsModule_DatapointReceived;
        }

        protected override void OnViewDidDisappear()
        {
            base.OnViewDidDisappear();
            // A load still running when the page is left attaches nothing.
            loadVersion++;
        }

        /// <summary>
        /// Get Dataplate information for module.
        /// </summary>
        /// <param name="module">The module data.</param>
        /// <returns>background task that completes once the Dataplate is populated.</returns>
        private async Task GetDataplateAsync(ModuleModel module)
        {
            // The collection is captured once. A later appear that replaces Datapoints leaves this
            // load adding to its own older collection, not the new one.
            var rows = Datapoints;
            #region Calibration
            rows.Add(new DatapointModel(Strings.Calibration));
            var calibrationDatapoints = await GetDatapointsAsync(module.XvdsModule, CategoryNameCalibration);
            if (calibrationDatapoints.Count > 0)
                foreach (var datapoint in calibrationDatapoints)
                {
                    rows.Add(datapoint);
                }
            else
            {
                // A category with no datapoints gets one blank row under its header, so every
                // section shows at least one row.
                rows.Add(new DatapointModel(string.Empty));
            }
            #endregion

            #region ECM
            rows.Add(new DatapointModel(Strings.ECM));
            var ecmDatapoints = await GetDatapointsAsync(module.XvdsModule, CategoryNameEcm);
            if (ecmDatapoints.Count > 0)
                foreach (var datapoint in ecmDatapoints)
                {
                    rows.Add(datapoint);
                }
            else
            {
                rows.Add(new DatapointModel(string.Empty));
            }
            #endregion
            #region Engine Information From Module
            rows.Add(new DatapointModel(Strings.EngineInformationFromModule));
            var engineInfoForModuleDatapoints = await GetDatapointsAsync(module.XvdsModule, CategoryNameEngineInformationFromModule);
            if (engineInfoForModuleDatapoints.Count > 0)
                foreach (var datapoint in engineInfoForModuleDatapoints)
                {
                    rows.Add(datapoint);
                }
            else
            {
                rows.Add(new DatapointModel(string.Empty));
            }
            #endregion

            #region System
            rows.Add(new DatapointModel(Strings.System));
            var systemDatapoints = await GetDatapointsAsync(module.XvdsModule, CategoryNameSystem);
            if (systemDatapoints.Count > 0)
                foreach (var datapoint in systemDatapoints)
                {
                    rows.Add(datapoint);
                }
            else
            {
                rows.Add(new DatapointModel(string.Empty));
            }
            #endregion


        }

        /// <summary>
        /// Reads categories on the thread pool and returns the list only after that work completes.
        /// A missing category yields an empty list. Two categories matching the name make
        /// SingleOrDefault throw InvalidOperationException, which surfaces at the await.
        /// </summary>
        private async Task<List<DatapointModel>> GetDatapointsAsync(IXvdsModule module, string categoryName)
        {
            var datapoints = new List<DatapointModel>();
            await Task.Run(() =>
            {
                var category = module.GetCategories(XvdsCategoryType.SpecialMeasures, true)
                                     .SingleOrDefault(o => o.SymbolicName.Equals(categoryName, StringComparison.OrdinalIgnoreCase));
                if (category != null)
                {
                    foreach (var datapoint in category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true))
                    {
                        datapoints.Add(new DatapointModel(datapoint));
                    }
                }
            });

            return datapoints;
        }
        private void SubscribeDatapoints()
        {
            // Only rows holding an XvdsDatapoint are sent to the module; any other rows are
            // skipped.
            var datapoints = Datapoints
                    .Where(o => o.XvdsDatapoint != null)
                    .Select(o => o.XvdsDatapoint)
                    .ToList();
            Module.XvdsModule.SubscribeDatapoints(datapoints);
        }

        private void UnsubscribeDatapoints()
        {
            // Built from the current Datapoints, so it releases the same datapoints
            // SubscribeDatapoints sent as long as the collection has not been replaced or changed
            // since.
            var datapoints = Datapoints
                    .Where(o => o.XvdsDatapoint != null)
                    .Select(o => o.XvdsDatapoint)
                    .ToList();
            Module.XvdsModule.UnsubscribeDatapoints(datapoints);
        }

        /// <summary>
        /// The lookup runs on the raising thread and compares rows with ==. Values for datapoints
        /// not in this list are ignored. Two rows holding the same datapoint would make
        /// SingleOrDefault throw.
        /// </summary>
        private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Find the updated datapoint, if it's one of ours
            var datapoint = Datapoints.SingleOrDefault(o => o.XvdsDatapoint == e.Datapoint);
            if (datapoint != null)
            {
                // The row update and ValueChanged are run through the Dispatcher, so listeners
                // receive them there rather than on the raising thread.
                Dispatcher.Invoke(() =>
                {
                    datapoint.ValueWithUnit = e.Datapoint.ValueWithUnit;
                    ValueChanged?.Invoke(this, datapoint);
                });
            }
        }

    }
}
