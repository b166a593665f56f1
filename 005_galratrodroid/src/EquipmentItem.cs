using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// A row of the equipment list: a usage header (UsageTitle, ChooseType) or a device (Equipment).
	/// </summary>
	public class EquipmentItem
	{
		public string UsageTitle { get; set; }
		public string ChooseType { get; set; }
		public Device Equipment { get; set; }
	}
}
