/*
 * Groups per-type record lists with ExpectCount and RecordTimes; each list stays null until a
 * caller assigns it.
 */
using System.Collections.Generic;

namespace BLEApp
{
	public class DeviceResponseQueue
	{
		public int ExpectCount { get; set; }

		public List<System.DateTime> RecordTimes { get; set; }

		public List<BloodPressure> BloodPressureRecords { get; set; }
		public List<BloodGlucose> BloodGlucoseRecords { get; set; }

		public List<WeightScaleRecord> WeightScaleRecords { get; set; }

		public List<int> MeasureTypes { get; set; }
	}
}
