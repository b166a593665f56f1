/*
 * Bundles a byte payload with the service and characteristic UUIDs it targets.
 */
namespace BLEApp
{
	public class Command
	{
		public bool IsCascading { get; set; }

		public string ServiceUuid { get; set; }

		public string CharacteristicUuid { get; set; }

		public byte[] Content { get; set; }
	}
}
