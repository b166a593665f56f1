/*
 * Draws a round gauge for one measurement on an ICanvas. draw runs fixed steps inside
 * canvas.drawing, and the blood pressure, blood sugar and weight subclasses supply the value text,
 * nickname, description and arc color. Each subclass maps its reading to _Value through
 * core.check. valueOfCircleHeight turns _Value into a vertical offset that both the water image
 * and the value arc use. Images must be set before draw, because the first step looks keys up in
 * it; a missing key only skips that image. A null or unmeasured Value makes the value text the
 * localized NOT_MEASURED message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;

namespace galratro.application
{
    public abstract class CircleWaterLevelViewModel
    {
        protected AppCore core { get; set; }
        public virtual MeasureValue Value { get; set; }
        public virtual string Nickname { get; set; }
        protected virtual string Description { get { return string.Empty; } }
        /// <summary>
        /// Radius of the gauge in canvas units. Every element is placed relative to a center at
        /// half the canvas width and half the canvas height.
        /// </summary>
        protected float radius = 100.0f;
        protected virtual float _Value { get { return 0.0f; } }
        /// <summary>
        /// Maps _Value from Min..Max onto -radius..radius. With radius 100, Min 0 and Max 200, a
        /// _Value of 50 gives 200 / 200 * 50 - 100 = -50, 0 gives -100 and 200 gives 100.
        /// </summary>
        private float valueOfCircleHeight { get { return (radius * 2) / (Max - Min) * (_Value - Min) - radius; } }
        protected virtual string colorOfValueArc { get { return "#00FFFFFF"; } }
        public IDictionary<string, object> Images { get; set; }
        protected float Min { get; set; }
        protected float Max { get; set; }
        /// <summary>
        /// drawBorder outlines the laid-out text boxes only when this is true.
        /// </summary>
        private bool AssistMode { get; set; }

        public void draw(ICanvas canvas)
        {
            // The steps run in this order, so the water image goes down first and the outline,
            // arc, avatar and texts are drawn after it.
            canvas.drawing(() =>
            {
                drawWaterLevel(canvas);
                drawCircle(canvas);
                drawValueArc(canvas);
                drawAvatar(canvas);
                drawNickName(canvas);
                drawValueText(canvas);
                drawDescription(canvas);
                drawDate(canvas);
            });
        }
        private void drawWaterLevel(ICanvas canvas)
        {
            if (!Images.ContainsKey("WATER_LEVEL")) { return; }

            var center = new Point { x = canvas.width * 0.5f, y = canvas.height * 0.5f };
            // Clipping to the gauge circle keeps the water image inside it. The origin moves to
            // the circle's left edge, and subtracting valueOfCircleHeight means a larger value
            // gives a smaller y. For example, -50 puts the image's top edge 50 units below center.
            canvas.clicpCircle(center, radius, () =>
            {
                // waterlevel top point of circle
                canvas.moveToDraw(center.x - radius, center.y - valueOfCircleHeight, () =>
                {
                    canvas.drawImage(new Point { }, Images["WATER_LEVEL"]);
                });
            });
        }
        private void drawCircle(ICanvas canvas)
        {
            canvas.setStroke("#30bfb5", 2f);
            var center = new Point { x = canvas.width * 0.5f, y = canvas.height * 0.5f };
            canvas.drawCircle(center, radius);
        }
        private void drawAvatar(ICanvas canvas)
        {
            if (!Images.ContainsKey("AVATAR")) { return; }

            float maxAvatarRadius = 20.0f;
            // The avatar circle sits inside the top of the gauge, so its top edge is 7 below the
            // gauge top. With canvas height 300 its center is y = 150 - 100 + 20 + 7 = 77.
            var center = new Point { x = canvas.width * 0.5f, y = canvas.height * 0.5f - radius + maxAvatarRadius + 7 };
            canvas.clicpCircle(center, maxAvatarRadius, () =>
            {
                var imageSize = canvas.getImageSize(Images["AVATAR"]);
                canvas.moveToDraw(center.x, center.y, () =>
                {
                    // The origin is already at the avatar center, so offsetting by half the image
                    // size centers the image on it, and the clip crops it to radius 20.
                    canvas.drawImage(new Point { x = -imageSize.width / 2f, y = -imageSize.height / 2f}, Images["AVATAR"]);
                });
            });
        }
        private void drawValueArc(ICanvas canvas)
        {
            canvas.setStroke(colorOfValueArc, 5f, "Round");
            var center = new Point { x = canvas.width * 0.5f, y = canvas.height * 0.5f };
            // Math.Acos is defined only for -1..1, so _Value must stay within Min..Max. The result
            // is converted to degrees. A height of 0 gives 90 and a sweep of 180, -50 gives 120
            // and a sweep of 120, and -100 gives 180 and a sweep of 0, so no arc shows.
            float startAngle = (float)(Math.Acos(valueOfCircleHeight / radius) / Math.PI * 180);
            float sweepAngle = 360f - startAngle * 2;
            canvas.drawArc(center, radius, startAngle, sweepAngle);
        }
        private void drawDescription(ICanvas canvas)
        {
            if (string.IsNullOrEmpty(Description)) { return; }

            var fontSize = 16.0f;
            var descriptionSize = canvas.getTextSize(Description, fontSize);
            // The text is centered horizontally by subtracting half its measured width. y is a
            // fixed fraction of the canvas height, like the date at 0.79 and the unmeasured text
            // at 0.32.
            var point = new Point { x = canvas.width / 2f - descriptionSize.width / 2, y = canvas.height * 0.67f };
            canvas.drawText(Description, point, "#444444", fontSize);
        }
        private void drawDate(ICanvas canvas)
        {
            if (Value == null) { return; }

            // In a .NET custom format the '/' is the current culture's date separator, so another
            // character may appear.
            var dateText = Value.local_date_time.ToString("MM/dd");
            var fontSize = 16.0f;
            var dateSize = canvas.getTextSize(dateText, fontSize);
            var point = new Point { x = canvas.width / 2f - dateSize.width / 2, y = canvas.height * 0.79f };
            canvas.drawText(dateText, point, "#444444", fontSize);
        }
        protected void drawUnmeasuredText(ICanvas canvas)
        {
            var text = core.lang("NOT_MEASURED");
            var fontSize = 48.0f;
            var size = canvas.getTextSize(text, fontSize);
            var point = new Point { x = canvas.width / 2f - size.width / 2, y = canvas.height * 0.32f };
            canvas.drawText(text, point, "#00a499", fontSize);
        }
        protected abstract void drawValueText(ICanvas canvas);
        protected abstract void drawNickName(ICanvas canvas);
        /// <summary>
        /// Outlines the box that runs from point to point plus size, and does so only when
        /// AssistMode is true.
        /// </summary>
        protected void drawBorder(ICanvas canvas, Point point, Size size)
        {
            if (!AssistMode) { return; }

            canvas.setStroke("#000000", 0.5f);
            canvas.drawRect(point, new Point { x = point.x + size.width, y = point.y + size.height });
        }
    }

    /// <summary>
    /// Blood pressure gauge. The arc color and _Value come from core.check on the reading cast to
    /// BloodPressure, and the text shows the SYS and DIA numbers side by side.
    /// </summary>
    public class BPCircleWaterLevelViewModel : CircleWaterLevelViewModel
    {
        protected override string Description { get { return core.lang("BLOOD_PRESSURE_VALUE"); } }
        protected override float _Value
        {
            get
            {
                if (Value == null || Value.IsUnmeasured) { return base._Value; }

                // range is (200 - 0) / 4 = 50, and the condition's integer value picks a step. A
                // condition with value 1 gives 50 + 50 = 100, which is a valueOfCircleHeight of 0
                // and a half-circle arc.
                var range = (Max - Min) / 4;
                return range + (int)core.check((BloodPressure)Value) * range;
            }
        }
        protected override string colorOfValueArc
        {
            get
            {
                if (Value == null) { return base.colorOfValueArc; }

                return core.colorforHome(core.check((BloodPressure)Value));
            }
        }
        /// <summary>
        /// Indexed by keyToIndex, so SYS must stay at 0 and DIA at 1 for each number to get its own
        /// color.
        /// </summary>
        private string[] textColors { get { return new string[] { colorOfSysText, colorOfDiaText }; } }
        private string colorOfSysText { get { return core.colorSYSforHome((BloodPressure)Value); } }
        private string colorOfDiaText { get { return core.colorDIAforHome((BloodPressure)Value); } }

        /// <summary>
        /// Min and Max set the 0..200 scale that valueOfCircleHeight divides by; each subclass
        /// constructor sets them.
        /// </summary>
        public BPCircleWaterLevelViewModel(AppCore core)
        {
            this.core = core;
            Min = 0.0f;
            Max = 200.0f;
        }
        protected override void drawValueText(ICanvas canvas)
        {
            if (Value == null || Value.IsUnmeasured) { drawUnmeasuredText(canvas); return; }
            // Without the SLASH image the whole value text is skipped, not just the slash.
            if (!Images.ContainsKey("SLASH")) { return; }

            var size = 48.0f;
            var sizeType= new Dictionary<string, Size>
            {
                { "SYS", canvas.getTextSize(Value.values[keyToIndex("SYS")].ToString(), size) },
                { "DIA", canvas.getTextSize(Value.values[keyToIndex("DIA")].ToString(), size) }, 
                { "SLASH", canvas.getImageSize(Images["SLASH"], true) }, 
                { "PADDING", new Size { width = 4f, height = 4f } }
            };
            // Pieces are laid out left to right, and their widths are summed so the group is
            // centered. With SYS 60, DIA 50, slash 10 and two paddings of 4, the total is 128 and
            // drawing starts at half the width minus 64.
            var order = new List<string>() { "SYS", "PADDING", "SLASH", "PADDING", "DIA" };
            var marginLeft = order.Select(key => sizeType[key].width).Sum();
            var start = new Point
            {
                x = canvas.width * 0.5f - marginLeft / 2f,
                y = canvas.height * 0.5f
            };
            foreach (var key in order)
            {
                // Each piece is centered vertically on the canvas middle by lifting it half its
                // own height.
                var point = new Point { x = start.x, y = start.y - sizeType[key].height / 2 };
                switch (key)
                {
                    case "SYS":
                    case "DIA":
                        canvas.drawText(Value.values[keyToIndex(key)].ToString(), point, textColors[keyToIndex(key)], size);
                        break;
                    case "SLASH":
                        var imageSize = canvas.getImageSize(Images["SLASH"]);
                        // The slash is drawn by moving the origin to the running x at the canvas
                        // middle, then lifting the image by half its height.
                        canvas.moveToDraw(start.x, start.y, () =>
                        {
                            canvas.drawImage(new Point { y = -imageSize.height / 2f }, Images["SLASH"]);
                        });
                        break;
                }
                drawBorder(canvas, point, sizeType[key]);
                // Advancing by each piece's width places the next piece; PADDING takes up width
                // but draws nothing.
                start.x += sizeType[key].width;
            }
        }
        private int keyToIndex(string key)
        {
            switch (key)
            {
                case "SYS": return 0;
                case "DIA": return 1;
                // Only SYS and DIA are passed in here; -1 would be out of range for values and
                // textColors.
                default: return -1;
            }
        }
        protected override void drawNickName(ICanvas canvas)
        {
            // A null Nickname is replaced with an empty string before it is measured and drawn.
            if (string.IsNullOrEmpty(Nickname)) { Nickname = string.Empty; }

            var fontSize = 12.0f;
            // This reads the AVATAR image size only when one is present, and the size is never used.
            if (Images.ContainsKey("AVATAR")) { var avatarSize = canvas.getImageSize(Images["AVATAR"]); }
            var nicknameSize = canvas.getTextSize(Nickname, fontSize);
            var point = new Point { x = canvas.width * 0.5f - nicknameSize.width / 2f, y = canvas.height * 0.3f - nicknameSize.height / 2f };
            canvas.drawText(Nickname, point, "#666666", fontSize, true);
        }
    }

    /// <summary>
    /// Blood sugar gauge. Its check needs both the reading and Owner, so without Owner _Value is 0
    /// and the arc uses the fallback color.
    /// </summary>
    public class BGCircleWaterLevelViewModel : CircleWaterLevelViewModel
    {
        public User Owner { get; set; }
        protected override string Description
        {
            get
            {
                if (Value == null) { return core.lang("BLOOD_SUGAR_VALUE"); }

                // The localized time slot of the reading comes before the localized
                // BLOOD_SUGAR_VALUE text.
                return string.Format("{0}{1}", core.lang(((BloodSugar)Value).timeSlot), core.lang("BLOOD_SUGAR_VALUE"));
            }
        }
        protected override float _Value
        {
            get
            {
                // Returning 0 maps to a valueOfCircleHeight of -100, an arc start of 180 and a
                // sweep of 0.
                if (Owner == null || Value == null || Value.IsUnmeasured) { return 0; }

                var range = (Max - Min) / 4;
                return range + (int)core.check((BloodSugar)Value, Owner) * range;
            }
        }
        protected override string colorOfValueArc { get { return colorOfValue; } }
        private string colorOfValue
        {
            get
            {
                // This is the same fallback color string the base arc uses, and it colors both the
                // arc and the number.
                if (Owner == null || Value == null) { return "#00FFFFFF"; }

                return core.colorforHome((BloodSugar)Value, Owner);
            }
        }
        public BGCircleWaterLevelViewModel(AppCore core)
        {
            this.core = core;
            Min = 0.0f;
            Max = 200.0f;
        }
        protected override void drawValueText(ICanvas canvas)
        {
            if (Value == null || Value.IsUnmeasured) { drawUnmeasuredText(canvas); return; }

            // Only the first entry of values is shown.
            var text = Value.values[0].ToString();
            var fontSize = 76.0f;
            var size = canvas.getTextSize(text, fontSize);
            var point = new Point { x = canvas.width * 0.5f - size.width / 2f, y = canvas.height * 0.45f - size.height / 2f };
            canvas.drawText(text, point, colorOfValue, fontSize);
            drawBorder(canvas, point, size);
        }
        protected override void drawNickName(ICanvas canvas)
        {
            var fontSize = 12.0f;
            var nicknameSize = canvas.getTextSize(Nickname, fontSize);
            // Here y is fixed at 40 plus the text height, so it does not scale with the canvas,
            // and Nickname is measured without any null replacement.
            var point = new Point { x = canvas.width * 0.5f - nicknameSize.width / 2f, y = 40 + nicknameSize.height };
            canvas.drawText(Nickname, point, "#666666", fontSize, true);
        }
    }
    /// <summary>
    /// BMI gauge. Owner must be set for a value or color to show, although check and colorforHome
    /// here take only the BMI.
    /// </summary>
    public class WeightCircleWaterLevelViewModel : CircleWaterLevelViewModel
    {
        public User Owner { get; set; }
        protected override string Description { get { return core.lang("BMI_VALUE_2"); } }
        protected override float _Value
        {
            get
            {
                if (Owner == null || Value == null || Value.IsUnmeasured) { return 0f; }

                var range = (Max - Min) / 4;
                return range + (int)core.check((BMI)Value) * range;
            }
        }
        protected override string colorOfValueArc { get { return colorOfValue; } }
        private string colorOfValue
        {
            get
            {
                if (Owner == null || Value == null) { return "#00FFFFFF"; }

                return core.colorforHome((BMI)Value);
            }
        }
        public WeightCircleWaterLevelViewModel(AppCore core)
        {
            this.core = core;
            Min = 0.0f;
            Max = 200.0f;
        }
        protected override void drawValueText(ICanvas canvas)
        {
            if (Value == null || Value.IsUnmeasured) { drawUnmeasuredText(canvas); return; }

            // Rounded to one decimal, so 22.46 shows as 22.5.
            var text = Math.Round(Value.values[0], 1).ToString();
            var fontSize = 76.0f;
            var size = canvas.getTextSize(text, fontSize);
            var point = new Point { x = canvas.width * 0.5f - size.width / 2f, y = canvas.height * 0.45f - size.height / 2f };
            canvas.drawText(text, point, colorOfValue, fontSize);
            drawBorder(canvas, point, size);
        }
        protected override void drawNickName(ICanvas canvas)
        {
            var fontSize = 12.0f;
            var nicknameSize = canvas.getTextSize(Nickname, fontSize);
            var point = new Point { x = canvas.width * 0.5f - nicknameSize.width / 2f, y = 40 + nicknameSize.height };
            canvas.drawText(Nickname, point, "#666666", fontSize, true);
        }
    }
}
