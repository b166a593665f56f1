/*
 * Draws a circular meter: a ring of ticks and a short divider line, and, when the value is not
 * zero, an arc for the value plus the value text and a description. Subclasses supply the value,
 * the color and the description by overriding the virtual properties, and they set Min, Max, Scale
 * and ValueFormat. Value holds the measurement they read from.
 */
using System;
using System.Linq;
using galratro.domain;

namespace galratro.application
{
	public class CircleMeterViewModel
	{
		protected AppCore core { get; set; }

		public MeasureValue Value { get; set;}

		protected virtual float _Value {
			get{ return 0; }
		}
		protected virtual String Description {
			get{ return String.Empty; }
		}
		protected virtual string colorOfValue {
			get{ return "#666666"; }
		}

		protected string ValueFormat { get; set; }

		protected float Min { get; set; }

		protected float Max { get; set; }

		protected float Scale { get; set;} = 1;

		/// <summary>
		/// Gives the arc sweep in degrees. With Min 0, Max 8000, Scale 1 and a value of 4000, it is
		/// 360 / 8000 × 4000 = 180; values past Max give more than 360.
		/// </summary>
		private float valueOfDegress { 
			get{ 
				return (360 / (this.Max - this.Min)) * this.Scale * (this._Value - this.Min);
			}
		}

		public void draw(ICanvas canvas)
		{
			canvas.drawing ( () => {

				canvas.setBackgroundColor ("#f9f9f9");

				this.drawDashCircle (canvas);
				this.drawLine(canvas);

				// A zero value leaves only the empty ring and the divider.
				if (this._Value.Equals (0)) {
					return;
				}

				this.drawValueArc(canvas);
				this.drawValue (canvas);
				this.drawDescription (canvas);
			});
		}
			
		private void drawDashCircle(ICanvas canvas)
		{
			canvas.setStroke ("#c6c6c6", 2f, null, "Butt");

			float radius = 80;
			Point center = new Point () {
				x = canvas.width * 0.50f,
				y = canvas.height * 0.55f
			};

			float lineWidth = 4;

			// Draws ninety ticks, one every 4 degrees, each a 4-unit segment placed at radius 80
			// from a center at 50% of the width and 55% of the height.
			for (var i = 0.0f; i < 360.0f; i += 4.0f) {
				canvas.rotateToDraw (i, center.x, center.y, () => {
					canvas.moveToDraw (center.x, center.y, () => {
						canvas.moveToDraw (0, -radius, () => {
							canvas.drawLine (new Point () {
								x = 0,
								y = -lineWidth / 2
							}, new Point () {
								x = 0,
								y = lineWidth / 2
							});
						});
					});
				});
			}
		}

		private void drawValueArc(ICanvas canvas)
		{
			canvas.setStroke (this.colorOfValue, 4.2f, null, "Butt");

			float radius = 80;
			Point center = new Point () {
				x = canvas.width * 0.50f,
				y = canvas.height * 0.55f
			};

			canvas.drawArc (center, radius, 0,this.valueOfDegress);
		}

		private void drawValue(ICanvas canvas)
		{
			// ValueFormat is a standard .NET numeric format string; for example, N0 gives a whole
			// number with group separators. An empty result draws nothing.
			string str = this._Value.ToString (this.ValueFormat);

			if (string.IsNullOrEmpty (str)) {
				return;
			}

			float fontSize = 42;
			Size stringSize = canvas.getTextSize (str, fontSize);
			Point point = new Point() {
				x = canvas.width / 2 - stringSize.width / 2,
				y = canvas.height * 0.380f
			};

			canvas.drawText (str, point, this.colorOfValue, fontSize, false);
		}


		private void drawLine(ICanvas canvas)
		{
			float lineWidth = 109f;

			Point ceterpoint = new Point () {
				x = canvas.width * 0.50f,
				y = canvas.height * 0.67f
			};

			canvas.moveToDraw (ceterpoint.x, ceterpoint.y, () => {
				canvas.setStroke ("#c6c6c6", 1f, null, "Butt");

				canvas.drawLine (new Point () {
					x = -lineWidth / 2,
					y = 0
				}, new Point () {
					x = lineWidth / 2,
					y = 0
				});

			});
		}

		private void drawDescription(ICanvas canvas)
		{
			if (string.IsNullOrEmpty (Description)) {
				return;
			}

			float fontsize = 14;

			// The description is centered horizontally at 70% of the height.
			var size = canvas.getTextSize (this.Description, fontsize);
			var point = new Point () {
				x = canvas.width/2 - size.width/2,
				y = canvas.height * 0.7f
			};

			canvas.drawText (this.Description, point,"#000000",fontsize,false);
		}

		public CircleMeterViewModel()
		{	
		}
	}
}
