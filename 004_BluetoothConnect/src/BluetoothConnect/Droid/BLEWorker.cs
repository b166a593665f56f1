/*
 * Wraps the Android Bluetooth LE adapter for a measurement app: it scans for devices, connects by
 * address, subscribes to measurement characteristics and raises C# events with decoded readings.
 * BLEWorker handles scanning, as the ILeScanCallback, and outgoing commands. The nested
 * GattCallback receives the GATT callbacks and reads and writes BLEWorker's state through its
 * Parent reference. After a connection, OnServicesDiscovered records the services and enables
 * notifications: on the temperature and blood pressure measurement characteristics, or on the
 * ForaCharacteristic alone when IsForaSpecial is set. Commands for that characteristic go through
 * a queue that sends one at a time, with IsRunning marking the one in flight; most reply handlers
 * in OnCharacteristicChanged clear it and restart the queue. Multi-reply reads (record lists,
 * serial numbers, weight data) collect in DeviceResponse, SerialNumber and a byte buffer until
 * complete, then go out as one event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using Android.OS;
using Android.Bluetooth;
using Android.App;
using Android.Content;
using Android.Content.PM;

using BLEApp;

using System.Threading.Tasks;

namespace BluetoothConnect.Droid
{

    /// <summary>
    /// Acts as its own LE scan callback through OnLeScan, so the same instance is passed to both
    /// StartLeScan and StopLeScan. Extending Java.Lang.Object is what lets a managed class
    /// implement the Java callback interface under the Android bridge.
    /// </summary>
    public class BLEWorker : Java.Lang.Object, global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback
    {
        #region Delegation

        /// <summary>
        /// Raised from OnLeScan at most once per address within a scan, carrying a freshly
        /// generated Guid as the device ID and the RSSI of the first sighting only.
        /// </summary>
        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

        /// <summary>
        /// Raised from GattCallback.OnConnectionStateChange with the BluetoothGatt object as
        /// sender, only when the connected address matches exactly one entry in DiscoveredDevices.
        /// </summary>
        public event EventHandler<DeviceConnectedEventArgs> DeviceConnected;

        /// <summary>
        /// Raised only when the disconnected address matches exactly one discovered device; the
        /// Device it carries is filled with Name and ID but not Address.
        /// </summary>
        public event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;

        /// <summary>
        /// Raised at the end of OnServicesDiscovered, after the service list has been rebuilt and
        /// the notification subscriptions have been requested.
        /// </summary>
        public event EventHandler<ServiceDiscoveredEventArgs> ServiceDiscovered;

        /// <summary>
        /// Raised when a reply whose second byte is 0x2B arrives; the sender passed is the raw
        /// reply byte array rather than the worker or the callback.
        /// </summary>
        public event EventHandler<NumberOfRecordReadEventArgs> NumberOfDataRead;

        /// <summary>
        /// Carries single temperature and blood pressure readings as they are notified, and also
        /// the sorted combined record list once every expected record of a read-out has arrived.
        /// </summary>
        public event EventHandler<BluetoothComposeResultCreatedEventArgs> BluetoothComposeResultCreated;
        /// <summary>
        /// special for FORA 
        /// </summary>
        public event EventHandler<BluetoothComposeResultCreatedEventArgs> BluetoothResultZero;

        /// <summary>
        /// Raised alongside BluetoothComposeResultCreated for each temperature notification, with
        /// the same decoded value.
        /// </summary>
        public event EventHandler<TemperatureValueReadArgs> TemperatureValueRead;

        /// <summary>
        /// Raised for blood pressure measurement and intermediate cuff pressure notifications,
        /// carrying the whole decoded blood pressure object.
        /// </summary>
        public event EventHandler<HeartRateValueReadArgs> HeartRateValueRead;

        /// <summary>
        /// Raised only by the update-time reply (second byte 0x33); the read-time reply is decoded
        /// and logged without any event.
        /// </summary>
        public event EventHandler<DeviceTimeUpdatedEventArgs> DeviceTimeUpdated;

        /// <summary>
        /// Raised by the reply whose second byte is 0x52, with a fixed Code value.
        /// </summary>
        public event EventHandler<RecordRemovedEventArgs> RecordRemoved;

        /// <summary>
        /// Raised by the reply whose second byte is 0x50; unlike the other replies, that handler
        /// does not restart the command queue.
        /// </summary>
        public event EventHandler<DeviceTurnOffEventArgs> DeviceTurnOff;

        /// <summary>
        /// Raised once both serial-number halves have arrived and been joined into one hex string.
        /// </summary>
        public event EventHandler<SerailNumberReadArgs> SerailNumberRead;

        /// <summary>
        /// Starts with an empty handler, which is why BeginScanningForDevices can invoke it without
        /// a null check.
        /// </summary>
        public event EventHandler ScanTimeoutElapsed = delegate { };

        /// <summary>
        /// Raised when the number of assembled weight records reaches CurrentMaxRecord; the args
        /// carry the full accumulated list.
        /// </summary>
        public event EventHandler<WeightScaleRecordArgs> WeightScaleRecordEvent;

        #endregion

        #region PropertyChanged


        // ※ “Error when scan Blood Glucose device” to reset the field before read.
        private DeviceResponseQueue DeviceResponse { get; set; }
         
        /// <summary>
        /// Set by ReadNumberOfRecordWithUserIndex, ClearRecordWithUserIndex and the record-reading
        /// methods to the user index they were last called with.
        /// </summary>
        public int CurrentUserIndex { get; set; }

        /// <summary>
        /// Set by the two record-reading methods to the record index they were last called with.
        /// </summary>
        public int CurrentRecordIndex { get; set; }

        /// <summary>
        /// Clear Bp and BG use same char;
        /// </summary>
        /// <value><c>true</c> if need to clear record; otherwise, <c>false</c>.</value>
        public bool NeedToClearRecord { get; set; }

        /// <summary>
        /// Current max record number from device in user.
        /// </summary>
        /// <value>The max record.</value>
        public int CurrentMaxRecord { get; set; }

        public BluetoothManager BLEManager { get; set; }

        public global::Android.Bluetooth.BluetoothAdapter BLEAdapter { get; set; }

        /// <summary>
        /// One callback instance serves every ConnectGatt call made by this worker, so its
        /// per-connection state (CurrentDevice, the weight buffer, the discovery flag) carries
        /// across reconnects.
        /// </summary>
        public GattCallback BLECallback { get; set; }

        /// <summary>
        /// True between StartLeScan and StopLeScan. It lets the timeout in BeginScanningForDevices
        /// skip stopping and raising the event when StopScanningForDevices or a connect has already
        /// ended the scan.
        /// </summary>
        private bool IsScanning { get; set; }

        /// <summary>
        /// Selects which characteristics OnServicesDiscovered subscribes to; ConnectDeviceWithMode
        /// maps it onto the IsForaSpecial flag before connecting.
        /// </summary>
        public enum ConnectionMode
        {
            Normal = 0,
            Fora = 1
        }

        /// <summary>
        /// Read in OnServicesDiscovered: true subscribes only to the ForaCharacteristic, false
        /// subscribes to the temperature and blood pressure measurement characteristics.
        /// </summary>
        public bool IsForaSpecial { get; set; }

        /// <summary>
        /// Gets the discovered devices.
        /// </summary>
        /// <value>The discovered devices.</value>
        protected Dictionary<Guid, BridgeDevice> DiscoveredDevices { get; set; }

        /// <summary>
        /// Gets the devices currently connected to this adapter
        /// </summary>
        /// <value>The connected devices.</value>
        protected BridgeDevice ConnectedDevice { get; set; }

        /// <summary>
        /// Set by SetNoticeValue and SendForaCommand; shared with ExecCommandQueueAsync, which
        /// writes through whatever is stored here at send time.
        /// </summary>
        private BluetoothGattService CurrentBluetoothGattService { get; set; }

        /// <summary>
        /// ExecCommandQueueAsync writes each queued command to this characteristic as it stands
        /// when the command is sent, not to the UUIDs stored in the Command itself.
        /// </summary>
        private BluetoothGattCharacteristic CurrentBluetoothGattCharacteristic { get; set; }

        /// <summary>
        /// True while a command has been written and its reply not yet handled, which keeps
        /// ExecCommandQueueAsync from sending the next one. The reply handlers in GattCallback set
        /// it back to false, and three command methods clear it before sending.
        /// </summary>
        private bool IsRunning { get; set; }

        /// <summary>
        /// Commands wait here in first-in, first-out order; each ExecCommandQueueAsync call that
        /// finds IsRunning false removes and sends exactly one.
        /// </summary>
        private Queue<Command> CommandQueue { get; set; }

        /// <summary>
        /// Declared async void, so callers cannot await the send and receive no result from it.
        /// Each call sends at most one command, and the queue drains only as reply handlers call
        /// this again.
        /// </summary>
        private async void ExecCommandQueueAsync()
        {
            await Task.Delay(300);

            if (CommandQueue.Count > 0 && !IsRunning)
            {
                var cmd = CommandQueue.Dequeue();
                // Set before the write so that the next queued command stays in the queue until
                // this command's reply has been handled.
                IsRunning = true;

                foreach (var item in cmd.Content)
                {
                    Console.WriteLine("FORA gatt commend send:" + item.ToString());
                }

                // The characteristic used here is the one last stored by SendForaCommand or
                // SetNoticeValue.
                if (ConnectedDevice.Gatt != null && CurrentBluetoothGattCharacteristic != null)
                {
                    // Local notification is switched on again for every send, so the device's
                    // reply reaches OnCharacteristicChanged, where the queue is released.
                    ConnectedDevice.Gatt.SetCharacteristicNotification(CurrentBluetoothGattCharacteristic, true);
                    CurrentBluetoothGattCharacteristic.SetValue(cmd.Content);
                    // The Default write type requests a write with response, and the outcome is
                    // reported through OnCharacteristicWrite.
                    CurrentBluetoothGattCharacteristic.WriteType = GattWriteType.Default;
                    var writeResult = ConnectedDevice.Gatt.WriteCharacteristic(CurrentBluetoothGattCharacteristic);
                    Console.WriteLine($"FORA gatt writeResult:{writeResult}");
                    // A read is requested right after the write. Its value appears only in the
                    // OnCharacteristicRead log; the replies that drive the queue come through
                    // OnCharacteristicChanged.
                    var readeResult = ConnectedDevice.Gatt.ReadCharacteristic(CurrentBluetoothGattCharacteristic);
                    Console.WriteLine($"FORA gatt readeResult:{readeResult}");
                }
            }
        }


        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothConnect.Droid.BLEWorker"/> class.
        /// </summary>
        public BLEWorker()
        {

            // Keyed by a Guid made at each discovery. Because BeginScanningForDevices clears this,
            // a device gets a new ID on every scan.
            DiscoveredDevices = new Dictionary<Guid, BridgeDevice>();
            // The BluetoothManager is taken from the application context, so the worker does not
            // need an Activity to be constructed.
            BLEManager = (BluetoothManager)Android.App.Application.Context.GetSystemService(Context.BluetoothService);

            BLEAdapter = BLEManager.Adapter;
            // The callback keeps a back reference to this worker to raise its events and update
            // its connection and command state.
            BLECallback = new GattCallback(this);
            CommandQueue = new Queue<Command>();
        }


        #endregion


        #region BluetoothAdapter implementation

        //whether device is support ble
        public bool IsSupportBLE()
        {
            // Reports whether the hardware declares Bluetooth LE support; it says nothing about
            // whether Bluetooth is currently switched on.
            PackageManager packageManager = Android.App.Application.Context.PackageManager;
            return packageManager.HasSystemFeature(PackageManager.FeatureBluetoothLe);
        }

        /// <summary>
        /// Search device;
        /// </summary>
        /// <param name="timeoutSecond">Timeout.</param>
        public async Task BeginScanningForDevices(int timeoutSecond)
        {
            System.Console.WriteLine("Starting a scan for devices.");
            // Clearing here gives every device found in this scan a new Guid, and lets OnLeScan
            // report devices already seen in earlier scans again.
            DiscoveredDevices.Clear();
            IsScanning = true;
            BLEAdapter.StartLeScan(this);
            // When timeoutSecond is zero or negative there is no wait at all, so the scan is
            // stopped and ScanTimeoutElapsed raised right after it starts.
            if (timeoutSecond > 0)
            {
                await Task.Delay(timeoutSecond * 1000);
            }
            // IsScanning is false here if StopScanningForDevices or ConnectDeviceWithAddress ended
            // the scan during the wait, and then no timeout event is raised. Example:
            // BeginScanningForDevices(10) followed by a connect after 3 seconds leaves the flag
            // false when the 10 seconds end.
            if (IsScanning)
            {
                System.Console.WriteLine("Scan timeout has elapsed.");
                IsScanning = false;
                BLEAdapter.StopLeScan(this);
                ScanTimeoutElapsed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Stops the scana.
        /// </summary>
        public void StopScanningForDevices()
        {
            // Guarded by the flag, so stopping twice, or stopping when no scan is running, does
            // nothing.
            if (IsScanning)
            {
                System.Console.WriteLine("StopScanningForDevices");
                IsScanning = false;
                BLEAdapter.StopLeScan(this);
            }
        }

        //Search Callback
        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            // The check runs against a copy, and the new entry is added to DiscoveredDevices,
            // so repeated scan callbacks for the same address raise DeviceDiscovered only once.
            var temporalDevices = new Dictionary<Guid, BridgeDevice>(DiscoveredDevices);

            // Duplicates are found by address rather than Guid, since each new discovery invents a
            // fresh Guid.
            if (temporalDevices.Values.Where(d => d.Address == device.Address).Count() == 0)
            {
                Guid guid = System.Guid.NewGuid();
                BridgeDevice bridgeDevice = new BridgeDevice()
                {
                    Address = device.Address,
                    Name = device.Name,
                    Guid = guid
                };
                // Stored before the event is raised, so a second callback for this address during
                // the same scan finds it and is ignored.
                DiscoveredDevices.Add(guid, bridgeDevice);
                System.Console.WriteLine($"Name:{bridgeDevice.Name}, Address:{bridgeDevice.Address}, RSSI:{rssi}");
                // With no subscriber the device is still recorded, so it can be connected to later
                // without an event having been handled.
                if (DeviceDiscovered != null)
                {
                    DeviceDiscovered(this, new DeviceDiscoveredEventArgs()
                    {
                        DiscoveredDevice = new Device()
                        {
                            Name = bridgeDevice.Name,
                            ID = bridgeDevice.Guid,
                            Address = bridgeDevice.Address,
                            Rssi = rssi
                        }
                    });
                }
            }
        }

        //Connect
        public void ConnectDeviceWithMode(Device device, ConnectionMode mode)
        {
            // Normal clears IsForaSpecial and Fora sets it. The flag must be set before connecting
            // because OnServicesDiscovered reads it when choosing subscriptions.
            if (mode == ConnectionMode.Normal)
            {
                IsForaSpecial = false;
            }
            else
            {
                IsForaSpecial = true;
            }
            ConnectDeviceWithAddress(device.Address);
        }

        /// <summary>
        /// Connects in normal mode, the same as ConnectDeviceWithMode with ConnectionMode.Normal.
        /// </summary>
        public void ConnectDevice(Device device)
        {

            IsForaSpecial = false;
            ConnectDeviceWithAddress(device.Address);
        }

        /// <summary>
        /// Only starts the connection attempt; success or failure arrives later in
        /// GattCallback.OnConnectionStateChange.
        /// </summary>
        private void ConnectDeviceWithAddress(string address)
        {
            // A colon-separated MAC address has six two-digit hex pairs plus five colons, 12 + 5 =
            // 17 characters; any other length is rejected with an exception before Android sees
            // it.
            if (string.IsNullOrEmpty(address) || address.Length != 17)
            {
                throw new ArgumentException("Check device's address");
            }
            // Stopping the scan here also clears IsScanning, which keeps the pending timeout in
            // BeginScanningForDevices from raising ScanTimeoutElapsed.
            if (IsScanning)
            {
                StopScanningForDevices();
            }
            var dev = BLEAdapter.GetRemoteDevice(address);
            // autoConnect false asks for a direct connection attempt; BLECallback receives every
            // state, service and characteristic event for this connection.
            dev.ConnectGatt(Android.App.Application.Context, false, BLECallback);
        }

        //Disconnect
        public void DisconnectDevice()
        {
            // ConnectedDevice is set only by the GATT callback, so this does nothing before a
            // connection has completed.
            if (ConnectedDevice != null && ConnectedDevice.Gatt != null)
            {
                ConnectedDevice.Gatt.Disconnect();
                // Close releases the Android GATT client, and setting Gatt to null afterwards
                // makes a second call a no-op.
                ConnectedDevice.Gatt.Close();
                ConnectedDevice.Gatt = null;
            }
        }

        #endregion


        #region Operation

        /// <summary>
        /// Needs a connected device whose services are known, since the lookup goes through
        /// ConnectedDevice.Gatt. It throws when there is no connection or when either UUID is not
        /// found on the device.
        /// </summary>
        private void SetNoticeValue(string serviceUuid, string characteristicUuid)
        {
            if (ConnectedDevice == null)
            {
                throw new Exception("Must connect device and get services first.");
            }

            // UUID strings are lowercased before parsing; GetService returns null for a service
            // the device lacks, and the check below turns that into an exception.
            CurrentBluetoothGattService = ConnectedDevice.Gatt.GetService(Java.Util.UUID.FromString(serviceUuid.ToLower()));
            if (CurrentBluetoothGattService == null)
            {
                throw new Exception("check Service UUID");
            }

            CurrentBluetoothGattCharacteristic = CurrentBluetoothGattService.GetCharacteristic(Java.Util.UUID.FromString(characteristicUuid.ToLower()));
            if (CurrentBluetoothGattCharacteristic == null)
            {
                throw new Exception("check Characteristic UUID");
            }

            // This enables delivery on the Android side only; the device itself begins sending
            // after the descriptor write below.
            ConnectedDevice.Gatt.SetCharacteristicNotification(CurrentBluetoothGattCharacteristic, true);

            // 0x2902 is the Client Characteristic Configuration descriptor from the Bluetooth
            // specification; writing it tells the device to push value changes.
            BluetoothGattDescriptor descriptor = CurrentBluetoothGattCharacteristic.GetDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
            if (descriptor == null)
            {
                // A characteristic without this descriptor keeps local notification switched on,
                // but nothing is written to the device.
                return;
            }
            // This always writes the indication value, unlike OnServicesDiscovered, which picks
            // indication or notification from the characteristic's properties.
            descriptor.SetValue(BluetoothGattDescriptor.EnableIndicationValue.ToArray());

            // WriteDescriptor only reports whether the write was started; the device's answer is
            // not waited for.
            var writeResult = ConnectedDevice.Gatt.WriteDescriptor(descriptor);
            Console.WriteLine($"SetNoticeValue writeResult:{writeResult}");
        }

        /// <summary>
        /// Enabledr the notification on the user manual record measurement
        /// </summary>
        public void NotifyHeartRate()
        {

            // Subscribes to the blood pressure measurement characteristic, whose decoded values
            // are raised as HeartRateValueRead and BluetoothComposeResultCreated.
            SetNoticeValue(BLEApp.ExtensionMethods.BloodPressureService, BLEApp.ExtensionMethods.BloodPressureMeasurementCharacteristic);
        }

        /// <summary>
        /// Enabledr the notification on the user manual record measurement
        /// </summary>
        public void NotifyTemperature()
        {
            // Temperature values then arrive in OnCharacteristicChanged and are raised as
            // TemperatureValueRead and BluetoothComposeResultCreated.
            SetNoticeValue(BLEApp.ExtensionMethods.HTSService, BLEApp.ExtensionMethods.TemperatureMeasurementCharacteristic);
        }


        /// <summary>
        /// Enabledr the notification on the user manual record measurement
        /// Reciver Device number and battery information
        /// </summary>
        public void NotifyDeviceInformation()
        {
            // Uses fixed service and characteristic UUIDs; values from this characteristic match
            // none of the decoding branches in OnCharacteristicChanged and reach only the byte
            // log.
            SetNoticeValue("0000180a-0000-1000-8000-00805f9b34fb", "00002a24-0000-1000-8000-00805f9b34fb");
        }

        /// <summary>
        /// Every public command method goes through here: the service and characteristic are looked
        /// up, the command is enqueued, and the queue is kicked. The command is sent once no
        /// earlier command is waiting for its reply.
        /// </summary>
        private void SendForaCommand(byte[] data)
        {
            if (ConnectedDevice == null)
            {
                throw new Exception("Must connect device and get services first.");
            }

            // Stores the service and characteristic in the shared fields that
            // ExecCommandQueueAsync writes through; unlike SetNoticeValue, the UUID constants are
            // parsed as they stand, without lowercasing.
            CurrentBluetoothGattService = ConnectedDevice.Gatt.GetService(Java.Util.UUID.FromString(BLEApp.ExtensionMethods.ForaService));
            if (CurrentBluetoothGattService == null)
            {
                throw new Exception("check ForaService UUID");
            }

            CurrentBluetoothGattCharacteristic = CurrentBluetoothGattService.GetCharacteristic(Java.Util.UUID.FromString(BLEApp.ExtensionMethods.ForaCharacteristic));
            if (CurrentBluetoothGattCharacteristic == null)
            {
                throw new Exception("check ForaCharacteristic UUID");
            }

            Command cmd = new Command
            {
                ServiceUuid = BLEApp.ExtensionMethods.ForaService,
                CharacteristicUuid = BLEApp.ExtensionMethods.ForaCharacteristic,
                Content = data
            };
            // Enqueued before the kick, so a call that finds IsRunning false sends the oldest
            // waiting command, which may not be this one.
            CommandQueue.Enqueue(cmd);

            ExecCommandQueueAsync();
        }

        /// <summary>
        /// Read device time
        /// </summary>
        public void ReadDeviceTime()
        {
            // The reply, with second byte 0x23, is decoded and logged and releases the queue; no
            // event carries the time.
            var cmd = CommandHelper.BuildReadDeviceTime();
            SendForaCommand(cmd);
        }

        public void UpdateDeviceTime(DateTime datetime)
        {
            // The reply, with second byte 0x33, raises DeviceTimeUpdated with the time decoded
            // from the reply bytes.
            var cmd = CommandHelper.BuildUpdateDeviceTime(datetime);
            SendForaCommand(cmd);
        }

        public void ReadMeanArtrialPressure(int indexOfUser, int indexOfRecord)
        {
            // The reply, with second byte 0x49, is decoded and logged only, then releases the
            // queue.
            var cmd = CommandHelper.BuildReadMeanArtrialPressure(indexOfUser, indexOfRecord);
            SendForaCommand(cmd);
        }

        /// <summary>
        /// Reads the number of record with user index.
        /// </summary>
        /// <returns>The number of record with user index.</returns>
        /// <param name="indexOfUser">Index user.</param>
        public void ReadNumberOfRecordWithUserIndex(int indexOfUser)
        {
            // Starts a record read-out. The 0x2B reply empties DeviceResponse's lists and sets
            // ExpectCount, which the later time and record replies are counted against.
            CurrentUserIndex = indexOfUser;
            var cmd = CommandHelper.BuildReadNumberOfRecordCommand(CurrentUserIndex);
            // Clearing IsRunning lets this command go out even if an earlier command's reply never
            // arrived.
            IsRunning = false;
            SendForaCommand(cmd);

        }

        public void ReadRecordTimeWithUserByRecordIndex(int indexOfUser, int indexOfRecord)
        {
            // The 0x25 reply appends one time and one measure type to DeviceResponse and may
            // complete the read-out.
            CurrentUserIndex = indexOfUser;
            CurrentRecordIndex = indexOfRecord;
            var cmd = CommandHelper.BuildReadRecordTimeCommand(indexOfUser, indexOfRecord);
            SendForaCommand(cmd);
        }

        public void ReadRecordWithUserByRecordIndex(int indexOfUser, int indexOfRecord)
        {
            // The 0x26 reply appends a blood pressure and a blood glucose decode of the same
            // bytes; RaiseBluetoothComposeResultCreatedEvent later keeps the one matching that
            // index's measure type.
            CurrentUserIndex = indexOfUser;
            CurrentRecordIndex = indexOfRecord;
            var cmd = CommandHelper.BuildReadRecordCommand(indexOfUser, indexOfRecord);
            SendForaCommand(cmd);
        }

        public void ClearRecordWithUserIndex(int indexOfUser)
        {
            CurrentUserIndex = indexOfUser;
            var cmd = CommandHelper.BuildClearCommand(CurrentUserIndex);
            // Cleared as in ReadNumberOfRecordWithUserIndex, so the clear is not held behind an
            // unanswered command; the 0x52 reply raises RecordRemoved.
            IsRunning = false; 
            SendForaCommand(cmd);
        }

        public void TurnOffForaDevice()
        {
            var cmd = CommandHelper.BuildTurnOffCommand();
            // The 0x50 reply raises DeviceTurnOff but leaves IsRunning set. Commands queued behind
            // it wait until one of the three methods that clear the flag sends again.
            IsRunning = false;
            SendForaCommand(cmd);
        }

        /// <summary>
        /// Holds the hex text of the bytes from the two serial-number replies; it is created lazily
        /// here or in OnCharacteristicChanged.
        /// </summary>
        private List<string> SerialNumber { get; set; }

        /// <summary>
        /// 读取FORA设备的序列号
        /// </summary>
        public void ReadSerialNumber()
        {
            if (SerialNumber == null)
            {
                SerialNumber = new List<string>();
            }
            // Clearing drops bytes left by an unfinished earlier read, so the 8-entry check in the
            // 0x28 handler counts only this read.
            SerialNumber.Clear();
            var cmdPartI = CommandHelper.BuildReadSerialNumberPartI();
            SendForaCommand(cmdPartI);
            var cmdPartII = CommandHelper.BuildReadSerialNumberPartII();
            SendForaCommand(cmdPartII);

        }

        /// <summary>
        /// Command for Read Body Record
        /// </summary>
        public void ReadBodyRecordNumbers( int indexOfUser, int indexOfRecord)
        {
            // Both indices go only into the command bytes; CurrentUserIndex and CurrentRecordIndex
            // are left unchanged.
            var cmd = CommandHelper.BuildReadBodyRecordCommand(indexOfUser, indexOfRecord);
            SendForaCommand(cmd);
        }

        #endregion

        #region GattCallback

        /// <summary>
        /// Receives the GATT events for BLEWorker's connections and decodes notifications, reaching
        /// the worker's events, queue and shared records through Parent.
        /// </summary>
        public class GattCallback : BluetoothGattCallback
        {
            #region Data

            protected BLEWorker Parent;

            /// <summary>
            /// Distinguish weight scale between Fora normal bcale
            /// </summary>
            private bool isForaWeight = false;

            /// <summary>
            /// Accumulates weight notification bytes across several notifications until at least 40
            /// are held and one record can be decoded.
            /// </summary>
            private List<byte> WeightByte = new List<byte>();

            #endregion


            public GattCallback(BLEWorker parent)
                : base()
            {
                Parent = parent;
            }

            /// <summary>
            /// Set when service discovery is requested and cleared when OnServicesDiscovered runs;
            /// volatile so a write in one callback is seen by the next.
            /// </summary>
            private volatile bool IsServiceDiscovering;

            /// <summary>
            /// Gets or sets the current device.
            /// </summary>
            /// <value>The current device.</value>
            public BridgeDevice CurrentDevice { get; set; }

            /// <summary>
            /// Bluetooth LE connection callback
            /// </summary>
            /// <param name="gatt"></param>
            /// <param name="status"></param>
            /// <param name="newState"></param>
            public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
            {
                // The switch handles only Connected and Disconnected; other states pass through
                // without any action.
                base.OnConnectionStateChange(gatt, status, newState);

                switch (newState)
                {
                    case ProfileState.Connected:
                        {
                            // An empty list means no scan result is held, for instance when
                            // connecting without scanning first; an entry is made here so the
                            // lookup below finds this address.
                            if (Parent.DiscoveredDevices.Count == 0)
                            {
                                BridgeDevice bridgeDevice = new BridgeDevice()
                                {
                                    Address = gatt.Device.Address,
                                    Name = gatt.Device.Name,
                                    Guid = Guid.NewGuid()
                                };
                                Parent.DiscoveredDevices.Add(bridgeDevice.Guid, bridgeDevice);
                            }

                            // Exactly one match is required. With no match, or the same address
                            // held twice, the connection is neither recorded nor reported.
                            var dDevices = Parent.DiscoveredDevices.Values.Where(d => d.Address == gatt.Device.Address).ToList();
                            //Connected
                            if (1 == dDevices.Count)
                            {
                                var newDevice = dDevices[0];
                                // ConnectedDevice and its Gatt are what SetNoticeValue,
                                // SendForaCommand, ExecCommandQueueAsync and DisconnectDevice work
                                // with.
                                Parent.ConnectedDevice = newDevice;
                                Parent.ConnectedDevice.Gatt = gatt;
                                // Discovery is skipped only when one is already flagged as running
                                // and CurrentDevice already has services. After a disconnect
                                // CurrentDevice is null, so a reconnect always discovers again.
                                if (!IsServiceDiscovering || (CurrentDevice == null || CurrentDevice.Services == null || CurrentDevice.Services.Count == 0))
                                {
                                    gatt.DiscoverServices();
                                    IsServiceDiscovering = true;
                                    System.Console.WriteLine($"OnConnectionStateChange, DiscoverServices()");
                                }

                                //Connected
                                if (Parent.DeviceConnected != null)
                                {
                                    var args = new DeviceConnectedEventArgs()
                                    {
                                        ConnectedDevice = new BLEApp.Device
                                        {
                                            Name = newDevice.Name,
                                            ID = newDevice.Guid,
                                            Address = newDevice.Address
                                        }
                                    };
                                    // The sender is the BluetoothGatt object, not the worker or
                                    // this callback.
                                    Parent.DeviceConnected(gatt, args);
                                }

                                System.Console.WriteLine($"OnConnectionStateChange : ProfileState.Connected ; {status} ");

                            }
                            break;
                        }
                    case ProfileState.Disconnected:
                        {
                            // A disconnect is reported only for a known device. The Gatt object is
                            // closed here once the link is down.
                            var dDevices = Parent.DiscoveredDevices.Values.Where(d => d.Address == gatt.Device.Address).ToList();
                            if (1 == dDevices.Count)
                            {
                                // Clearing CurrentDevice makes the next Connected state request
                                // service discovery again.
                                CurrentDevice = null;
                                var disconnectedDevice = dDevices[0];
                                if (Parent.DeviceDisconnected != null)
                                {
                                    var args = new DeviceDisconnectedEventArgs()
                                    {
                                        DisconnectedDevice = new BLEApp.Device()
                                        {
                                            Name = disconnectedDevice.Name,
                                            ID = disconnectedDevice.Guid
                                        }
                                    };
                                    Parent.DeviceDisconnected(gatt, args);
                                }

                                System.Console.WriteLine($"OnConnectionStateChange, Disconnected,-" + status.ToString());
                            }
                            gatt.Close();
                            break;
                        }
                }
            }

            //Get all the chara in the service
            public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
            {
                base.OnServicesDiscovered(gatt, status);
                // Cleared first, so a later connection can request discovery again even if the
                // rest of this method throws.
                IsServiceDiscovering = false;
                var dDevices = Parent.DiscoveredDevices.Values.Where(d => d.Address == gatt.Device.Address).ToList();
                // As in OnConnectionStateChange, nothing is recorded or raised unless the address
                // matches exactly one discovered device.
                if (1 == dDevices.Count)
                {
                    CurrentDevice = dDevices[0];
                    // Reassigned here as well, so ConnectedDevice is set even when the Connected
                    // branch did not record it.
                    Parent.ConnectedDevice = CurrentDevice;
                    Parent.ConnectedDevice.Gatt = gatt;
                    // The list is created if missing and emptied on every discovery, so services
                    // from an earlier connection do not linger.
                    if (CurrentDevice.Services == null)
                    {
                        CurrentDevice.Services = new List<BLEApp.Service>();
                    }
                    CurrentDevice.Services.Clear();
                    foreach (var gattService in gatt.Services)
                    {
                        Console.WriteLine("gattService={0},gattService.Uuid={1}", gattService, gattService?.Uuid?.ToString());

                        bool isExistsService = false;
                        try
                        {
                            CurrentDevice.Services.Exists((BLEApp.Service obj) => { return obj.ID.ToString() == (gattService.Uuid).ToString(); });
                        }
                        catch (Exception)
                        {

                        }

                        /// find out which service type is you need.
                        if (!isExistsService)
                        {
                            // Builds the app-side model: Guid IDs parsed from the Java UUID
                            // strings, and display names looked up from the UUIDs by
                            // ExtensionMethods.
                            var service = new BLEApp.Service()
                            {
                                Name = BLEApp.ExtensionMethods.ServiceName(gattService.Uuid.ToString()),
                                IsPrimary = gattService.Type == GattServiceType.Primary,
                                ID = new System.Guid(gattService.Uuid.ToString()),
                                Characteristics = new List<BLEApp.Characteristic>()
                            };
                            foreach (var c in gattService.Characteristics)
                            {
                                service.Characteristics.Add(new BLEApp.Characteristic()
                                {
                                    ID = new System.Guid(c.Uuid.ToString()),
                                    Name = BLEApp.ExtensionMethods.CharacteristicName(c.Uuid.ToString())
                                });

                            }
                            
                            CurrentDevice.Services.Add(service);

                            // In this mode only the ForaCharacteristic is subscribed; other
                            // services are recorded in the list but get no subscription.
                            if (Parent.IsForaSpecial)
                            {
                                if (gattService.Uuid.ToString().ToLower() == BLEApp.ExtensionMethods.ForaService.ToLower())
                                {
                                    var characteristic = gattService.GetCharacteristic(Java.Util.UUID.FromString(BLEApp.ExtensionMethods.ForaCharacteristic));
                                    if (characteristic != null)
                                    {
                                        BluetoothGattDescriptor descriptor = characteristic.GetDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
                                        if (descriptor != null)
                                        {
                                            // Indication is chosen when the characteristic
                                            // supports it, otherwise notification; the flag test
                                            // reads the characteristic's property bits.
                                            if (characteristic.Properties.HasFlag(GattProperty.Indicate))
                                            {
                                                descriptor.SetValue(BluetoothGattDescriptor.EnableIndicationValue.ToArray());
                                            }
                                            else
                                            {
                                                descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                                            }
                                            // Writes the Client Characteristic Configuration
                                            // descriptor so the device starts pushing command
                                            // replies to OnCharacteristicChanged.
                                            var writeResult = gatt.WriteDescriptor(descriptor);
                                            System.Console.WriteLine($"IsForaSpecial writeResult:{writeResult}");
                                        }
                                        else
                                        {
                                            // Without the descriptor the loop moves on to the next
                                            // service; the service has already been added to the
                                            // list above.
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // In normal mode the temperature and blood pressure measurement
                                // characteristics are subscribed when their services are present,
                                // each with indication or notification chosen the same way.
                                if (gattService.Uuid.ToString().ToLower() == BLEApp.ExtensionMethods.HTSService.ToLower())
                                {
                                    var characteristic = gattService.GetCharacteristic(Java.Util.UUID.FromString(BLEApp.ExtensionMethods.TemperatureMeasurementCharacteristic));
                                    if (characteristic != null)
                                    {
                                        BluetoothGattDescriptor descriptor = characteristic.GetDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
                                        descriptor.SetValue((characteristic.Properties.HasFlag(GattProperty.Indicate) ? BluetoothGattDescriptor.EnableIndicationValue : BluetoothGattDescriptor.EnableNotificationValue).ToArray());

                                        var writeResult = gatt.WriteDescriptor(descriptor);
                                        System.Console.WriteLine($"HTSService writeResult:{writeResult}");
                                    }
                                }

                                if (gattService.Uuid.ToString().ToLower() == BLEApp.ExtensionMethods.BloodPressureService.ToLower())
                                {
                                    var characteristic = gattService.GetCharacteristic(Java.Util.UUID.FromString(BLEApp.ExtensionMethods.BloodPressureMeasurementCharacteristic));
                                    if (characteristic != null)
                                    {
                                        BluetoothGattDescriptor descriptor = characteristic.GetDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
                                        descriptor.SetValue((characteristic.Properties.HasFlag(GattProperty.Indicate) ? BluetoothGattDescriptor.EnableIndicationValue : BluetoothGattDescriptor.EnableNotificationValue).ToArray());
                                        var writeResult = gatt.WriteDescriptor(descriptor);
                                        System.Console.WriteLine($"BloodPressureService writeResult:{writeResult}");
                                    }
                                }
                            }
                        }
                    }

                    // Raised even when no subscription was made; the event's Device is given the
                    // same Services list instance as CurrentDevice, not a copy.
                    if (Parent.ServiceDiscovered != null)
                    {
                        var args = new ServiceDiscoveredEventArgs()
                        {
                            ServiceDiscoveredDevice = new BLEApp.Device()
                            {
                                Name = CurrentDevice.Name,
                                ID = CurrentDevice.Guid,
                                Services = CurrentDevice.Services,
                                Address = CurrentDevice.Address
                            }
                        };
                        Parent.ServiceDiscovered(gatt, args);
                    }
                }
            }

            /// <summary>
            /// Raises the characteristic read event.
            /// </summary>
            /// <param name="gatt">Gatt.</param>
            /// <param name="characteristic">Characteristic.</param>
            /// <param name="status">Status.</param>
            public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            {
                base.OnCharacteristicRead(gatt, characteristic, status);
                // Values read after each command write are only logged; the replies that drive the
                // queue are handled in OnCharacteristicChanged.
                var result = characteristic.GetValue();

                for (int i = 0; i < result.Length; i++)
                {
                    System.Console.WriteLine($"OnCharacteristicRead:[{i}]:{result[i]}");
                }
            }

            public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            {
                base.OnCharacteristicWrite(gatt, characteristic, status);
                var result = characteristic.GetValue();
                // A null value is skipped before the logging loop.
                if (result == null)
                {
                    return;
                }
                for (int i = 0; i < result.Length; i++)
                {
                    System.Console.WriteLine($"OnCharacteristicWrite:[{i}]:{result[i]}");
                }
            }

            public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
            {
                base.OnCharacteristicChanged(gatt, characteristic);

                // SerialNumber and DeviceResponse are created lazily so that a notification
                // arriving before any command has set them up still finds them.
                if (Parent.SerialNumber == null)
                {
                    Parent.SerialNumber = new List<string>();
                }

                if (Parent.DeviceResponse == null)
                {
                    // ExpectCount stays 0 until a 0x2B reply sets it from the reply bytes.
                    Parent.DeviceResponse = new DeviceResponseQueue
                    {
                        ExpectCount = 0,
                        BloodPressureRecords = new List<BLEApp.BloodPressure>(),
                        BloodGlucoseRecords = new List<BLEApp.BloodGlucose>(),
                        WeightScaleRecords = new List<WeightScaleRecord>(),
                        RecordTimes = new List<DateTime>(),
                        MeasureTypes = new List<int>()
                    };
                }


                var result = characteristic.GetValue();
                for (int i = 0; i < result.Length; i++)
                {
                    System.Console.WriteLine($"[{i}]:{result[i]}");
                }

                //proccess the result
                if (characteristic.Uuid.ToString().ToLower() == BLEApp.ExtensionMethods.TemperatureMeasurementCharacteristic.ToLower())
                {

                    // Each temperature notification is raised twice: as a
                    // BluetoothComposeResultCreated result and as TemperatureValueRead.
                    var temperature = BLEApp.ExtensionMethods.DecodeToTemperature(result);
                    System.Console.WriteLine($"hts result:{temperature}");
                    if (Parent.BluetoothComposeResultCreated != null)
                    {
                        var args = new BluetoothComposeResultCreatedEventArgs()
                        {
                            Result = new ReceivedResult()
                            {
                                ResultCommandType = CommandType.NormalTemperature,
                                ResultDataType = ResultType.Temperature,
                                Temperature = temperature
                            }
                        };
                        Parent.BluetoothComposeResultCreated(characteristic, args);
                    }

                    if (Parent.TemperatureValueRead != null)
                    {
                        TemperatureValueReadArgs args = new TemperatureValueReadArgs()
                        {
                            TemperatureValue = temperature
                        };

                        Parent.TemperatureValueRead(characteristic, args);
                    }

                }



                // Measurement and intermediate cuff pressure notifications share one decoder and
                // raise the same two events.
                if ((characteristic.Uuid.ToString().ToLower() == BLEApp.ExtensionMethods.BloodPressureMeasurementCharacteristic.ToLower()) ||
                    (characteristic.Uuid.ToString().ToLower() == BLEApp.ExtensionMethods.IntermediateCuffPressureCharacteristic.ToLower()))
                {
                    var bloodPressure = BLEApp.ExtensionMethods.DecodeToBloodPressure(result);
                    System.Console.WriteLine($"{characteristic.Uuid.ToString()}, Systolic:{bloodPressure.Systolic}, Diastolic:{bloodPressure.Diastolic}, PulseRate:{bloodPressure.PulseRate}");
                    foreach (var item in result)
                    {
                        System.Console.WriteLine($"[{item}]");
                    }

                    if (Parent.BluetoothComposeResultCreated != null)
                    {
                        var args = new BluetoothComposeResultCreatedEventArgs()
                        {
                            Result = new ReceivedResult()
                            {
                                ResultCommandType = CommandType.NormalBloodPressure,
                                ResultDataType = ResultType.BloodPressure,
                                BloodPressure = bloodPressure
                            }
                        };
                        Parent.BluetoothComposeResultCreated(characteristic, args);
                    }

                    if (Parent.HeartRateValueRead != null)
                    {
                        HeartRateValueReadArgs args = new HeartRateValueReadArgs()
                        {
                            HeartRateValue = bloodPressure
                        };

                        Parent.HeartRateValueRead(characteristic, args);
                    }
                }

                #region For Fora special
                // Replies to queued commands. The length checks below are independent, so one
                // notification can be handled by more than one of them.
                if (characteristic.Uuid.ToString().ToLower() == BLEApp.ExtensionMethods.ForaCharacteristic.ToLower())
                {
                    System.Console.WriteLine($"ForaCharacteristic");

                    // A 2-byte notification raises BluetoothResultZero with empty args, with the
                    // BluetoothGatt as sender.
                    if (2 == result.Length)
                    {
                        System.Console.WriteLine($"Raise Reconnected {result[1]} ");
                        if (Parent.BluetoothResultZero != null)
                        {
                            Parent.BluetoothResultZero(gatt, new BluetoothComposeResultCreatedEventArgs());
                        }
                    }


                    //a command is 8bytes;
                    //For special,the result target is 4 bytes for indicating.

                    if (result.Length == 8)
                    {
                        // The second byte selects the reply type. Every handled case except 0x50
                        // clears IsRunning and restarts the queue; an unlisted code leaves
                        // IsRunning set.
                        int command = result[1];
                        switch (command)
                        {
                            case 0x23:
                                {
                                    //readdevicetime -- can be used as checksum for connecting 
                                    var currentTime = BLEApp.ExtensionMethods.ToForaDateTime(result);
                                    // Clearing IsRunning before restarting the queue lets the
                                    // restarted call send the next command after its 300 ms pause.
                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                    System.Console.WriteLine($"ReadDeviceTime:{currentTime}");
                                }

                                break;
                            case 0x33:
                                {
                                    //updatedevicetime
                                    var currentTime = BLEApp.ExtensionMethods.ToForaDateTime(result);
                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                    System.Console.WriteLine($"UpdateDeviceTime:{currentTime}");
                                    if (Parent.DeviceTimeUpdated != null)
                                    {
                                        var args = new DeviceTimeUpdatedEventArgs { DeviceTime = currentTime };
                                        Parent.DeviceTimeUpdated(gatt, args);
                                    }
                                }

                                break;
                            case 0x49:
                                //readIHB
                                {
                                    var param = BLEApp.ExtensionMethods.ToForaMeanPressure(result);
                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                    System.Console.WriteLine($"ReadMeanArtrialPressure:{param.MeasureResult}, {param.IHBStatus}");
                                }

                                break;
                            case 0x2B:
                                //ReadNumberOfRecord
                                {
                                    // Starts a new read-out: each list is created if missing or
                                    // emptied, so the counts compared with ExpectCount start from
                                    // zero.
                                    if (Parent.DeviceResponse.BloodPressureRecords == null)
                                    {
                                        Parent.DeviceResponse.BloodPressureRecords = new List<BLEApp.BloodPressure>();
                                    }
                                    else
                                    {
                                        Parent.DeviceResponse.BloodPressureRecords.Clear(); ;
                                    }
                                    if (Parent.DeviceResponse.BloodGlucoseRecords == null)
                                    {
                                        Parent.DeviceResponse.BloodGlucoseRecords = new List<BLEApp.BloodGlucose>();
                                    }
                                    else
                                    {
                                        Parent.DeviceResponse.BloodGlucoseRecords.Clear();
                                    }

                                    if (Parent.DeviceResponse.RecordTimes == null)
                                    {
                                        Parent.DeviceResponse.RecordTimes = new List<DateTime>();
                                    }
                                    else
                                    {
                                        Parent.DeviceResponse.RecordTimes.Clear();
                                    }

                                    if (Parent.DeviceResponse.MeasureTypes == null)
                                    {
                                        Parent.DeviceResponse.MeasureTypes = new List<int>();
                                    }
                                    else
                                    {
                                        Parent.DeviceResponse.MeasureTypes.Clear();
                                    }
                                    // ExpectCount is the target that the 0x25 handler compares
                                    // both RecordTimes and BloodPressureRecords against.
                                    Parent.DeviceResponse.ExpectCount = BLEApp.ExtensionMethods.ToForaNumberOfRecords(result);
                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                    if (Parent.NumberOfDataRead != null)
                                    {
                                        var args = new NumberOfRecordReadEventArgs { NumberOfData = Parent.DeviceResponse.ExpectCount };
                                        // The sender here is the raw reply array.
                                        Parent.NumberOfDataRead(result, args);
                                    }
                                    // BluetoothResultZero also fires for this reply, with
                                    // ResultDataType NoResult.
                                    if (Parent.BluetoothResultZero != null)
                                    {


                                        //reset
                                        var args = new BluetoothComposeResultCreatedEventArgs() { Result = new ReceivedResult() { ResultDataType = ResultType.NoResult } };

                                        Parent.BluetoothResultZero(characteristic, args);

                                    }

                                }

                                break;
                            case 0x25:
                                //ReadRecordTime
                                {
                                    var currentRecordTime = BLEApp.ExtensionMethods.ToForaDateTime(result);
                                    // Each time reply appends one entry to RecordTimes and one to
                                    // MeasureTypes, keeping both index-aligned with the records
                                    // read in the same order. Since >> binds tighter than &, the
                                    // test below is bit 7 of result[4]: 0x85 >> 7 = 1 gives type
                                    // 0, 0x05 >> 7 = 0 gives type 1 unless the device name matches
                                    // the fixed one.
                                    Parent.DeviceResponse.RecordTimes.Add(currentRecordTime);

                                    // Record time - bit7: 1 Blood pressure device 
                                    if ((0x01 & result[4] >> 7) == 1 || CurrentDevice.Name == "DIAMOND CUFF BP")
                                    {
                                        //BP
                                        Parent.DeviceResponse.MeasureTypes.Add(0);
                                        System.Console.WriteLine($"BloodPressure ReadRecordTime:{currentRecordTime}; RecordTimes:{Parent.DeviceResponse.RecordTimes.Count}");
                                    }
                                    else
                                    {
                                        //BG
                                        Parent.DeviceResponse.MeasureTypes.Add(1);
                                        System.Console.WriteLine($"BloodGlucose ReadRecordTime:{currentRecordTime}; RecordTimes:{Parent.DeviceResponse.RecordTimes.Count}");
                                    }

                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();

                                    //Finish?
                                    if (Parent.DeviceResponse.RecordTimes.Count == Parent.DeviceResponse.ExpectCount && Parent.DeviceResponse.BloodPressureRecords.Count == Parent.DeviceResponse.ExpectCount)
                                    {
                                        // Completion is tested only here, after a time reply, and
                                        // needs as many data replies as ExpectCount; every 0x26
                                        // reply grows BloodPressureRecords. Example: ExpectCount 3
                                        // completes on the third time reply only if all three 0x26
                                        // replies came first.
                                        RaiseBluetoothComposeResultCreatedEvent();
                                    }
                                }
                                break;
                            case 0x26:
                                //ReadRecord:BP
                                {
                                    // The same reply is decoded both ways and stored in both
                                    // lists, so both stay index-aligned with RecordTimes whatever
                                    // the record's type.
                                    var actualBloodRecord = BLEApp.ExtensionMethods.ToForaBloodPressure(result);
                                    System.Console.WriteLine($"ReadRecord:Systolic:{actualBloodRecord.Systolic}; RecordRates:{Parent?.DeviceResponse?.BloodPressureRecords?.Count}");
                                    Parent.DeviceResponse.BloodPressureRecords.Add(actualBloodRecord);

                                    var actualGlucoseRecord = BLEApp.ExtensionMethods.ToForaBloodGlucose(result);
                                    System.Console.WriteLine($"ReadRecord:GlucoseValue:{actualGlucoseRecord.GlucoseValue};{actualGlucoseRecord.AmbientValue};{actualGlucoseRecord.MeasureScene};{actualGlucoseRecord.MeasureType} RecordGlucoses:{Parent?.DeviceResponse?.BloodGlucoseRecords?.Count}");
                                    Parent.DeviceResponse.BloodGlucoseRecords.Add(actualGlucoseRecord);


                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                }
                                break;
                            case 0x27:
                                {
                                    // Bytes 2 to 5 of each serial reply, four bytes, are stored as
                                    // two-digit uppercase hex text.
                                    for (int i = 2; i < 6; i++)
                                    {
                                        var s = result[i].ToString("X2");
                                        System.Console.WriteLine($"39:[{i}]:{s} ");
                                        Parent.SerialNumber.Add(s);
                                    }

                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                    break;
                                }
                            case 0x28:
                                {
                                    for (int i = 2; i < 6; i++)
                                    {
                                        var s = result[i].ToString("X2");
                                        System.Console.WriteLine($"40:[{i}]:{s} ");
                                        Parent.SerialNumber.Add(s);
                                    }

                                    if (Parent.SerialNumber.Count == 8)
                                    {
                                        //Wrong order from device
                                        Parent.SerialNumber.Reverse();

                                        StringBuilder text = new StringBuilder();
                                        Parent.SerialNumber.ForEach(obj => { text.Append(obj); });
                                        System.Console.WriteLine($"2 text:{text}");
                                        // Cleared before raising, so a new serial read starts from
                                        // an empty list.
                                        Parent.SerialNumber.Clear();
                                        RaiseSerialNumberReadEvent(text.ToString());
                                    }

                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                    break;
                                }
                            case 0x52:
                                {
                                    //Clear
                                    System.Console.WriteLine($"Clear");
                                    if (Parent.RecordRemoved != null)
                                    {
                                        // The Code value 1024 is passed as it stands, the same as
                                        // in the turn-off event.
                                        var args = new RecordRemovedEventArgs { Code = 1024 };
                                        Parent.RecordRemoved(characteristic, args);
                                    }

                                    Parent.IsRunning = false;
                                    Parent.ExecCommandQueueAsync();
                                }
                                break;
                            case 0x50:
                                {
                                    //TurnOff
                                    if (Parent.DeviceTurnOff != null)
                                    {
                                        var args = new DeviceTurnOffEventArgs { Code = 1024 };
                                        Parent.DeviceTurnOff(characteristic, args);
                                    }
                                }
                                break;
                        }
                    }

                    #region Weight
                    // A 16-byte notification starts or continues a weight transfer: its bytes are
                    // buffered and isForaWeight is set.
                    if (result.Length == 16)
                    {
                        foreach (var item in result)
                        {
                            WeightByte.Add(item);
                        }
                        isForaWeight = true;
                    }

                    //CheckSum mean end of Transpond.
                    if (result[result.Length - 2] == 0xa5 && isForaWeight)
                    {
                        // While isForaWeight is set, a notification whose second-to-last byte is
                        // 0xa5 is also appended to the buffer.
                        foreach (var item in result)
                        {
                            WeightByte.Add(item);
                        }
                    }

                    // At 40 or more buffered bytes the buffer is decoded as one record. Example:
                    // two 16-byte notifications give 32 bytes, and a following notification of at
                    // least 8 bytes with 0xa5 second-to-last reaches 40.
                    if (WeightByte.Count() >= 40 && isForaWeight)
                    {
                        //Translate WeightByte to record .
                        var weightRecord = BLEApp.ExtensionMethods.ToWeightScaleRecord(WeightByte.ToArray());

                        if (weightRecord != null)
                        {
                            System.Console.WriteLine("Fora Body Weigh = " + weightRecord.mWeight.ToString());

                            var receivedResult = new ReceivedResult();
                            receivedResult.ResultCommandType = CommandType.NormalWeightScaleRecord;
                            receivedResult.ResultDataType = ResultType.WeightScaleRecord;

                            // Records build up in DeviceResponse.WeightScaleRecords until their
                            // count equals CurrentMaxRecord; the whole list is then passed in the
                            // event.
                            Parent.DeviceResponse.WeightScaleRecords.Add(weightRecord);
                            try
                            {
                                // The check is equality, so CurrentMaxRecord must be set before
                                // the transfer; at 0 it never matches once a record has been
                                // added.
                                if (Parent.DeviceResponse.WeightScaleRecords.Count() == Parent.CurrentMaxRecord)
                                {
                                    receivedResult.WeightScaleRecords = Parent.DeviceResponse.WeightScaleRecords;
                                    if (Parent.WeightScaleRecordEvent != null)
                                    {
                                        var wArgs = new WeightScaleRecordArgs();
                                        wArgs.record = receivedResult;
                                        Parent.WeightScaleRecordEvent(characteristic, wArgs);
                                    }
                                }
                                System.Console.WriteLine("Set Record Event Sucess ");
                            }
                            catch (Exception)
                            {
                                System.Console.WriteLine("Set Record Event Exception ");
                            }

                            // The queue is released only when a record was decoded; a null decode
                            // leaves IsRunning set.
                            Parent.IsRunning = false;
                            Parent.ExecCommandQueueAsync();



                        }
                        System.Console.WriteLine("WeightByte cleared ");
                        // The buffer and flag are reset whether or not a record was decoded, so
                        // the next transfer starts from an empty buffer.
                        isForaWeight = false;
                        WeightByte.Clear();
                    }


                    #endregion
                }
                #endregion

            }

            /// <summary>
            /// Splits the index-aligned lists by MeasureTypes[i]: type 0 takes
            /// BloodPressureRecords[i], type 1 takes BloodGlucoseRecords[i], and each is stamped
            /// with RecordTimes[i]. Example: ExpectCount 3 with types 0, 1, 0 gives two blood
            /// pressure records (indices 0 and 2) and one glucose record (index 1).
            /// </summary>
            private void RaiseBluetoothComposeResultCreatedEvent()
            {
                var args = new ReceivedResult();
                args.ResultCommandType = CommandType.ForaMeasureRecord;
                args.ResultDataType = ResultType.BloodPressureGlucoseRecord;
                args.BloodPressures = new List<BLEApp.BloodPressure>();
                args.BloodGlucoses = new List<BLEApp.BloodGlucose>();

                List<BLEApp.BloodPressure> records1 = new List<BLEApp.BloodPressure>();
                List<BLEApp.BloodGlucose> records2 = new List<BLEApp.BloodGlucose>();
                for (int i = 0; i < Parent.DeviceResponse.ExpectCount; i++)
                {
                    var measureType = Parent.DeviceResponse.MeasureTypes[i];
                    //BP&BL
                    if (measureType == 0)
                    {
                        var bloodPressure = Parent.DeviceResponse.BloodPressureRecords[i];
                        bloodPressure.TimeStamp = Parent.DeviceResponse.RecordTimes[i];
                        records1.Add(bloodPressure);
                    }
                    else if (1 == measureType)
                    {
                        var bloodGlucose = Parent.DeviceResponse.BloodGlucoseRecords[i];
                        bloodGlucose.TimeStamp = Parent.DeviceResponse.RecordTimes[i];
                        records2.Add(bloodGlucose);
                    }
                    
                }

                if (records1.Count > 0)
                {
                    // Each group is sorted by timestamp, so the order in which the device returned
                    // the records does not matter.
                    args.BloodPressures.AddRange(records1.OrderBy(arg => arg.TimeStamp).ToList());
                }
                if (records2.Count > 0)
                {
                    args.BloodGlucoses.AddRange(records2.OrderBy(arg => arg.TimeStamp).ToList());
                }

                if (Parent.BluetoothComposeResultCreated != null)
                {
                    var eArgs = new BluetoothComposeResultCreatedEventArgs { Result = args };
                    // The sender here is the GattCallback, unlike the single-reading events, which
                    // are raised with the characteristic.
                    Parent.BluetoothComposeResultCreated(this, eArgs);
                }

                // Reset so the next read-out starts from empty lists and an ExpectCount of 0.
                Parent.DeviceResponse.RecordTimes.Clear();
                Parent.DeviceResponse.BloodPressureRecords.Clear();
                Parent.DeviceResponse.BloodGlucoseRecords.Clear();
                Parent.DeviceResponse.ExpectCount = 0;
            }

            /// <summary>
            /// Does nothing without a subscriber; the joined serial text is passed on with the
            /// callback as sender.
            /// </summary>
            private void RaiseSerialNumberReadEvent(string serialNumber)
            {
                if (Parent.SerailNumberRead != null)
                {
                    var args = new SerailNumberReadArgs { SerialNumber = serialNumber };
                    Parent.SerailNumberRead(this, args);

                }
            }
        }

        #endregion

    }

}
