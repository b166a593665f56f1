/*
 * A plain ISnapshot property bag with no constructor. Every list stays null and CreationDate stays
 * DateTime.MinValue until a caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace Torlalor.Mobile.Model
{
    class Snapshot : ISnapshot
    {
        public DateTime CreationDate { get; set; }
        public string Vin { get; set; }

        public IList<FaultModel> FaultCodes { get; set; }
        public IList<DatapointModel> LifeData { get; set; }
        public IList<DatapointModel> TripData { get; set; }
        public IList<DatapointModel> VehicleData { get; set; }
        public IList<ModuleModel> Modules { get; set; }
    }
}
