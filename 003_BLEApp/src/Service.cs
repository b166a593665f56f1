/*
 * Describes one GATT service: its identifier, name, primary flag and characteristics.
 */
using System;
using System.Collections.Generic;

namespace BLEApp
{
	public class Service
	{
		public Guid ID { get; set; }

		public string Name{ get; set; }

		public bool IsPrimary{ get; set; }

		public List<Characteristic> Characteristics{ get; set; }
	}
}
