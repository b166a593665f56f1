/*
 * Specialises the humanoid gradient for weight. The constructor fixes the range at 0 to 200, and
 * the humanoid colours come from the core's BMI check on Value. Without an owner, or with a
 * missing or unmeasured value, the base colours are used.
 */
using System;
using galratro.domain;

namespace galratro.application
{
	/// <summary>
	/// 体重人类逐渐视图模型
	/// </summary>
	public class WeightHumanoidGradientViewModel : HumanoidGradientViewModel
	{
		#region Override
		/// <summary>
		/// 估量值
		/// </summary>
		protected override float _Value
		{
			get
			{
				if (Owner == null) return base._Value;
				// The step is (200-0)/8 = 25, and an unparsable bmi stays 0. floor(bmi) ≤ 5 gives
				// 25, floors 6 to 12 give 25*(floor-4), so 10.7 gives 150, and anything from 13
				// up, such as 22.4, gives 200.
				float step = (Max - Min) / 8, bmi = 0;
				float.TryParse(Owner.Profile["bmi"], out bmi);
				for (int i = 1; i <= 8; i++)
					if (Math.Floor(bmi) - 5 < i)
						return step * i;
				return Max - Min;
			}
		}

		/// <summary>
		/// 人类色梯度颜色
		/// </summary>
		/// <value>The gradient color.</value>
		protected override string[] gradientColorOfHumanoid
		{
			get
			{
				if (Owner == null || Value == null || Value.IsUnmeasured)
					return base.gradientColorOfHumanoid;

				// Each BMI condition maps to its own fixed colour pair, and any other result falls
				// back to the base pair.
				switch (core.check((BMI)Value))
				{
				case BMICondition.Slim:
					return new string[] { "#39b4ce", "#108faa" };

				case BMICondition.Normal:
					return new string[] { "#89e34a", "#4dbc00" };

				case BMICondition.OverWeight:
					return new string[] { "#ffb100", "#fde716" };

				case BMICondition.Fat:
					return new string[] { "#ff3700", "#d6006a" };

				default:
					return base.gradientColorOfHumanoid;
				}
			}
		}
		#endregion

		/// <summary>
		/// 获取或设置所有者
		/// </summary>
		public User Owner { get; set; }

		/// <summary>
		/// 体重人类逐渐视图模型
		/// </summary>
		/// <param name="core">芯.</param>
		public WeightHumanoidGradientViewModel(AppCore core)
		{
			this.core = core;
			Min = 0;
			Max = 200;
		}
	}
}
