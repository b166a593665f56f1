/*
 * Grows a map circle's radius in step with a ValueAnimator's fraction and fades its stroke over
 * the last fifth of the run. Setting DistanceRadius, which the constructor also does, stores the
 * fraction that the current radius is of the new target. The next update only moves the animator
 * to that fraction, so the circle carries on from its present size. Later updates redraw the
 * radius and the stroke colour.
 */
using System;
using Android.Animation;
using Android.Graphics;
using Android.Runtime;

namespace Express.Droid.Views
{
    public class CircleValueAnimatorUpdateListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
    {
        private const float Threshold = 0.8f;
        private const float MaximumAnimatedFraction = 1f;
        private const int StartAlphaValue = 85;
        /// <summary>
        /// Slope of the fade: an alpha of 85 spread over fractions 0.8 to 1.0 gives 85 / 0.2 = 425.
        /// So alpha is 85 at fraction 0.8 and 0 at fraction 1.0.
        /// </summary>
        private const float Tangence = 425.00003f;

        public static readonly Color DefaultStrokeColor = Color.Argb(StartAlphaValue, 200, 0, 200);

        private readonly Android.Gms.Maps.Model.Circle _circle;

        private int _distanceRadius;

        public float LastAnimationFraction { get; private set; }

        public int DistanceRadius
        {
            private get
            {
                return _distanceRadius;
            }

            set
            {
                _distanceRadius = value;
                // Example: a circle at radius 50 given a target of 200 yields 0.25. A target of 0
                // makes the double division infinite, or NaN when the radius is also 0, and NaN
                // means no jump.
                NewFractionValue = (float) (_circle.Radius / value);
            }
        }

        /// <summary>
        /// NaN marks "no pending jump", which OnAnimationUpdate tests before drawing.
        /// </summary>
        public float NewFractionValue { private get; set; } = float.NaN;

        public CircleValueAnimatorUpdateListener(Android.Gms.Maps.Model.Circle circle, int distanceRadius)
        {
            _circle = circle;
            DistanceRadius = distanceRadius;
        }

        public void OnAnimationUpdate(ValueAnimator animator)
        {
            if (!float.IsNaN(NewFractionValue))
            {
                var newFractionValue = NewFractionValue;
                // Cleared before the jump so a pending fraction is applied only once.
                NewFractionValue = float.NaN;
                animator.SetCurrentFraction(newFractionValue);
                return;
            }

            LastAnimationFraction = animator.AnimatedFraction;
            _circle.Radius = LastAnimationFraction * DistanceRadius;
            if (LastAnimationFraction >= Threshold)
            {
                int alphaValue = (int) Math.Round((MaximumAnimatedFraction - LastAnimationFraction) * Tangence);
                _circle.StrokeColor = (int) Color.Argb(alphaValue, DefaultStrokeColor.R, DefaultStrokeColor.G, DefaultStrokeColor.B);
            }
            else
            {
                _circle.StrokeColor = (int) DefaultStrokeColor;
            }
        }
    }
}
