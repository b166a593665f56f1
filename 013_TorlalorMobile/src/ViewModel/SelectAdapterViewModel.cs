/*
 * Lets the user scan for datalink adapters and pick one as the saved default. Arriving from
 * another page sets a refresh flag, and once the view has appeared the device list is cleared and
 * a scan starts. The scan runs on a worker task: it queries devices with the Wi-Fi device id,
 * filters them by name prefix for the selected adapter model, waits so the progress dialog shows
 * for at least three seconds, then on the UI thread reconciles Devices with the results and raises
 * ScanDevicesComplete. Choosing a device asks for confirmation, saves it to preferences and goes
 * back.
 */
using CommonServiceLocator;
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Dorvodor.Rp1210.Mobile;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
    public class SelectAdapterViewModel : TorlalorViewModel
    {
        /// <summary>
        /// Device ids saved with the chosen adapter; the Wi-Fi id is also the one passed to the
        /// scan.
        /// </summary>
        const int DeviceIdBluetooth = 2;
        const int DeviceIdWifi = 3;
        /// <summary>
        /// Minimum time a scan takes, so the progress dialog stays visible long enough to be seen.
        /// </summary>
        const int ScanInterval = 3; // seconds

        private readonly INavigationService navigation;
        private readonly IProgressDialogService progress;
        private readonly IRp1210Client rp1210Client;
        private readonly IUserPreferences preferences;
        private RelayCommand scanDevicesCommand;
        private RelayCommand<DeviceBeacon> selectDeviceCommand;

        public event EventHandler ScanDevicesComplete;

        /// <summary>
        /// Adapter model whose name prefix filters scan results; set on each refreshing appearance
        /// before the scan starts.
        /// </summary>
        DiagnosticAdapterModel adapterModel;

        public SelectAdapterViewModel(INavigationService navigation, IProgressDialogService progress, IRp1210Client rp1210Client, IUserPreferences preferences)
        {
            this.navigation = navigation;
            this.progress = progress;
            this.rp1210Client = rp1210Client;
            this.preferences = preferences;
            Devices = new ObservableCollection<DeviceBeacon>();
            Title = Strings.SelectDatalinkAdapter;
        }

        /// <summary>
        /// Invoked after the chosen adapter is saved and before navigating back.
        /// </summary>
        public Action UserConfirmedAdapterSelection { get; set; }

        public string Instructions { get { return Strings.SelectDatalinkAdapterInstruction; } }
        public string Help { get { return Strings.SelectDatalinkAdapterHelp; } }

        public RelayCommand ScanDevicesCommand { get { return scanDevicesCommand ?? (scanDevicesCommand = new RelayCommand(StartScanDevices)); } }
        public RelayCommand<DeviceBeacon> SelectDeviceCommand
        {
            get
            {
                return selectDeviceCommand ?? (selectDeviceCommand = new RelayCommand<DeviceBeacon>((beacon) =>
                {
                    var dialog = ServiceLocator.Current.GetInstance<IDialogService>();
                    // The callback receives true for the Yes button; answering No leaves
                    // preferences unchanged and stays on this page.
                    dialog.ShowMessage(string.Format(Strings.PromptSelectDefaultDatalinkAdapter, beacon.UniqueId), Strings.DatalinkAdapter, Strings.Yes, Strings.No, (result) =>
                    {
                        if (result)
                        {
                            preferences.Rp1210DeviceDescription = beacon.UniqueId;
                            preferences.Rp1210DiscoveryString = beacon.DiscoveryString;
                            // A discovery string containing a dot is saved with device id 3
                            // (Wi-Fi); one without a dot gets 2 (Bluetooth).
                            if (beacon.DiscoveryString.Contains("."))
                                preferences.Rp1210DeviceId = SelectAdapterViewModel.DeviceIdWifi;
                            else
                                preferences.Rp1210DeviceId = SelectAdapterViewModel.DeviceIdBluetooth;
                            preferences.Save();

                            UserConfirmedAdapterSelection?.Invoke();

                            navigation.GoBack();
                        }
                    });
                }));
            }
        }
        public ObservableCollection<DeviceBeacon> Devices { get; private set; }

        /// <summary>
        /// Set on appearance and consumed in OnViewDidAppear, so the scan starts only once the view
        /// is visible.
        /// </summary>
        bool refreshDevices = false;

        protected override void OnViewWillAppear()
        {
            base.OnViewWillAppear();

            // Refreshes unless the current page key is this page or the error dialog, so coming
            // back from an error message keeps the list already shown.
            if (NavigationService.CurrentPageKey != "SelectAdapterPageKey" &&
                NavigationService.CurrentPageKey != "ErrorMessageDialogPageKey")
                refreshDevices = true;
        }

        protected override void OnViewDidAppear()
        {
            base.OnViewDidAppear();

            if (refreshDevices)
            {
                refreshDevices = false;

                // Resets the filter model so this scan keeps only beacons whose UniqueId starts
                // with BL_.
                adapterModel = DiagnosticAdapterModel.TorlalorInlineMini;

                Devices.Clear();
                StartScanDevices();
            }
        }

        protected override void OnViewDidDisappear()
        {
            base.OnViewDidDisappear();
        }

        protected override void OnViewWillDisappear()
        {
            base.OnViewWillDisappear();

            progress.Hide();
        }

        private void StartScanDevices()
        {
            progress.Show(Strings.SearchingForDatalinkAdapters);

            // The continuation runs only if the scan task faults; on success ScanDevices itself
            // hides the progress dialog and raises the completion event.
            Task.Run(new Action(ScanDevices)).ContinueWith(t =>
            {
                // observe the failure and close the search so the page does not stay blocked
                var error = t.Exception;
                ServiceLocator.Current.GetInstance<IDispatchOnUIThread>().Invoke(new System.Action(() =>
                {
                    progress.Hide();

                    ScanDevicesComplete?.Invoke(this, EventArgs.Empty);
                }));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void ScanDevices()
        {
            // TickCount counts milliseconds; the time the scan took is subtracted from 3000, so a
            // 1200 ms scan waits a further 1800 ms and a scan over 3000 ms waits 0.
            var start = Environment.TickCount;
            var beacons = rp1210Client.ScanDevices(SelectAdapterViewModel.DeviceIdWifi);
            // Both filters drop beacons without a UniqueId and compare prefixes ignoring case; any
            // other model keeps every result.
            if (adapterModel == DiagnosticAdapterModel.TorlalorInlineMini)
                beacons = beacons.Where(o => o.UniqueId != null && o.UniqueId.StartsWith("BL_", StringComparison.OrdinalIgnoreCase)).ToList();
            else if (adapterModel == DiagnosticAdapterModel.DorvodorBlueLinkMini)
                beacons = beacons.Where(o => o.UniqueId != null && o.UniqueId.StartsWith("BLMini_", StringComparison.OrdinalIgnoreCase)).ToList();

            // give some feedback to the user even if the scan completes immediately
            Task.Delay(Math.Max(0, ScanInterval * 1000 - (Environment.TickCount - start))).Wait();

            // update the collection on the ui thread
            ServiceLocator.Current.GetInstance<IDispatchOnUIThread>().Invoke(new System.Action(() =>
            {
                // remove any devices from the UI that weren't found during the latest scan
                var lostBeackons = new List<DeviceBeacon>();
                // Lost devices are collected first and removed afterwards, because removing from
                // Devices while enumerating it would throw.
                foreach (var item in Devices)
                {
                    // A device matches only when both UniqueId and DiscoveryString agree;
                    // SingleOrDefault throws if two scanned beacons match the same entry.
                    if (beacons.SingleOrDefault(o => o.UniqueId == item.UniqueId && o.DiscoveryString == item.DiscoveryString) == null)
                        lostBeackons.Add(item);
                }

                foreach (var beacon in lostBeackons)
                    Devices.Remove(beacon);

                // update the UI with any new devices that were found
                foreach (var beacon in beacons)
                {
                    // Entries already shown stay as they are and only unseen beacons are appended,
                    // so the list does not flicker between scans.
                    if (Devices.SingleOrDefault(o => o.UniqueId == beacon.UniqueId && o.DiscoveryString == beacon.DiscoveryString) == null)
                        Devices.Add(beacon);
                }

                // Hidden here, inside the UI-thread callback, so the dialog closes only after the
                // list has been updated.
                progress.Hide();

                ScanDevicesComplete?.Invoke(this, EventArgs.Empty);
            }));
        }
    }
}
