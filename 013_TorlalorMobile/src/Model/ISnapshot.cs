/*
 * Describes captured vehicle data: creation time, VIN, fault codes, life, trip and vehicle
 * datapoints, and modules, all settable. IReportService takes it as input.
 */
using System;
using System.Collections.Generic;

namespace Torlalor.Mobile.Model
{
    public interface ISnapshot
    {
        DateTime CreationDate { get; set; }
        string Vin { get; set; }

        IList<FaultModel> FaultCodes { get; set; }
        IList<DatapointModel> LifeData { get; set; }
        IList<DatapointModel> TripData { get; set; }
        IList<DatapointModel> VehicleData { get; set; }
        IList<ModuleModel> Modules { get; set; }
    }
}
