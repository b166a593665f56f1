/*
 * Represents a body-fat reading whose body fat, weight and difference values live in the inherited
 * attribute dictionary, with only body fat charted; report compares the first and last measured
 * readings of a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace galratro.domain
{
	public class BodyFat : MeasureValue
	{
		public const string UNIT = "%";
		public double body_fat 
		{
			get{ return dbl("body_fat");}
			set{dbl ("body_fat", value);}
		}
		public double weight 
		{
			get{ return dbl("weight");}
			set{dbl ("weight", value);}
		}
		public double difference
		{
			get{ return dbl("difference");}
			set{dbl ("difference", value);}
		}

		public override string type {
			get {
				return BODY_FAT;
			}
		}

		public override string unit {
			get {
				return UNIT;
			}
		}

		protected override double[] rawValues(){
			return new double[]{body_fat};
		}

		/// <summary>
		/// Drops NaN body fat readings, then treats the first kept item as newest and the last as
		/// oldest, so input order decides the sign; e.g. 22.0, NaN, 24.5 gives a change of 22.0 -
		/// 24.5 = -2.5. No readings gives all zeros, and one reading gives zero changes.
		/// </summary>
		public static BodyFatReport report(IEnumerable<BodyFat> src)
		{
			var data = src.Where(v => !(Double.IsNaN(v.body_fat)));
			if (data.Count () == 0) {
				return new BodyFatReport () {  };
			}
			var ret = new BodyFatReport(){};
			var newest = data.FirstOrDefault();
			var oldest = data.LastOrDefault();
			ret.BodyFatChanges = newest.body_fat - oldest.body_fat;
			ret.NewestWeight =  newest.weight;
			ret.OldestWeight = oldest.weight;
			ret.WeightChanges = newest.weight - oldest.weight;

			return ret;
		}
	}

	public class BodyFatReport
	{
		public double BodyFatChanges { get; set; }
		public double NewestWeight { get; set; }
		public double OldestWeight {get; set; }
		public double WeightChanges { get; set; }
	}
}
