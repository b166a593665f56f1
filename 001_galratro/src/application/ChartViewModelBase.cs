/*
 * Draws the shared frame of a time-based chart onto an ICanvas and converts measure values into
 * canvas points. Time runs along x from Begin to End, and values run along y from Min to Max.
 * Levels supplies the dashed guide lines and their labels. Subclasses set these, call base.draw
 * and then draw their values in a second drawing pass, so the values land on top of the frame. All
 * positions are fractions of the canvas size.
 */
using System;
using galratro.domain;
using System.Collections.Generic;

namespace galratro.application
{
	public abstract class ChartViewModelBase
	{
		protected AppCore core{get;set;}


		public virtual IList<MeasureValue> Values {
			get;
			set;
		}

		public IDictionary<string,object> Images { get; set; }


		public virtual Duration Duration { get; set;}

		public DateTime Begin { get; set; }

        public DateTime End { get; set; }

		/// <summary>
		/// Holds the dates of the x labels. drawXAxisLabel rebuilds it and drawAssistLines reads
		/// it, which is why draw runs the label step first.
		/// </summary>
		IList<DateTime> DateTimeList;

		protected IList<float> Levels { get; set; }

		protected float Min { get; set; }

		protected float Max { get; set; }

		/// <summary>
		/// An optional hook that runs after the axes and before the level lines, so a shaded range,
		/// such as one drawn with fillRange, lies under the guides and labels.
		/// </summary>
		protected Action<ICanvas> FillRangeHandler { get; set; }

		private bool AssistMode;

		public virtual void draw(ICanvas canvas)
		{
			canvas.drawing ( () => {
				canvas.setBackgroundColor ("#f9f9f9");

				this.drawXAxis (canvas);


				this.drawYAxis (canvas);		

				if (FillRangeHandler != null) {
					FillRangeHandler (canvas);
				}

				this.drawLevelsLine (canvas);

				this.drawYAxisLabel (canvas);

				this.drawXAxisLabel (canvas);


				this.drawAssistLines (canvas);
			});
		}
			
		private void drawXAxis(ICanvas canvas)
		{
			canvas.setStroke ("#999999", 0.5f, null, "Butt");

			float y = canvas.height * 0.85f;

			Point begin = new Point () {
				x = canvas.width * 0.05f,
				y = y
			};

			Point end = new Point () {
				x = canvas.width * 0.95f,
				y = y
			};

			canvas.drawLine (begin, end);				
		}

		private void drawYAxis(ICanvas canvas)
		{
			// The vertical axis and the assist lines are drawn only when AssistMode is set.
			if (!AssistMode) {
				return;
			}

			canvas.setStroke ("#999999", 0.5f, null, "Butt");

			float x = canvas.width * 0.15f;

			Point begin = new Point () {
				x = x,
				y = canvas.height * 0.15f
			};

			Point end = new Point () {
				x = x,
				y = canvas.height * 0.85f
			};

			canvas.drawLine (begin, end);
		}

		private void drawAssistLines(ICanvas canvas)
		{
			if (!AssistMode) {
				return;
			}

			foreach (DateTime datetime in DateTimeList) {
				
				var pointX = this.ConvertToXAxis (canvas, datetime);

				canvas.setStroke ("#999999", 0.5f, null, "Butt");
				canvas.drawLine (new Point {
					x = pointX,
					y = canvas.height * 0.15f
				},
				new Point () {
					x = pointX,
					y = canvas.height * 0.85f
				});
			}				
		}

		private void drawYAxisLabel(ICanvas canvas)
		{
			foreach (float level in Levels) {

				// Right-aligns each label so it ends at 13% of the width, just left of the level
				// lines that start at 15%, and centers it vertically on its level's y.
				Size stringSize = canvas.getTextSize (level.ToString (), 12);

				Point point = new Point () {
					x = canvas.width * 0.13f - stringSize.width,
					y = this.ConvertToYAxis(canvas,level) - stringSize.height/2
				};

				canvas.drawText (level.ToString(), point, this.colorOfYAxisLabel (level), 12, false);
			}
		}

		/// <summary>
		/// Week labels are placed twelve hours later, so each day's label sits at the middle of its
		/// day rather than at its start.
		/// </summary>
		private DateTime TimeShift(DateTime dateTime)
		{
			if (this.Duration == Duration.Week) {
				return dateTime.AddDays (0.5);
			}
			return dateTime;
		}

		private void drawXAxisLabel(ICanvas canvas)
		{			
			this.DateTimeList = new List<DateTime> ();

			DateTime datetime = Begin;

			while (datetime <= End) {

				this.DateTimeList.Add (datetime);

				var dateString = String.Empty;

				var pointX = this.ConvertToXAxis (canvas,this.TimeShift(datetime));

                // Each duration picks a label format and a step: 6 hours for Day, 1 day for Week,
                // 5 days for Month, 1 month for Season and 3 months for Year.
                switch (Duration)
                {
                    case Duration.Day:
                        dateString = datetime.ToString("HH:mm");
                        datetime = datetime.AddHours(6);
                        break;
                    case Duration.Week:
                        dateString = datetime.ToString("MM/dd");
                        datetime = datetime.AddDays(1);
                        // Week returns as soon as the next day passes End. The label for that last
                        // date is then not drawn, although the date is already in DateTimeList.
                        if (datetime > End) {
							return;
						}
                        break;
                    case Duration.Month:
                        dateString = datetime.ToString("dd");
                        datetime = datetime.AddDays(5);
                        break;
                    case Duration.Season:
                        dateString = datetime.ToString("yyyy/MM");
                        datetime = datetime.AddMonths(1);
                        break;
                    case Duration.Year:
                        dateString = datetime.ToString("MM");
                        datetime = datetime.AddMonths(3);
                        break;
				}

				var size = canvas.getTextSize (dateString, 12);

                var point = new Point
                {
                    x = pointX - size.width / 2,
                    y = canvas.height * 0.865f
                };

				canvas.drawText (dateString, point, "#666666",12, false);
			}
		}		

		protected void drawSelectedMask(ICanvas canvas, Int32 SelectedIndex)
		{
			if (SelectedIndex < 0 || SelectedIndex >= Values.Count) {
				return;
			}

			var firstPoint = this.ConvertToFirstPoint (canvas, Values [SelectedIndex]);

			// Fills a band 23 units wide, centered on the selected value's x, from 15% to 85% of
			// the height.
			canvas.moveToDraw (firstPoint.x, 0, () => {

				float maskWidth = 23;

				var topLeft = new Point { x = -maskWidth/2, y = canvas.height * 0.15f};
                var bottomRight = new Point { x = maskWidth/2, y = canvas.height * 0.85f};
				canvas.setFill ("#dfefee", 0.7f);
				canvas.fillRect (topLeft, bottomRight, 0);
			});
		}

		protected void drawValuesHasDiary(ICanvas canvas)
		{
			// This step needs a NOTE image. Each value for which valueHasDiary is true gets the
			// image drawn with its bottom center 12 units above the value's first point.
			if (!Images.ContainsKey ("NOTE")) {
				return;
			}

			foreach(MeasureValue value in this.Values){

				var firstPoint = this.ConvertToFirstPoint (canvas, value);

				if (this.valueHasDiary (value)) {
					
					var imageSize = canvas.getImageSize (Images ["NOTE"], false);

					canvas.moveToDraw (firstPoint.x, firstPoint.y - 12, () => {
						canvas.drawImage (new Point(){
							x = -imageSize.width/2,
							y = -imageSize.height
						},
						Images["NOTE"], false);
					});
				}
			}

		}
		private void drawLevelsLine(ICanvas canvas)
		{
			foreach (float level in Levels) {

				float pointY = this.ConvertToYAxis (canvas, level);

				Point begin = new Point () {
					x = canvas.width * 0.15f,
					y = pointY
				};

				Point end = new Point () {
					x = canvas.width * 0.95f,
					y = pointY
				};

				canvas.setStroke (colorOfLevelLine(level), 0.5f, new Single[]{ 4, 4 });
				canvas.drawLine (begin, end);
			}
		}

		protected void fillRange(ICanvas canvas,float startValue,float endValue,String colorCode,float alpha)
		{			
			var start = new Point () {
				x = canvas.width * 0.15f,
				y = ConvertToYAxis(canvas,startValue)
			};

			var end = new Point () {
				x = canvas.width * 0.95f,
				y = ConvertToYAxis(canvas,endValue)
			};

			canvas.setFill (colorCode, alpha);
			canvas.fillRect (start, end, 0);
		}


		protected Point ConvertToFirstPoint (ICanvas canvas, MeasureValue measureValue)
		{
			return new Point () {
				x = this.ConvertToXAxis (canvas, measureValue.local_date_time),
				y = this.ConvertToYAxis (canvas, (float)measureValue.values [0])
			};
		}

		/// <summary>
		/// Works like ConvertToFirstPoint but reads values[1], so each value drawn with it must
		/// carry at least two numbers.
		/// </summary>
		protected Point ConvertToSecondPoint (ICanvas canvas, MeasureValue measureValue)
		{
			return new Point () {
				x = this.ConvertToXAxis (canvas, measureValue.local_date_time),
				y = this.ConvertToYAxis (canvas, (float)measureValue.values [1])
			};
		}

		private float ConvertToXAxis (ICanvas canvas, DateTime dateTime)
		{
			// Maps Begin to 17.5% of the width and End to 92.5%, linearly in seconds. With a width
			// of 400 and a 7-day span, a time 3.5 days in gives 70 + 300 × 0.5 = 220.
			float totalSec = (float)(End - Begin).TotalSeconds;

			float currentSec = (float)(dateTime - Begin).TotalSeconds;

			return (canvas.width * 0.175f) + (canvas.width * 0.75f / totalSec * currentSec);
		}


		private float ConvertToYAxis (ICanvas canvas, float value)
		{
			// Maps Min to 85% of the height and Max to 15%, so larger values sit higher. With a
			// height of 200, Min 0 and Max 100, a value of 50 gives 170 − 1.4 × 50 = 100.
			return canvas.height * 0.85f - (canvas.height * 0.70f / (Max - Min) * (value - Min));
		}


		protected virtual string colorOfLevelLine(float value){
			return "#c6c6c6";
		}

		protected virtual string colorOfYAxisLabel(float value){
			return "#666666";
		}

		protected virtual Boolean valueHasDiary (MeasureValue value)
		{
			return false;
		}
	}
}
