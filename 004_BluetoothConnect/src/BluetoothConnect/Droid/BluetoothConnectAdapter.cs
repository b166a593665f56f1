/*
 * Turns the event-driven Bluetooth LE operations of a BLEWorker into Task-based calls for a
 * BTDeviceManger caller. Each operation attaches handlers to worker events, sends a worker command
 * and completes a TaskCompletionSource when the matching event arrives; most handlers detach
 * themselves on their first call. The device-level operations run their steps in a fixed order: a
 * short delay, a connect that waits for service discovery, another delay, then the device command.
 * All operations share the one Worker and its events, so a handler attached by one operation also
 * fires for events caused by an overlapping one.
 */
using System;
using BLEApp;
using Android.Bluetooth;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using galratro.domain;
using Device = BLEApp.Device;
using BloodPressure = BLEApp.BloodPressure;
using DeviceInfo = BLEApp.DeviceInfo;

namespace BluetoothConnect.Droid
{
    /// <summary>
    /// The address, name and Guid are serialized, while the GATT handle and the service list sit in
    /// NonSerialized fields and are left out of serialized copies.
    /// </summary>
    [Serializable]
    public class BridgeDevice
    {
        public string Address { get; set; }

        [NonSerialized]
        BluetoothGatt _gatt;

        public BluetoothGatt Gatt
        {
            get { return _gatt; }
            set { _gatt = value; }
        }

        [NonSerialized]
        List<Service> _services;

        /// <summary>
        /// The getter creates an empty list whenever the backing field is null, so callers get a
        /// list even after deserialization or after assigning null.
        /// </summary>
        public List<Service> Services
        {
            get
            {
                if (_services == null)
                {
                    _services = new List<Service>();
                }

                return _services;
            }
            set { _services = value; }
        }

        public string Name { get; set; }

        public Guid Guid { get; set; }
    }

    /// <summary>
    /// Keeps a single BLEWorker for its lifetime and re-raises the worker's connect and disconnect
    /// events with the adapter as sender.
    /// </summary>
    public class BluetoothConnectAdapter : BTDeviceManger
    {
        public BLEWorker Worker { get; set;}
        public event EventHandler<DeviceConnectedEventArgs> DeviceConnected;
        public event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;
        public event EventHandler<BTDevice> DeviceFound;

        /// <summary>
        /// These forwarding subscriptions are never removed. They fire alongside any per-operation
        /// handler attached to the same worker event.
        /// </summary>
        public BluetoothConnectAdapter()
        {
            Worker = new BLEWorker();
            Worker.DeviceDisconnected += (object sender, DeviceDisconnectedEventArgs e) =>
            {
                if (DeviceDisconnected!=null)
                {
                    DeviceDisconnected(this, e);
                }
            };
            Worker.DeviceConnected += (object sender, DeviceConnectedEventArgs e) =>
            {
                if (DeviceConnected != null)
                {
                    DeviceConnected(this, e);
                }
            };
        }

        private void ConnectDevice(Device device)
        {
            this.Worker.ConnectDeviceWithMode(device, BLEWorker.ConnectionMode.Fora);
        }

        /// <summary>
        /// The task completes with the device carried by the ServiceDiscovered event, not with the
        /// argument, so callers see the discovered Services list. The task completes only on
        /// discovery; a plain connect is not enough. If discovery never happens, the task never
        /// completes.
        /// </summary>
        private Task<Device> ConnectDeviceWith(Device device)
        {
            var tcs = new TaskCompletionSource<Device>();
            EventHandler<DeviceConnectedEventArgs> handleDeviceConnected = null;
            // This handler only detaches itself. Completion waits for service discovery below.
            handleDeviceConnected = (object sender, DeviceConnectedEventArgs e) =>
            {
                Worker.DeviceConnected -= handleDeviceConnected;
            };
            Worker.DeviceConnected += handleDeviceConnected;

            EventHandler<ServiceDiscoveredEventArgs> handleServiceDiscovered = null;
            // The handler detaches before SetResult, so a second discovery event cannot reach it
            // and try to complete the source a second time.
            handleServiceDiscovered = (object sender, ServiceDiscoveredEventArgs e3) =>
            {
                Worker.ServiceDiscovered -= handleServiceDiscovered;
                Console.WriteLine(string.Format("Services Count:{0} ", e3.ServiceDiscoveredDevice.Services.Count));
                tcs.SetResult(e3.ServiceDiscoveredDevice);
            };
            Worker.ServiceDiscovered += handleServiceDiscovered;

            this.Worker.ConnectDeviceWithMode(device, BLEWorker.ConnectionMode.Fora);
            return tcs.Task;
        }

        private void ConnectDeviceNormalMode(Device device)
        {
            this.Worker.ConnectDeviceWithMode(device, BLEWorker.ConnectionMode.Normal);
        }

        /// <summary>
        /// Connects in ConnectionMode.Normal. One second after DeviceConnected it requests
        /// temperature notifications, and the task completes with the first TemperatureValueRead.
        /// Both handlers are attached before the connect command, so early events are not missed.
        /// </summary>
        public Task<ReceivedResult> ReadTemperature(Device device)
        {

            EventHandler<DeviceConnectedEventArgs> handleDeviceConnected = null;
            // The lambda is async and its delegate returns void. An exception thrown after the
            // await does not reach the task returned by ReadTemperature.
            handleDeviceConnected = async(object sender, DeviceConnectedEventArgs e) =>
            {
            Worker.DeviceConnected -= handleDeviceConnected;
            await Task.Delay(1 * 1000);
            Worker.NotifyTemperature();
            };
            Worker.DeviceConnected += handleDeviceConnected;




            var tcs = new TaskCompletionSource<ReceivedResult>();
            EventHandler<TemperatureValueReadArgs> handleTemperatureValueRead = null;
            handleTemperatureValueRead = (object sender, TemperatureValueReadArgs e) =>
            {
                Worker.TemperatureValueRead -= handleTemperatureValueRead;

                // The reading is labelled NormalTemperature and Temperature so that callers can
                // tell it apart from the other result kinds.
                var result = new ReceivedResult()
                {
                    ResultCommandType = CommandType.NormalTemperature,
                    ResultDataType = ResultType.Temperature,
                    Temperature = e.TemperatureValue
                };
                tcs.SetResult(result);
            };
            
            Worker.TemperatureValueRead += handleTemperatureValueRead;
            Worker.ConnectDeviceWithMode(device, BLEWorker.ConnectionMode.Normal);




            return tcs.Task;
        }

        /// <summary>
        /// Notifications are requested five seconds after ServiceDiscovered, not after
        /// DeviceConnected. The first HeartRateValueRead completes the task, and its HeartRateValue
        /// is stored in the result's BloodPressure field.
        /// </summary>
        public Task<ReceivedResult> ReadBloodPressure(Device device)
        {
            var tcs = new TaskCompletionSource<ReceivedResult>();
            EventHandler<HeartRateValueReadArgs> handleHeartRateValueRead = null;
            handleHeartRateValueRead = (object sender, HeartRateValueReadArgs e) =>
            {
                Worker.HeartRateValueRead -= handleHeartRateValueRead;

                var result = new ReceivedResult()
                {
                    ResultCommandType = CommandType.NormalBloodPressure,
                ResultDataType = ResultType.BloodPressure,
                    BloodPressure= e.HeartRateValue
                };
                tcs.SetResult(result);
            };
            Worker.HeartRateValueRead += handleHeartRateValueRead;

            EventHandler<DeviceConnectedEventArgs> handleDeviceConnected = null;
            // This handler does nothing but detach itself. The heart-rate request is driven by
            // service discovery below.
            handleDeviceConnected = (object sender, DeviceConnectedEventArgs e) =>
            {
                Worker.DeviceConnected -= handleDeviceConnected;
            };
            Worker.DeviceConnected += handleDeviceConnected;

            EventHandler<ServiceDiscoveredEventArgs> handleServiceDiscovered = null;
            handleServiceDiscovered = async(object sender, ServiceDiscoveredEventArgs e3) =>
            {
                Worker.ServiceDiscovered -= handleServiceDiscovered;
                Console.WriteLine(string.Format("Services Count:{0} ", e3.ServiceDiscoveredDevice.Services.Count));
                await Task.Delay(5 * 1000);
                Worker.NotifyHeartRate();
            };
            Worker.ServiceDiscovered += handleServiceDiscovered;


            Worker.ConnectDeviceWithMode(device, BLEWorker.ConnectionMode.Normal);

            return tcs.Task;
        }

        /// <summary>
        /// Works on whatever device the Worker is connected to. It first asks for the record count
        /// of indexOfUser, then for each record and its time. The task completes in one of three
        /// ways: with the filtered composite result, with NoResult when the count is zero or less,
        /// or with NoResponse if a disconnect comes first.
        /// </summary>
        private Task<ReceivedResult> ReadDeviceRecord(int indexOfUser, DateTime fromDate, DateTime toDate, bool needToClear=false)
        {
            var completed = false;
            var tcs = new TaskCompletionSource<ReceivedResult>();
            // A toDate more than one day ahead is pulled back to now. For example, now plus three
            // days becomes now, while now plus twelve hours is kept.
            if (toDate > DateTime.Now.AddDays(1))
            {
                toDate = DateTime.Now;
            }
            EventHandler<NumberOfRecordReadEventArgs> handleNumberOfRecord = null;
            handleNumberOfRecord = (object sender, NumberOfRecordReadEventArgs e) =>
            {
                Worker.NumberOfDataRead -= handleNumberOfRecord;

                int numberOfData = e.NumberOfData;
                if (numberOfData > 0)
                {
                    // All record requests are sent first, then all time requests, each running
                    // from the highest index down to 0. With a count of 3 the order is records 2,
                    // 1, 0 and then times 2, 1, 0.
                    for (int i = numberOfData - 1; i >= 0; i--)
                    {
                        Worker.ReadRecordWithUserByRecordIndex(indexOfUser, i);
                    }
                    for (int i = numberOfData - 1; i >= 0; i--)
                    {
                        this.Worker.ReadRecordTimeWithUserByRecordIndex(indexOfUser, i);
                    }
                }
                else
                {
                    // Setting completed tells the disconnect handler that a result already exists,
                    // so a later disconnect does not try to report NoResponse.
                    completed = true;
                    var result = new ReceivedResult()
                    {
                        ResultDataType = ResultType.NoResult,
                    };
                    tcs.SetResult(result);
                }

            };
            Worker.NumberOfDataRead += handleNumberOfRecord;

            EventHandler<BluetoothComposeResultCreatedEventArgs> handleBluetoothComposeResultCreated = null;
            handleBluetoothComposeResultCreated = (object sender, BluetoothComposeResultCreatedEventArgs e) =>
            {
                var result = new ReceivedResult()
                                {
                    ResultCommandType = CommandType.ForaMeasureRecord,
                    ResultDataType = ResultType.BloodPressureGlucoseRecord,
                    BloodPressures = new List<BloodPressure>(),
                    BloodGlucoses = new List<BloodGlucose>()
                };



                // Both bounds are exclusive, so a record stamped exactly at fromDate or exactly at
                // toDate is dropped. The same filter is used for glucose below.
                var bloodPressures = e.Result.BloodPressures.Where(bloodPressure => bloodPressure.TimeStamp > fromDate && bloodPressure.TimeStamp < toDate).ToList();
                result.BloodPressures.AddRange(bloodPressures);

                var glucoses = e.Result.BloodGlucoses.Where(glucose => glucose.TimeStamp > fromDate && glucose.TimeStamp < toDate).ToList();
                result.BloodGlucoses.AddRange(glucoses);
                completed = true;
                tcs.SetResult(result);
                Worker.BluetoothComposeResultCreated -= handleBluetoothComposeResultCreated;
            };
            Worker.BluetoothComposeResultCreated += handleBluetoothComposeResultCreated;

            // This continuation detaches the compose handler on every outcome, including NoResult
            // and NoResponse, where the handler never ran.
            tcs.Task.ContinueWith(
              task => Worker.BluetoothComposeResultCreated -= handleBluetoothComposeResultCreated);



            // The disconnect handler is attached only after this request is sent, so a disconnect
            // raised synchronously during the call would not be seen.
            Worker.ReadNumberOfRecordWithUserIndex(indexOfUser);



            EventHandler<DeviceDisconnectedEventArgs> handleDeviceDisconnected = null;
            handleDeviceDisconnected = (object sender, DeviceDisconnectedEventArgs e) =>
            {
                Worker.NumberOfDataRead -= handleNumberOfRecord;
                if (!completed)
                {
                    // TrySetResult is used because a result may already have been set. The count
                    // handler is detached here too, in case the count never arrived.
                    tcs.TrySetResult(new ReceivedResult()
                    {
                        ResultDataType = ResultType.NoResponse,
                    });
                }

            };
            Worker.DeviceDisconnected += handleDeviceDisconnected;

            tcs.Task.ContinueWith(
              task => Worker.DeviceDisconnected -= handleDeviceDisconnected);

            return tcs.Task;
        }

        #region device action

        /// <summary>
        /// Always reads user index 1. The wrapping task completes with the records, or faults if
        /// an exception occurs inside Task.Run.
        /// </summary>
        public Task<IList<MeasureValue>> records(BTDevice device, DateTime from, DateTime to)
        {
            var tcs = new TaskCompletionSource<IList<MeasureValue>>();
           
            Task.Run(async () =>
            {
                try
                {
                var result = await ReadDeviceRecord(1, from, to);
                List<MeasureValue> model = new List<MeasureValue>();
                // TransferToMeasureValue turns the composite result into the flat measure list. A
                // NoResult or NoResponse result goes through the same conversion.
                model.AddRange(result.TransferToMeasureValue());
                tcs.SetResult(model);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Reads the fora measure record.All Condition Have to be Completed
        /// </summary>
        /// <returns>The fora measure record.</returns>
        public async Task<ReceivedResult> ReadForaMeasureRecord(Device device,int indexOfUser, DateTime fromDate, DateTime toDate, bool needToClear = false)
        {
            // The fixed waits mean the call takes at least ten seconds before any record is read:
            // five seconds before connecting and five more after discovery.
            await Task.Delay(5 * 1000);
            var tcs = new TaskCompletionSource<ReceivedResult>();

            //Connect Device
            var newDevice = await this.ConnectDeviceWith(device);
            newDevice.Services.ForEach(obj => Console.WriteLine(obj.Name ?? ""));

            await Task.Delay(5 * 1000);
            var receivedResult = await this.ReadDeviceRecord(indexOfUser, fromDate, toDate, needToClear);

            receivedResult.BloodPressures?.ForEach(obj => Console.WriteLine(string.Format("ReadHeartRateRecordWaitConnnect Systolic:{0}", obj.Systolic)));
            receivedResult.BloodGlucoses?.ForEach(obj => Console.WriteLine(string.Format("ReadHeartRateRecordWaitConnnect GlucoseValue:{0}", obj.GlucoseValue)));

            // Clearing runs only after the records have been read, so the returned result still
            // holds the data that was removed from the device.
            if (needToClear)
            {
                var removeResult = await RemoveRecords(indexOfUser);
                Console.WriteLine(string.Format("RemoveRecords Code:{0}", removeResult));
            }


            // The local source is completed but never handed out. Callers get receivedResult
            // directly as the return value.
            tcs.SetResult(receivedResult);
            return receivedResult;
        }

        /// <summary>
        /// Updates the device time.
        /// </summary>
        /// <returns>The device time.</returns>
        /// <param name="device">Device.</param>
        /// <param name="time">Time.</param>
        public async Task<DateTime> UpdateDeviceTime(Device device, DateTime time)
        {
            // Waits two seconds, then connects and waits for discovery, then waits two more
            // seconds before sending the new time.
            await Task.Delay(2 * 1000);
            var tcs = new TaskCompletionSource<DateTime>();

            //Connect Device
            var newDevice = await this.ConnectDeviceWith(device);
            newDevice.Services.ForEach(obj => Console.WriteLine(obj.Name ?? ""));

            await Task.Delay(2 * 1000);

            EventHandler<DeviceTimeUpdatedEventArgs> handleDeviceTimeUpdated = null;
            handleDeviceTimeUpdated = (object sender, DeviceTimeUpdatedEventArgs e) =>
            {
                Worker.DeviceTimeUpdated -= handleDeviceTimeUpdated;
                tcs.TrySetResult(e.DeviceTime);
            };
            Worker.DeviceTimeUpdated += handleDeviceTimeUpdated;


            // The method returns the requested time as soon as the command is sent. The time the
            // device reports in DeviceTimeUpdated only completes the local source.
            Worker.UpdateDeviceTime(time);


            return time;
        }

        /// <summary>
        /// Completes with the Code carried by RecordRemoved. The handler is removed by the
        /// continuation, so it stays attached until the first RecordRemoved event arrives.
        /// </summary>
        private Task<int> RemoveRecords(int indexOfUser)
        {
            var tcs = new TaskCompletionSource<int>();
            EventHandler<RecordRemovedEventArgs> handleRecordRemoved = null;
            handleRecordRemoved = (object sender, RecordRemovedEventArgs e) =>
            {
                tcs.SetResult(e.Code);
            };
            Worker.RecordRemoved += handleRecordRemoved;

            tcs.Task.ContinueWith(
              task => Worker.RecordRemoved -= handleRecordRemoved);

            Worker.ClearRecordWithUserIndex(indexOfUser);
            return tcs.Task;

        }

        /// <summary>
        /// Connects through the same discovery wait as the other device operations, sends the
        /// turn-off command, then returns 0 without waiting for DeviceTurnOff.
        /// </summary>
        public async Task<int> TurnOffDevice(Device device)
        {
            await Task.Delay(2 * 1000);
            var tcs = new TaskCompletionSource<int>();

            //Connect Device
            var newDevice = await this.ConnectDeviceWith(device);
            await Task.Delay(2 * 1000);

            EventHandler<DeviceTurnOffEventArgs> handleDeviceTurnOff = null;
            handleDeviceTurnOff = (object sender, DeviceTurnOffEventArgs e) =>
            {
                Worker.DeviceTurnOff -= handleDeviceTurnOff;
                tcs.TrySetResult(0);
            };
            Worker.DeviceTurnOff += handleDeviceTurnOff;


            Worker.TurnOffForaDevice();


            return 0;

        }

        /// <summary>
        /// Unlike TurnOffDevice, this does not connect first. After a two-second delay it sends the
        /// command to whatever device the Worker currently holds.
        /// </summary>
        async Task<int> TurnOffForaDevice()
        {
            await Task.Delay(2 * 1000);
            var tcs = new TaskCompletionSource<int>();

            EventHandler<DeviceTurnOffEventArgs> handleDeviceTurnOff = null;
            handleDeviceTurnOff = (object sender, DeviceTurnOffEventArgs e) =>
            {
                Worker.DeviceTurnOff -= handleDeviceTurnOff;
                tcs.TrySetResult(0);
            };
            Worker.DeviceTurnOff += handleDeviceTurnOff;


            Worker.TurnOffForaDevice();


            return 0;

        }

        public void startSearch(int timeout = -1)
        {
        }

        public void stopSearch()
        {
        }

        /// <summary>
        /// Scans for the given number of seconds. Each DeviceDiscovered event raises DeviceFound
        /// with the device converted by ToBTDevice, so a device reported twice is raised twice. The
        /// handler is detached only after scanning stops.
        /// </summary>
        public async Task ScanDevice(int second)
        {
            List<Device> results = new List<Device>();
            EventHandler<DeviceDiscoveredEventArgs> handleDeviceDiscovered = (object sender, DeviceDiscoveredEventArgs e) =>
            {
                results.Add(e.DiscoveredDevice);
                Console.WriteLine(string.Format("e.DiscoveredDevice:{0};{1}", e.DiscoveredDevice.Name, e.DiscoveredDevice.ID));
                if (this.DeviceFound != null)
                {
                    DeviceFound(this,e.DiscoveredDevice.ToBTDevice());
                }
            };
            Worker.DeviceDiscovered += handleDeviceDiscovered;

            await Worker.BeginScanningForDevices(second);
            Worker.StopScanningForDevices();

            Worker.DeviceDiscovered -= handleDeviceDiscovered;
        }

        /// <summary>
        /// Connects and reads the FORA serial number, the device information the callers use.
        /// </summary>
        public async Task<DeviceInfo> info(BTDevice device)
        {
            // The BTDevice is converted with ToDevice before connecting, and the returned
            // DeviceInfo carries only the serial number.
            var serialNumber = await ReadForaDeviceSerialNumber(device.ToDevice());
            return new DeviceInfo { SerialNumber = serialNumber };
        }

        /// <summary>
        /// Runs the usual sequence of a two-second delay, a connect with discovery wait and another
        /// two-second delay, then reads the serial number.
        /// </summary>
        public async Task<string> ReadForaDeviceSerialNumber(Device device)
        {
            await Task.Delay(2 * 1000);
            //Connect Device
            var newDevice = await this.ConnectDeviceWith(device);
            await Task.Delay(2 * 1000);

            return await this.ReadSerialNumber();
        }

        /// <summary>
        /// Same connect sequence as the serial-number read, but with one-second delays. The body
        /// records are then read for indexOfUser.
        /// </summary>
        public async Task<ReceivedResult> ReadForaBodyDatas(Device device, int indexOfUser)
        {
            await Task.Delay(1 * 1000);
            var newDevice = await this.ConnectDeviceWith(device);
            await Task.Delay(1 * 1000);

            return await this.ReadBodyRecordData(indexOfUser);
        }

        /// <summary>
        /// Asks for the record count, stores it in Worker.CurrentMaxRecord, then requests each body
        /// record from the highest index down to 0. The task completes with the WeightScaleRecords
        /// of the first WeightScaleRecordEvent. A count of zero or less gives an empty
        /// ReceivedResult.
        /// </summary>
        Task<ReceivedResult> ReadBodyRecordData(int indexOfUser)
        {
            var tcs = new TaskCompletionSource<ReceivedResult>();

            EventHandler<WeightScaleRecordArgs> handleWeightScaleRead = null;
            handleWeightScaleRead = (object sender, WeightScaleRecordArgs e) =>
            {
                Worker.WeightScaleRecordEvent -= handleWeightScaleRead;
                ReceivedResult recordOperation = e.@record;
                var results = new ReceivedResult()
                {
                    ResultCommandType = CommandType.NormalWeightScaleRecord,
                    ResultDataType = ResultType.WeightScaleRecord,
                    WeightScaleRecords = recordOperation.WeightScaleRecords,
                };

                // Weights are logged after the result is set, from the same event record whose
                // list was copied into the result.
                tcs.SetResult(results);
                for (int i = 0; i < results.WeightScaleRecords.Count; i++)
                {
                    Console.WriteLine("ReadData in Task :" + e.@record.WeightScaleRecords[i].mWeight.ToString());
                }
            };
            Worker.WeightScaleRecordEvent += handleWeightScaleRead;

            EventHandler<NumberOfRecordReadEventArgs> handleNumberOfRecord = null;
            handleNumberOfRecord = (object sender, NumberOfRecordReadEventArgs e) =>
            {
                Worker.NumberOfDataRead -= handleNumberOfRecord;
                int numberOfData = e.NumberOfData;
                // CurrentMaxRecord is set before any body record is requested, so the Worker knows
                // the count before the replies begin.
                Worker.CurrentMaxRecord = numberOfData;
                if (numberOfData > 0)
                {
                    for (int i = numberOfData - 1; i >= 0; i--)
                    {
                        Worker.ReadBodyRecordNumbers(indexOfUser, i);
                    }
                }
                else
                {
                    tcs.SetResult(new ReceivedResult());
                }

                // The clear command is sent in both branches, right after the read requests and
                // before any record event arrives. Its task is not awaited.
                var result = RemoveRecords(indexOfUser);
            };
            Worker.NumberOfDataRead += handleNumberOfRecord;

            Worker.ReadNumberOfRecordWithUserIndex(indexOfUser);

            return tcs.Task;
        }

        /// <summary>
        /// Reads the serial number.
        /// </summary>
        /// <returns>The serial number.</returns>
        Task<string> ReadSerialNumber()
        {
            var tcs = new TaskCompletionSource<string>();

            EventHandler<SerailNumberReadArgs> handleSerailNumberRead = null;
            // TrySetResult is used here, so a repeated completion would be ignored rather than
            // throw.
            handleSerailNumberRead = (object sender, SerailNumberReadArgs e) =>
            {
                Worker.SerailNumberRead -= handleSerailNumberRead;
                tcs.TrySetResult(e.SerialNumber);
                Console.WriteLine("SerialNumber is :" + e.SerialNumber);
            };
            Worker.SerailNumberRead += handleSerailNumberRead;
            Worker.ReadSerialNumber();
            return tcs.Task;
        }

        /// <summary>
        /// The returned task completes with true when the handler sees the disconnect, which it
        /// also logs.
        /// </summary>
        public Task<bool> DisconnectDevice()
        {
            var tcs = new TaskCompletionSource<bool>();
            EventHandler<DeviceDisconnectedEventArgs> handleDeviceDisconnected = null;
            handleDeviceDisconnected = (object sender, DeviceDisconnectedEventArgs e) =>
            {
                Worker.DeviceDisconnected -= handleDeviceDisconnected;
                Console.WriteLine(e.DisconnectedDevice.Name + " disconnected");
                tcs.TrySetResult(true);
            };
            // The constructor's forwarding handler also sees this disconnect, so the adapter's
            // DeviceDisconnected event fires in addition to this completion.
            Worker.DeviceDisconnected += handleDeviceDisconnected;


            Worker.DisconnectDevice();
            return tcs.Task;
        }

    #endregion
    }
}
