/*
 * Draws a figure image for a measurement's condition. draw shifts the origin by (-4, 8) and calls
 * the subclass's drawHumanoid, and the blood pressure subclass uses the enum from core.check as
 * its key into Images.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
    public abstract class HumanoidConditionViewModel
    {
        protected AppCore core { get; set; }
        public MeasureValue Value { get; set; }
        public IDictionary<Enum, object> Images { get; set; }
        public object UnmeasuredHumanoid { get; set; }

        protected abstract void drawHumanoid(ICanvas canvas);
        public void draw(ICanvas canvas)
        {
            canvas.drawing(() =>
            {
                var point = new Point { x = -4, y = 8 };
                canvas.moveToDraw(point.x, point.y, () => { drawHumanoid(canvas); });
            });
        }

        protected void drawUnmeasuredHumanoid(ICanvas canvas)
        {
            canvas.drawImage(new Point { }, UnmeasuredHumanoid);
        }
    }

    public class BPHumanoidConditionViewModel : HumanoidConditionViewModel
    {
        public BPHumanoidConditionViewModel(AppCore core)
        {
            this.core = core;
        }
        protected override void drawHumanoid(ICanvas canvas)
        {
            // A null or unmeasured reading shows UnmeasuredHumanoid, and a condition with no entry
            // in Images draws nothing.
            if (Value == null || Value.IsUnmeasured) { drawUnmeasuredHumanoid(canvas); return; }

            var conditionType = (Enum)core.check((BloodPressure)Value);
            if (!Images.ContainsKey(conditionType)) { return; }

            canvas.drawImage(new Point { }, Images[conditionType]);
        }
    }
}
