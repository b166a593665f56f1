using System;
using SQLite;

namespace galratro.domain
{
	/// <summary>
	/// One reading of a user other than the signed-in one, kept locally as JSON under the
	/// owner's guid so that the history can still be shown offline.
	/// </summary>
	public class MeasureValueCache
	{
		/// <summary>
		/// owner guid, type and reading id, e.g. "h2/BLOOD_PRESSURE/17".
		/// </summary>
		[PrimaryKey]
		public string key { get; set; }
		[Indexed]
		public string owner_guid { get; set; }
		public string type { get; set; }
		public DateTime date_time { get; set; }
		public string json { get; set; }
	}
}
