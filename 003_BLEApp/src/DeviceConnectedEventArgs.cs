/*
 * Event data carrying the Device that has just connected.
 */
using System;

namespace BLEApp
{
	public class DeviceConnectedEventArgs : EventArgs
	{
		//Event data
		public Device ConnectedDevice{ get; set; }
	}
}
