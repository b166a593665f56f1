/*
 * Event data carrying a list of discovered devices.
 */
using System;
using System.Collections.Generic;

namespace BLEApp
{
	public class DevicesFoundEventArgs : EventArgs
	{
		//Event data
		public List<Device> DiscoveredDevices{ get; set; }
	}
}
