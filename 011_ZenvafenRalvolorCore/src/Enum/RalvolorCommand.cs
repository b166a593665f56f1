/*
 * Enumerates fifteen commands with explicit values zero through fourteen. Each value is set by
 * hand, so changing one alters what any stored integer means.
 */
namespace Zenvafen.Ralvolor.Core.Enum
{
       using System;

       public enum RalvolorCommand
       {
              Connect = 0,
              CalibrateTare = 1,
              StartMeasurement = 2,
              StopMeasurement = 3,
              GetTare = 4,
              GetForce = 5,
              GetMeasurementData = 6,
              GetBatteryLevel = 7,
              GetBatteryCapacity = 8,
              GetBatteryHealth = 9,
              GetOperationTime = 10,
              GetNoOfCompletedMeasurement = 11,
              GetDeviceId = 12,
              GetSerialNumber = 13,
              GetFirmwareVersion = 14
       }
}
