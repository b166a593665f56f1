/*
 * Manages the Bluetooth LE link to a Ralvolor device. The constructor hooks adapter and
 * state-machine events and starts a scan, and each discovered device whose name contains RALVOLOR
 * is added to the data model. Scanning runs in a loop that stops and restarts the adapter scan
 * every few seconds until its cancellation token is cancelled, which happens when a connection
 * attempt starts or the state machine becomes connected or idle. A connection looks the device up
 * in the adapter's discovered list, connects, and on service discovery subscribes to the
 * command-reply characteristic; only a confirmed descriptor write moves the state machine to
 * connected. A missing device or a timeout falls back to rescanning with RequireConnectMacAddress
 * set, so the next discovery of that address retries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zenvafen.Ralvolor.Bluetooth;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.StateMachine;
using Zenvafen.Ralvolor.Core.ViewModels;
using Timer = Zenvafen.Ralvolor.Core.Helpers.Timer;

namespace Zenvafen.Ralvolor.Core.Services
{
	public class ConnectionService : IConnectionService
    {
        /// <summary>
        /// Milliseconds each scan runs before RestartScanning stops and restarts it.
        /// </summary>
        private const int DiscoveryInterval = 5000;
        /// <summary>
        /// Milliseconds WaitForConnect waits for _connectionTimeout to be set after ConnectToDevice
        /// is called.
        /// </summary>
        private const int ConnectionTimeout = 3000;

        private readonly IBleAdapter _bleAdapter;
        private readonly IDataModel _dataModel;
        private readonly IStateMachine _stateMachine;

        private IBleDevice _bleDevice;

        private CancellationTokenSource _cancelationTokenSource;
        /// <summary>
        /// Attempt counter: ConnectToRalvolor resets it to zero, ReconnectToRalvolor sets it to the limit,
        /// so a reconnect gets no retries.
        /// </summary>
        private const int MAX_RECONNECT = 3;
        /// <summary>
        /// Milliseconds after a failed lookup or timeout before DisconnectCurrentRalvolor ends an
        /// attempt that is still Connecting.
        /// </summary>
        private const int CONNECTING_TIMEOUT = 10000;
        /// <summary>
        /// Compared with MAX_RECONNECT: below it a failed attempt schedules a rescan retry, at or
        /// above it the attempt ends as Disconnected. Each rediscovery of the pending address
        /// increments it, so starting from 0 the retries run with the counter at 1, 2 and 3, and a
        /// failure at 3 disconnects.
        /// </summary>
        private int _reconnectTime;
        /// <summary>
        /// While true, discovering the address saved as LastConnectDevice starts an automatic
        /// connect; cleared by that auto-connect, by the end of the initial scan loop, or by the
        /// first ConnectedState change.
        /// </summary>
        private bool _initialize;
        /// <summary>
        /// Set once reply notifications are confirmed and reset on entering IdleState, so later
        /// ServiceDiscovered events on the same connection start no new subscription.
        /// </summary>
        private bool _subscribed;
        private Timer _disconnecTimer;

        /// <summary>
        /// Guards assigning _bleDevice together with attaching or detaching its event handlers.
        /// </summary>
        private readonly object _lockOject = new object();
        /// <summary>
        /// Set by SubscribeToReplies on success; WaitForConnect blocks on it after each connect
        /// request.
        /// </summary>
        private readonly ManualResetEvent _connectionTimeout = new ManualResetEvent(false);
        /// <summary>
        /// Signalled by OnBleDeviceDescriptorWritten; SubscribeToReplies waits up to 1000 ms for it
        /// after enabling notifications.
        /// </summary>
        private readonly ManualResetEvent _subscribeDoneEvent = new ManualResetEvent(false);

        /// <summary>
        /// Handlers are attached and _initialize set before ScanFirms, so the first scan's
        /// discoveries and state changes are handled and the saved device can be auto-connected.
        /// </summary>
        public ConnectionService(IBleAdapter bleAdapter, IDataModel datamodel, IStateMachine stateMachine)
        {
            _bleAdapter = bleAdapter;
            _dataModel = datamodel;

            _bleAdapter.DeviceDiscovered += OnBleAdapterDeviceDiscovered;
            _bleAdapter.DeviceDisconnected += OnDeviceDisconnected;

            _stateMachine = stateMachine;
            _cancelationTokenSource = new CancellationTokenSource();
            _stateMachine.StateChanged += OnStateMachineChanged;
            _initialize = true;

            ScanFirms();
        }

        public bool IsBluetoothOn()
        {
            return _bleAdapter.Status == BluetoothAdapterStatus.Enabled;
        }

        public bool HasDeviceConnected
        {
            get { return (_dataModel.ConnectedRalvolor != null && _dataModel.ConnectedRalvolor.Status == RalvolorStatus.Connected); }
        }

        public string LocalBluetoothName
        {
            get { return _bleAdapter != null ? _bleAdapter.Name : string.Empty; }
        }

        public BluetoothAdapterStatus BluetoothStatus
        {
            get { return _bleAdapter.Status; }
        }

        public void ConnectToRalvolor(string macAddress)
        {
            // A user-started connect resets the counter so the attempt gets the full number of
            // rescan retries.
            _reconnectTime = 0;
            // Runs on a worker task; the call returns before the outcome is known, which arrives
            // through the data model's connected or disconnected events.
            Task.Factory.StartNew(() => ConnectToCurrentRalvolor(macAddress));
        }

        public void ReconnectToRalvolor()
        {
            _reconnectTime = MAX_RECONNECT;
            var lastDeviceConnected = Localizer.UserSettingsLoader.UserSetting.LastConnectDevice;
            if (!string.IsNullOrEmpty(lastDeviceConnected))
            {
                // Scanning is restarted first because the attempt only finds devices already
                // listed in the data model and the adapter.
                _bleAdapter.StartScanDevices();
                Task.Factory.StartNew(() => ConnectToCurrentRalvolor(lastDeviceConnected));
            }
        }

        public void ScanFirms()
        {
            // DoGetFihms is async void, so the started task finishes at its first await, not when
            // scanning ends.
            Task.Factory.StartNew(DoGetFihms);
        }

        public void DisconnectFromRalvolor()
        {
            // Clearing the pending address stops a later discovery from reconnecting, and clearing
            // the saved device stops auto-connect on the next start.
            _dataModel.RequireConnectMacAddress = "";
            Localizer.UserSettingsLoader.UpdateConnectDevice(string.Empty);
            _stateMachine.Disconnected();
            // Throws when ConnectedRalvolor is null, and the state machine has already been moved by
            // then.
            _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
            _dataModel.RaiseDeviceDisconnected();
        }

        public void DisconnectRalvolor()
        {
            // Only ConnectedState is moved to idle; the transition raises StateChanged, whose idle
            // branch cancels scanning and drops the BLE link.
            if (_stateMachine.CurrentState is ConnectedState)
                _stateMachine.Disconnected();
        }

        private void OnStateMachineChanged(object sender, StateChangedEventArgs e)
        {
            // Entering idle cancels any scan loop, replaces its token source, clears the
            // subscription flag and disconnects the current device.
            if (e.State is IdleState)
            {
                _cancelationTokenSource.Cancel();
                _cancelationTokenSource.Dispose();
                // A new source is needed because a cancelled source stays cancelled and would end
                // any new loop at once.
                _cancelationTokenSource = new CancellationTokenSource();
                _subscribed = false;

                if (_bleDevice != null)
                    _bleAdapter.DisconnectDevice(_bleDevice);
            }
            else if (e.State is ConnectedState)
            {
                // The identifier saved here is what ReconnectToRalvolor and the startup
                // auto-connect look for.
                if (_bleDevice != null && _bleDevice.Id != null)
                {
                    Localizer.UserSettingsLoader.UpdateConnectDevice(_bleDevice.Id.Identifier);
                }
                if (_dataModel.ConnectedRalvolor != null)
                {
                    if (_initialize)
                    {
                        _initialize = false;
                    }
                    _dataModel.RaiseDeviceConnected();
                } 
                // Stops the scan loop while connected; the source is not replaced here, and the
                // next loop gets a fresh one from DoGetFihms, OnDeviceDisconnected or the idle
                // branch.
                _cancelationTokenSource.Cancel();
            }
        }

        private void ForceToScanDevices()
        {
            // The firm list is kept after a user-pressed disconnect and cleared otherwise; the
            // flag applies to one call only and is reset here.
            if (!ConnectionViewModel.IsDisconnectByPress)
            {
                _dataModel.ClearFirms();
            }
            ConnectionViewModel.IsDisconnectByPress = false;
            _bleAdapter.StartScanDevices();
        }

        /// <summary>
        /// Starts a fresh scan only from IdleState: stop then start restarts the adapter scan, and
        /// StartScan moves the state machine to DiscoveringState. From any other state it only
        /// clears _initialize.
        /// </summary>
        private async void DoGetFihms()
        {
            if (_stateMachine.CurrentState is IdleState)
            {
                _bleAdapter.StopScanDevices();
                _dataModel.ClearFirms();
                _bleAdapter.StartScanDevices();

                _stateMachine.StartScan();
                _cancelationTokenSource?.Cancel();
                _cancelationTokenSource?.Dispose();
                _cancelationTokenSource = new CancellationTokenSource();
                // This await ends only when the loop's token is cancelled, so _initialize stays
                // true through the whole initial scan.
                await Task.Run(() => RestartScanning(_cancelationTokenSource.Token));
            }
            _initialize = false;
        }

        /// <summary>
        /// Each pass waits DiscoveryInterval, stops the scan, waits 300 ms, clears the list and
        /// starts again, so the list shows only devices seen in the latest window. Cancelling
        /// during the long wait stops the scan; cancelling during the short wait leaves it already
        /// stopped.
        /// </summary>
        private async Task RestartScanning(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(DiscoveryInterval, token);
                }
                catch (TaskCanceledException)
                {
                    _bleAdapter.StopScanDevices();
                    break;
                }

                _bleAdapter.StopScanDevices();

                try
                {
                    // The bluetooth subsystem needs a bit of time to react when shutting down.
                    // Having this delay helps to isolate the two calls.
                    await Task.Delay(300, token);
                }
                catch (TaskCanceledException)
                {
                    break;
                }

                // Clearing lets the duplicate check in OnBleAdapterDeviceDiscovered add devices
                // again when they are rediscovered.
                _dataModel.ClearFirms();
                _bleAdapter.StartScanDevices();
            }
        }

        private void OnBleAdapterDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            // Only devices whose name contains RALVOLOR, in any case, are listed.
            if (string.IsNullOrEmpty(e.Device.Name)
                || (e.Device.Name.ToUpper().Contains("RALVOLOR") == false))
            {
                return;
            }
            // The DeviceId advertisement entry, when present, is appended to the display name and
            // stored on the model entry.
            string deviceId = "";
            if (e.AdvertisementData.ContainsKey("DeviceId") && e.AdvertisementData["DeviceId"] != null)
            {
                deviceId = (string)e.AdvertisementData["DeviceId"];
            }
            var foundRalvolor = CreateNewRalvolor(e.Device.Id.Identifier, e.Device.Name, deviceId);

            // Only the first sighting of an address per scan window is added; repeat sightings
            // still reach the pending-connect check below.
            if (!_dataModel.Fihms.Any(x => x.MacAddress.Equals(e.Device.Id.Identifier)))
            {
                _dataModel.AddFoundRalvolor(foundRalvolor);
                var lastDeviceConnected = Localizer.UserSettingsLoader.UserSetting.LastConnectDevice;

                // Startup auto-connect: the saved address is matched ignoring case, and only once.
                if (_initialize && e.Device.Id.Identifier.Equals(lastDeviceConnected, StringComparison.OrdinalIgnoreCase))
                {
                    _initialize = false;
                    ConnectToRalvolor(Localizer.UserSettingsLoader.UserSetting.LastConnectDevice);
                }

            }
            // A pending address left by a failed attempt is retried when it is seen again, and the
            // increment drives the MAX_RECONNECT limit. The retry runs on the discovery event's
            // thread, and the pending address is cleared after the call returns.
            if (!string.IsNullOrEmpty(_dataModel.RequireConnectMacAddress) && foundRalvolor.MacAddress.Equals(_dataModel.RequireConnectMacAddress))
            {
                _reconnectTime++;
                ConnectToCurrentRalvolor(_dataModel.RequireConnectMacAddress);
                _dataModel.RequireConnectMacAddress = "";
            }
        }

        /// <summary>
        /// Example: name RALVOLOR and DeviceId A1 give the display name "RALVOLOR A1". New entries
        /// start as Available with 0 as the fifth constructor argument.
        /// </summary>
        private IRalvolor CreateNewRalvolor(String macAddress, String deviceName, String deviceId)
        {
            var Id = StringHelper.GetIdFromMacAddress(macAddress);
            var ralvolorName = deviceName + " " + deviceId;
            return new DataModel.Ralvolor(Id, macAddress, ralvolorName, RalvolorStatus.Available, 0, deviceId);
        }

        /// <summary>
        /// Cancels the scan loop, then resolves the address to a model entry; an unknown address
        /// starts a new scan instead. An entry that is already connected only re-raises
        /// DeviceConnected; otherwise it is marked Connecting and the adapter lookup and connect
        /// run on another task. Exceptions in the synchronous part are caught and ignored; this
        /// handler does not cover the inner task.
        /// </summary>
        private void ConnectToCurrentRalvolor(String macAddress)
        {
            try {
                _cancelationTokenSource.Cancel();
                _dataModel.ConnectedRalvolor = _dataModel.RalvolorByMacAddress(macAddress);

                if (_dataModel.ConnectedRalvolor == null)
                {
                    ScanFirms();
                    return;
                }

                if (_dataModel.ConnectedRalvolor.Status == RalvolorStatus.Connected)
                {
                    _dataModel.RaiseDeviceConnected();
                }
                else
                {
                    _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Connecting;
                    _bleAdapter.StopScanDevices();
        
                    Task.Factory.StartNew(() =>
                    {
                        // Searches a copy of the adapter's discovered list, matching the address
                        // exactly and with case.
                        var device = new List<IBleDevice>(_bleAdapter.DiscoveredDevices.ToArray())
                            .FirstOrDefault(d => d.Id.Identifier.Equals(macAddress));

                        if (device != null)
                        {
                            // Handlers are attached before ConnectToDevice so that service
                            // discovery after the connect reaches OnBleDeviceServiceDiscovered.
                            lock (_lockOject)
                            {
                                _bleDevice = device;
                                _bleDevice.ServiceDiscovered += OnBleDeviceServiceDiscovered;
                                _bleDevice.DescriptorWritten += OnBleDeviceDescriptorWritten;
                            }
                            _bleAdapter.ConnectToDevice(device);
                            _connectionTimeout.Reset();
                            // WaitForConnect blocks its own task for up to ConnectionTimeout.
                            Task.Factory.StartNew(WaitForConnect);
                        }
                        else
                        {
                            // Device absent from the adapter list: below the limit the address is
                            // marked pending and a scan started so the discovery handler retries,
                            // and DisconnectCurrentRalvolor later ends the attempt if it is still
                            // Connecting. At the limit the attempt ends at once.
                            if (_reconnectTime < MAX_RECONNECT)
                            {
                                _dataModel.RequireConnectMacAddress = macAddress;
                                _bleAdapter.StartScanDevices();
                                ExecutionHelper.ExecuteWithOffset(DisconnectCurrentRalvolor, CONNECTING_TIMEOUT);
                            }
                            else
                            {
                                _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
                                _stateMachine.Disconnected();
                                _dataModel.RaiseDeviceDisconnected();
                            }
                        }
                    });
                }
            } catch(Exception){
			}
        }

        /// <summary>
        /// Acts only while the entry is still Connecting, so an attempt that has connected or
        /// already failed in the meantime is left as it is.
        /// </summary>
        private void DisconnectCurrentRalvolor()
        {
            if(_dataModel.ConnectedRalvolor.Status == RalvolorStatus.Connecting)
            {
                _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
                _stateMachine.Disconnected();
                _dataModel.RaiseDeviceDisconnected();
            }
        }

        /// <summary>
        /// A timeout is handled like a failed lookup: a rescan retry below the limit, a disconnect
        /// at it. On success nothing is done here because SubscribeToReplies has already moved the
        /// state machine.
        /// </summary>
        private void WaitForConnect()
        {
            if (!_connectionTimeout.WaitOne(ConnectionTimeout))
            {
                if (_reconnectTime < MAX_RECONNECT)
                {
                    _dataModel.RequireConnectMacAddress = _dataModel.ConnectedRalvolor.MacAddress;
                    _bleAdapter.StartScanDevices();
                    ExecutionHelper.ExecuteWithOffset(DisconnectCurrentRalvolor, CONNECTING_TIMEOUT);
                }
                else
                {
                    _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
                    _stateMachine.Disconnected();
                    _dataModel.RaiseDeviceDisconnected();
                }
            }
        }

        /// <summary>
        /// On link loss this releases the device, reports the disconnect if a device was selected,
        /// then restarts scanning: ForceToScanDevices starts the adapter scan, and RestartScanning
        /// cycles it with a fresh token.
        /// </summary>
        private void OnDeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            CleanUpDeviceState();
            if (_dataModel.ConnectedRalvolor != null)
            {
                _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
                _stateMachine.Disconnected();
                _dataModel.RaiseDeviceDisconnected();
            }

            ForceToScanDevices();
            _cancelationTokenSource.Cancel();
            _cancelationTokenSource.Dispose();
            _cancelationTokenSource = new CancellationTokenSource();
            Task.Run(() => RestartScanning(_cancelationTokenSource.Token));
        }

        /// <summary>
        /// Handlers are detached before Cleanup, under the same lock used when attaching them, and
        /// the field is then cleared so later handlers see no device.
        /// </summary>
        private void CleanUpDeviceState()
        {
            lock (_lockOject)
            {
                if (_bleDevice != null)
                {
                    _bleDevice.ServiceDiscovered -= OnBleDeviceServiceDiscovered;
                    _bleDevice.DescriptorWritten -= OnBleDeviceDescriptorWritten;
                    _bleDevice.Cleanup();
                    _bleDevice = null;
                }
            }
        }

        /// <summary>
        /// Subscription runs off the event thread because it blocks on _subscribeDoneEvent; the
        /// flag limits it to one per connection.
        /// </summary>
        private void OnBleDeviceServiceDiscovered(object sender, ServiceDiscoveredEventArgs e)
        {
            if (!_subscribed && _bleDevice != null)
                Task.Factory.StartNew(SubscribeToReplies);
        }

        /// <summary>
        /// For each UUID, enables notifications and waits up to 1000 ms for the descriptor write. A
        /// timeout reports a disconnect and returns without setting _connectionTimeout. Success on
        /// every UUID sets _subscribed, releases WaitForConnect and moves the state machine to
        /// ConnectedState with the device.
        /// </summary>
        private void SubscribeToReplies()
        {
            var uuids = new List<string>
            {
                Uuids.CtrlCmdReplyCharacteristicUuid
            };

            foreach (var uuid in uuids)
            {
                // Reset before each write so a signal from an earlier characteristic is not
                // counted for this one.
                _subscribeDoneEvent.Reset();
                var characteristic = GetCharacteristic(uuid);
                if (_bleDevice != null)
                {
                    _bleDevice.SetNotifyValue(characteristic, true);
                }
                var success = _subscribeDoneEvent.WaitOne(1000);

                if (!success)
                {
                    _stateMachine.Disconnected();
                    _dataModel.RaiseDeviceDisconnected();
                    return;
                }
            }

            _subscribed = true;
            _connectionTimeout.Set();
            _stateMachine.Connected(_bleDevice);
        }

        private void OnBleDeviceDescriptorWritten(object sender, CharacteristicDataEventArgs e)
        {
            // Signals on every descriptor write from the device, whichever characteristic it
            // belongs to.
            _subscribeDoneEvent.Set();
        }

        /// <summary>
        /// Returns the first characteristic, across all services, whose UUID matches ignoring case;
        /// null when there is no device, no services or no match.
        /// </summary>
        private IBleCharacteristic GetCharacteristic(string uuid)
        {
            if (_bleDevice == null)
                return null;

            var services = _bleDevice.GetServices();
            if (services == null)
                return null;

            return services.SelectMany(service =>
                    service.Characteristics.Where(
                        characteristic => characteristic.Uuid.Equals(uuid, StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault();
        }

        /// <summary>
        /// While connected: disconnects at once if the full test has finished, otherwise arms a
        /// 10-minute timer that disconnects and then stops itself.
        /// </summary>
        public void StartBackgroundProcess()
        {
            if (HasDeviceConnected)
            {
                if(_dataModel.TestData != null && _dataModel.TestData.IsFullTestFinished)
                {
                    DisconnectFromRalvolor();
                    return;
                }

                _disconnecTimer = new Timer(TimeSpan.FromMinutes(10), () =>
                {
                    DisconnectFromRalvolor();
                    StopBackgroundProcess();
                }, true);
                _disconnecTimer.Start();
            }
        }

        public void StopBackgroundProcess()
        {
            if(_disconnecTimer != null)
            {
                _disconnecTimer.Stop();
                _disconnecTimer.Dispose();
            }
        }
    }        
}
