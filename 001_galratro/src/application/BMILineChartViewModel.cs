/*
 * Sets up a line chart for BMI values on a 0 to 40 scale, with level lines at 18.5, 25 and 30 and
 * a shaded band from 18.5 to 24. The line color changes for Season and Year, and each dot is
 * colored by core.color for that BMI.
 */
using galratro.domain;

namespace galratro.application {
    public class BMILineChartViewModel : LineChartViewModel {

        protected override string colorOfFirstLine {
            get {
                switch(Duration) {
                case Duration.Season: return "#fe6622";
                case Duration.Year: return "#666666";
                default : return base.colorOfFirstLine;
                }
            }
        }

        public BMILineChartViewModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 18.5f, 25, 30 };
            Min = 0;
            Max = 40;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 18.5f, 24, "#d7d7d7", 0.2f);
            };
        }

        protected override string colorOfFirstValue(MeasureValue value) {
            // The cast throws InvalidCastException if Values holds any other MeasureValue type.
            return core.color((BMI)value);
        }
    }
}
