/*
 * Line chart for BodyFat values on a 0 to 40 scale, with level lines at 14, 20, 25 and 30. Unlike
 * most sibling charts, it sets no FillRangeHandler. The first line gets its own color only for
 * Year durations. Dot colors come from core.color with the Owner.
 */
using galratro.domain;

namespace galratro.application {
    public class BodyFatLineChartVieoModel : LineChartViewModel {
        public User Owner { get; set; }

        public override Duration Duration {
            get {
                return base.Duration;
            }
            set {
                switch(value) {
                case Duration.Year:
                    ShowDot = false;
                    break;
                default:
                    ShowDot = true;
                    break;
                }
                // The chosen ShowDot value is stored before the base setter runs.
                base.Duration = value;
            }
        }

        protected override string colorOfFirstLine {
            get {
                switch(Duration) {
                case Duration.Year : return "#ef1d84";
                default : return base.colorOfFirstLine;
                }
            }
        }

        public BodyFatLineChartVieoModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 14, 20, 25, 30 };
            Min = 0;
            Max = 40;
        }

        protected override string colorOfFirstValue(MeasureValue value) {
            // A null Owner leaves the dots in the base gray, because core.color for BodyFat needs
            // the owner.
            if(Owner == null) return base.colorOfFirstValue(value);
            return core.color((BodyFat)value, Owner);
        }
    }
}
