/*
 * Base view model for the app's pages, built on MvvmLight's ViewModelBase, exposing lazily created
 * commands for view lifecycle events, going to the background, opening the contact page,
 * disconnecting and generating a report. The lifecycle commands only call empty virtual hooks for
 * subclasses to override. Disconnecting subscribes to the connection service's change event and,
 * once the state is Disconnected, unsubscribes and returns to the vehicle scan page on the UI
 * thread. Reporting gathers a Snapshot of modules, faults and engine datapoints on a worker thread
 * and passes it to the report service. Services come from the service locator at the point of use.
 */
using CommonServiceLocator;
using Torlalor.Mobile.Model;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
    public class TorlalorViewModel : ViewModelBase
    {
        #region Class: Members

        /// <summary>
        /// Each command field is filled on the first read of its property, so one RelayCommand
        /// instance is reused for the life of the view model; the false argument is MvvmLight's
        /// keepTargetAlive flag.
        /// </summary>
        private RelayCommand viewDidAppearCommand;
        private RelayCommand viewDidDisappearCommand;
        private RelayCommand viewWillAppearCommand;
        private RelayCommand viewWillDisappearCommand;
        private RelayCommand appSentToBackgroundCommand;
        private RelayCommand contactTorlalorCommand;
        private RelayCommand disconnectCommand;
        private RelayCommand generateReportCommand;
        private string title;

        #endregion

        #region Class: Commands

        public RelayCommand ViewDidAppearCommand
        {
            get
            {
                return viewDidAppearCommand ?? (viewDidAppearCommand = new RelayCommand(() => OnViewDidAppear(), false));
            }
        }

        public RelayCommand ViewDidDisappearCommand
        {
            get
            {
                return viewDidDisappearCommand ?? (viewDidDisappearCommand = new RelayCommand(() => OnViewDidDisappear(), false));
            }
        }

        public RelayCommand ViewWillAppearCommand
        {
            get
            {
                return viewWillAppearCommand ?? (viewWillAppearCommand = new RelayCommand(() => OnViewWillAppear(), false));
            }
        }

        public RelayCommand ViewWillDisappearCommand
        {
            get
            {
                return viewWillDisappearCommand ?? (viewWillDisappearCommand = new RelayCommand(() => OnViewWillDisappear(), false));
            }
        }

        public RelayCommand AppSentToBackgroundCommand
        {
            get
            {
                return appSentToBackgroundCommand ?? (appSentToBackgroundCommand = new RelayCommand(() => OnAppSentToBackground(), false));
            }
        }

        public RelayCommand ContactTorlalorCommand
        {
            get
            {
                return contactTorlalorCommand ?? (contactTorlalorCommand = new RelayCommand(() =>
                    {
                        // When the contact page is already current, running the command does
                        // nothing, so it is never navigated to again from itself.
                        if (NavigationService.CurrentPageKey == "ContactUsPageKey")
                            return;

                        NavigationService.NavigateTo("ContactUsPageKey");
                    }, false));
            }
        }

        public RelayCommand DisconnectCommand
        {
            get
            {
                return disconnectCommand ?? (disconnectCommand = new RelayCommand(() => OnDisconnect(), false));
            }
        }

        public RelayCommand GenerateReportCommand
        {
            get
            {
                // An async void lambda: an exception from gathering or reporting is not awaited by
                // any caller. The progress dialog shown here is hidden in this method only when
                // gathering fails; otherwise that is left to the report service.
                return generateReportCommand ?? (generateReportCommand = new RelayCommand(async () =>
                    {
                        // Both services are looked up each time the command runs, not when the
                        // command is created.
                        var progressDialogService = ServiceLocator.Current.GetInstance<IProgressDialogService>();
                        var reportService = ServiceLocator.Current.GetInstance<IReportService>();

                        // Shown before the await so the dialog is visible while the worker thread
                        // gathers data.
                        progressDialogService.Show(Strings.GatheringEquipmentData);
                        Snapshot snapshot;
                        try
                        {
                            snapshot = await GatherReportDataAsync();
                        }
                        catch (Exception)
                        {
                            progressDialogService.Hide();
                            return;
                        }

                        reportService.GenerateReport(snapshot);
                    }, false));
            }
        }
        #endregion

        #region Properties

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // Set raises PropertyChanged only when the new value differs from the stored one.
                Set(ref title, value);
            }
        }

        public INavigationService NavigationService
        {
            get
            {
                return ServiceLocator.Current.GetInstance<INavigationService>();
            }
        }

        public IDispatchOnUIThread Dispatcher
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IDispatchOnUIThread>();
            }
        }
        #endregion

        #region Lifecycle
        #region Event Handlers

        /// <summary>
        /// Each of these hooks is called by one command above and does nothing here; subclasses
        /// override only the ones they need.
        /// </summary>
        protected virtual void OnViewDidAppear()
        {

        }

        protected virtual void OnViewDidDisappear()
        {

        }

        protected virtual void OnViewWillAppear()
        {

        }

        protected virtual void OnViewWillDisappear()
        {

        }

        protected virtual void OnAppSentToBackground()
        {

        }

        /// <summary>
        /// Acts only when ConnectionType is Connected; otherwise no dialog is shown and nothing is
        /// subscribed. The handler is attached before DisconnectAsync starts, so a change raised
        /// during the call is not missed, and the returned task is not awaited, so completion is
        /// seen only through the event.
        /// </summary>
        protected virtual void OnDisconnect()
        {
            var connectionService = ServiceLocator.Current.GetInstance<IConnectionService>();
            var progressDialogService = ServiceLocator.Current.GetInstance<IProgressDialogService>();
            
            if (connectionService.ConnectionType == ConnectionType.Connected)
            {
                progressDialogService.Show(Strings.DisconnectingFromVehicle);

                connectionService.ConnectionTypeChanged += OnConnectionTypeChanged;
                connectionService.DisconnectAsync();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Other connection types are ignored and leave the handler attached, so the dialog stays
        /// up until Disconnected arrives. The handler then removes itself, so a later disconnect
        /// does not attach a second copy, and navigation and hiding the dialog go through the UI
        /// dispatcher.
        /// </summary>
        private void OnConnectionTypeChanged(object sender, EventArgs e)
        {
            var connectionService = ServiceLocator.Current.GetInstance<IConnectionService>();
            var dispatcher = ServiceLocator.Current.GetInstance<IDispatchOnUIThread>();
            var progressService = ServiceLocator.Current.GetInstance<IProgressDialogService>();

            if (connectionService.ConnectionType == ConnectionType.Disconnected)
            {
                connectionService.ConnectionTypeChanged -= OnConnectionTypeChanged;

                dispatcher.Invoke(() =>
                {
                    NavigationService.NavigateTo("ScanVehiclePageKey");
                    progressService.Hide();
                });
            }
        }

        private Task<Snapshot> GatherReportDataAsync()
        {
            // Task.Run moves the locator lookups and module queries onto a thread-pool thread;
            // exceptions surface when the returned task is awaited.
            return Task.Run(() =>
            {
                var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                var xvdsClient = ServiceLocator.Current.GetInstance<IXvdsClient>();

                var snapshot = new Snapshot()
                {
                    CreationDate = DateTime.Now,
                    Vin = moduleService.Vin
                };

                // Only modules flagged NeedsGuiSupport go into Modules, but fault codes come from
                // every module: a flagged module with 2 faults and an unflagged one with 3 give 1
                // module and 5 fault codes.
                snapshot.Modules = xvdsClient.Modules.Where(o =>
                {
                    return o.NeedsGuiSupport;
                })
                .Select(o =>
                {
                    return moduleService.GetModuleModel(o);
                }).ToList();

                snapshot.FaultCodes = xvdsClient.Modules.SelectMany(o =>
                {
                    return o.FaultCodes;
                }).Select(o =>
                {
                    return new FaultModel(o);
                }).ToList();

                var engineModule = moduleService.GetEngineModule();

                if (engineModule != null)
                {
                    // The name match is case-sensitive; SingleOrDefault gives null when no
                    // Datapoint category is named LIFEDATA and throws when more than one is, and
                    // with none LifeData is not assigned here.
                    var lifeCategory = engineModule.GetCategories(XvdsCategoryType.Datapoint).SingleOrDefault(o =>
                    {
                        return o.SymbolicName.Equals("LIFEDATA");
                    });

                    if (lifeCategory != null)
                    {
                        snapshot.LifeData = moduleService.GetCategoryDatapointsWithValues(lifeCategory).Select(o =>
                        {
                            return new DatapointModel(o);
                        }).ToList();
                    }


                    snapshot.TripData = moduleService.GetTripDatapoints(engineModule).Select(o =>
                    {
                        return new DatapointModel(o);
                    }).ToList();

                    snapshot.VehicleData = moduleService.GetVehicleInfoDatapoints(engineModule).Select(o =>
                    {
                        return new DatapointModel(o);
                    }).ToList();
                }
                else
                {
                    // Without an engine module, all three datapoint lists are set to empty lists.
                    snapshot.LifeData = new System.Collections.Generic.List<DatapointModel>();
                    snapshot.TripData = new System.Collections.Generic.List<DatapointModel>();
                    snapshot.VehicleData = new System.Collections.Generic.List<DatapointModel>();
                }

                return snapshot;
            });
        }
        #endregion
        #endregion
    }
}
