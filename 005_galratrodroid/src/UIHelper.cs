/*
 * Maps a measurement type, or the runtime type of a measurement value, to the Activity type that
 * shows its history. Matching is by exact type equality, so a subclass of a listed type gets the
 * generic history activity.
 */
using System;
using Newtonsoft.Json;
using galratro.domain;
using Android.App;
using galratro.application;
using Android.OS;
using Android.Widget;
using Android.Content;
using static Android.Support.V4.App.ActivityCompat;
using Android.Support.V4.App;
using Android.Content.PM;
using Android.Support.V4.Content;
using Android;
using Android.Support.V4.View;

namespace galratro.droid
{
	public class UIHelper
	{
		/// <summary>
		/// Checks the types in order and returns the first match; a null type throws when Equals is
		/// called on it.
		/// </summary>
		public static Type findHistoryActivity(Type type) {

			if (type.Equals(typeof(BloodPressure)))
			{
				return typeof(BloodPressureHistoryActivity);
			}
			else if (type.Equals(typeof(BloodSugar)))
			{
				return typeof(BloodSugarHistoryActivity);
			}
			else if (type.Equals(typeof(Pulse)))
			{
				return typeof(PulseHistoryActivity);
			}
			else if (type.Equals(typeof(Step)))
			{
				return typeof(StepHistoryActivity);
			}
			else if (type.Equals(typeof(BMI)))
			{
				return typeof(BMIHistoryActivity);
			}
			else if (type.Equals(typeof(BodyFat)))
			{
				return typeof(BodyFatHistoryActivity);
			}
			else if (type.Equals(typeof(BodyTemperature)))
			{
				return typeof(BodyTemperatureActivity);
			}
            else if (type.Equals(typeof(Weight)))
            {
                // Weight has no history screen of its own here and opens the same activity as BMI.
                return typeof(BMIHistoryActivity);
            }
            else if (type.Equals(typeof(OffFat)))
            {
                return typeof(OffFatHistoryActivity);
            }
            else if (type.Equals(typeof(BMR)))
            {
                return typeof(BMRHistoryActivity);
            }
            else if (type.Equals(typeof(MuscleRatio)))
            {
                return typeof(MuscleRatioHistoryActivity);
            }
            else
            {
                // Any type not listed above gets the generic history activity closed over
                // MeasureValue.
                return typeof(MeasureValueHistoryActivity<MeasureValue>);
            }
		}
		/// <summary>
		/// Uses the value's runtime type, so a BloodPressure passed as MeasureValue still maps to
		/// the blood-pressure history.
		/// </summary>
		public static Type findHistoryActivity(MeasureValue value)
		{
			return findHistoryActivity(value.GetType());
		}
	}
}
