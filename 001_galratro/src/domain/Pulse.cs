/*
 * Represents a pulse reading in BPM, linked to a diary through diary_id. It builds a report with
 * the average, the extremes with their dates, and per-month averages over readings that hold a
 * value.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;
using Newtonsoft.Json;

namespace galratro.domain
{
	public class Pulse : MeasureValue
	{
		public const string UNIT = "BPM";


		/// <summary>
		/// Starts as NaN rather than the 0 a missing key would give, so a reading without a pulse
		/// counts as unmeasured and is left out of reports.
		/// </summary>
		public Pulse(){
			pulse = Double.NaN;
		}

		/// <summary>
		/// A null pulse in the JSON is skipped on read, leaving the constructor's NaN.
		/// </summary>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public double pulse 
		{
			get{ return dbl("pulse");}
			set{dbl ("pulse", value);}
		}

		public string diary_id{
			get { return str ("diary_id", null); }
			set { str ("diary_id", value); }
		}

		public override string type {
			get {
				return PULSE;
			}
		}

		public override string unit {
			get {
				return Pulse.UNIT;
			}
		}

		protected override double[] rawValues(){
			return new double[]{pulse};
		}

		public static Pulse fromJson(string json ){
			return JsonConvert.DeserializeObject<Pulse> (json);
		}

		/// <summary>
		/// Ignores NaN pulses; with none left it returns zeros and an empty Monthly list. Max and
		/// Min come from the two ends of a stable ascending sort, so among tied values the later
		/// and the earlier input reading, respectively, supply the dates.
		/// </summary>
		public static PulseReport report(IEnumerable<Pulse> src)
		{
			var data = src.Where(v => !(Double.IsNaN(v.pulse)));
			if (data.Count() == 0)
			{
				return new PulseReport() { Monthly = new List<PulseMonthlySummary>() };
			}
			var ret = new PulseReport()
			{
				Average = data.Average(v => v.pulse)
			};
			var highest = data.OrderBy(v => v.pulse).LastOrDefault();
			var lowest = data.OrderBy(v => v.pulse).FirstOrDefault();
			ret.Max = highest.pulse;
			ret.Min = lowest.pulse;
			ret.MaxDate = highest.local_date_time;
			ret.MinDate = lowest.local_date_time;
			ret.Monthly = summaryMonths(data);
			return ret;
		}
		private static IList<PulseMonthlySummary> summaryMonths(IEnumerable<Pulse> values)
		{
			IList<PulseMonthlySummary> ret = new List<PulseMonthlySummary>();
			// Groups by local year and month, in order of first appearance, but each summary keeps
			// only the month number, so March of two years gives two entries with Month 3.
			var months = values.GroupBy(v => v.local_date_time.ToString("yyyyMM"));
			foreach (var month in months)
			{
				ret.Add(summaryMonth(month.AsEnumerable()));
			}
			return ret;
		}
		private static PulseMonthlySummary summaryMonth(IEnumerable<Pulse> values)
		{
			return new PulseMonthlySummary()
			{
				Month = values.First().local_date_time.Month,
				Average = values.Average(v => v.pulse)
			};
		}
	}

	public class PulseReport
	{
		public double Average { get; set; }
		public double Max { get; set; }
		public double Min { get; set; }
		public DateTime MaxDate { get; set; }
		public DateTime MinDate { get; set; }
		public IList<PulseMonthlySummary> Monthly { get; set; }
	}

	public class PulseMonthlySummary
	{
		public int Month { get; set; }
		public double Average { get; set; }
	}
}
