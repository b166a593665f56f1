/*
 * Contextual help overlay using the arrows layout. Initialize inflates view_tip_help_dialog_arrows
 * into this view and caches the confirm button, text view and content block. Text and PositionY
 * read and write those cached views, so calling them before Initialize fails with a null
 * reference. PositionY moves the content block by changing its top margin.
 */
namespace Express.Droid.Views.CustomControls.ContextualHelp
{
    using Android.Content;
    using Android.Util;
    using Android.Widget;
    using Express.Droid.CustomControls;
    using MvvmCross.Plugin.Messenger;

    public class ArrowsContextualHelpDialog : BaseContextualHelpDialog
    {
        #region Fields

        private TextView _textView;
        private LinearLayout _content;

        #endregion Fields

        #region Constructors

        public ArrowsContextualHelpDialog(Context context) : base(context)
        {
        }

        public ArrowsContextualHelpDialog(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ArrowsContextualHelpDialog(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        #endregion Constructors

        public override string Text
        {
            get { return _textView.Text; }
            set { _textView.Text = value; }
        }

        public int PositionY
        {
            get
            {
                // The content block's layout params are cast to MarginLayoutParams, so its parent
                // has to supply margin-capable params or the cast throws.
                return ((Android.Views.ViewGroup.MarginLayoutParams)_content.LayoutParameters).TopMargin;
            }

            set
            {
                Android.Views.ViewGroup.MarginLayoutParams layoutParams = (Android.Views.ViewGroup.MarginLayoutParams)_content.LayoutParameters;
                layoutParams.TopMargin = value;
                // Assigning the params back makes the view request a new layout with the changed
                // margin.
                _content.LayoutParameters = layoutParams;
            }
        }

        public override void Initialize()
        {
            // Passing this as the root attaches the inflated layout directly to this view, so the
            // FindViewById calls below search inside it.
            Inflate(Context, Resource.Layout.view_tip_help_dialog_arrows, this);

            ConfirmButton = FindViewById<Button>(Resource.Id.button_ok);
            _textView = FindViewById<TextView>(Resource.Id.textview_content);
            _content = FindViewById<LinearLayout>(Resource.Id.layout_content);
        }
    }
}
