/*
 * Draws a semicircular gauge. It has a ring of tick marks sweeping 225 degrees, from -112.5 to
 * +112.5, and a baseline under it. When the value is non-zero, it adds a colored arc, a triangular
 * pointer at the value's angle, the formatted number, a colored label badge and a description
 * line. The abstract base does all the drawing from a few virtual members: _Value, Label,
 * Description, colorOfValue and valueOfDegress. It also reads Min, Max, Scale, LimitRate and
 * ValueFormat, which each subclass sets in its constructor. Subclasses read the first entry of
 * Value.values and use core for labels, descriptions and colors.
 */
using System.Collections.Generic;
using System;
using galratro.domain;

namespace galratro.application {

    public abstract class SemicircleMeterViewModel {
        protected AppCore core { get; set; }
        protected bool isShowChecker { get; set; }
        protected bool isShowDescription { get; set; }
        /// <summary>
        /// Scale multiplies the Max - Min span in valueOfDegress. Subclasses that store scaled
        /// values, such as a percentage times 0.01, set it so the angle still spans 0 to 225.
        /// </summary>
        protected float Scale { get; set; } = 1.0f;
        public MeasureValue Value { get; set; }

        /// <summary>
        /// The tick loop runs from this angle to its negative, 225 degrees in all. valueOfDegress
        /// maps the value range onto that same 225.
        /// </summary>
        private float StartDegress = -112.5f;

        protected virtual float _Value => 0;
        protected virtual string Label => string.Empty;
        protected virtual string Description => string.Empty;

        protected virtual float valueOfDegress {
            get {
                // LimitRate 0, the default, means no cap; otherwise the value is capped at Max *
                // LimitRate. For example, with Min 0, Max 100, Scale 0.01 and _Value 0.25, the
                // result is 225 / (100 * 0.01) * 0.25 = 56.25 degrees.
                var value = LimitRate > 0 ? Math.Min(_Value, Max * LimitRate) : _Value;
                return 225 / ((Max - Min) * Scale) * (value - Min);
            }
        }

        protected virtual string colorOfValue => "#00FFFFFF";
        protected string ValueFormat { get; set; }
        protected float Min { get; set; }
        protected float Max { get; set; }
        protected float LimitRate { get; set; }

        public void draw(ICanvas canvas) {
            canvas.drawing(() => {
                canvas.setBackgroundColor("#f9f9f9");
                drawDashArc(canvas);
                drawLine(canvas);

                // A zero value, including a null Value where _Value falls back to 0, leaves only
                // the empty tick ring and baseline.
                if(_Value.Equals(0)) return;

                drawValueArc(canvas);
                drawPointer(canvas);
                drawValue(canvas);
                drawLabel(canvas);
                drawDescription(canvas);
            });
        }

        private void drawDashArc(ICanvas canvas) {
            canvas.setStroke("#c6c6c6", 2, null, "Butt");

            var radius = 80.0f;
            var center = new Point { x = canvas.width * 0.5f, y = canvas.height * 0.55f };
            var lineWidth = 4;

            // Stepping by 5 from -112.5 to 112.5 inclusive gives 46 ticks. Each tick is a 4-unit
            // segment laid across the radius, drawn after rotating about the center, translating
            // to the center, then moving out by the radius.
            for(var i = StartDegress; i <= -StartDegress; i += 5) {
                canvas.rotateToDraw(i, center.x, center.y, () => {
                    canvas.moveToDraw(center.x, center.y, () => {
                        canvas.moveToDraw(0, -radius, () => {
                            canvas.drawLine(new Point { x = 0, y = (float)(-lineWidth / 2) }, new Point { x = 0, y = (float)(lineWidth / 2) });
                        });
                    });
                });
            }
        }

        private void drawValueArc(ICanvas canvas) {
            canvas.setStroke(colorOfValue, 4.2f, null, "Butt");

            var radius = 80.0f;
            var center = new Point { x = canvas.width * 0.5f, y = canvas.height * 0.55f };

            // The last argument is the span from valueOfDegress, measured from StartDegress. The
            // pointer adds the same two values for its own angle, so the arc end and the pointer
            // line up.
            canvas.drawArc(center, radius, StartDegress, valueOfDegress);
        }

        private void drawPointer(ICanvas canvas) {
            canvas.setFill(colorOfValue, 1);
            var radius = 80.0f;
            // The triangle has its tip at the origin and a 10-wide base 10 units further in. After
            // moving to -radius + 4, the tip sits 4 units short of the arc and points toward it,
            // with the base at 66 from the center.
            IList<Point> points = new List<Point> { new Point { x = 0, y = 0 }, new Point { x = -5, y = 10 }, new Point { x = 5, y = 10 } };
            var center = new Point { x = canvas.width / 2, y = canvas.height * 0.55f };
            var degress = StartDegress + valueOfDegress;

            canvas.rotateToDraw(degress, center.x, center.y, () => {
                canvas.moveToDraw(center.x, center.y, () => {
                    canvas.moveToDraw(0, -radius + 4, () => {
                        canvas.fillPath(points);
                    });
                });
            });
        }

        private void drawValue(ICanvas canvas) {
            // ValueFormat sets the text. For example, "P1" turns 0.253 into a percentage with one
            // decimal, and "F1" turns 23.46 into 23.5; the separators depend on the current
            // culture.
            var text = _Value.ToString(ValueFormat);
            if(string.IsNullOrEmpty(text)) return;

            var fontSize = 38.0f;
            var textSize = canvas.getTextSize(text, fontSize);
            var point = new Point { x = canvas.width / 2 - textSize.width / 2, y = canvas.height * 0.35f };
            canvas.drawText(text, point, colorOfValue, fontSize);
        }

        private void drawLabel(ICanvas canvas) {
            if(string.IsNullOrEmpty(Label)) return;

            var fontSize = 14.0f;
            var y = canvas.height * 0.56f;
            var textSize = canvas.getTextSize(Label, fontSize);
            // The badge pads the label by 6 on each side, 1 above and 5 below. It is filled in the
            // value color, so the white label text stands out on it.
            var topLeftPoint = new Point { x = canvas.width / 2 - textSize.width / 2 - 6, y = y - 1 };
            var bottomRightPoint = new Point { x = canvas.width / 2 + textSize.width / 2 + 6, y = y + textSize.height + 5 };

            canvas.setFill(colorOfValue, 1);
            canvas.fillRect(topLeftPoint, bottomRightPoint, 2f);

            var point = new Point { x = canvas.width / 2 - textSize.width / 2, y = y };
            canvas.drawText(Label, point, "#ffffff", fontSize);
        }

        private void drawLine(ICanvas canvas) {
            // A fixed 109-unit baseline, centered horizontally at 69% of the canvas height, drawn
            // whether or not there is a value.
            var lineWidth = 109.0f;
            var point = new Point { x = canvas.width * 0.5f, y = canvas.height * 0.69f };

            canvas.moveToDraw(point.x, point.y, () => {
                canvas.setStroke("#c6c6c6", 1, null, "Butt");
                canvas.drawLine(new Point { x = -lineWidth / 2, y = 0 }, new Point { x = lineWidth / 2, y = 0 });
            });
        }

        private void drawDescription(ICanvas canvas) {
            if(string.IsNullOrEmpty(Description)) return;

            var fontSize = 14.0f;
            var textSize = canvas.getTextSize(Description, fontSize);
            // The description is centered horizontally at 72% of the height, below the baseline,
            // in black.
            var point = new Point { x = canvas.width / 2 - textSize.width / 2, y = canvas.height * 0.72f };
            canvas.drawText(Description, point, "#000000", fontSize);
        }
    }

    public class BodyFatMeterViewModel : SemicircleMeterViewModel {
        public User Owner { get; set; }

        protected override float _Value {
            get {
                if(Value == null) return base._Value;
                // Scale 0.01 turns a stored 25 into 0.25. The "P1" format shows this as a
                // percentage, and valueOfDegress divides by (100 - 0) * 0.01 = 1, giving 56.25
                // degrees.
                return (float)Value.values[0] * Scale;
            }
        }

        protected override string Label {
            get {
                if(Owner == null || Value == null) return string.Empty;
                // check classifies the value for this Owner. Its result is a language key here and
                // the input to describeCondition in Description.
                return core.lang(core.check((BodyFat)Value, Owner));
            }
        }

        protected override string Description {
            get {
                if(Owner == null || Value == null) return string.Empty;
                return core.describeCondition(core.check((BodyFat)Value, Owner), Owner);
            }
        }

        protected override string colorOfValue {
            get {
                if(Owner == null || Value == null) return base.colorOfValue;
                return core.colorForGraph((BodyFat)Value, Owner);
            }
        }

        public BodyFatMeterViewModel(AppCore core) {
            this.core = core;
            ValueFormat = "P1";
            Scale = 0.01f;
            Min = 0;
            Max = 100;
        }
    }

    public class BMIMeterViewModel : SemicircleMeterViewModel {
        protected override float _Value {
            get {
                if(Value == null) return base._Value;
                return (float)Value.values[0];
            }
        }

        protected override string Label {
            get {
                if(Value == null || !isShowChecker) return string.Empty;
                return core.lang(core.check((BMI)Value));
            }
        }

        protected override string Description {
            get {
                if(Value == null || !isShowDescription) return string.Empty;
                return $"{((BMI)Value).weight:F1}{core.lang("KG")} / {((BMI)Value).height:F1}{core.lang("CM")}";
            }
        }

        /// <summary>
        /// isShowChecker controls whether Label returns text, and isShowDescrtipt controls whether
        /// Description returns the weight and height line.
        /// </summary>
        public BMIMeterViewModel(AppCore core, bool isShowChecker = true, bool isShowDescrtipt = true) {
            this.core = core;
            ValueFormat = "F1";
            LimitRate = 1.1f;
            Min = 0;
            Max = 35;
            this.isShowChecker = isShowChecker;
            this.isShowDescription = isShowDescrtipt;
        }

        protected override float valueOfDegress {
            get {
                // Values above 35 are clamped to 35 first, so the sweep never exceeds 225 degrees.
                // For example, _Value 40 gives 225, and _Value 22 gives 225 / 35 * 22 ≈ 141.4.
                var value = Math.Min((_Value > 35 ? 35 : _Value), Max * 1.1f);
                return 225 / ((Max - Min) * Scale) * (value - Min);
            }
        }

        protected override string colorOfValue {
            get {
                if(Value == null) return base.colorOfValue;
                return core.colorForGraph((BMI)Value);
            }
        }
    }

    public class OffFatMeterViewModel : SemicircleMeterViewModel {
        protected override float _Value {
            get {
                if(Value == null) return base._Value;
                return (float)Value.values[0];
            }
        }

        protected override string Label {
            get {
                if(Value == null || !isShowChecker) return string.Empty;
                return "";
            }
        }

        protected override string Description {
            get {
                if(Value == null || !isShowDescription) return string.Empty;
                return "";
            }
        }

        public OffFatMeterViewModel(AppCore core, bool isShowChecker = true, bool isShowDescrtipt = true) {
            this.core = core;
            ValueFormat = "";
            LimitRate = 1.1f;
            Min = 0;
            Max = 35;
            this.isShowChecker = isShowChecker;
            this.isShowDescription = isShowDescrtipt;
        }

        protected override float valueOfDegress {
            get {
                // Same clamp as the BMI meter. Readings above 35 stop the pointer at the full
                // 225-degree sweep.
                var value = Math.Min((_Value > 35 ? 35 : _Value), Max * 1.1f);
                return 225 / ((Max - Min) * Scale) * (value - Min);
            }
        }

        protected override string colorOfValue {
            get {
                if(Value == null) return base.colorOfValue;
                // The arc, pointer and number all use this color, taken from core.colorForGraph
                // for the OffFat value.
                return core.colorForGraph((OffFat)Value);
            }
        }
    }
}
