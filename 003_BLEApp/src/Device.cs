/*
 * Describes a Bluetooth device and its services; ToString returns only Name, so a null Name gives
 * null.
 */
using System;
using System.Collections.Generic;

namespace BLEApp
{
	public class Device
	{
		public Guid ID { get; set; }

		public string Address{ get; set; }

		public string Name{ get; set; }

		public float Rssi{ get; set; }

		public List<Service> Services{ get; set; }

		public override string ToString()
		{
			return this.Name;
		}
	}
}
