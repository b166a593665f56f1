/*
 * Line chart for Pulse values on a 0 to 180 scale, with level lines at 60, 100 and 160 and a
 * shaded band from 60 to 100. Each dot is colored by core.color for that Pulse. Duration is
 * overridden with a ShowDot switch for Season and Year, and the value is then handed to the base
 * setter.
 */
using galratro.domain;

namespace galratro.application {
    public class PulseLineChartViewModel : LineChartViewModel {

        public override Duration Duration {
            get {
                return base.Duration;
            }
            set {
                switch(value) {
                case Duration.Season:
                case Duration.Year:
                    ShowDot = false;
                    break;
                default:
                    ShowDot = true;
                    break;
                }
                base.Duration = value;
            }
        }

        public PulseLineChartViewModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 60, 100, 160 };
            Min = 0;
            Max = 180;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 60, 100, "#d7d7d7", 0.2f);
            };
        }

        protected override string colorOfFirstValue(MeasureValue value) {
            // Every entry in Values must be a Pulse, or the cast throws.
            return core.color((Pulse)value);
        }
    }
}
