/*
 * Draws a figure filled up to a level. draw moves the origin to (16, 8) and, inside
 * canvas.combinedImage, paints the figure with a gradient, then the level images, then a heart.
 * The level's height comes from _Value on the Min..Max scale. The gradient and border colors come
 * from virtual properties that the blood sugar subclass picks from core.check. Every step needs
 * the HUMANOID image, whose size places both the level and the heart.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
    public abstract class HumanoidWaterLevelViewModel
    {
        protected AppCore core { get; set; }
        public MeasureValue Value { get; set; }
        protected virtual float _Value { get { return 0.0f; } }
        public IDictionary<string, object> Images { get; set; }
        protected float Min { get; set; }
        protected float Max { get; set; }
        protected virtual string[] gradientColorOfHumanoid
        {
            get { return new string[] { "#9ce6e1", "#00b7ab" }; }
        }
        protected virtual string[] gradientColorOfWaterLevel
        {
            get { return new string[] { "#00FFFFFF", "#00FFFFFF"}; }
        }
        protected virtual string colorOfWaterLevelBorder { get { return "#00FFFFFF"; } }

        public void draw(ICanvas canvas)
        {
            canvas.drawing(() =>
            {
                var point = new Point { x = 16, y = 8 };
                canvas.moveToDraw(point.x, point.y, () =>
                {
                    canvas.combinedImage(() =>
                    {
                        drawHumanoid(canvas);
                        drawWaterLevel(canvas);
                        drawHeart(canvas);
                    });
                });
            });
        }
        private void drawHumanoid(ICanvas canvas)
        {
            if (!Images.ContainsKey("HUMANOID")) { return; }

            canvas.drawImage(new Point { }, canvas.getImageWithGradient(Images["HUMANOID"], gradientColorOfHumanoid));
        }
        private void drawWaterLevel(ICanvas canvas)
        {
            // All four images must be present, or the level is skipped while the figure itself can
            // still be drawn.
            if (!Images.ContainsKey("HUMANOID")) { return; }
            if (!Images.ContainsKey("WATER_LEVEL")) { return; }
            if (!Images.ContainsKey("WATER_LEVEL_BORDER")) { return; }
            if (!Images.ContainsKey("WATER_LEVEL_EFFECT")) { return; }

            var size = canvas.getImageSize(Images["HUMANOID"]);
            // y runs from the figure's bottom at Min to its top at Max. With height 300, Min 0,
            // Max 200 and _Value 100, y = 300 - 1.5 * 100 = 150. x starts a tenth of the width
            // left of the figure.
            var point = new Point { x = size.width * -0.1f, y = size.height - size.height / (Max - Min) * (_Value - Min) };
            // The three layers share one point and are drawn in order: the effect, then the tinted
            // level, then the colored border.
            canvas.drawImage(point, Images["WATER_LEVEL_EFFECT"], true);
            canvas.drawImage(point, canvas.getImageWithGradient(Images["WATER_LEVEL"], gradientColorOfWaterLevel), true);
            canvas.drawImage(point, canvas.getImageWithColor(Images["WATER_LEVEL_BORDER"], colorOfWaterLevelBorder), true);
        }
        private void drawHeart(ICanvas canvas)
        {
            if (!Images.ContainsKey("HUMANOID")) { return; }
            if (!Images.ContainsKey("HEART")) { return; }

            var size = canvas.getImageSize(Images["HUMANOID"]);
            // The heart's top-left corner sits at fixed fractions of the figure's size.
            var point = new Point { x = size.width * 0.53f, y = size.height * 0.43f };
            canvas.drawImage(point, Images["HEART"]);
        }
    }

    /// <summary>
    /// Blood sugar version. The level follows Owner's a1c profile value, while the colors follow
    /// core.check on the current reading.
    /// </summary>
    public class BGHumanoidWaterLevelViewModel : HumanoidWaterLevelViewModel
    {
        public User Owner { get; set; }
        protected override float _Value
        {
            get
            {
                if (Owner == null) { return base._Value; }

                // range is 200 / 8 = 25.
                var range = (Max - Min) / 8;
                var value = 0.0f;
                // A failed parse leaves value at 0, which gives the lowest step.
                float.TryParse(Owner.Profile["a1c"], out value);
                for (var i = 1; i <= 8; ++i) 
                { 
                    // Returns 25 times the first i above floor(a1c) - 5. For 7.4, floor is 7 and 7
                    // - 5 = 2, so i = 3 and the result is 75. Anything below 6 gives 25, 12.x
                    // gives 200, and 13 or more falls through to Max - Min, which is also 200.
                    if (Math.Floor(value) - 5.0f < i) 
                    { 
                        return range * i; 
                    } 
                }
                return Max - Min;
            }
        }
        protected override string[] gradientColorOfHumanoid
        {
            get
            {
                // A missing Owner or value, an unmeasured reading, or a condition outside the four
                // listed all fall back to the base colors, here and in the two properties below.
                if (Owner == null || Value == null || Value.IsUnmeasured) { return base.gradientColorOfHumanoid; }

                switch (core.check((BloodSugar)Value, Owner))
                {
                    case BloodSugarCondition.Lower: return new string[] { "#b5e7e4", "#37d2c7" };
                    case BloodSugarCondition.Normal: return new string[] { "#9ce6e1", "#00b7ab" };
                    case BloodSugarCondition.WarnHigher: return new string[] { "#31c0b6", "#00a79c" };
                    case BloodSugarCondition.Higher: return new string[] { "#5ac9c2", "#00a79c" };
                    default: return base.gradientColorOfHumanoid;
                }
            }
        }
        protected override string[] gradientColorOfWaterLevel
        {
            get
            {
                if (Owner == null || Value == null || Value.IsUnmeasured) { return base.gradientColorOfWaterLevel; }

                switch (core.check((BloodSugar)Value, Owner))
                {
                    case BloodSugarCondition.Lower: return new string[] { "#108faa", "#39b4ce" };
                    case BloodSugarCondition.Normal: return new string[] { "#4dbc00", "#89e34a" };
                    case BloodSugarCondition.WarnHigher: return new string[] { "#fde716", "#ffb100" };
                    case BloodSugarCondition.Higher: return new string[] { "#d6006a", "#ff3700" };
                    default: return base.gradientColorOfWaterLevel;
                }
            }
        }
        protected override string colorOfWaterLevelBorder
        {
            get
            {
                if (Owner == null || Value == null || Value.IsUnmeasured) { return base.colorOfWaterLevelBorder; }

                switch (core.check((BloodSugar)Value, Owner))
                {
                    case BloodSugarCondition.Lower: return "#18a5c3";
                    case BloodSugarCondition.Normal: return "#66cc1f";
                    case BloodSugarCondition.WarnHigher: return "#fdce15";
                    case BloodSugarCondition.Higher: return "#f52a19";
                    default: return base.colorOfWaterLevelBorder;
                }
            }
        }
        public BGHumanoidWaterLevelViewModel(AppCore core)
        {
            this.core = core;
            Min = 0.0f;
            Max = 200.0f;
        }
    }
}
