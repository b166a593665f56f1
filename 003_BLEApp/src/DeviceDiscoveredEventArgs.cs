/*
 * Event data carrying a single newly discovered Device.
 */
using System;

namespace BLEApp
{
	public class DeviceDiscoveredEventArgs : EventArgs
	{
		//Event data
		public Device DiscoveredDevice{ get; set; }
	}
}
