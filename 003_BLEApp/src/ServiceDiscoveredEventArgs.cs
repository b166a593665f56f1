/*
 * Event data carrying the Device whose services were discovered.
 */
using System;

namespace BLEApp
{
	public class ServiceDiscoveredEventArgs : EventArgs
	{
		//Event data
		public Device ServiceDiscoveredDevice { get; set; }
	}
}
