using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Rp1210Api;

namespace Dorvodor.Tests
{
    /// <summary>
    /// A simulated RP1210 adapter driver for the tests: each client session has a receive queue.
    /// At connect the queue gets what the ECUs are already broadcasting on that link (Traffic);
    /// every message sent puts the ECUs' answers (Responder) on it. A read of an empty queue
    /// returns -1, which ends the scans' read loops at once instead of after their time-outs.
    /// </summary>
    internal sealed class SimulatedRp1210Api : IRp1210Api
    {
        private readonly Dictionary<short, Tuple<string, Queue<byte[]>>> sessions = new Dictionary<short, Tuple<string, Queue<byte[]>>>();
        private short nextClientId;

        /// <summary>Frames on the link (by protocol string) when a client connects.</summary>
        public Func<string, IEnumerable<byte[]>> Traffic { get; set; } = protocol => Enumerable.Empty<byte[]>();

        /// <summary>Frames the ECUs answer to a message sent on the link.</summary>
        public Func<string, byte[], IEnumerable<byte[]>> Responder { get; set; } = (protocol, message) => Enumerable.Empty<byte[]>();

        public List<string> ConnectedProtocols { get; } = new List<string>();

        public string Implementation { get; private set; }

        public short ClientConnect(int client, short deviceId, string protocol, int transmitBufferSize, int receiveBufferSize, short isAppPacketizingIncomingMsgs)
        {
            lock (sessions)
            {
                ConnectedProtocols.Add(protocol);
                var id = nextClientId++;
                sessions[id] = Tuple.Create(protocol, new Queue<byte[]>(Traffic(protocol)));
                return id;
            }
        }

        public short ClientDisconnect(short clientId)
        {
            lock (sessions)
            {
                return (short)(sessions.Remove(clientId) ? 0 : 129);
            }
        }

        public short SendMessage(short clientId, byte[] clientMessage, short messageSize, short notifyStatusOnTx, short blockOnSend)
        {
            lock (sessions)
            {
                var session = sessions[clientId];
                foreach (var frame in Responder(session.Item1, clientMessage.Take(messageSize).ToArray()))
                {
                    session.Item2.Enqueue(frame);
                }

                return 0;
            }
        }

        public short ReadMessage(short clientId, byte[] buffer, short bufferSize, short blockOnRead)
        {
            lock (sessions)
            {
                var queue = sessions[clientId].Item2;
                if (queue.Count == 0)
                {
                    return -1;
                }

                var frame = queue.Dequeue();
                Array.Copy(frame, buffer, frame.Length);
                return (short)frame.Length;
            }
        }

        public short SendCommand(short commandNumber, short clientId, byte[] clientCommand, short messageSize) => 0;

        public void ReadVersion(byte[] dllMajor, byte[] dllMinor, byte[] apiMajor, byte[] apiMinor)
        {
        }

        public short GetErrorMsg(short errorCode, byte[] description) => 1;

        public short GetHardwareStatus(short clientId, byte[] clientInfo, short infoSize, short blockOnRequest) => 0;

        public short ReadDetailedVersion(short clientId, byte[] apiVersion, byte[] dllVersion, byte[] firmwareVersion) => 0;

        public short Ioctl(short clientId, int ioctlId, byte[] input, byte[] output) => 0;

        public bool SetBluetoothAddress(string macAddress) => false;

        public void SetImplementation(string implementation)
        {
            Implementation = implementation;
        }
    }
}
