/*
 * Runs the command and reply exchange with a Bluetooth device and follows the state machine's
 * state changes. Entering the connected state subscribes to the device's notifications, sends the
 * connect command and starts a keep-alive timer that asks for the battery level. Outgoing commands
 * go through SendCommandWhenReady, which writes at once or queues while another write is in
 * progress. Each write and each reply notification then takes the next command off the queue, and
 * replies go to a handler looked up by command id. A ManualResetEvent works as a watchdog: battery
 * and start-measurement replies set it, and a wait that passes ConnectionTimeout without it marks
 * the device disconnected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.DataModel.DataParser;
using Zenvafen.Ralvolor.Core.Enum;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.StateMachine;
using Timer = Zenvafen.Ralvolor.Core.Helpers.Timer;

namespace Zenvafen.Ralvolor.Core.Services
{
    internal class ManagementService : IManagementService
    {
        /// <summary>
        /// Guards _queuedCommands and the _handlingCommand resets made while the queue is
        /// inspected.
        /// </summary>
        private readonly object _listLock = new object();
        /// <summary>
        /// Makes SendCommandWhenReady's choice between queueing and writing atomic with respect to
        /// other callers.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Serializes packet parsing when several notifications arrive at once.
        /// </summary>
        private readonly object _receiveLock = new object();
        /// <summary>
        /// Maps a command id, the RalvolorCommand value cast to int so it matches
        /// BluetoothPacket.Command, to its reply handler. It is filled once in the constructor, and
        /// Dictionary.Add throws on a duplicate id.
        /// </summary>
        private readonly Dictionary<int, Action<BluetoothPacket>> _pendingCommandReplies = new Dictionary<int, Action<BluetoothPacket>>();
        /// <summary>
        /// SendQueuedMessage replaces this list rather than removing from it, so code that reads it
        /// must hold _listLock to see the current instance.
        /// </summary>
        private List<BluetoothPacket> _queuedCommands = new List<BluetoothPacket>();
        private const int KeepAliveInterval = 60; // seconds
        /// <summary>
        /// WaitForBatteryCommandReply treats a watchdog reply later than this as a lost device.
        /// </summary>
        private const int ConnectionTimeout = 2000; // miliseconds
        private readonly IDataModel _dataModel;
        private readonly IStateMachine _stateMachine;
        private IBleDevice _bleDevice;
        private IState _currentState;
        /// <summary>
        /// True while SendManagementCommand is writing and draining the queue. While it is set,
        /// SendCommandWhenReady queues instead of writing.
        /// </summary>
        private bool _handlingCommand;
        /// <summary>
        /// HandleDataMeasurementReply drops data packets while this is true; DoStartTest clears it.
        /// </summary>
        private bool _isStopedMeasurement;
        private IBleCharacteristic _mgntCmdCharacteristic;
        /// <summary>
        /// Watchdog event. It is reset before a probe, set by the battery-level and
        /// start-measurement replies, and waited on by WaitForBatteryCommandReply.
        /// </summary>
        private readonly ManualResetEvent _batteryLevelEventTimeout = new ManualResetEvent(false);
        /// <summary>
        /// One flag per expected data block. The index is the block number minus one, and
        /// DoStartTest sizes the list.
        /// </summary>
        private List<bool> _receivingPacket;
        private Timer _keepAliveTimer;
        private Timer _testingTimer;

        public ManagementService(IDataModel dataModel, IStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
            _dataModel = dataModel;
            // Every state transition goes through OnStateMachineStateChanged, which starts and
            // ends each device session.
            _stateMachine.StateChanged += OnStateMachineStateChanged;
            BuildRepliesHandlerDictionary();
        }

        /// <summary>
        /// Setup multiple reply handler and replies delegate methods
        /// </summary>
        private void BuildRepliesHandlerDictionary()
        {
            _pendingCommandReplies.Add((int)RalvolorCommand.Connect, HandleConnectReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.CalibrateTare, HandleCalibrateTareReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.StartMeasurement, HandleStartMeasurementReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.StopMeasurement, HandleStopMeasurementReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetTare, HandleGetTareReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetMeasurementData, HandleDataMeasurementReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetForce, HandleGetForceReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetBatteryLevel, HandleBatteryLevelReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetBatteryCapacity, HandleGetBatteryCapacityReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetBatteryHealth, HandleGetBatteryHealthReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetOperationTime, HandleOperationTimeReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetNoOfCompletedMeasurement, HandleGetNoOfCompletedMeasurementReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetDeviceId, HandleGetDeviceIdReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetFirmwareVersion, HandleGetFirmwareVersionReply);
            _pendingCommandReplies.Add((int)RalvolorCommand.GetSerialNumber, HandleSerialNumberReply);
        }


        #region state machine state changed

        /// <summary>
        /// State machine state changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStateMachineStateChanged(object sender, StateChangedEventArgs e)
        {
            // Stored so StopTestByTimmer can stop requesting missing blocks once the state is no
            // longer ConnectedState.
            _currentState = e.State;
            if (e.State is ConnectedState)
            {
                // Cleared so the first command of a new session is written directly and is not
                // queued behind a flag left from an earlier session.
                _handlingCommand = false;
                // Runs on a worker, so the subscription and the connect write do not block whoever
                // raised StateChanged.
                Task.Factory.StartNew(() => HandleConnectedState(e.State as ConnectedState));
            }
            else if (e.State is OperationalState)
            {
                //When application connects success
                SendQueuedMessage();
            }
            else if (e.State is IdleState)
            {
                //When lost device
                _queuedCommands.Clear();
                // Cleared so the next session looks up the command characteristic again on its own
                // device.
                _mgntCmdCharacteristic = null;
                if (_bleDevice != null)
                {
                    // Unsubscribed so the old device can no longer push replies into the next
                    // session.
                    _bleDevice.CharacteristicUpdateNofitication -= OnBleDeviceCharacteristicUpdateNofitication;
                }
                _bleDevice = null;
                // The keep-alive timer is disposed and set to null, and DoStopTest creates a new
                // one if a test ends after this.
                if (_keepAliveTimer != null)
                {
                    _keepAliveTimer.Stop();
                    _keepAliveTimer.Dispose();
                    _keepAliveTimer = null;
                }
            }
        }

        #endregion

        #region Connect device

        /// <summary>
        /// Keep-alive tick. It skips the probe while commands are still queued; otherwise it sends
        /// a battery-level request, whose reply also sets the watchdog event.
        /// </summary>
        private void SendKeepAliveCommand()
        {
            lock (_listLock)
            {
                if (_queuedCommands.Count != 0)
                    return;
            }
            DoBatteryLevelCommand();
        }

        /// <summary>
        /// The reset must come before the send, or a fast reply's Set would be wiped. If commands
        /// are queued, SendKeepAliveCommand sends nothing, and the 2000 ms wait then times out
        /// unless some other battery or start reply sets the event.
        /// </summary>
        public void CheckConnectionStatus()
        {
            _batteryLevelEventTimeout.Reset();
            SendKeepAliveCommand();
            Task.Factory.StartNew(WaitForBatteryCommandReply);
        }

        /// <summary>
        /// Connection state handler
        /// </summary>
        /// <param name="state"></param>
        private void HandleConnectedState(ConnectedState state)
        {
            // A null device means no subscription, and DoAction then drops every command.
            _bleDevice = state.BleDevice;
            if (_bleDevice != null)
            {
                // Removing before adding keeps exactly one subscription if the same device enters
                // ConnectedState again. Removing a handler that was never added has no effect on a
                // C# event.
                _bleDevice.CharacteristicUpdateNofitication -= OnBleDeviceCharacteristicUpdateNofitication;
                _bleDevice.CharacteristicUpdateNofitication += OnBleDeviceCharacteristicUpdateNofitication;
            }
            SendInitialCommand();
        }

        /// <summary>
        /// Send first command on a background thread and start the keep alive timer
        /// </summary>
        private void SendInitialCommand()
        {
            // DoConnect runs before the keep-alive timer is created, so the connect command goes
            // out first on the worker.
            Task.Run(() =>
            {
                DoConnect();
                //Keep service in running status
                _keepAliveTimer = new Timer(TimeSpan.FromSeconds(KeepAliveInterval), SendKeepAliveCommand, false);
                _keepAliveTimer.Start();
            });
        }

        #endregion

        #region Response data

        /// <summary>
        /// Device command reply data handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBleDeviceCharacteristicUpdateNofitication(object sender, CharacteristicDataEventArgs e)
        {
            // Only notifications from the reply characteristic are handled, with the UUID compared
            // case-insensitively. Other characteristics do not advance the queue.
            if (e.Characteristic.Uuid.Equals(Uuids.CtrlCmdReplyCharacteristicUuid, StringComparison.OrdinalIgnoreCase))
            {
                // A null result means parsing threw. Such a notification is ignored and does not
                // advance the queue.
                var packet = ParseByteArray(e.Value, e.Value.Length);
                if (packet == null)
                    return;
                if (_pendingCommandReplies.ContainsKey(packet.Command))
                {
                    // The handler runs on the notification thread. Handlers such as
                    // HandleConnectReply and HandleBatteryLevelReply send further commands from
                    // here.
                    _pendingCommandReplies[packet.Command](packet);
                }
                // Each reply gets a queue pass, which sends the next queued command or clears
                // _handlingCommand when the queue is empty.
                SendQueuedMessage();
            }
        }

        /// <summary>
        /// Parse the received bytes into a packet
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private BluetoothPacket ParseByteArray(byte[] bytes, int length)
        {
            BluetoothPacket packet = null;
            // Any exception from PacketHelper is swallowed, and the caller receives null.
            try
            {
                lock (_receiveLock)
                {
                    packet = PacketHelper.ParseByteArray(bytes);
                }
            }
            catch (Exception)
            {
            }
            return packet;
        }

        #endregion

        #region Send command

        /// <summary>
        /// Queue command and wait for reply
        /// </summary>
        /// <param name="command"></param>
        private void QueueCommand(BluetoothPacket command)
        {
            // Only appends; a later SendQueuedMessage pass sends the command.
            lock (_listLock)
            {
                _queuedCommands.Add(command);
            }
        }

        /// <summary>
        /// Process output queue
        /// </summary>
        private void SendQueuedMessage()
        {
            // Without a device nothing can be written. The queue is dropped and the flag cleared
            // so later commands are not held back.
            if (_bleDevice == null)
            {
                lock (_listLock)
                {
                    _handlingCommand = false;
                    _queuedCommands.Clear();
                }
                return;
            }
            BluetoothPacket command = null;
            lock (_listLock)
            {
                if (_queuedCommands.Count > 0)
                {
                    // FIFO order: the oldest command is taken and the list is replaced by a copy
                    // of the rest.
                    command = _queuedCommands.First();
                    _queuedCommands = _queuedCommands.Skip(1).ToList();
                }
                else
                {
                    _handlingCommand = false;
                }
            }
            if (command != null)
            {
                // The write happens outside _listLock. SendManagementCommand calls back into this
                // method, so the queue drains recursively. For example, with [A, B] queued, this
                // pass sends A, A's pass sends B, and B's pass finds the queue empty and clears
                // the flag.
                SendManagementCommand(command);
            }
        }

        private void SendManagementCommand(BluetoothPacket command)
        {
            // Set before the write so that concurrent SendCommandWhenReady calls queue instead of
            // writing.
            _handlingCommand = true;
            // The characteristic is looked up once per session and cached. If the lookup returned
            // null, the next command looks it up again.
            if (_mgntCmdCharacteristic == null)
            {
                _mgntCmdCharacteristic = GetCharacteristic(Uuids.CtrlCmdCharacteristicUuid);
            }
            if (_bleDevice != null)
            {
                _bleDevice.WriteValue(_mgntCmdCharacteristic, PacketHelper.ConvertPacketToByteArray(command));
            }
            // Continues draining the queue right after the write, without waiting for a reply.
            SendQueuedMessage();
        }


        /// <summary>
        /// Searches every service for the first characteristic whose UUID matches, ignoring case.
        /// Any exception, including one from a null _bleDevice, makes the result null.
        /// </summary>
        private IBleCharacteristic GetCharacteristic(string uuid)
        {
            try
            {
                return _bleDevice.GetServices().SelectMany(service =>
                    service.Characteristics.Where(characteristic =>
                        characteristic.Uuid.Equals(uuid, StringComparison.OrdinalIgnoreCase))).FirstOrDefault();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Push command in sending queue if have asset
        /// </summary>
        /// <param name="command"></param>
        private void SendCommandWhenReady(BluetoothPacket command)
        {
            // SendManagementCommand, and with it the whole recursive drain, runs while this lock
            // is held. The drain triggered by a reply notification does not take this lock.
            lock (_lockObject)
            {
                if (_handlingCommand)
                    QueueCommand(command);
                else
                {
                    SendManagementCommand(command);
                }
            }
        }
        #endregion

        #region command control

        private void DoGetDeviceId()
        {
            DoAction(RalvolorCommand.GetDeviceId);
        }

        private void DoGetFirmwareVersion()
        {
            DoAction(RalvolorCommand.GetFirmwareVersion);
        }

        private void DoGetSerialNumber()
        {
            DoAction(RalvolorCommand.GetSerialNumber);
        }

        private void DoBatteryLevelCommand()
        {
            DoAction(RalvolorCommand.GetBatteryLevel);
        }

        /// <summary>
        /// The keep-alive timer is paused for the test, and DoStopTest restarts it.
        /// </summary>
        private void DoStartTest(byte testLength)
        {
            _isStopedMeasurement = false;
            if (_keepAliveTimer != null)
            {
                _keepAliveTimer.Stop();
            }
            // One flag per block of 8 values out of 50 * testLength. For testLength 10 that is 500
            // / 8 = 62.5, rounded up to 63 flags. The 1.0 factor forces floating division, so a
            // partial last block still gets a flag; integer division would give 62.
            _receivingPacket = new List<bool>(new bool[(int)Math.Ceiling(50 * testLength * 1.0 / 8.0)]);
            _dataModel.TestData.TestLength = testLength;
            _dataModel.TestData.CurrentMeasurement.MeasurementStatus = MeasurementStatus.Running;
            // The start reply also sets the watchdog event, so it is cleared before the command goes
            // out (a quick reply would otherwise be lost) and the wait below tests that the device
            // answered the start command.
            _batteryLevelEventTimeout.Reset();
            // The payload is the test length as one byte.
            DoAction(RalvolorCommand.StartMeasurement, new[] { testLength });
            // If the start reply does not arrive within ConnectionTimeout, the device is declared
            // disconnected.
            Task.Factory.StartNew(WaitForBatteryCommandReply);
            //Add 1 second to DoStopTest method can we save more data
            _testingTimer = new Timer(TimeSpan.FromSeconds(testLength + 1), StopTestByTimmer, true);
            _testingTimer.Start();
        }

        /// <summary>
        /// For every flag still false, requests block i + 1, which is one-based to match
        /// HandleDataMeasurementReply, with 120 ms between requests. For example, flags [true,
        /// false, true, false] request blocks 2 and 4. The loop stops early once the state is not
        /// ConnectedState, and DoStopTest runs in every case. Block numbers travel as one byte, so
        /// i + 1 above 255 wraps (256 becomes 0).
        /// </summary>
        private void StopTestByTimmer()
        {
            Task.Run(() =>
            {
                for (var i = 0; i < _receivingPacket.Count; i++)
                {
                    if (!(_currentState is ConnectedState))
                        break;
                    if (!_receivingPacket[i])
                    {
                        DoRequestMissingData((byte)(i + 1));
                        Task.Delay(120).Wait();
                    }
                }
                DoStopTest();
            });
        }

        /// <summary>
        /// Called both from the test timer and from the public StopTest. It sends the stop command,
        /// disposes the test timer, finishes the measurement and resumes the keep-alive timer,
        /// creating one if idle state removed it.
        /// </summary>
        private void DoStopTest()
        {
            DoAction(RalvolorCommand.StopMeasurement);
            _testingTimer.Stop();
            _testingTimer.Dispose();
            _dataModel.TestData.CurrentMeasurement.FinishMeasurement();
            if (_keepAliveTimer != null)
            {
                _keepAliveTimer.Start();
            }
            else
            {
                _keepAliveTimer = new Timer(TimeSpan.FromSeconds(KeepAliveInterval), SendKeepAliveCommand, false);
                _keepAliveTimer.Start();
            }
        }

        private void DoConnect()
        {
            // The payload is the two bytes of a fixed ushort, in BitConverter's machine byte
            // order.
            var data = BitConverter.GetBytes((ushort)35571);
            DoAction(RalvolorCommand.Connect, data);
        }

        private void DoRequestMissingData(byte index)
        {
            DoAction(RalvolorCommand.GetMeasurementData, new[] { index });
        }

        private void DoCalibratTare()
        {
            DoAction(RalvolorCommand.CalibrateTare);
        }


        private void DoGetTare()
        {
            DoAction(RalvolorCommand.GetTare);
        }

        private void DoGetBattery()
        {
            DoAction(RalvolorCommand.GetBatteryLevel);
        }

        private void DoGetForce()
        {
            DoAction(RalvolorCommand.GetForce);
        }

        private void DoGetBatteryCapacity()
        {
            DoAction(RalvolorCommand.GetBatteryCapacity);
        }


        private void DoGetBatteryHealth()
        {
            DoAction(RalvolorCommand.GetBatteryHealth);
        }

        private void DoGetOperationTime()
        {
            DoAction(RalvolorCommand.GetOperationTime);
        }

        private void DoGetNoOfCompletedMeasurement()
        {
            DoAction(RalvolorCommand.GetNoOfCompletedMeasurement);
        }

        /// <summary>
        /// Builds a packet from the payload length as a byte (0 when there is no payload), the
        /// command byte and the payload. Without a device the command is dropped and never queued.
        /// </summary>
        private void DoAction(RalvolorCommand commandId, byte[] data = null)
        {
            var packet = new BluetoothPacket(data != null ? (byte)data.Length : (byte)0, (byte)commandId, data);
            if (_bleDevice != null)
            {
                SendCommandWhenReady(packet);
            }
        }
        #endregion

        #region ImanagementService

        /// <summary>
        /// Start a new test
        /// </summary>
        public void StartTest()
        {
            // The duration is read, and the measurement cleared, on the caller's thread before the
            // worker starts the device exchange.
            var testLength = _dataModel.TestParamater.DurationTime;
            _dataModel.TestData.CurrentMeasurement.ClearTestData();
            Task.Run(() => DoStartTest(testLength));
        }

        /// <summary>
        /// Stop the current test
        /// </summary>
        public void StopTest()
        {
            var testData = _dataModel.TestData;
            // The measurement is stopped and MeasurementFinished is raised synchronously, while
            // the device stop command goes out on a worker.
            testData.CurrentMeasurement.StopMeasurement();
            testData.RaiseMeasurementFinished();
            Task.Run(() => DoStopTest());
        }

        /// <summary>
        /// Restart the new test
        /// </summary>
        /// <param name="measurement"></param>
        public void ReTest(IMeasurement measurement)
        {
            var testLength = _dataModel.TestParamater.DurationTime;
            var testData = _dataModel.TestData;
            // Replaces the current measurement with the given one, then clears it and starts it
            // the same way as StartTest.
            testData.CurrentMeasurement = measurement;
            testData.CurrentMeasurement.ClearTestData();
            Task.Run(() => DoStartTest(testLength));
        }

        /// <summary>
        /// Each public getter only dispatches its command on a worker. The result arrives later in
        /// the reply handler registered for that command.
        /// </summary>
        public void CalibratTare()
        {
            Task.Factory.StartNew(DoCalibratTare);
        }

        public void GetTare()
        {
            Task.Factory.StartNew(DoGetTare);
        }

        public void GetForce()
        {
            Task.Factory.StartNew(DoGetForce);
        }

        public void GetBatteryLevel()
        {
            Task.Factory.StartNew(DoGetBattery);
        }



        public void GetBatteryCapacity()
        {
            Task.Factory.StartNew(DoGetBatteryCapacity);
        }

        public void GetOperationTime()
        {
            Task.Factory.StartNew(DoGetOperationTime);
        }

        public void GetNoOfCompletedMeasurement()
        {
            Task.Factory.StartNew(DoGetNoOfCompletedMeasurement);
        }

        public void StartBackgroundProcess()
        {
            // Acts only when a measurement is running: it stops the test, including the device
            // stop command, raises MeasurementChanged and starts the countdown.
            if (_dataModel.TestData != null && _dataModel.TestData.CurrentMeasurement != null && _dataModel.TestData.CurrentMeasurement.MeasurementStatus == MeasurementStatus.Running)
            {
                StopTest();
                _dataModel.TestData.RaiseMeasurementChanged();
                _dataModel.TestData.StartCountDown();
            }
        }
        #endregion

        #region HandleRepies
        private void HandleConnectReply(BluetoothPacket obj)
        {
            // A status of 0 leads to a battery request, whose reply goes on to fetch the ID,
            // firmware version and serial number. Any other status sends connect again, so this
            // repeats until the device answers 0.
            var status = (ushort)PacketParserFactory.CreatePacketParser(obj).ParseData(obj);
            // If that RALVOLOR is not connected, connect it
            if (status == 0)
            {
                DoBatteryLevelCommand();
            }
            else
            {
                DoConnect();
            }

        }

        private void HandleGetNoOfCompletedMeasurementReply(BluetoothPacket packet)
        {
            var noOfCompletedMeasurement = (ushort)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleOperationTimeReply(BluetoothPacket packet)
        {
            var operationTime = (ushort)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleGetBatteryCapacityReply(BluetoothPacket packet)
        {
            var batteryCapacity = (ushort)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleGetBatteryHealthReply(BluetoothPacket packet)
        {
            //battery health packet...
            var batteryRecievePacket = (byte[]) PacketParserFactory.CreatePacketParser(packet).ParseData(packet);

            var batteryLevelHighByte = batteryRecievePacket[0];
            var batteryLevelLowByte = batteryRecievePacket[1];
            TraceLog(batteryRecievePacket);
        }

        private void HandleBatteryLevelReply(BluetoothPacket packet)
        {
            // The event is set before the length check, so even a short battery reply satisfies
            // the watchdog.
            _batteryLevelEventTimeout.Set();
            // A payload longer than one byte is parsed as the battery value and followed by the
            // three identity queries. Otherwise the battery request is sent again.
            if (packet.DataLength > 1)
            {
                _dataModel.ConnectedRalvolor.Battery = GetActionData(packet);
                DoGetDeviceId();
                DoGetFirmwareVersion();
                DoGetSerialNumber();
            }
            else
            {
                Task.Delay(1000);
                DoBatteryLevelCommand();
            }
        }

        private void HandleGetForceReply(BluetoothPacket packet)
        {
            var force = (ushort)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleGetTareReply(BluetoothPacket packet)
        {
            var tare = (ushort)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
            // The tare read from the device becomes the device's ZeroValue in the data model.
            _dataModel.ConnectedRalvolor.ZeroValue = tare;
        }

        private void HandleCalibrateTareReply(BluetoothPacket packet)
        {
            var tare = (ushort)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleSerialNumberReply(BluetoothPacket packet)
        {
            var serial = (String)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleGetFirmwareVersionReply(BluetoothPacket packet)
        {
            var version = (String)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleGetDeviceIdReply(BluetoothPacket packet)
        {
            var id = (String)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleDataMeasurementReply(BluetoothPacket packet)
        {
            if (_isStopedMeasurement)
                return;

            // Locking on the data model serializes block insertion and flag updates between
            // concurrent data replies.
            lock (_dataModel)
            {
                // The parser yields (block number, values). The as-cast gives null for any other
                // shape, and such a packet is dropped.
                var dataReceive =
                    PacketParserFactory.CreatePacketParser(packet).ParseData(packet) as
                        Tuple<byte, List<float>>;
                // Blocks are accepted only while the measurement is Running, so blocks arriving
                // after a stop or finish are discarded.
                if (dataReceive != null && _dataModel.TestData.CurrentMeasurement != null &&
                   _dataModel.TestData.CurrentMeasurement.MeasurementStatus == MeasurementStatus.Running)
                {
                    // Block numbers are one-based on the wire. With 63 flags, block 63 maps to
                    // index 62 and is kept, while block 0 (index -1) and block 64 are rejected.
                    var multipleId = dataReceive.Item1 - 1;
                    var dataMeasurement = dataReceive.Item2;
                    if (multipleId >= 0 && multipleId < _receivingPacket.Count)
                    {
                        _receivingPacket[multipleId] = true;
                        _dataModel.TestData.CurrentMeasurement.AddData(multipleId, dataMeasurement);
                        TraceLog(dataMeasurement);
                    }
                }
            }
        }

        private void TraceLog(List<float> data)
        {
            for (var i = 0; i < data.Count; i++)
            {
            }
        }

        private void TraceLog(byte[] data)
        {
            for (var i = 0; i < data.Length; i++)
            {
            }
        }

        /// <summary>
        /// Unboxing with (ushort) only succeeds if the parser returned a boxed ushort; any other
        /// type throws InvalidCastException.
        /// </summary>
        private ushort GetActionData(BluetoothPacket packet)
        {
            return (ushort)PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
        }

        private void HandleDisconnectReply(BluetoothPacket packet)
        {
            var disconnectPacket = (byte[])PacketParserFactory.CreatePacketParser(packet).ParseData(packet);
            TraceLog(disconnectPacket);
        }

        private void HandleGetMachineStatusReply(BluetoothPacket packet)
        {
            _batteryLevelEventTimeout.Set();
            var status = GetActionData(packet);
        }

        /// <summary>
        /// Returns at once if the event is already set. On timeout it marks the device
        /// Disconnected, tells the state machine and raises the disconnected event.
        /// </summary>
        private void WaitForBatteryCommandReply()
        {
            if (!_batteryLevelEventTimeout.WaitOne(ConnectionTimeout))
            {
                _dataModel.ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
                _stateMachine.Disconnected();
                _dataModel.RaiseDeviceDisconnected();
            }
        }

        private void HandleStopMeasurementReply(BluetoothPacket packet)
        {
            var status = GetActionData(packet);
        }

        private void HandleStartMeasurementReply(BluetoothPacket packet)
        {
            // This reply satisfies the watchdog wait started in DoStartTest.
            _batteryLevelEventTimeout.Set();
            var status = GetActionData(packet);
        }
        #endregion
    }
}
