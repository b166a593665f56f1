/*
 * A bar chart of step counts whose guide levels come from the owner's step goal. The bars that
 * reach the goal, and the goal's guide line and label, are colored green.
 */
using System;
using galratro.domain;
using System.Collections.Generic;
using System.Linq;

namespace galratro.application
{
	public class StepBarChartViewModel : BarChartViewModel
	{
		private float stepGoal { get; set; }


		public User Owner { get; set; }

		public override Duration Duration {
			get{ return base.Duration; }
			// Set Owner before Duration, because the goal is read here. Without an owner the goal
			// is 8000, and Year multiplies it by 30. Five levels at half-goal steps follow, and
			// Max is the top level.
			set{ 
				base.Duration = value;

				this.stepGoal = this.Owner == null ? 8000 : (float)this.Owner.doubleValue("step_goal");
				this.stepGoal *= (value == Duration.Year ? 30 : 1);

				float itemheight = this.stepGoal / 2;

				this.Min = 0;
				this.Levels = new List<float>();
				for (var i = 1; i <= 5; i++) {
					this.Levels.Add (itemheight * i);
				}
				this.Max = this.Levels.Last();

				// Each level is floored to its first two digits. For a goal of 7500, 3750 becomes
				// 3700 and 18750 becomes 18000, while Max keeps the unrounded 18750.
				for (var i = 0; i < this.Levels.Count; i++) {

					var powIndex = Math.Pow (10.0, (double)this.Levels [i].ToString().Length - 2);

					this.Levels[i] = (float)(Math.Floor(this.Levels[i]/ powIndex) * powIndex);
				}
			}
		}

		public StepBarChartViewModel(AppCore core)
		{
			this.core = core;
		}

		protected override string colorOfValue (MeasureValue value)
		{
			if (value.values [0] >= this.stepGoal) {
				return "#4dbc00";
			}
			return base.colorOfValue (value);
		}
		protected override string colorOfLevelLine (float value)
		{
			if (value.Equals (this.stepGoal)) {
				return "#4dbc00";
			}
			return base.colorOfLevelLine (value);
		}
		protected override string colorOfYAxisLabel (float value)
		{
			if (value.Equals (this.stepGoal)) {
				return "#4dbc00";
			}
			return base.colorOfYAxisLabel (value);
		}
	}
}
