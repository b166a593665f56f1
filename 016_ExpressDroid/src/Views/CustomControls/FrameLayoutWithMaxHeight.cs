/*
 * Caps a FrameLayout's height at a dp value read from the maxHeightDp XML attribute, by rewriting
 * the height measure spec before the base measurement runs. A value of 0, which is the default
 * when the attribute is absent, leaves measuring unchanged.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Express.Droid.Helpers;

namespace Express.Droid.Views.CustomControls
{
    public class FrameLayoutWithMaxHeight : FrameLayout
    {
        /// <summary>
        /// Read once at construction; a value of 0 or below turns the cap off.
        /// </summary>
        int _maxHeightinDp;

        public FrameLayoutWithMaxHeight(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetupAttributes(context, attrs);
        }

        protected FrameLayoutWithMaxHeight(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_maxHeightinDp > 0)
            {
                var maxHeight = Helpers.Converters.DpToPixel(_maxHeightinDp, Context);
                var hSize = MeasureSpec.GetSize(heightMeasureSpec);
                MeasureSpecMode hMode = MeasureSpec.GetMode(heightMeasureSpec);

                // Example with a 400 px cap: AtMost 600 becomes AtMost 400, Exactly 600 becomes
                // Exactly 400, Exactly 300 stays as it is, and Unspecified becomes AtMost 400, so
                // the children may grow up to the cap but not past it.
                switch (hMode)
                {
                    case MeasureSpecMode.AtMost:
                        heightMeasureSpec = MeasureSpec.MakeMeasureSpec(System.Math.Min(hSize, maxHeight),
                            MeasureSpecMode.AtMost);
                        break;
                    case MeasureSpecMode.Exactly:
                        heightMeasureSpec = MeasureSpec.MakeMeasureSpec(System.Math.Min(hSize, maxHeight),
                            MeasureSpecMode.Exactly);
                        break;
                    case MeasureSpecMode.Unspecified:
                        heightMeasureSpec =
                            MeasureSpec.MakeMeasureSpec(maxHeight, MeasureSpecMode.AtMost);
                        break;
                }
            }

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        void SetupAttributes(Context context, IAttributeSet attrs, int defStyleAttr = 0, int defStyleRes = 0)
        {
            var attributes =
                context.ObtainStyledAttributes(attrs, Droid.Resource.Styleable.FrameLayoutWithMaxHeight, defStyleAttr,
                    defStyleRes);

            // With a default of 0, a layout that omits the attribute gets no cap.
            _maxHeightinDp = attributes.GetInteger(
                Droid.Resource.Styleable.FrameLayoutWithMaxHeight_maxHeightDp, 0);
        }
    }
}
