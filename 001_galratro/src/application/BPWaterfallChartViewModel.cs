/*
 * Configures a WaterfallChartViewModel for BloodPressure values with the same 0 to 180 scale,
 * level lines and two shaded bands as the BP line chart. A value counts as having a diary when its
 * diary_id is non-empty. Its two values are colored by core.colorSYS and core.colorDIA.
 */
using galratro.domain;

namespace galratro.application {
    public class BPWaterfallChartViewModel : WaterfallChartViewModel {
        public BPWaterfallChartViewModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 60, 90, 100, 160 };
            Min = 0;
            Max = 180;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 100, 160, "#d8d8d8", 0.2f);
                fillRange(canvas, 70, 95, "#d7d7d7", 0.2f);
            };
        }

        protected override bool valueHasDiary(MeasureValue value) {
            return !string.IsNullOrEmpty(((BloodPressure)value).diary_id);
        }

        protected override string colorOfFirstValue(MeasureValue value) {
            return core.colorSYS((BloodPressure)value);
        }

        protected override string colorOfSecondValue(MeasureValue value) {
            return core.colorDIA((BloodPressure)value);
        }
    }
}
