using System;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Represents an XVDS module's service information
    /// </summary>
    public class XvdsModuleInformation
    {
        /// <summary>
        /// The total size (in bytes) of the entire block of information
        /// </summary>
        private const int Size = 600;

        /// <summary>
        /// Buffer of binary information.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="XvdsModuleInformation"/> class.
        /// </summary>
        public XvdsModuleInformation()
        {
            // The block is a flat 600-byte layout. Every property reads and writes a fixed offset
            // in it, so the offsets and widths below must stay in step with whatever consumes
            // Data.
            data = new byte[Size];
        }

        /// <summary>
        /// Gets raw byte data for this object
        /// </summary>
        public byte[] Data { get { return data; } }
        
        /// <summary>
        /// Gets or sets the bus speed, in bits per second, of the bus this device
        /// is communicating on.
        /// </summary>
        public uint BusSpeed
        {
            get
            {
                // Bytes 0-3 hold the bus speed. BitConverter uses the machine's byte order, which
                // is little-endian on the usual Windows targets.
                return BitConverter.ToUInt32(data, 0);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 0);
            }
        }

        /// <summary>
        /// Get or sets this device's protocol
        /// </summary>
        public short Protocol
        {
            get
            {
                // Bytes 4-5 hold the protocol. Each short field takes two bytes, so the next field
                // starts at 6.
                return BitConverter.ToInt16(data, 4);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 4);
            }
        }

        /// <summary>
        /// Gets or sets this device's ecu address
        /// </summary>
        public short EcuAddress
        {
            get
            {
                // Bytes 6-7 hold the ECU address.
                return BitConverter.ToInt16(data, 6);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 6);
            }
        }
        /// <summary>
        /// Gets or sets this device's bus channel
        /// </summary>
        public short Channel
        {
            get
            {
                // Bytes 8-9 hold the channel.
                return BitConverter.ToInt16(data, 8);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 8);
            }
        }
        /// <summary>
        /// Gets or sets this device's Can header type.
        /// </summary>
        public short CanHeaderType
        {
            get
            {
                // Bytes 10-11 hold the CAN header type. The four-byte ModuleId follows at 12.
                return BitConverter.ToInt16(data, 10);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 10);
            }
        }

 
        /// <summary>
        /// Requested module ID
        /// 
        /// Defaults to 0, which is "no preference." Set to something else if you
        /// only need one instance of this service.
        /// </summary>
        public int ModuleId
        {
            get
            {
                // Bytes 12-15 hold the module ID. A fresh block reads 0 here because the array
                // starts zeroed.
                return BitConverter.ToInt32(data, 12);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 12);
            }
        }

        /// <summary>
        /// Gets or sets the Auto ID scan mode.
        /// 
        /// Relevant only when the XvdsModuleInfo object is passed to AutoIdRegistration. When getting connection
        /// data from AutoId, this property is set to the ScanType that was used to return the specified data.
        /// </summary>
        public short ScanMode
        {
            get
            {
                // Bytes 16-17 hold the scan mode as a raw short, so any AutoIdScanMode value fits.
                return BitConverter.ToInt16(data, 16);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 16);
            }
        }

 
 
        /// <summary>
        /// Gets or sets the RP1210 device ID of the device being used, or -1 if the device ID is not
        /// appicable.
        /// 
        /// The device ID is available only when using the RP1210 scan mode; the device ID will be set to -1
        /// when using any other scan mode; the devicer ID returned will be one that returns from the DLL, 
        /// not the device ID in the RP1210.ini.
        /// </summary>
        public short Rp1210DeviceId
        {
            get
            {
                // Bytes 18-19 hold the RP1210 device ID. The string area begins at 20.
                return BitConverter.ToInt16(data, 18);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 18);
            }
        }

        /// <summary>
        /// General purpose parameter for determining the module discovery.  The value of this input
        /// field will help Auto ID pick the correct device automatically.  The sctring is limited to
        /// 48 characters.
        /// 
        /// </summary>
        public string Rp1210DiscoveryString
        {
            get 
            {
                // Bytes 20-67 form a 48-byte field. Trailing NULs are trimmed, so a shorter string
                // round-trips without padding.
                return System.Text.Encoding.UTF8.GetString(data, 20, 48).TrimEnd('\0');
            }
            set
            {
                // A fresh zeroed buffer is written whole, so a null or shorter value also clears
                // any leftover bytes from a previous longer value.
                byte[] rp1210String = new byte[48];
                if(value != null)
                {
                    // This caps the character count at 48. Multi-byte UTF-8 characters can still
                    // encode to more than 48 bytes.
                    int length = Math.Min(value.Length, 48);
                    byte[] encoded = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray(), 0, length);
                    // The copy is clipped to 48 bytes. An encoded string over that limit is cut
                    // off, which can split a multi-byte character.
                    Array.Copy(encoded, rp1210String, Math.Min(encoded.Length, 48));
                }
                rp1210String.CopyTo(data, 20);
            }
        }


        public string ReceivedMake
        {
            get
            {
                // Bytes 68-83 form a 16-byte field, next to the discovery string (20 + 48 = 68).
                return System.Text.Encoding.UTF8.GetString(data, 68, 16).TrimEnd('\0');
            }
            set
            {
                // The zeroed buffer clears the whole field even when the value is null.
                byte[] byteValue = new byte[16];
                if(value != null)
                {
                    int length = Math.Min(value.Length, 16);
                    byte[] encoded = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray(), 0, length);
                    // The copy is clipped to 16 bytes, so longer encodings are truncated.
                    Array.Copy(encoded, byteValue, Math.Min(encoded.Length, 16));
                }
                byteValue.CopyTo(data, 68);
            }
        }


        public string ReceivedModel
        {
            get
            {
                // Bytes 84-339 form a 256-byte field (68 + 16 = 84).
                return System.Text.Encoding.UTF8.GetString(data, 84, 256).TrimEnd('\0');
            }
            set
            {
                byte[] byteValue = new byte[256];
                if(value != null)
                {
                    int length = Math.Min(value.Length, 256);
                    byte[] encoded = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray(), 0, length);
                    // The copy is clipped to 256 bytes, so longer encodings are truncated.
                    Array.Copy(encoded, byteValue, Math.Min(encoded.Length, 256));
                }
                byteValue.CopyTo(data, 84);
            }
        }

        /// <summary>
        /// Gets or sets the serial number returned from AutoId.
        /// Only valid when this object is returned from an Auto ID message, 
        /// such as ConnectionStatusReceived.
        /// </summary>
        public string ReceivedSerialNumber
        {
            get
            {
                // Bytes 340-595 form a 256-byte field (84 + 256 = 340).
                return System.Text.Encoding.UTF8.GetString(data, 340, 256).TrimEnd('\0');
            }
            set
            {
                byte[] byteValue = new byte[256];
                if(value != null)
                {
                    int length = Math.Min(value.Length, 256);
                    byte[] encoded = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray(), 0, length);
                    // The copy is clipped to 256 bytes, so longer encodings are truncated.
                    Array.Copy(encoded, byteValue, Math.Min(encoded.Length, 256));
                }
                byteValue.CopyTo(data, 340);
            }
        }

        /// <summary>
        /// Gets or sets the product ID
        /// </summary>
        public int ProductId
        {
            get
            {
                // Bytes 596-599 hold the product ID and end the block: 596 + 4 = 600 = Size.
                return BitConverter.ToInt32(data, 596);
            }
            set
            {
                BitConverter.GetBytes(value).CopyTo(data, 596);
            }
        }
    }
}
