/*
 * Result containers filled by the static report helpers on BMI: each holds the classification of
 * the newest reading, the newest and oldest values, and newest minus oldest, so a positive change
 * means an increase. When no valid reading exists, the helpers return these with every number 0.
 */
namespace galratro.domain
{
	public class BMIReport
	{
		public BMICondition NewestCondition { get; set; }

		public double NewestWeight { get; set; }

		public double OldestWeight { get; set; }

		public double WeightChanges { get; set; }

		public double NewestBMI { get; set; }

		public double OldestBMI { get; set; }

		public double BMIChanges { get; set; }
	}

	public class OffFatReport
	{
		public OffFatCondition NewestCondition { get; set; }

		public double NewestOffFat { get; set; }

		public double OldestOffFat { get; set; }

		public double OffFatChanges { get; set; }
	}

	public class BMRReport
	{
		public BMRCondition NewestCondition { get; set; }

		public double NewestBMR { get; set; }

		public double OldestBMR { get; set; }

		public double BMRChanges { get; set; }
	}

	public class MuscleRatioReport
	{
		public MuscleRatioCondition NewestCondition { get; set; }

		public double NewestMuscleRatio { get; set; }

		public double OldestMuscleRatio { get; set; }

		public double MuscleRatioChanges { get; set; }
	}
}
