/*
 * Holds the Device Information service strings, one property per characteristic, such as model and
 * serial number.
 */
namespace BLEApp
{
	public class DeviceInformation
	{
		public string  Manufacturer{ get; set; }

		public string  ModelNumber{ get; set; }

		public string  SerialNumber{ get; set; }

		public string  HardwareRevision{ get; set; }

		public string  FirmwareRevision{ get; set; }

		public string  SoftwareRevision{ get; set; }

		public string  SystemID{ get; set; }
	}
}
