/*
 * Holds one body-composition measurement whose values live in the base class's string-keyed store
 * through dbl. It also turns a list of such measurements into a newest-versus-oldest report
 * through static helpers. Each helper drops entries whose tracked value is NaN, takes the first
 * remaining entry as newest and the last as oldest, so callers must pass readings sorted newest
 * first. The caller-supplied handler classifies only the newest entry; the report also carries
 * both endpoint values and their difference.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace galratro.domain
{
	public class BMI : MeasureValue
	{
		public double bmi { get { return dbl("bmi"); } set { dbl("bmi", value); } }
		public double weight { get { return dbl("weight"); } set { dbl("weight", value); } }
		public double height { get { return dbl("height"); } set { dbl("height", value); } }

		/// <summary>
		/// 除脂肪体重
		/// </summary>
		/// <value>The bw.</value>
		public double bw { get { return dbl("bw"); } set { dbl("bw", value); } }
		/// <summary>
		/// BMR
		/// </summary>
		/// <value>The bmr.</value>
		public double bmr { get { return dbl("bmr"); } set { dbl("bmr", value); } }

		/// <summary>
		/// 体脂肪率
		/// </summary>
		/// <value>The amr.</value>
		public double amr { get { return dbl("amr"); } set { dbl("amr", value); } }

		/// <summary>
		/// 骨格筋率
		/// </summary>
		/// <value>The muscle ratio.</value>
		public double muscleRatio { get { return dbl("muscle_ratio"); } set { dbl("muscle_ratio", value); } }

		/// <summary>
		/// 体脂肪量
		/// </summary>
		/// <value>The off fat.</value>
		public double offFat { get { return dbl("offFat"); } set { dbl("offFat", value); } }

		/// <summary>
		/// 骨格筋量
		/// </summary>
		/// <value>The skeleton weight.</value>
		public double skeletonWeight { get { return dbl("skeletonWeight"); } set { dbl("skeletonWeight", value); } }

		public double difference { get { return dbl("difference"); } set { dbl("difference", value); } }

		override public string type { get { return "BMI"; } }

		override public string unit { get { return "BMI"; } }

		public const string UNIT = "BMI";

		/// <summary>
		/// Only bmi, weight and height are returned, in that order; the other composition values
		/// stored on this object are left out.
		/// </summary>
		override protected double[] rawValues()
		{
			return new double[] { bmi, weight, height };
		}

		/// <summary>
		/// Classifies one reading; report calls it a single time, on the newest valid entry.
		/// </summary>
		public delegate BMICondition ConditionHandler(BMI value);

		/// <summary>
		/// With no entry whose bmi is a number, returns a fresh BMIReport whose numbers are all 0.
		/// Example: valid entries newest first with bmi 23.1 and then 22.4 give NewestBMI 23.1,
		/// OldestBMI 22.4 and BMIChanges about 0.7. Weight is read from those same two entries, so
		/// a NaN weight on either makes WeightChanges NaN.
		/// </summary>
		public static BMIReport report(IEnumerable<BMI> src, ConditionHandler conditionHandler)
		{
			// filter is a lazy query, so Count, First and Last each enumerate src again.
			var filter = src.Where(v => !double.IsNaN(v.bmi));
			if (filter.Count() == 0) return new BMIReport();

			var report = new BMIReport();
			// With a single valid entry, latest and old are the same object and every change is 0.
			var latest = filter.First();
			var old = filter.Last();

			report.NewestCondition = conditionHandler(latest);
			report.NewestWeight = latest.weight;
			report.OldestWeight = old.weight;
			report.WeightChanges = latest.weight - old.weight;
			report.NewestBMI = latest.bmi;
			report.OldestBMI = old.bmi;
			report.BMIChanges = latest.bmi - old.bmi;

			return report;
		}

		public delegate OffFatCondition OffFatConditionHandler(OffFat value);

		/// <summary>
		/// Same newest-first pattern as report, filtering and comparing on offFat of the OffFat
		/// entries.
		/// </summary>
		public static OffFatReport OffFatReport(IEnumerable<OffFat> src, OffFatConditionHandler conditionHandler)
		{
			var filter = src.Where(v => !double.IsNaN(v.offFat));
			if (filter.Count() == 0) return new OffFatReport();

			var report = new OffFatReport();
			var latest = filter.First();
			var old = filter.Last();

			report.NewestCondition = conditionHandler(latest);
			report.NewestOffFat = latest.offFat;
			report.OldestOffFat = old.offFat;
			report.OffFatChanges = latest.offFat - old.offFat;

			return report;
		}

		public delegate BMRCondition BMRConditionHandler(BMR value);

		/// <summary>
		/// Same newest-first pattern, filtering and comparing on bmr of the BMR entries.
		/// </summary>
		public static BMRReport BMRReport(IEnumerable<BMR> src, BMRConditionHandler conditionHandler)
		{
			var filter = src.Where(v => !double.IsNaN(v.bmr));
			if (filter.Count() == 0) return new BMRReport();

			var report = new BMRReport();
			var latest = filter.First();
			var old = filter.Last();

			report.NewestCondition = conditionHandler(latest);
			report.NewestBMR = latest.bmr;
			report.OldestBMR = old.bmr;
			report.BMRChanges = latest.bmr - old.bmr;

			return report;
		}

		public delegate MuscleRatioCondition MuscleRatioConditionHandler(MuscleRatio value);

		/// <summary>
		/// Same newest-first pattern, filtering and comparing on muscle_ratio of the MuscleRatio
		/// entries.
		/// </summary>
		public static MuscleRatioReport MuscleRatioReport(IEnumerable<MuscleRatio> src, MuscleRatioConditionHandler conditionHandler)
		{
			var filter = src.Where(v => !double.IsNaN(v.muscle_ratio));
			if (filter.Count() == 0) return new MuscleRatioReport();

			var report = new MuscleRatioReport();
			var latest = filter.First();
			var old = filter.Last();

			report.NewestCondition = conditionHandler(latest);
			report.NewestMuscleRatio = latest.muscle_ratio;
			report.OldestMuscleRatio = old.muscle_ratio;
			report.MuscleRatioChanges = latest.muscle_ratio - old.muscle_ratio;

			return report;
		}
	}
}
