/*
 * Draws one or two polyline series on top of what ChartViewModelBase.draw renders first. Values
 * are filtered when assigned, dropping unmeasured entries. Each draw maps every value to a canvas
 * point with ConvertToFirstPoint, or ConvertToSecondPoint for the second series, strokes a path
 * through the points and, if ShowDot is set, marks each point. Subclasses supply scale, bands,
 * colors and dash styles by overriding the protected virtual members. Duration decides whether
 * dots appear.
 */
using System.Collections.Generic;
using System.Linq;
using galratro.domain;

namespace galratro.application {
    public abstract class LineChartViewModel : ChartViewModelBase {
        protected bool ShowDot = true;
        protected bool ShowSecondValue = false;

        public override Duration Duration {
            get {
                return base.Duration;
            }
            set {
                // Season, Month and Year hide the dots; any other duration shows them.
                switch(value) {
                case Duration.Season:
                case Duration.Month:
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

        public override IList<MeasureValue> Values {
            get {
                return base.Values;
            }

            set {
                // Filtering on assignment means the getter never returns unmeasured entries. A
                // null assignment throws ArgumentNullException from Where.
                base.Values = value.Where((v) => !v.IsUnmeasured).ToList<MeasureValue>();
            }
        }

        protected virtual string colorOfFirstLine => "#999999";
        protected virtual string colorOfSecondLine => "#999999";
        protected virtual float[] lineStyleOfFirstLine => null;
        protected virtual float[] lineStyleOfSecondLine => null;

        public override void draw(ICanvas canvas) {
            base.draw(canvas);

            // Each path is drawn before its dots, so the markers paint over the line.
            canvas.drawing(() => {
                if(Values == null) return;

                drawFirstValuesPath(canvas);
                drawFirstValuesPoint(canvas);

                // The second series is drawn only when a subclass enables ShowSecondValue, as
                // BPLineChartViewModel does.
                if(!ShowSecondValue) return;

                drawSecondValuesPath(canvas);
                drawSecondValuesPoint(canvas);
            });
        }

        private void drawFirstValuesPath(ICanvas canvas) {
            var points = Values.Select(data => ConvertToFirstPoint(canvas, data)).ToList();

            canvas.setStroke(colorOfFirstLine, 1, lineStyleOfFirstLine);
            canvas.drawPath(points);
        }

        private void drawSecondValuesPath(ICanvas canvas) {
            var points = Values.Select(data => ConvertToSecondPoint(canvas, data)).ToList();

            canvas.setStroke(colorOfSecondLine, 1, lineStyleOfSecondLine);
            canvas.drawPath(points);
        }

        private void drawFirstValuesPoint(ICanvas canvas) {
            if(!ShowDot) return;

            foreach(var data in Values) {
                var point = ConvertToFirstPoint(canvas, data);
                canvas.setFill(colorOfFirstValue(data), 1);
                canvas.fillCircle((Point)point, 3);
            }
        }

        private void drawSecondValuesPoint(ICanvas canvas) {
            if(!ShowDot) return;

            foreach(var data in Values) {
                var point = ConvertToSecondPoint(canvas, data);
                // Second-series markers are hollow. A fill in the background color "#f9f9f9" hides
                // the line under the point, then a ring of radius 3 is stroked in the per-value
                // color.
                canvas.setFill("#f9f9f9", 1);
                canvas.fillCircle((Point)point, 3);

                canvas.setStroke(colorOfSecondValue(data), 1, null, "Butt");
                canvas.drawCircle((Point)point, 3);
            }
        }

        protected virtual string colorOfFirstValue(MeasureValue value) => "#999999";
        protected virtual string colorOfSecondValue(MeasureValue value) => "#999999";
    }
}
