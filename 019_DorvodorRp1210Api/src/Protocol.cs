namespace Dorvodor.Rp1210Api
{
    using System;

    /// <summary>
    /// The supported protocol class.
    /// </summary>
    public class Protocol
    {
        private Protocols protocol;

        private ushort protocolId;

        private string protocolString;

        private string decsription;

        private Device[] devices;

        private string[] protocolSpeeds;

        private ushort channels;

        /// <summary>
        /// speeds is copied, but devices is kept by reference; DeviceList copies only when it is
        /// set.
        /// </summary>
        public Protocol(ushort id, string protocolString, string description, Device[] devices, string[] speeds, ushort channels)
        {
            protocolId = id;
            this.protocolString = protocolString;
            decsription = description;
            this.devices = devices;

            if (speeds != null)
            {
                protocolSpeeds = (string[])speeds.Clone();
            }
            else
            {
                protocolSpeeds = null;
            }

            // A channel count of 0 is stored as 1, so Channels is never 0.
            if (channels != 0)
            {
                this.channels = channels;
            }
            else
            {
                this.channels = 1;
            }

            // This replaces the protocolString passed in with the upper-cased description, so
            // ProtocolString returns the description in capitals rather than the INI
            // ProtocolString value.
            protocolString = description.ToUpper();
            // The order of these tests sets the priority: a description containing both 1708 and
            // 1939 becomes J1708. Digit tests use the original description, and letter tests use
            // the upper-cased copy.
            if (description.IndexOf("1708") > -1)
            {
                protocol = Protocols.J1708;
            }
            else if (description.IndexOf("1939") > -1)
            {
                // 15765 is looked up in the upper-cased copy; for digits this gives the same
                // result as the original text.
                if (protocolString.IndexOf("15765") == -1)
                {
                    protocol = Protocols.J1939;
                }
                else
                {
                    protocol = Protocols.ISO15765_J1939;
                }
            }
            else if (description.IndexOf("1850") > -1)
            {
                // "104" or "VPW" selects J1850_104K before the 416/PWM test, so a description that
                // matches both becomes 104K.
                if (description.IndexOf("104") > -1 || protocolString.IndexOf("VPW") > -1)
                {
                    protocol = Protocols.J1850_104K;
                }
                else if (description.IndexOf("416") > -1 || protocolString.IndexOf("PWM") > -1)
                {
                    protocol = Protocols.J1850_416K;
                }
                else
                {
                    protocol = Protocols.J1850;
                }
            }
            else if (description.IndexOf("CAN") > -1)
            {
                protocol = Protocols.CAN;
            }
            else if (description.IndexOf("15765") > -1)
            {
                if (description.IndexOf("1939") == -1)
                {
                    protocol = Protocols.ISO15765;
                }
                else
                {
                    protocol = Protocols.ISO15765_J1939;
                }
            }
            else
            {
                protocol = Protocols.Other;
            }
        }

        /// <summary>
        /// Gets the protocol type.
        /// </summary>
        public Protocols ProtocolType
        {
            get
            {
                return this.protocol;
            }
        }

        /// <summary>
        /// Gets the vendor unique protocol identifier.
        /// </summary>
        public ushort ProtocolID
        {
            get
            {
                return this.protocolId;
            }
        }

        /// <summary>
        /// Gets the protocol type string.
        /// <para />
        /// Can include detailed information for the protocol such as Bus Symmetry, Bits Per Second, etc.
        /// </summary>
        public string ProtocolString
        {
            get
            {
                return this.protocolString;
            }
        }

        /// <summary>
        /// Gets the protocol description.
        /// <para />
        /// Typical examples include SAE J1939, SAE J1708, OBD2, etc.
        /// </summary>
        public string Description
        {
            get
            {
                return this.decsription;
            }
        }

        /// <summary>
        /// Gets the protocol speeds.
        /// <para />
        /// Typically provided for J1939.
        /// </summary>
        public string[] ProtocolSpeeds
        {
            get
            {
                return this.protocolSpeeds;
            }
        }

        /// <summary>
        /// Gets the channel count.
        /// </summary>
        public ushort Channels
        {
            get
            {
                return this.channels;
            }
        }

        /// <summary>
        /// Gets or sets the device list for the specific protocol.
        /// </summary>
        public Device[] DeviceList
        {
            get
            {
                return this.devices;
            }

            set
            {
                if (value != null)
                {
                    // The array is cloned on set, but the getter returns the internal array.
                    devices = (Device[])value.Clone();
                }
                else
                {
                    devices = null;
                }
            }
        }

        /// <summary>
        /// ToString override.
        /// </summary>
        /// <returns>
        /// The description from the <see cref="Protocol"/> object.
        /// </returns>
        public override string ToString()
        {
            return this.decsription;
        }
    }
}
