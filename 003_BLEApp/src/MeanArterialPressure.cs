namespace BLEApp
{
	/// <summary>
	/// Mean arterial pressure.
	/// </summary>
	public class MeanArterialPressure
	{
		/// <summary>
		/// 量測結果 . mmHg
		/// </summary>
		public float MeasureResult{ get; set; } //.1

		/// <summary>
		/// IHB
		/// </summary>
		public IHB IHBStatus{ get; set; }
	}
}
