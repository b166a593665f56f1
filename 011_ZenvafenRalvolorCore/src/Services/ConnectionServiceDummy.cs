/*
 * Imitates the connection service without Bluetooth, for the same IConnectionService callers.
 * ScanFirms clears the list, waits 2 s, then adds a fake device every 500 ms and may auto-connect
 * to the saved address. ConnectToRalvolor marks the entry Connecting, waits 3 s, then either
 * raises DeviceConnected and starts a fake battery timer or returns the entry to Available. The
 * adapter is always reported as enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenvafen.Ralvolor.Bluetooth;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.StateMachine;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Helpers;

namespace Zenvafen.Ralvolor.Core.Services
{
    public class ConnectionServiceDummy : IConnectionService
    {
        private readonly IDataModel _dataModel;

        //Dummy data
        private readonly List<string> _dummyMacAddresses = new List<string>
        {
            "FD:01:4A:C8",
            "FD:02:4A:C8",
            "FD:03:4A:C8",
            "FD:04:4A:C8",
            "FD:05:4A:C8",
            "FD:06:4A:C8",
            "FD:07:4A:C8",
            "FD:08:4A:C8",
            "FD:09:4A:C8",
            "FD:10:4A:C8",
            "FD:11:4A:C8",
            "FD:12:4A:C8",
            "FD:13:4A:C8",
            "FD:14:4A:C8"
        };

        /// <summary>
        /// While true, ScanFirms connects automatically when it adds the saved address; cleared
        /// once the scan finishes.
        /// </summary>
        private bool _initialize;

        private Helpers.Timer _timer;
        private Helpers.Timer _disconnecTimer;

        public ConnectionServiceDummy(IDataModel datamodel)
        {
            _dataModel = datamodel;
            _initialize = true;
            ScanFirms();
        }

        public bool IsBluetoothOn()
        {
            return true;
        }

        public string LocalBluetoothName { get { return "My dear device"; } }
        public bool HasDeviceConnected
        {
            get
            {
                return (_dataModel.ConnectedRalvolor != null && _dataModel.ConnectedRalvolor.Status == RalvolorStatus.Connected);
            }
        }

        public BluetoothAdapterStatus BluetoothStatus {  get { return BluetoothAdapterStatus.Enabled; } }

        public async void ScanFirms()
        {
            _dataModel.ClearFirms();
            await Task.Delay(2000);

            var macAddressCount = 0;
            // Ids 3212 to 3222 give eleven devices, paired by index with the first eleven
            // addresses.
            for (uint id = 3212; id < 3223; id++)
            {
                await Task.Delay(500);
                var rssi = RandomHelper.RandomInRange(100);
                var foundRalvolor = new DataModel.Ralvolor(id, _dummyMacAddresses[macAddressCount], "Ralvolor " + id, RalvolorStatus.Available, rssi, "132");
                _dataModel.AddFoundRalvolor(foundRalvolor);
                macAddressCount += 1;
                var lastDeviceConnected = Localizer.UserSettingsLoader.UserSetting.LastConnectDevice;
                // Matches the saved address with case, and the loop stops adding devices once the
                // auto-connect starts.
                if (_initialize && foundRalvolor.MacAddress.Equals(lastDeviceConnected))
                {
                    _initialize = false;
                    ConnectToRalvolor(Localizer.UserSettingsLoader.UserSetting.LastConnectDevice);
                    break;
                }
            }
            _initialize = false;
        }

        public void DisconnectFromRalvolor()
        {
            // Throws when no device is connected, since ConnectedRalvolor is used without a null
            // check.
            _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
            _dataModel.RaiseDeviceDisconnected();
        }

        public void DisconnectRalvolor()
        {
            _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
            _dataModel.RaiseDeviceDisconnected();
        }

        public async void ConnectToRalvolor(string macAddress)
        {
            _dataModel.ConnectedRalvolor = _dataModel.RalvolorByMacAddress(macAddress);
            if (_dataModel.ConnectedRalvolor != null)
            {
                _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Connecting;
                await Task.Delay(3000);
                // Succeeds unless RandomInRange(4) returns 0, which puts the entry back to
                // Available. Success does not set the status here; it raises DeviceConnected and
                // saves the address.
                if (RandomHelper.RandomInRange(4) != 0)
                {
                    _dataModel.RaiseDeviceConnected();
                    Localizer.UserSettingsLoader.UpdateConnectDevice(_dataModel.ConnectedRalvolor.MacAddress);
                    DummyBaterryValue();
                }
                else
                {
                    _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Available;
                }
            }
        }

        /// <summary>
        /// Arms a timer only if the entry is Connected at call time, otherwise stops an earlier
        /// timer. The step is drawn once per call, and every 30 s the battery rises by it, wrapping
        /// to 5 past 100: 98 with step 4 gives 102, stored as 5.
        /// </summary>
        private void DummyBaterryValue()
        {
            if (_dataModel.ConnectedRalvolor == null) return;
            if (_dataModel.ConnectedRalvolor.Status == RalvolorStatus.Connected)
            {
                var randomValue = Helpers.RandomHelper.RandomInRange(5);
                _timer = new Helpers.Timer(TimeSpan.FromSeconds(30), () =>
                {
                    var value = _dataModel.ConnectedRalvolor.Battery + randomValue;
                    value = (value > 100) ? 5 : value;
                    _dataModel.ConnectedRalvolor.Battery = value;
                }, false);
                _timer.Start();
            }
            else if(_timer != null)
            {
                _timer.Stop();
            }
        }

        /// <summary>
        /// Same rule as the real service: an immediate disconnect after a finished full test,
        /// otherwise a 10-minute disconnect timer.
        /// </summary>
        public void StartBackgroundProcess()
        {
            if(HasDeviceConnected)
            {
                if (_dataModel.TestData != null && _dataModel.TestData.IsFullTestFinished)
                {
                    DisconnectFromRalvolor();
                    return;
                }

                _disconnecTimer = new Helpers.Timer(TimeSpan.FromMinutes(10), () =>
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

        /// <summary>
        /// Reconnect and forced scan do nothing here.
        /// </summary>
        public void ReconnectToRalvolor()
        {

        }

        public void ForceToScanDevices()
        {

        }
    }
}
