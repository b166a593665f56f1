/*
 * Configures a two-series chart for BloodPressure values. ShowSecondValue is switched on, so
 * LineChartViewModel draws a second path with hollow markers next to the first. First-value dots
 * are colored by core.colorSYS and second-value rings by core.colorDIA. The scale runs from 0 to
 * 180, with level lines at 60, 90, 100 and 160 and two shaded bands, 100 to 160 and 70 to 95.
 */
using galratro.domain;

namespace galratro.application {
    public class BPLineChartViewModel : LineChartViewModel {

        protected override string colorOfFirstLine {
            get {
                switch(Duration) {
                case Duration.Season: return "#f01d85";
                case Duration.Year: return "#f3b108";
                default : return base.colorOfFirstLine;
                }
            }
        }


        protected override string colorOfSecondLine {
            get {
                switch(Duration) {
                case Duration.Season: return "#666666";
                case Duration.Year: return "#f3b108";
                default : return base.colorOfSecondLine;
                }
            }
        }

        /// <summary>
        /// Season and Year fall through to the same dash array {2, 1}. Other durations keep the
        /// base value null.
        /// </summary>
        protected override float[] lineStyleOfSecondLine {
            get {
                switch(Duration) {
                case Duration.Season:
                case Duration.Year:
                    return new float[] { 2, 1 };
                default : return base.lineStyleOfSecondLine;
                }
            }
        }

        public BPLineChartViewModel(AppCore core) {
            this.core = core;
            // Without this flag, draw in LineChartViewModel returns after the first series and the
            // second is never drawn.
            ShowSecondValue = true;
            Levels = new System.Collections.Generic.List<float> { 60, 90, 100, 160 };
            Min = 0;
            Max = 180;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 100, 160, "#d8d8d8", 0.2f);
                // The two bands do not overlap. They are filled in this order, one after the
                // other, with the same 0.2 opacity.
                fillRange(canvas, 70, 95, "#d7d7d7", 0.2f);
            };
        }

        protected override string colorOfFirstValue(MeasureValue value) {
            return core.colorSYS((BloodPressure)value);
        }

        protected override string colorOfSecondValue(MeasureValue value) {
            return core.colorDIA((BloodPressure)value);
        }
    }
}
