/*
 * Draws each measure as a vertical range on top of the shared chart frame: a gray line from its
 * first value to its second, a filled dot at the first and a hollow ring at the second. It also
 * draws a highlight band behind the selected value and note icons above values.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
	public abstract class WaterfallChartViewModel : ChartViewModelBase
	{
		public Int32 SelectedIndex { get; set; } = -1; 

		public override IList<MeasureValue> Values {
			get{ return base.Values; }
			set{
				base.Values = value;
				// New data clears the selection, so an index into the old list is not applied to
				// the new one.
				this.SelectedIndex = -1;
			}
		}

		public override void draw(ICanvas canvas)
		{
			base.draw (canvas);

			canvas.drawing ( () => {

				if(this.Values == null) {
					return;	
				}

				// The mask is drawn first so that the lines and points cover it.
				drawSelectedMask (canvas, this.SelectedIndex);

				this.drawValuesLine(canvas);
				this.drawValuesPoint(canvas);

				this.drawValuesHasDiary(canvas);
			});
		}

		private void drawValuesLine(ICanvas canvas)
		{
			foreach (var value in this.Values) {

				Point firstPoint = this.ConvertToFirstPoint (canvas, value);
				Point secondPoint = this.ConvertToSecondPoint (canvas, value);

				canvas.setStroke("#999999", 2, null, "Butt");
				canvas.drawLine (firstPoint, secondPoint);
			}
		}

		private void drawValuesPoint(ICanvas canvas)
		{
			foreach (var value in this.Values) {

				Point firstPoint = this.ConvertToFirstPoint (canvas, value);
				Point secondPoint = this.ConvertToSecondPoint (canvas, value);

				canvas.setFill (colorOfFirstValue(value), 1f);
				canvas.fillCircle (firstPoint, 4);

				canvas.setFill ("#f9f9f9", 1f);
				canvas.fillCircle (secondPoint, 4);

				canvas.setStroke (colorOfSecondValue(value), 2, null, "Butt");
				canvas.drawCircle (secondPoint, 4);
			}
		}

		protected virtual string colorOfFirstValue(MeasureValue value) {
			return "#999999";
		}

		protected virtual string colorOfSecondValue(MeasureValue value) {
			return "#999999";
		}
	}
}
