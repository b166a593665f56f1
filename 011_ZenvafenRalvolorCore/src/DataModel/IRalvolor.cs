/*
 * Contract for a discovered device: identity, MAC address, status, battery level and counters,
 * with events raised when status or battery is assigned.
 */
using System;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public interface IRalvolor
    {
        uint Id { get; set; }
        string DeviceId { get; set; }

        string MacAddress { get; set; }
        string Name { get; set; }
        RalvolorStatus Status { get; set; }
        float Battery { get; set; }
        ushort ZeroValue { get; set; }
        uint MeasurementCount { get; set; }

        event EventHandler StatusChanged;
        event EventHandler BatteryChanged;
    }
}
