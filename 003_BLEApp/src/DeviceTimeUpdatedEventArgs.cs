/*
 * Event data carrying a time value read from a device.
 */
using System;

namespace BLEApp
{
	public class DeviceTimeUpdatedEventArgs : EventArgs
	{
		//Event data
		public DateTime DeviceTime{ get; set; }
	}
}
