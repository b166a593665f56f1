/*
 * Represents a blood glucose reading in mg/dl tagged with a meal time-slot code, and aggregates
 * lists of readings into a BloodSugarReport. The two-argument report drops NaN readings, averages
 * them overall and per slot through summary, and groups them by calendar month through
 * summaryMonths and summaryMonth. It also counts readings per classification and slot family using
 * the caller's handler. The date-range overload runs that report, then replaces Monthly with one
 * entry per month of the range, empty months included.
 */
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace galratro.domain
{
	public class BloodSugar : MeasureValue
	{
		public double bg { get { return dbl("bg"); } set { dbl("bg", value); } }

		override public string type { get { return BLOOD_SUGAR; } }

		override public string unit { get { return UNIT; } }

		/// <summary>
		/// Null when unset; a reading whose slot is null or matches none of the codes in the
		/// switches below adds to no slot average and no count.
		/// </summary>
		public string timeSlot { get { return str("timeSlot", null); } set { str("timeSlot", value); } }

        public string diary_id { get { return str("diary_id", null); } set { str("diary_id", value); } }

		public const string UNIT = "mg/dl";

		/// <summary>
		/// Codes compared against timeSlot: before-meal statistics use AC_B, AC_L and AC_D,
		/// after-meal statistics use PC_B, PC_L and PC_D.
		/// </summary>
		public const string EMPTY = "AC0";
		public const string BEFORE_BREAKFAST = "AC_B";
		public const string AFTER_BREAKFAST = "PC_B";
		public const string BEFORE_LAUNCH = "AC_L";
		public const string AFTER_LAUNCH = "PC_L";
		public const string BEFORE_DINNER = "AC_D";
		public const string AFTER_DINNER = "PC_D";
		public const string OTHER = "PRN";
		public const string HS = "HS";
		public const string BEFORE_METAL = "BEFORE_METAL";
		public const string AFTER_METAL = "AFTER_METAL";

		public delegate BloodSugarCondition ConditionHandler(BloodSugar value);

		/// <summary>
		/// Day and time of begin and end are ignored; the months run from begin's month up to, but
		/// not including, end's month.
		/// </summary>
		public static BloodSugarReport report(IList<BloodSugar> src, ConditionHandler conditionHandler, System.DateTime begin, System.DateTime end) {
			var r = BloodSugar.report(src, conditionHandler);

			// Example: begin 15 Nov 2020 and end 1 Feb 2021 give 12 + (2 - 11) = 3, so Nov, Dec
			// and Jan; an end month at or before begin's month gives no months.
			var months = ((end.Year - begin.Year) * 12) + (end.Month - begin.Month);
			var smry = new List<BloodSugarMonthlySummary>();
			for (var i = 0; i < months; i++) {
				var nowMonth = begin.AddMonths(i).Month;
				var nowYear = begin.AddMonths(i).Year;
				// Readings are matched by year and month, so a range longer than twelve months
				// gets a separate summary for each year a month appears in.
				var inMonth = src.Where(v => !double.IsNaN(v.bg) && v.local_date_time.Year == nowYear && v.local_date_time.Month == nowMonth);
				// Null only when no reading falls in that month, since BloodSugar is a reference
				// type; that month gets a summary with just Month set and every average 0.
				if (inMonth.FirstOrDefault() == null) {
					smry.Add(new BloodSugarMonthlySummary{ Month = nowMonth});
				} else {
					var month = summaryMonth(inMonth);
					smry.Add(month);
				}
			}
			// Replaces the Monthly list built by the plain report; Summary and the counts still
			// cover every reading in src, not only those inside the range.
			r.Monthly = smry;
			return r;
		}

		/// <summary>
		/// With no number-valued readings, returns an empty Summary and Monthly list and leaves
		/// every count 0.
		/// </summary>
		public static BloodSugarReport report(IList<BloodSugar> src, ConditionHandler conditionHandler) {
			var filter = src.Where(v => !double.IsNaN(v.bg));
			if (filter.Count() == 0) return new BloodSugarReport{ Summary = new BloodSugarSummary(), Monthly = new List<BloodSugarMonthlySummary>() };	
			var report = new BloodSugarReport();
			report.Summary = summary(filter);
			report.Monthly = summaryMonths(filter);

			// The handler is called once per reading; a condition outside the three cases leaves
			// no counts. The other family is AC0, PRN, HS and the empty string, so a null slot
			// counts nowhere.
			foreach (var conGroup in filter.GroupBy(v => conditionHandler(v))) {
				switch (conGroup.Key) {
				case BloodSugarCondition.Normal:
					report.NormalCountOfBeforeMeal = conGroup.Count (v => v.timeSlot == BEFORE_BREAKFAST || v.timeSlot == BEFORE_LAUNCH || v.timeSlot == BEFORE_DINNER);
					report.NormalCountOfAfterMeal = conGroup.Count (v => v.timeSlot == AFTER_BREAKFAST || v.timeSlot == AFTER_LAUNCH || v.timeSlot == AFTER_DINNER);
					report.NormalCountOfOther = conGroup.Count (v => v.timeSlot == EMPTY || v.timeSlot == OTHER || v.timeSlot == HS || v.timeSlot == string.Empty);
					break;
				case BloodSugarCondition.Lower:
					report.LowerCountOfBeforeMeal = conGroup.Count (v => v.timeSlot == BEFORE_BREAKFAST || v.timeSlot == BEFORE_LAUNCH || v.timeSlot == BEFORE_DINNER);
					report.LowerCountOfAfterMeal = conGroup.Count (v => v.timeSlot == AFTER_BREAKFAST || v.timeSlot == AFTER_LAUNCH || v.timeSlot == AFTER_DINNER);
					report.LowerCountOfOther = conGroup.Count (v => v.timeSlot == EMPTY || v.timeSlot == OTHER || v.timeSlot == HS || v.timeSlot == string.Empty);
					break;
				case BloodSugarCondition.Higher:
					report.HigherCountOfBeforeMeal = conGroup.Count (v => v.timeSlot == BEFORE_BREAKFAST || v.timeSlot == BEFORE_LAUNCH || v.timeSlot == BEFORE_DINNER);
					report.HigherCountOfAfterMeal = conGroup.Count (v => v.timeSlot == AFTER_BREAKFAST || v.timeSlot == AFTER_LAUNCH || v.timeSlot == AFTER_DINNER);
					report.HigherCountOfOther = conGroup.Count (v => v.timeSlot == EMPTY || v.timeSlot == OTHER || v.timeSlot == HS || v.timeSlot == string.Empty);
					break;
				}
			}
			return report;
		}

		/// <summary>
		/// Example: AC_B readings 100 and 120 plus an AC_L reading 140 give BeforeBreakfastAverage
		/// 110 and BeforeLaunchAverage 140. BeforeMetalOverallAverage is 120, since each reading
		/// weighs equally rather than each slot average.
		/// </summary>
		static BloodSugarSummary summary(IEnumerable<BloodSugar> values) {
			var summary = new BloodSugarSummary();
			var beforeMetals = values.Where(v => v.timeSlot == BEFORE_BREAKFAST || v.timeSlot == BEFORE_LAUNCH || v.timeSlot == BEFORE_DINNER);
			// The Count check avoids Average throwing on an empty sequence and makes a missing
			// family report 0.
			summary.BeforeMetalOverallAverage = beforeMetals.Count() == 0 ? 0 : beforeMetals.Average(v => v.bg);
			var afterMetals = values.Where(v => v.timeSlot == AFTER_BREAKFAST || v.timeSlot == AFTER_LAUNCH || v.timeSlot == AFTER_DINNER);
			summary.AfterMetalOverallAverage = afterMetals.Count() == 0 ? 0 : afterMetals.Average(v => v.bg);
			// Only slots present in values get an average; every other slot average keeps its
			// default 0.
			foreach (var timeSlotGroup in values.GroupBy(v => v.timeSlot)) {
				switch (timeSlotGroup.Key) {
				case BEFORE_BREAKFAST:
					summary.BeforeBreakfastAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case BEFORE_LAUNCH:
					summary.BeforeLaunchAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case BEFORE_DINNER:
					summary.BeforeDinnerAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case AFTER_BREAKFAST:
					summary.AfterBreakfastAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case AFTER_LAUNCH:
					summary.AfterLaunchAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case AFTER_DINNER:
					summary.AfterDinnerAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case EMPTY:
					summary.EmptyAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case HS:
					summary.HSAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case OTHER:
					summary.OtherAverage = timeSlotGroup.Average(v => v.bg);
					break;
				}
			}
			return summary;
		}

		/// <summary>
		/// Groups by year and month text such as 202103, so equal months of different years stay
		/// apart; groups come out in the order their first reading appears in values.
		/// </summary>
		static IList<BloodSugarMonthlySummary> summaryMonths(IEnumerable<BloodSugar> values) {
			IList<BloodSugarMonthlySummary> rst = new List<BloodSugarMonthlySummary>();
			foreach (var timeSlotGroup in values.GroupBy(v=>v.local_date_time.ToString("yyyyMM"))) {
				rst.Add(summaryMonth(timeSlotGroup.AsEnumerable()));
			}
			return rst;
		}

		static BloodSugarMonthlySummary summaryMonth(IEnumerable<BloodSugar> values) {
			var summary = new BloodSugarMonthlySummary();
			var beforeMetals = values.Where(v => v.timeSlot == BEFORE_BREAKFAST || v.timeSlot == BEFORE_LAUNCH || v.timeSlot == BEFORE_DINNER);
			summary.BeforeMetalOverallAverage = beforeMetals.Count() == 0 ? 0 : beforeMetals.Average(v => v.bg);
			var afterMetals = values.Where(v => v.timeSlot == AFTER_BREAKFAST || v.timeSlot == AFTER_LAUNCH || v.timeSlot == AFTER_DINNER);
			summary.AfterMetalOverallAverage = afterMetals.Count() == 0 ? 0 : afterMetals.Average(v => v.bg);
			// values must be non-empty, which both callers ensure. Only the month number is kept,
			// not the year.
			summary.Month = values.First().local_date_time.Month;
			foreach (var timeSlotGroup in values.GroupBy(v => v.timeSlot)) {
				switch (timeSlotGroup.Key) {
				case BEFORE_BREAKFAST:
					summary.BeforeBreakfastAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case BEFORE_LAUNCH:
					summary.BeforeLaunchAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case BEFORE_DINNER:
					summary.BeforeDinnerAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case AFTER_BREAKFAST:
					summary.AfterBreakfastAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case AFTER_LAUNCH:
					summary.AfterLaunchAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case AFTER_DINNER:
					summary.AfterDinnerAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case EMPTY:
					summary.EmptyAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case HS:
					summary.HSAverage = timeSlotGroup.Average(v => v.bg);
					break;
				case OTHER:
					summary.OtherAverage = timeSlotGroup.Average(v => v.bg);
					break;
				}
			}
			return summary;
		}

		override protected double[] rawValues() {
			return new double[]{bg};
		}

		public static BloodSugar fromJson(string json) {
			return JsonConvert.DeserializeObject<BloodSugar>(json);
		}

		/// <summary>
		/// Both NaN and 0 show as two dashes; any other value is rounded to a whole number, so
		/// 123.6 becomes 124.
		/// </summary>
		static public string DoubleToString(double val)
		{
			if (double.IsNaN(val) || val == 0) return "--";

			return val.ToString("0");
		}
	}

	public class BloodSugarReport{
		
		/// <summary>
		/// サマリ（月単位の平均があるので注意)
		/// </summary>
		/// <value>The summary.</value>
		public BloodSugarSummary Summary {
			get;
			set;
		}

		/// <summary>
		/// 月ごとの平均
		/// </summary>
		/// <value>The monthly.</value>
		public IList<BloodSugarMonthlySummary> Monthly {
			get;
			set;
		}

		/// <summary>
		/// Set by report from the handler's classification; a count stays 0 when no reading of that
		/// classification and slot family exists.
		/// </summary>
		public int NormalCountOfBeforeMeal {
			get;
			set;
		}

		public int LowerCountOfBeforeMeal {
			get;
			set;
		}

		public int HigherCountOfBeforeMeal {
			get;
			set;
		}

		public int NormalCountOfAfterMeal {
			get;
			set;
		}

		public int LowerCountOfAfterMeal {
			get;
			set;
		}

		public int HigherCountOfAfterMeal {
			get;
			set;
		}

		public int NormalCountOfOther {
			get;
			set;
		}

		public int LowerCountOfOther {
			get;
			set;
		}

		public int HigherCountOfOther {
			get;
			set;
		}
	}

	/// <summary>
	/// Blood sugar summary.
	/// </summary>
	public class BloodSugarSummary{
		public double BeforeMetalOverallAverage{
			get;
			set;
		}
		public double BeforeBreakfastAverage{
			get;
			set;
		}
		public double BeforeLaunchAverage{
			get;
			set;
		}
		public double BeforeDinnerAverage{
			get;
			set;
		}
		public double AfterMetalOverallAverage{
			get;
			set;
		}
		public double AfterBreakfastAverage{
			get;
			set;
		}
		public double AfterLaunchAverage{
			get;
			set;
		}
		public double AfterDinnerAverage{
			get;
			set;
		}
		public double EmptyAverage{
			get;
			set;
		}
		public double HSAverage{
			get;
			set;
		}
		public double OtherAverage{
			get;
			set;
		}
	}

	public class BloodSugarMonthlySummary : BloodSugarSummary {
		
		/// <summary>
		/// Calendar month 1 to 12 without a year, so readings from two years can yield two entries
		/// with the same Month.
		/// </summary>
		public int Month{
			get;
			set;
		}
	
	}
}
