using System;

namespace BLEApp
{
	/// <summary>
	/// One weight scale reading. The decoder scales raw fields by 0.1 before storing them, so the
	/// stored doubles are already in real units.
	/// </summary>
	public class WeightScaleRecord
	{
		/// <summary>
		/// 年齡數值, 單位為: 歲(Year)
		/// </summary>
		public int mAge{ get; set; }	

		/// <summary>
		/// 基礎代謝量(卡路里) =>二補/ 十位數
		/// </summary>
		public int mAmr{ get; set; }	

		/// <summary>
		///體脂肪:  二補 /  小數點一位 /  誤差  ±2%
		/// </summary>
		public double mBf{ get; set; } //.1

		/// <summary>
		/// BMI值: 二補 /  小數點一位 / 誤差 ±2%
		/// </summary>
		public double mBmi{ get; set; }	//.1

		/// <summary>
		/// 基礎代謝率 ? 二補 /  十位數 / 誤差   ±2%
		/// </summary>
		public double mBmr{ get; set; }	//10

		/// <summary>
		/// 體重 (BW) : ＝  0.1 (kgs)　回傳值為   10 倍之數值　　(單位: 0.1 kg/unsigned)
		/// </summary>
		public double mBw{ get; set; } //.1

		/// <summary>
		/// 體重儀發生錯誤時所會回應的代碼
		/// </summary>
		public int mCode{ get; set; }

		/// <summary>
		/// 使用者性別
		/// </summary>
		public GenderType mGender{ get; set; }	

		/// <summary>
		/// 使用者量測時身高指示 (Height)
		///  50 to 230 cm
		/// </summary>
		public int mHeight{ get; set; }	

		/// <summary>
		/// No decoder shown here sets this flag, so it stays false.
		/// </summary>
		public bool mIsKnv{ get; set; }	

		/// <summary>
		/// 量測時間
		/// </summary>
		public DateTime mMeasureTime{ get; set; }

		/// <summary>
		/// 含水量 (Moisture content))	: 二補 /  小數點一位 /  誤差   ±2%
		/// </summary>
		public double mMoistureContent{ get; set; } //.1

		/// <summary>
		/// 肌肉率: 二補 /  小數點一位 /  誤差   ±2%
		/// </summary>
		public double mMuscleRatio{ get; set; }	//.1

		/// <summary>
		/// 去脂體重(LBM) : 二補 /  小數點一位 / 誤差   ±2%
		/// </summary>
		public double mOffFat{ get; set; } //.1

		/// <summary>
		/// 骨骼重: 二補 /  小數點一位 / 誤差   ±2%
		/// </summary>
		public double mSkeletonWeight{ get; set; } //.1

		/// <summary>
		///  量測待穩定時間回應值:＝秒(sec) 
		/// </summary>
		public int mStableTime{ get; set; }	

		/// <summary>
		///  (0 : Unknown-standard, 1 : User1, 2 : User2, 3 : User3, 4 : User4, 5 : User5)
		/// </summary>
		public int mUser{ get; set; }	

		/// <summary>
		/// Filled from the same raw weight field that the decoder scales by 0.1.
		/// </summary>
		public double mWeight{ get; set; }
	}
}
