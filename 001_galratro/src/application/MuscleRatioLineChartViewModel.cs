/*
 * Sets up a line chart whose dots are colored by core.color for MuscleRatio values. It uses a 0 to
 * 40 scale, level lines at 18.5, 25 and 30, a shaded band from 18.5 to 24, and line colors that
 * change for Season and Year.
 */
using galratro.domain;

namespace galratro.application {
    public class MuscleRatioLineChartViewModel : LineChartViewModel {

        protected override string colorOfFirstLine {
            get {
                switch(Duration) {
                    case Duration.Season: return "#fe6622";
                    case Duration.Year: return "#666666";
                    default : return base.colorOfFirstLine;
                }
            }
        }

        public MuscleRatioLineChartViewModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 18.5f, 25, 30 };
            Min = 0;
            Max = 40;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 18.5f, 24, "#d7d7d7", 0.2f);
            };
        }

        protected override string colorOfFirstValue(MeasureValue value) {
            return core.color((MuscleRatio)value);
        }
    }
}
