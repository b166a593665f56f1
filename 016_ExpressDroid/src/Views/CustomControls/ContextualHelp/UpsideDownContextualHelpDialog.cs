/*
 * Positions a contextual help tip so that its content ends above the Y it is given. Setting
 * PositionY makes the content's top margin that Y minus the heights of the content and the
 * triangle. Both heights are captured in global layout callbacks, because a view reports zero
 * height until it has been measured.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Express.Droid.Views.CustomControls.ContextualHelp
{
    public class UpsideDownContextualHelpDialog : SimpleContextualHelpDialog
    {
        int _contentHeight;
        int _triangleViewHeight;

        /// <summary>
        /// Only the setter is overridden, and it stores nothing; the value feeds the margin
        /// calculation.
        /// </summary>
        public override int PositionY
        {
            set { SetMarginValue(value); }
        }

        public UpsideDownContextualHelpDialog(Context context) : base(context)
        {
        }

        public UpsideDownContextualHelpDialog(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public UpsideDownContextualHelpDialog(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        void SetMarginValue(int value)
        {
             // The handler stays attached, so the margin is recomputed from the latest heights on
             // every global layout pass, and each PositionY assignment adds another handler.
             Content.ViewTreeObserver.GlobalLayout += (sender, args) =>
            {
                _contentHeight = Content.Height;
                var layoutParams = (MarginLayoutParams)Content.LayoutParameters;
                // Example: a value of 500 with 120 px of content and a 20 px triangle gives a top
                // margin of 360, so the content and the triangle together end at 500.
                layoutParams.TopMargin = value - GetDifferentHeight();
                Content.LayoutParameters = layoutParams;
            };
        }


        int GetDifferentHeight()
        {
            return _contentHeight + _triangleViewHeight;
        }

        public override void Initialize()
        {
            Inflate(Context, Resource.Layout.view_context_help_upside_down, this);
            ConfirmButton = (Button)FindViewById(Resource.Id.confirmButton);
            TextView = (TextView)FindViewById(Resource.Id.textView);
            TriangleView = FindViewById(Resource.Id.triangleView);
            Content = (RelativeLayout)FindViewById(Resource.Id.content);
            TurnOffTipsTextView = (TextView)FindViewById(Resource.Id.turnOffTipsTextView);
            TurnOffTipsTextView.Text = Express.Resources.General.TurnOffScreenTips;
            TurnOffTipsTextView.PaintFlags |= PaintFlags.UnderlineText;

            TriangleView.ViewTreeObserver.GlobalLayout += (sender, args) =>
            {
                // The height is read here rather than in Initialize, where the triangle has not
                // yet been laid out and its height is 0.
                _triangleViewHeight = TriangleView.Height;
            };
        }
    }
}
