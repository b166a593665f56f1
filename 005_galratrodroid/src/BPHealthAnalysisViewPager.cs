/*
 * Replaces the base pager's pages with two blood pressure pages and fills them from a
 * HealthAnalysis. initViews builds both pages with four empty condition slots each, in the order
 * of conditions. setBPAnalysis later writes the systolic and diastolic counts into those same
 * slots through fill, so the two methods must keep the same length and order. The formats and core
 * come from the base pager.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Blood pressure pages of the health analysis: systolic and diastolic, each with its counts
	/// per condition (normal, mild, moderate, severe) and its mean judged by the core; the blood
	/// sugar pager's paging and formats, with pages of its own.
	/// </summary>
	[Register("galratro.droid.BPHealthAnalysisViewPager")]
	public class BPHealthAnalysisViewPager : BGHealthAnalysisViewPager
	{
		public BPHealthAnalysisViewPager(Android.Content.Context context) : base(context) { }
		public BPHealthAnalysisViewPager(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>
		/// Slot order of every page: labels, values and colours are indexed by this array and must
		/// line up with the counts array built in fill.
		/// </summary>
		private static readonly BloodPressureCondition[] conditions = {
			BloodPressureCondition.Normal, BloodPressureCondition.Light, BloodPressureCondition.Middle, BloodPressureCondition.Heavy
		};

		protected override void initViews()
		{
			this.views = new List<HealthAnalysisContentView>();
			// Index 0 is systolic, 1 diastolic; setBPAnalysis relies on this order.
			string[] descriptions = { "AVERAGE_OF_SYS", "AVERAGE_OF_DIA" };
			// One page per entry in descriptions. Each page starts with zero values and the
			// Unknown colour for its mean, so it reads correctly before any analysis arrives.
			for (int i = 0; i < 2; i++)
			{
				var view = new HealthAnalysisContentView(base.Context)
				{
					Title = core.lang("BLOOD_PRESSURE"),
					TitleLabels = new List<string>(),
					ValueLabels = new List<string>(),
					Values = new List<float>(),
					Colors = new List<string>(),
					EmptyColor = core.colorForAnalysis(BloodPressureCondition.Unknown),
					Mean = emptyMeanFormat,
					ColorOfMean = core.colorForAnalysis(BloodPressureCondition.Unknown),
					DescriptionOfTitle = core.lang(descriptions[i]),
					Icon = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.bg_analysis_empty),
				};
				foreach (var c in conditions)
				{
					view.TitleLabels.Add(core.lang(c));
					view.ValueLabels.Add(emptyValueFormat);
					view.Values.Add(0);
					view.Colors.Add(core.colorForAnalysis(c));
				}
				this.views.Add(view);
			}
		}

		public void setBPAnalysis(HealthAnalysis analysis)
		{
			// A null analysis, or a missing bp_sys or bp_dia, resets that page to its empty look
			// instead of leaving the old numbers.
			fill(this.Views[0], analysis?.bp_sys, v => core.checkBPSYS(v));
			fill(this.Views[1], analysis?.bp_dia, v => core.checkBPDIA(v));
		}

		private void fill(HealthAnalysisContentView view, HealthAnalysisBloodPressure part, System.Func<double, BloodPressureCondition> check)
		{
			// Counts go in as normal, mild, moderate, severe to match conditions. For example, a
			// part with normal 5 and severe 1 shows 5 in slot 0 and 1 in slot 3, both formatted
			// with valueFormat.
			double[] counts = part == null ? new double[] { 0, 0, 0, 0 } : new[] { part.normal, part.mild, part.moderate, part.severe };
			for (int i = 0; i < counts.Length; i++)
			{
				view.ValueLabels[i] = part != null ? AppCore.format(counts[i], valueFormat) : emptyValueFormat;
				view.Values[i] = (float)counts[i];
			}
			// Only the mean is judged: check maps avg to a condition whose colour tints the mean,
			// while the count slots keep their fixed colours.
			var condition = part != null ? check(part.avg) : BloodPressureCondition.Unknown;
			view.Mean = part != null ? AppCore.format(part.avg, valueFormat) : emptyMeanFormat;
			view.ColorOfMean = core.colorForAnalysis(condition);
			// Redraws the page with the changed lists.
			view.Invalidate();
		}
	}
}
