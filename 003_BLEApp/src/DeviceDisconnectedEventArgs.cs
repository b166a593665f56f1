/*
 * Event data carrying the Device that has disconnected.
 */
using System;

namespace BLEApp
{
	public class DeviceDisconnectedEventArgs : EventArgs
	{
		//Event data
		public Device DisconnectedDevice{ get; set; }
	}
}
