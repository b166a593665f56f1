using galratro.domain;
using System.Collections.Generic;

namespace galratro.application
{
	/// <summary>
	/// 人类逐渐视图模型
	/// </summary>
	public abstract class HumanoidGradientViewModel
	{
		/// <summary>
		/// 核心
		/// </summary>
		protected AppCore core { get; set; }

		/// <summary>
		/// 估量值
		/// </summary>
		/// <value>The value.</value>
		public MeasureValue Value { get; set; }

		/// <summary>
		/// 估量值
		/// </summary>
		protected virtual float _Value { get { return 0f; } }

		/// <summary>
		/// 图片
		/// </summary>
		public IDictionary<string, object> Images { get; set; }

		/// <summary>
		/// 获取或设置值
		/// </summary>
		/// <value>The minimum value.</value>
		protected float Min { get; set; }

		/// <summary>
		/// 获取或设置值
		/// </summary>
		/// <value>The max value.</value>
		protected float Max { get; set; }

		/// <summary>
		/// 人类色梯度颜色
		/// </summary>
		/// <value>The gradient color.</value>
		protected virtual string[] gradientColorOfHumanoid { get { return new string[] { "#bfbebf", "#bfbebf" }; } }

		/// <summary>
		/// 画
		/// </summary>
		/// <param name="canvas">画布.</param>
		public void draw(ICanvas canvas)
		{
			// The figure is drawn offset by (16, 8) inside a combined image.
			canvas.drawing(() =>
			{
				Point p = new Point
				{
					x = 16,
					y = 8,
				};
				canvas.moveToDraw(p.x, p.y, () => canvas.combinedImage(() => drawHumanoid(canvas)));
			});
		}

		private void drawHumanoid(ICanvas canvas)
		{
			// Without a HUMANOID image nothing is drawn.
			if (!Images.ContainsKey("HUMANOID"))
				return;
			canvas.drawImage(new Point(), canvas.getImageWithGradient(Images["HUMANOID"], gradientColorOfHumanoid), false);
		}
	}
}
