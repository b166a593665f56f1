/*
 * Contextual help bubble with a small triangle pointing at the target. Initialize inflates the
 * normal help layout, caches its views, and sets the underlined turn-off-tips link text. PositionX
 * and PositionY move the triangle through its left and top margins. PositionX never places the
 * triangle closer than _contentRadiusMargin to the content block's left edge. Every property here
 * depends on Initialize having run first.
 */
namespace Express.Droid.Views.CustomControls.ContextualHelp
{
    using Android.Content;
    using Android.Graphics;
    using Android.Util;
    using Android.Widget;
    using Express.Droid.CustomControls;
    using MvvmCross.Plugin.Messenger;
    using System;

    public class SimpleContextualHelpDialog : BaseContextualHelpDialog
    {
        #region Fields

        /// <summary>
        /// Extra left offset, in the same pixel units as layout margins, that keeps the triangle
        /// clear of the content block's rounded corner.
        /// </summary>
        private int _contentRadiusMargin = 6;

        #endregion Fields

        #region Constructors

        public SimpleContextualHelpDialog(Context context) : base(context)
        {
        }

        public SimpleContextualHelpDialog(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SimpleContextualHelpDialog(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        #endregion Constructors

        #region Properties

        protected TextView TextView { get; set; }

        protected RelativeLayout Content { get; set; }

        protected Android.Views.View TriangleView { get; set; }

        #endregion Properties

        #region Override Properties

        public override string Text
        {
            get { return TextView.Text; }
            set { TextView.Text = value; }
        }

        public override int PositionX
        {
            get
            {
                // Reports the triangle's current left margin, which may differ from the last value
                // set because of clamping.
                return ((Android.Views.ViewGroup.MarginLayoutParams)TriangleView.LayoutParameters).LeftMargin;
            }

            set
            {
                Android.Views.ViewGroup.MarginLayoutParams layoutParams = (Android.Views.ViewGroup.MarginLayoutParams)TriangleView.LayoutParameters;

                int minimalValue = ((Android.Views.ViewGroup.MarginLayoutParams)Content.LayoutParameters).LeftMargin;

                // Clamps to the content's left margin plus the corner margin. Example: content
                // margin 20 and a requested value of 10 gives max(26, 10) = 26; a requested value
                // of 40 stays 40.
                layoutParams.LeftMargin = Math.Max(minimalValue + _contentRadiusMargin, value);

                // Reassigning the params makes the triangle lay out again at the new position.
                TriangleView.LayoutParameters = layoutParams;
            }
        }

        public override int PositionY
        {
            get
            {
                return ((Android.Views.ViewGroup.MarginLayoutParams)TriangleView.LayoutParameters).TopMargin;
            }

            set
            {
                Android.Views.ViewGroup.MarginLayoutParams layoutParams = (Android.Views.ViewGroup.MarginLayoutParams)TriangleView.LayoutParameters;
                // Unlike PositionX, the vertical position is not clamped.
                layoutParams.TopMargin = value;
                TriangleView.LayoutParameters = layoutParams;
            }
        }

        #endregion Override Properties

        #region Override method

        public override void Initialize()
        {
            Inflate(Context, Resource.Layout.view_contextual_help_dialog_normal, this);

            ConfirmButton = FindViewById<Button>(Resource.Id.button_ok);
            TextView = FindViewById<TextView>(Resource.Id.textview_content);
            Content = FindViewById<RelativeLayout>(Resource.Id.layout_content);
            TurnOffTipsTextView = FindViewById<TextView>(Resource.Id.textview_turn_off_tips);
            // The link text comes from the shared localized resources.
            TurnOffTipsTextView.Text = Express.Resources.General.TurnOffScreenTips;
            // The OR adds underlining and keeps the paint flags already set on the text view.
            TurnOffTipsTextView.PaintFlags |= PaintFlags.UnderlineText;
            TriangleView = FindViewById(Resource.Id.image_view_triangle_down);
        }

        public override void OnTurnOffTipsClick()
        {
            // The base handling runs first; afterwards the bubble's text is replaced with a
            // message telling the user tips can be turned back on.
            base.OnTurnOffTipsClick();

            string content = Express.Resources.General.YouCanAlwaysTurnScreenTips;
            TextView.Text = content;
        }

        #endregion Override method
    }
}
