using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Ioc;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
    /// <summary>
    /// Provides data for the module trip information View.
    /// </summary>
    public class ModuleTripInformationViewModel : TorlalorViewModel
    {
        private readonly IModuleService moduleService;
        private readonly ILogService log;
        private bool pageLeft;

        /// <summary>
        /// Notifies clients that datapoint's value has been changed.
        /// </summary>
        public event EventHandler<DatapointModel> ValueChanged;

        /// <summary>
        /// Initializes a new instance of the ModuleTripInformationViewModel class.
        /// </summary>
        /// <param name="moduleService">The IModuleService.</param>
        /// <param name="log">Log for recording notable events.</param>
        public ModuleTripInformationViewModel(IModuleService moduleService, ILogService log)
            : base()
        {
            this.moduleService = moduleService;
            this.log = log;

            Datapoints = new ObservableCollection<DatapointModel>();
            Title = Strings.TripInformation;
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
            pageLeft = false;

            // The list is rebuilt only when arriving from another page, so returning to this page
            // keeps the loaded rows and their values instead of reading the module again.
            if (NavigationService.CurrentPageKey != "ModuleTripInformationPageKey")
            {
                Datapoints = new ObservableCollection<DatapointModel>();

                // Add the Trip information
                Datapoints.Add(new DatapointModel(Strings.TripCategoryHeader));
                // Trip rows are awaited before life rows so the trip section always sits above the
                // life header in the list.
                var tripDatapoints = await GetTripInformationAsync(Module);
                foreach (var datapoint in tripDatapoints)
                {
                    Datapoints.Add(datapoint);
                }

                // Add the Life information
                Datapoints.Add(new DatapointModel(Strings.LifeCategoryHeader));
                var lifeDatapoints = await GetLifeInformationAsync(Module);
                foreach (var datapoint in lifeDatapoints)
                {
                    Datapoints.Add(datapoint);
                }
            }

            // The page was left while the list was loading.
            if (pageLeft)
            {
                return;
            }

            // The handler is attached after the list is built, so every received value can be
            // matched against a row that already exists. Removing it first keeps one handler when
            // the page was shown again while the list was loading.
            Module.XvdsModule.DatapointReceived -= XvdsModule_DatapointReceived;
            Module.XvdsModule.DatapointReceived += XvdsModule_DatapointReceived;

            // Subscription covers only rows that hold a datapoint; header rows are skipped.
            SubscribeDatapoints();
        }

        /// <summary>
        /// Unsubscribing uses the same Datapoints list as subscribing, so the collection must not
        /// be replaced between appear and disappear.
        /// </summary>
        protected override void OnViewWillDisappear()
        {
            base.OnViewWillDisappear();
            UnsubscribeDatapoints();
            Module.XvdsModule.DatapointReceived -= XvdsModule_DatapointReceived;
        }

        protected override void OnViewDidDisappear()
        {
            base.OnViewDidDisappear();
            pageLeft = true;
        }

        /// <summary>
        /// Reading the datapoints runs on a worker thread so the view is not blocked; the list is
        /// returned only after the work has finished.
        /// </summary>
        private async Task<List<DatapointModel>> GetTripInformationAsync(ModuleModel module)
        {
            var datapoints = new List<DatapointModel>();
            await Task.Run(() =>
            {
                foreach (var datapoint in moduleService.GetTripDatapoints(module.XvdsModule))
                {
                    datapoints.Add(new DatapointModel(datapoint));
                }
            });

            return datapoints;
        }

        private async Task<List<DatapointModel>> GetLifeInformationAsync(ModuleModel module)
        {
            var datapoints = new List<DatapointModel>();
            await Task.Run(() =>
            {
                foreach (var datapoint in moduleService.GetLifeDatapoints(module.XvdsModule))
                {
                    datapoints.Add(new DatapointModel(datapoint));
                }
            });

            return datapoints;
        }

        private void SubscribeDatapoints()
        {
            var datapoints = Datapoints
                    .Where(o => o.XvdsDatapoint != null)
                    .Select(o => o.XvdsDatapoint)
                    .ToList();
            Module.XvdsModule.SubscribeDatapoints(datapoints);
        }

        private void UnsubscribeDatapoints()
        {
            var datapoints = Datapoints
                    .Where(o => o.XvdsDatapoint != null)
                    .Select(o => o.XvdsDatapoint)
                    .ToList();
            Module.XvdsModule.UnsubscribeDatapoints(datapoints);
        }

        /// <summary>
        /// Raised from the module, possibly off the UI thread, for any of its datapoints, including
        /// ones this page did not subscribe to.
        /// </summary>
        private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            log.WriteLine($"ModuleTripInformationViewModel.DatapointReceived: {e.Datapoint.LongDescription} EnglishValue={e.Datapoint.EnglishValue}, MetricValue={e.Datapoint.MetricValue}, DisplayValue={e.Datapoint.Value}");

            // Find the updated datapoint, if it's one of ours
            var datapoint = Datapoints.SingleOrDefault(o => o.XvdsDatapoint == e.Datapoint);
            // Values for datapoints not shown on this page are ignored.
            if (datapoint != null)
            {
                // The row update and the ValueChanged notification run on the UI thread because
                // the view reacts to both.
                Dispatcher.Invoke(() =>
                {
                    datapoint.ValueWithUnit = e.Datapoint.ValueWithUnit;
                    ValueChanged?.Invoke(this, datapoint);
                });
            }
        }
    }
}
