using System;

namespace BLEApp
{
	/// <summary>
	/// Blood glucose.
	/// </summary>
	public class BloodGlucose
	{
		/// <summary>
		/// 血糖值 . Milligram/deciliter
		/// </summary>
		public int GlucoseValue{ get; set; } //.000001

		/// <summary>
		/// 手錶讀取周遭的溫度(攝氏)
		/// </summary>
		public int AmbientValue{ get; set; }

		/// <summary>
		/// 測試型態 (AC / PC / QC)
		/// </summary>
		public MeasureBloodGlucoseScene MeasureScene{ get; set; }

		/// <summary>
		/// 測試種類 ( Hematorit / ketono /general )
		/// </summary>
		public MeasureBloodGlucoseType MeasureType{ get; set; }

		/// <summary>
		/// 標記碼 (該筆紀錄在指定使用者記憶體的文件編號)
		/// </summary>
		public int Code{ get; set; }

		/// <summary>
		/// Decoders here never set TimeStamp, so it stays default(DateTime) until a caller assigns
		/// it.
		/// </summary>
		public DateTime TimeStamp { get; set;}
	}
}
