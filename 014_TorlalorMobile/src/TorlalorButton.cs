/*
 * Image button with a caption. It centres its content over a fixed background drawable and
 * inflates a layout with two image views and a text view. It then fills them from XML attributes.
 * The Text property reads and writes the caption view directly.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Torlalor.Mobile.Droid;

namespace Torlalor.Mobile
{
    class TorlalorButton : LinearLayout
    {
        private ImageView _button;
        private ImageView _buttonImage;
        private TextView _buttonText;

        public TorlalorButton(Context context)
                : base(context)
        {
            Initialize(context, null);
        }

        public TorlalorButton(Context context, Android.Util.IAttributeSet attrs)
                : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public TorlalorButton(Context context, Android.Util.IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        /// <summary>
        /// The caption under the button.
        /// </summary>
        public string Text
        {
            get { return _buttonText.Text; }
            set { _buttonText.Text = value; }
        }

        private void Initialize(Context context, Android.Util.IAttributeSet attrs)
        {
            // These are applied to this layout itself, so they take effect whether or not XML
            // attributes are given.
            SetGravity(Android.Views.GravityFlags.Center);
            SetBackgroundResource(Resource.Drawable.ic_control_button);

            Android.Views.View.Inflate(this.Context, Resource.Layout.TorlalorButton, this);

            _button = FindViewById<ImageView>(Resource.Id.iv_button);
            _buttonImage = FindViewById<ImageView>(Resource.Id.iv_button_image);
            _buttonText = FindViewById<TextView>(Resource.Id.tv_button_text);

            if (context != null && attrs != null)
            {
                Android.Content.Res.TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.TorlalorButton);

                // -1 is returned when the attribute is missing, so the check leaves the layout's
                // image untouched. Any supplied resource id replaces it. The same rule applies to
                // buttonImage below.
                int buttonResource = a.GetResourceId(Resource.Styleable.TorlalorButton_button, -1);
                if (buttonResource > -1)
                {
                    _button.SetImageResource(buttonResource);
                }

                int buttonImageResource = a.GetResourceId(Resource.Styleable.TorlalorButton_buttonImage, -1);
                if (buttonImageResource > -1)
                {
                    _buttonImage.SetImageResource(buttonImageResource);
                }

                // Unlike the two images, the caption is assigned even when the text attribute is
                // absent. It replaces the layout's caption with whatever GetString returns.
                _buttonText.Text = a.GetString(Resource.Styleable.TorlalorButton_text);
            }
        }
    }
}
