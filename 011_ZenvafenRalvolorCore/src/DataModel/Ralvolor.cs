/*
 * Holds one discovered device's identity, status and battery level. Assigning Status or Battery
 * raises StatusChanged or BatteryChanged, even when the new value equals the old one.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public class Ralvolor : IRalvolor
    {
        public event EventHandler StatusChanged;

        public event EventHandler BatteryChanged;

        private float _battery;
        private RalvolorStatus _status;

        public Ralvolor(uint id, string macAddress, string name, RalvolorStatus status, float battery,string deviceId)
        {
            Id = id;
            MacAddress = macAddress;
            Name = name;
            // The constructor writes the backing fields directly, so creating a device raises no
            // events.
            _status = status;
            _battery = battery;
            DeviceId = deviceId;
        }

        /// <summary>
        /// ZeroValue and MeasurementCount are plain properties with no change event.
        /// </summary>
        public ushort ZeroValue { get; set; }
        public uint MeasurementCount { get; set; }
        public uint Id { get; set; }
        public string DeviceId { get; set; }

        public string MacAddress { get; set; }
        public string Name { get; set; }

        public RalvolorStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                // There is no equality check, so DataModel.RaiseDeviceDisconnected, which assigns
                // twice in a row, raises StatusChanged twice.
                _status = value;
                RaiseStatusChanged();
            }
        }

        public float Battery
        {
            get
            {
                return _battery;
            }
            set
            {
                _battery = value;
                RaiseBatteryChanged();
            }
        }

        private void RaiseStatusChanged()
        {
            // Copying the delegate to a local means a subscriber detaching between the null check
            // and the call cannot leave a null delegate to invoke.
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseBatteryChanged()
        {
            var handler = BatteryChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
