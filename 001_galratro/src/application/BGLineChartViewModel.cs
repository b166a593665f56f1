/*
 * Configures a line chart for BloodSugar values on a 0 to 200 scale, with level lines at 70, 110,
 * 130 and 180 and one shaded band from 70 to 130. The line color changes for Season and Year
 * durations.
 */
using galratro.domain;

namespace galratro.application {
    public class BGLineChartViewModel : LineChartViewModel {
        public User Owner { get; set; }

        protected override string colorOfFirstLine {
            get {
                switch(Duration) {
                case Duration.Season: return "#f01d85";
                case Duration.Year: return "#666666";
                default : return base.colorOfFirstLine;
                }
            }
        }

        public BGLineChartViewModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 70, 110, 130, 180 };
            Min = 0;
            Max = 200;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 70, 130, "#d7d7d7", 0.2f);
            };
        }

        protected override string colorOfFirstValue(MeasureValue value) {
            // The per-value color needs the Owner; without one the dot keeps the base gray
            // "#999999".
            if(Owner == null) return base.colorOfFirstValue(value);
            return core.color((BloodSugar)value, Owner);
        }
    }
}
