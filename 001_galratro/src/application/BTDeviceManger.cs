/*
 * Keeps the list of nearby Bluetooth devices seen during discovery and the one device chosen for
 * reading records, leaving the radio work to subclasses. Subclasses report each sighting through
 * onDeviceFound, which filters by model and skips codes already listed or still syncing. The first
 * time a code is seen it fetches a serial number and caches it, then raises the list and
 * watch-list events. A single lock guards the nearby list, the syncing list and the serial cache.
 * queryValues needs initialize to have chosen a device first; it reads records in the background
 * and reports through the given handler.
 */
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace galratro.application
{
    public abstract class BTDeviceManger : IDeviceHelper,
        IMeasureValueProvider,
        ISupportNearbyDiscovery,
        ISupportWatchList,
        ISupportUpdateDeviceTime
    {
        /// <summary>
        /// Raised for every sighting that passes the model filter, repeats of an already listed
        /// device included, so subscribers should re-read NearbyDevices rather than count events.
        /// </summary>
        public event EventHandler NearbyListUpdated;
        public event EventHandler<Device> ListedDeviceFound;
        public event EventHandler<bool> DiscoveryStatusChanged;

        private List<Device> _nearbyDevices;
        /// <summary>
        /// Devices whose serial lookup is still running; a code here counts as already known, so a
        /// second sighting does not start another lookup.
        /// </summary>
        private List<Device> _syncingDevices;
        private readonly object _nearbyLock = new object();
        public string DeviceFilter { get; set; }
        private Device _selectedDevice;
        public IList<Device> WatchList { get; set; }

        /// <summary>
        /// Maps connect code to serial id. It is filled after lookups and kept across reset, so a
        /// device seen again is listed at once without a new lookup.
        /// </summary>
        private Dictionary<string, string> _serialData;

        protected BTDeviceManger()
        {
            _nearbyDevices = new List<Device>();
            _syncingDevices = new List<Device>();
            _serialData = new Dictionary<string, string>();
        }

        protected async Task onDeviceFound(Device device)
        {
            if (DeviceFilter!=null &&  !device.model.Equals(DeviceFilter))
            {
                return;
            }
            var task = Task.Run(() =>
            {
                lock (_nearbyLock)
                {
                // Matching uses Contains, so a listed code that includes the new one counts as the
                // same device: a listed "AB12" blocks a sighting of "12".
                if (!_nearbyDevices.Any(d => d.connect_code.Contains(device.connect_code))
                    && !(_syncingDevices?.Any(d => d.connect_code.Contains(device.connect_code)) ?? false))
                {
                    if (_serialData.ContainsKey(device.connect_code))
                    {
                        device.serialid = _serialData[device.connect_code];
                        _nearbyDevices.Add(device);
                        NearbyListUpdated?.Invoke(this, EventArgs.Empty);
                        return;
                    }

                    if (_syncingDevices == null)
                    {
                        _syncingDevices = new List<Device>();
                    }
                    _syncingDevices.Add(device);
                    // This continuation is not awaited here and runs whether the lookup succeeds
                    // or fails, so the device is listed either way; its serial is cached only if
                    // the lookup left one set.
                    updateForaDeviceSerialNumber(device)
                        .ContinueWith(_ =>
                        {
                            lock (_nearbyLock)
                            {
                            _nearbyDevices.Add(device);
                            if (!string.IsNullOrEmpty(device.serialid) && !_serialData.ContainsKey(device.connect_code))
                            {
                                _serialData.Add(device.connect_code, device.serialid);
                            }
                            NearbyListUpdated?.Invoke(this, EventArgs.Empty);
                            // Adding to the nearby list and removing from the syncing list under
                            // one lock means a concurrent sighting always finds the device in one
                            // of the two.
                            _syncingDevices.Remove(device);
                            }
                        });
                }
                else
                {
                    NearbyListUpdated?.Invoke(this, EventArgs.Empty);
                }
                }



            });
            // Runs after the list work, even if it threw, and reports the watch-list entry whose
            // code contains the sighting's code.
            var continuaition = task.ContinueWith(_ =>
            {
                Device found = WatchList?.ToList().Find(i => i.connect_code.Contains(device.connect_code));
                if (found != null)
                {
                    ListedDeviceFound?.Invoke(this, found);
                }
            });
            // Exceptions from either task are caught and dropped, so a caller awaiting
            // onDeviceFound sees no failure.
            try
            {
                await task;
                await continuaition;
            }
            catch (Exception)
            {
            }
        }

        protected void onDiscoveryStatusChanged(bool IsDiscoverying)
        {
            DiscoveryStatusChanged?.Invoke(this, IsDiscoverying);
        }



        public abstract void enable();
        public abstract void disable();

        public abstract DeviceInfo info(Device device);
        public abstract Task<IList<MeasureValue>> records(Device device, DateTime from, DateTime to);

        public void initialize(Device device)
        {
            _selectedDevice = device;
        }

        public void release()
        {
            _selectedDevice = null;
        }

        public Device save()
        {
            return _selectedDevice;
        }
        bool isUpdated;

        /// <summary>
        /// Fails through the handler at once if initialize chose no device; otherwise it returns
        /// before the records arrive, and results reach the caller only through the handler.
        /// </summary>
        public void queryValues(DateTime start, DateTime end, AppResultHandler<IEnumerable<MeasureValue>> handler)
        {
            if (_selectedDevice == null)
            {
                handler.Fail?.Invoke(new AppException("Must setup a device before query."));
                return;
            }
            List<MeasureValue> values = new List<MeasureValue>();
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Each record gets the chosen device's model and type and is marked unsynced
                    // before the whole list goes to Success.
                    foreach (var value in await records(_selectedDevice, start, end))
                    {
                        value.model = _selectedDevice.model;
                        value.model_type = _selectedDevice.type;
                        value.isSync = "false";
                        values.Add(value);
                    }
                    handler.Success?.Invoke(values);
                    isUpdated = false;
                }
                catch (Exception e)
                {
                    handler.Fail?.Invoke(e);
                    isUpdated = false;
                }
            });
        }

        /// <summary>
        /// Returns the internal list itself, which later sightings and reset keep changing under
        /// the lock.
        /// </summary>
        public IReadOnlyList<Device> NearbyDevices()
        {
            return _nearbyDevices;
        }

        public void refresh()
        {
            enable();
        }

        /// <summary>
        /// Starts the disconnect without waiting, empties the nearby list and restarts discovery
        /// through enable; the serial cache and the syncing list stay as they are.
        /// </summary>
        public void reset()
        {
            disconnectDevice();
            lock (_nearbyLock)
            {
                _nearbyDevices.Clear();
            }
            refresh();
        }

        public event EventHandler DeviceDisconnected;


        protected abstract Task updateDeviceTime(Device device);
        protected abstract Task turnOffDeviceAsync(Device device);
        protected abstract Task disconnectDevice();
        protected abstract Task updateForaDeviceSerialNumber(Device device);

        public void UpdateForaDeviceSerialNumber(Device device)
        {
            updateForaDeviceSerialNumber(device);
        }

        public void UpdateDeviceTime(Device device)
        {
            updateDeviceTime(device);
        }

        public void TurnOffDevice(Device device)
        {
            turnOffDeviceAsync(device);
        }

        protected virtual void OnDeviceDisconnected()
        {
            DeviceDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
