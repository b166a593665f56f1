/*
 * Represents a step reading whose step count, distance and calories sit in the inherited attribute
 * dictionary and chart as three series in that order. report summarizes a set of readings into
 * totals, averages and the extremes of the step count.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;
using Newtonsoft.Json;

namespace galratro.domain
{
	public class Step : MeasureValue
	{
		public const string UNIT = "步";

		 
		public double step 
		{
			get{ return dbl("step");}
			set{dbl ("step", value);}
		}
		public double distance 
		{
			get{ return dbl("distance");}
			set{dbl ("distance", value);}
		}
		public double calories 
		{
			get{ return dbl("calories");}
			set{dbl ("calories", value);}
		}

		/// <summary>
		/// src and models are ordinary auto-properties outside the attribute dictionary; the Ignore
		/// attribute keeps models out of the SQLite columns.
		/// </summary>
		public string src {
			get;
			set;
		}

		/// <summary>
		/// The user the reading belongs to; id holds that user's guid.
		/// </summary>
		[Ignore]
		public StepModels models {
			get;
			set;
		}

		public override string type {
			get {
				return STEP;
			}
		}

		public override string unit {
			get {
				return UNIT;
			}
		}

		protected override double[] rawValues(){
			return new double[]{step, distance, calories};
		}

		/// <summary>
		/// Keeps readings whose step is not NaN and returns all zeros if none remain. Min and Max
		/// come from the ends of an ascending sort by step, so steps 3000, 8000 and 5000 give Min
		/// 3000 and Max 8000, each with its local date.
		/// </summary>
		public static StepReport report(IEnumerable<Step> src)
		{
			var data = src.Where(v => !(Double.IsNaN(v.step)));
			if (data.Count() == 0)
			{
				return new StepReport() { };
			}
			var ret = new StepReport()
			{
				TotalStep = data.Sum(v => v.step),
				TotalDistance = data.Sum(v => v.distance),
				TotalCalories = data.Sum(v => v.calories),
				AverageStep = data.Average(v => v.step),
				AverageCalories = data.Average(v => v.calories)

			};
			var highest = data.OrderBy(v => v.step).LastOrDefault();
			var lowest = data.OrderBy(v => v.step).FirstOrDefault();
			ret.Min = lowest.step;
			ret.Max = highest.step;
			ret.MinDate = lowest.local_date_time;
			ret.MaxDate = highest.local_date_time;
			return ret;
		}
	}

	public class StepModels
	{
		public string id { get; set; }
	}

	public class StepReport
	{
		public double TotalStep { get; set; }
		public double TotalDistance { get; set; }
		public double TotalCalories { get; set; }
		public double AverageStep { get; set; }
		public double AverageCalories { get; set; }
		public double Max { get; set; }
		public double Min { get; set; }
		public DateTime MaxDate { get; set; }
		public DateTime MinDate { get; set; }
	}
}
