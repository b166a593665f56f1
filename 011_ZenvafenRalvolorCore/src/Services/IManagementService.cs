/*
 * Declares test control, tare calibration, background processing and device queries for tare,
 * force, battery, operation time and completed measurements. Every method returns void, so any
 * result reaches callers another way.
 */
namespace Zenvafen.Ralvolor.Core.Services
{
       using Zenvafen.Ralvolor.Core.DataModel;

       public interface IManagementService
       {           
              void StartTest();

              void StopTest();

              void ReTest(IMeasurement measurement);

              void CalibratTare();

              void GetTare();

              void GetForce();

              void GetBatteryLevel();

              void GetBatteryCapacity();

              void GetOperationTime();

              void GetNoOfCompletedMeasurement();

              void StartBackgroundProcess();

              void CheckConnectionStatus();
       }
}
