/*
 * Plays the device side of the Ralvolor link for tests: Answer takes one command frame, records it
 * in Received, and yields the reply frames, including a burst of measurement packets after
 * StartMeasurement. A test sets ForceGrams, Battery, Tare or DeviceId before sending commands to
 * choose what the replies carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenvafen.Ralvolor.Core.Enum;

namespace Ralvolor.Tests
{
    /// <summary>
    /// Test-fed hand dynamometer: answers the Ralvolor command frames [n][cmd][data] with reply
    /// frames [n][cmd][status][value], and streams measurement packets of 8 samples (grams) when a
    /// measurement starts. ForceGrams gives the force of sample i.
    /// </summary>
    public class RalvolorDeviceSimulator
    {
        /// <summary>
        /// Sample i counts from 0 across all packets; by default 1000, 1001, and so on.
        /// </summary>
        public Func<int, ushort> ForceGrams = i => (ushort)(1000 + i);
        public ushort Battery = 80;
        public ushort Tare = 12;
        public string DeviceId = "0042";
        public readonly List<byte[]> Received = new List<byte[]>();

        public IEnumerable<byte[]> Answer(byte[] frame)
        {
            // Answer is an iterator, so the frame is recorded only when its result is first
            // enumerated.
            lock (Received)
                Received.Add(frame);
            var command = frame[1];
            switch (command)
            {
                case (byte)RalvolorCommand.Connect:
                case (byte)RalvolorCommand.CalibrateTare:
                case (byte)RalvolorCommand.StopMeasurement:
                    yield return Value(command, 0);
                    break;
                case (byte)RalvolorCommand.StartMeasurement: // [seconds]
                    yield return Value(command, 0);
                    // Fifty samples per second at 8 per packet: 3 seconds gives ceil(150 / 8.0) =
                    // 19 packets, the last one filled past the 150th sample.
                    var packets = (int)Math.Ceiling(50 * frame[2] / 8.0);
                    for (var p = 1; p <= packets; p++)
                        yield return DataPacket((byte)p);
                    break;
                case (byte)RalvolorCommand.GetTare:
                    yield return Value(command, Tare);
                    break;
                case (byte)RalvolorCommand.GetMeasurementData: // [index]
                    yield return DataPacket(frame[2]);
                    break;
                case (byte)RalvolorCommand.GetBatteryLevel:
                    yield return Value(command, Battery);
                    break;
                case (byte)RalvolorCommand.GetDeviceId:
                case (byte)RalvolorCommand.GetSerialNumber:
                case (byte)RalvolorCommand.GetFirmwareVersion:
                    var text = Encoding.ASCII.GetBytes(command == (byte)RalvolorCommand.GetDeviceId ? DeviceId : "1.0");
                    // Text replies are length, command and status 0, then the ASCII bytes; serial
                    // number and firmware both answer "1.0".
                    yield return new byte[] { (byte)text.Length, command, 0 }.Concat(text).ToArray();
                    break;
                default:
                    yield return Value(command, 0);
                    break;
            }
        }

        private static byte[] Value(byte command, ushort value)
        {
            // Length 2, status 0, then the value low byte first: battery 80 gives 2, cmd, 0, 80,
            // 0.
            return new byte[] { 2, command, 0, (byte)(value & 0xFF), (byte)(value >> 8) };
        }

        public byte[] DataPacket(byte index)
        {
            // Length 17 counts the index byte plus 8 two-byte samples.
            var frame = new List<byte> { 17, (byte)RalvolorCommand.GetMeasurementData, 0, index };
            for (var i = 0; i < 8; i++)
            {
                // Packets count from 1, so packet 2 holds samples 8 to 15.
                var grams = ForceGrams((index - 1) * 8 + i);
                frame.Add((byte)(grams & 0xFF));
                frame.Add((byte)(grams >> 8));
            }
            return frame.ToArray();
        }
    }
}
