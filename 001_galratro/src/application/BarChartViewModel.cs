/*
 * Draws a bar chart on top of the shared chart frame. After the base draw, each value becomes a
 * 4-unit-wide vertical line from its first value down to the x axis at 85% of the height.
 */
using galratro.domain;

namespace galratro.application
{
	public abstract class BarChartViewModel : ChartViewModelBase
	{
		public override void draw(ICanvas canvas)
		{
			base.draw (canvas);

			canvas.drawing ( () => {

				if (this.Values == null) {
					return;
				}

				this.drawValuesBar (canvas);				
			});
		}

		private void drawValuesBar(ICanvas canvas)
		{
			foreach (MeasureValue value in this.Values) {
				Point firstPoint = this.ConvertToFirstPoint (canvas, value);
				canvas.setStroke (colorOfValue (value), 4, null, "Butt");
				canvas.drawLine (firstPoint, new Point () {
					x = firstPoint.x,
					y = canvas.height * 0.85f
				});
			}
		}

		/// <summary>
		/// Gives the color of each bar; subclasses override it to color values by their own rule.
		/// </summary>
		protected virtual string colorOfValue(MeasureValue value) {
			return "#666666";
		}
	}
}
