/*
 * Recolours the border of a TextView whose background is a GradientDrawable, using a
 * System.Drawing.Color. Values of other types, other targets and other kinds of background are
 * ignored, and only the stroke is set while the fill stays as it was.
 */
using Android.Graphics.Drawables;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using Serilog;
using System;
using Color = Android.Graphics.Color;

namespace Express.Droid.CustomBindings
{
    public class TextViewBackgroundDrawableColorBinding : MvxAndroidTargetBinding
    {
        #region Constants variables
        /// <summary>
        /// Stroke width in pixels, used when the status_label_border dimension cannot be read.
        /// </summary>
        private const int FALLBACK_STROKE_WIDTH_VALUE = 3;
        #endregion Constants variables

        #region Properties
        protected TextView TextView => (TextView)Target;
        public override Type TargetType => typeof(System.Drawing.Color);
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        #endregion Properties

        #region Constructors
        public TextViewBackgroundDrawableColorBinding(object target) : base(target)
        {
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            if (!(value is System.Drawing.Color textColor) || !(target is TextView targetTextView))
            {
                return;
            }

            if (!(targetTextView.Background is GradientDrawable backgroundDrawable))
            {
                return;
            }

            var backgroundStrokeWidth = FALLBACK_STROKE_WIDTH_VALUE;
            try
            {
                // GetDimensionPixelSize converts the dimension to whole pixels for this screen. If
                // the lookup throws, the error is logged through the resolved ILogger and the
                // fallback width of 3 stays in place.
                backgroundStrokeWidth = AndroidGlobals.ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.status_label_border);
            }
            catch (Exception)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<ILogger>().Error("TextViewBackgroundDrawableColorBinding -- can't find Resource.Dimension.status_label_border -- using FALLBACK_STROKE_WIDTH_VALUE");
            }
            backgroundDrawable.SetStroke(backgroundStrokeWidth, Color.Argb(textColor.A, textColor.R, textColor.G, textColor.B));
        }
        #endregion Methods
    }
}
