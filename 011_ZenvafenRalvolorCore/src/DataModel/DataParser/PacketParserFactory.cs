/*
 * Picks a decoder for a reply by casting its Command byte to RalvolorCommand. Action and counter
 * commands get ActionPacketParser, battery health gets ArrayPacketParser, measurement data gets
 * DataPacketParser, and identity and version commands get InfoPacketParser.
 */
using System;
using Zenvafen.Ralvolor.Core.Enum;

namespace Zenvafen.Ralvolor.Core.DataModel.DataParser
{
    internal class PacketParserFactory
    {
        public static IPacketParser CreatePacketParser(IBluetoothPacket packet)
        {
            // A new parser is created on each call; none of the parsers has instance fields.
            switch ((RalvolorCommand)packet.Command)
            {
                case RalvolorCommand.Connect:
                case RalvolorCommand.CalibrateTare:
                case RalvolorCommand.StartMeasurement:
                case RalvolorCommand.StopMeasurement:
                case RalvolorCommand.GetTare:
                case RalvolorCommand.GetForce:
                case RalvolorCommand.GetBatteryLevel:
                case RalvolorCommand.GetBatteryCapacity:
                case RalvolorCommand.GetOperationTime:
                case RalvolorCommand.GetNoOfCompletedMeasurement:
                    return new ActionPacketParser();
                case RalvolorCommand.GetBatteryHealth:
                    return new ArrayPacketParser();
                case RalvolorCommand.GetMeasurementData:
                    return new DataPacketParser();
                case RalvolorCommand.GetDeviceId:
                case RalvolorCommand.GetSerialNumber:
                case RalvolorCommand.GetFirmwareVersion:
                    return new InfoPacketParser();
                default:
                    // Any command byte not listed, including values outside the enum, throws
                    // instead of returning null.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
