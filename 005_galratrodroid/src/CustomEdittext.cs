/*
 * A LinearLayout composes an icon, an EditText, an underline view and an error label from one
 * inflated layout, and exposes the text, an error message and change events. Every constructor
 * calls Initialize first to find the child views and hook text changes; the attribute constructor
 * then applies hint, input type, length limit, icon and error-label visibility. The underline
 * colour is recomputed only on text changes and setError calls.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
    [Register("galratro.droid.CustomEditText")]
    public class CustomEditText : LinearLayout
    {
        View vUnderline;
        ImageView imtIcon;
        TextView txtError;

        public EditText txtText;

        public event EventHandler TextChanged;
        /// <summary>
        /// Handlers are attached directly to the inner EditText, so txtText must already be set,
        /// which Initialize does in every constructor.
        /// </summary>
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged
        {
            add
            {
                txtText.AfterTextChanged += value;
            }

            remove
            {
                txtText.AfterTextChanged -= value;
            }
        }

        public CustomEditText(Context context) : base(context)
        {
            Initialize();
        }

        public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            // The typed array must be recycled after use, which the finally block guarantees even
            // if reading an attribute throws.
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.CustomView, 0, 0);
            try
            {
                var isShowError = typedArray.GetBoolean(Resource.Styleable.CustomView_show_error, true);
                var iconResId = typedArray.GetResourceId(Resource.Styleable.CustomView_icon, 0);
                var maxLength = typedArray.GetInt(Resource.Styleable.CustomView_max_length, 0);
                txtText.Hint = typedArray.GetString(Resource.Styleable.CustomView_hint);
                txtText.InputType = (InputTypes)typedArray.GetInt(Resource.Styleable.CustomView_input_type, (int)InputTypes.ClassText);
                // Zero, the default when the attribute is absent, means no limit; a value of 10
                // installs a filter capping input at 10 characters.
                if (maxLength != 0)
                {
                    txtText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(maxLength) });
                }
                // A resource id of 0 means no icon was given, so the icon is collapsed instead of
                // leaving empty space.
                if (iconResId == 0)
                {
                    imtIcon.Visibility = ViewStates.Gone;
                }
                else
                {
                    imtIcon.SetImageResource(iconResId);
                }
                txtError.Visibility = isShowError ? ViewStates.Visible : ViewStates.Gone;
            }
            finally
            {
                typedArray.Recycle();
            }
        }

        /// <summary>
        /// No attributes are read here, so hint, icon and length limit keep their layout defaults.
        /// </summary>
        public CustomEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        public bool HasError
        {
            get
            {
                var returnValue = false;
                if (!string.IsNullOrEmpty(txtError.Text))
                {
                    returnValue = true;
                }

                return returnValue;
            }
        }

        public string Text
        {
            get
            {
                return txtText.Text;
            }
            set
            {
                txtText.Text = value;
            }
        }

        /// <summary>
        /// Passing null or an empty string clears the error, and the underline returns to its
        /// focus-based colour.
        /// </summary>
        public void setError(string message)
        {
            txtError.Text = message;
            updateView();
        }

        void Initialize()
        {
            Inflate(Context, Resource.Layout.c_edittext, this);
            imtIcon = FindViewById<ImageView>(Resource.Id.imtIcon);
            txtText = FindViewById<EditText>(Resource.Id.txtText);
            vUnderline = FindViewById<View>(Resource.Id.viwEditUnderline);
            txtError = FindViewById<TextView>(Resource.Id.txtError);

            // The wrapper's TextChanged fires after the underline refresh, with this control as
            // sender and the inner event's arguments.
            txtText.TextChanged += (sender, e) =>
            {
                updateView();
                if (TextChanged != null)
                {
                    TextChanged(this, e);
                }
            };
            // Sets the initial underline colour before any text has changed.
            updateView();
        }

        void updateView()
        {
            var isError = false;
            if (!string.IsNullOrEmpty(txtError.Text))
            {
                isError = true;
            }

            if (isError)
            {
                vUnderline.SetBackgroundColor(Color.ParseColor("#f01d85"));
            }
            else
            {
                // Focus is checked only when updateView runs, so focusing the field without typing
                // leaves the colour unchanged.
                vUnderline.SetBackgroundColor(txtText.HasFocus ? Color.ParseColor("#00a499") : Color.ParseColor("#b8b8b8"));
            }
        }
    }
}
