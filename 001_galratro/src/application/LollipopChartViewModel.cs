/*
 * Draws lollipop charts. For each value there is a vertical stem from its point down to 85% of the
 * canvas height, then a filled dot on top, both in that value's color. LollipopChartViewModel runs
 * after ChartViewModelBase.draw. Two subclasses set the scale, level lines, shaded bands, diary
 * detection and colors for BloodSugar and Pulse values.
 */
using galratro.domain;

namespace galratro.application {

    public abstract class LollipopChartViewModel : ChartViewModelBase {
        public override void draw(ICanvas canvas) {
            base.draw(canvas);

            canvas.drawing(() => {
                if(Values == null) {
                    return;
                }

                drawValuesLine(canvas);
                // Stems come first, so each dot covers the top of its stem; diary marks are drawn
                // last, over both.
                drawValuesPoint(canvas);
                drawValuesHasDiary(canvas);
            });
        }

        private void drawValuesLine(ICanvas canvas) {
            foreach(var data in Values) {
                var point = ConvertToFirstPoint(canvas, data);
                canvas.setStroke(colorOfValue(data), 2, null, "Butt");
                // The stem always ends at the same baseline whatever the value. For example, on a
                // canvas 300 high every stem ends at y = 255 and is drawn 2 wide with butt caps.
                canvas.drawLine(point, new Point { x = point.x, y = canvas.height * 0.85f });
            }
        }

        private void drawValuesPoint(ICanvas canvas) {
            foreach(var data in Values) {
                var point = ConvertToFirstPoint(canvas, data);
                canvas.setFill(colorOfValue(data), 1);
                canvas.fillCircle(point, 4);
            }
        }

        protected virtual string colorOfValue(MeasureValue value) => "#999999";
    }

    public class BGLollipopChartViewModel : LollipopChartViewModel {
        public User Owner { get; set; }

        public BGLollipopChartViewModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 70, 110, 130, 180 };
            Min = 0;
            Max = 200;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 70, 110, "#d7d7d7", 0.2f);
                // Two adjacent bands, 70 to 110 and 110 to 130, share 0.2 opacity but use slightly
                // different grays.
                fillRange(canvas, 110, 130, "#d8d8d8", 0.2f);
            };
        }

        protected override bool valueHasDiary(MeasureValue value) {
            return !string.IsNullOrEmpty(((BloodSugar)value).diary_id);
        }

        protected override string colorOfValue(MeasureValue value) {
            // Without an Owner, core.color cannot be called, so the base gray "#999999" is used.
            if(Owner == null) return base.colorOfValue(value);
            return core.color((BloodSugar)value, Owner);
        }
    }
    public class PulseLollipopChartViewModel : LollipopChartViewModel {
        public PulseLollipopChartViewModel(AppCore core) {
            this.core = core;
            Levels = new System.Collections.Generic.List<float> { 60, 100, 160 };
            Min = 0;
            Max = 180;
            FillRangeHandler = (canvas) => {
                fillRange(canvas, 60, 100, "#d7d7d7", 0.2f);
            };
        }

        protected override bool valueHasDiary(MeasureValue value) {
            // Every entry in Values must be a Pulse, or the cast throws.
            return !string.IsNullOrEmpty(((Pulse)value).diary_id);
        }

        protected override string colorOfValue(MeasureValue value) {
            return core.color((Pulse)value);
        }
    }
}
