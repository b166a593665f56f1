/*
 * Describes one GATT characteristic by its identifier and display name.
 */
using System;

namespace BLEApp
{
	public class Characteristic
	{
		public Guid ID { get; set; }

		public string Name{ get; set; }
	}
}
