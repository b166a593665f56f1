/*
 * Builds a vertical form row from inflated layouts: an optional header with a label and status
 * text, an optional edit field, and a footer error label that is always added. The contentType
 * attribute decides which of the first two are built, and the attribute-reading constructors load
 * layout ids, input type and allowed digits before Initialize runs. CurrentStatus drives the
 * validity look (footer text, header color, field background, footer visibility and a scroll
 * request), while CurrentRequisite drives the required marker. Losing focus executes the Validate
 * command. Child view state is saved inside this view's own SavedState rather than by child ids.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Express.Extensions;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.WeakSubscription;
using System.Windows.Input;
using Express.Messages;
using Express.Resources;
using AndroidX.Fragment.App;

namespace Express.Droid.CustomControls
{
    public class FormFieldView : LinearLayout
    {
        /// <summary>
        /// Layout resource ids for the three parts, defaulting to the standard form layouts.
        /// </summary>
        private int _headerLabelView;
        private int _editFieldView;
        private int _footerErrorLabelView;
        /// <summary>
        /// Characters the edit field accepts; null or empty leaves input unrestricted.
        /// </summary>
        private string _digitsEditTextValue;

        private ContentType _contentType;
        private EditTextInputType _editTextInputType;
        private TextView _showHideText;
        private IMvxMessenger _messenger;

        private bool _currentStatus;
        private bool _currentRequisite;

        private string _customInvalidText = string.Empty;


        /// <summary>
        /// EditTextControl and EditText point at the same edit view: the background methods use the
        /// former and input handling uses the latter.
        /// </summary>
        protected EditText EditTextControl { get; set; }
        protected TextView HeadTextControl { get; set; }
        protected TextView StatusTextControl { get; set; }

        /// <summary>
        /// Replaces the default Required label when not empty.
        /// </summary>
        public string CustomStatusText { get; set; } = string.Empty;

        /// <summary>
        /// Makes SetBackgroundDrawable choose the drop-down backgrounds instead of the bordered
        /// ones.
        /// </summary>
        public bool IsDropDownArrow { get; set; }

        /// <summary>
        /// Executed with this view as its parameter whenever the edit field loses focus.
        /// </summary>
        public ICommand Validate { get; set; }

        /// <summary>
        /// Reassigning CurrentStatus refreshes the footer text at once. When the status is invalid,
        /// this also publishes another scroll request.
        /// </summary>
        public string CustomInvalidText
        {
            get => _customInvalidText;
            set
            {
                _customInvalidText = value;

                this.CurrentStatus = _currentStatus;
            }
        }

        public string CharsLimitText { get; set; }
        public View Header { get; set; }
        public View EditTextField { get; set; }
        public TextView ErrorFooterField { get; set; }
        public EditText EditText { get; private set; }

        /// <summary>
        /// Footer text is set before footer visibility because the visibility check looks at
        /// whether that text is empty. Example: invalid with an empty CustomInvalidText leaves the
        /// footer Gone, while invalid with text such as "Too short" shows it.
        /// </summary>
        public bool CurrentStatus
        {
            get => _currentStatus;
            set
            {
                _currentStatus = value;


                SetFooterText(_currentStatus);
                SetHeaderColor(_currentStatus);
                SetBackgroundDrawable(_currentStatus);
                SetFooterVisibility(_currentStatus);
                ScrollToView(_currentStatus);
            }
        }

        /// <summary>
        /// Needs the header part, since StatusTextControl is used without null checks.
        /// </summary>
        public bool CurrentRequisite
        {
            get => _currentRequisite;
            set
            {
                _currentRequisite = value;
                SetStatusText(_currentRequisite);
                SetStatusColor(_currentRequisite);
                SetStatusVisibility(_currentRequisite);
            }
        }

        /// <summary>
        /// These colors are resolved from the application context when the view is created.
        /// </summary>
        protected readonly Color RedColor =
            new Color(Android.App.Application.Context.GetColor(Resource.Color.crimsonColor));

        protected readonly Color BlueColor =
            new Color(Android.App.Application.Context.GetColor(Resource.Color.dodgerBlueColor));

        protected readonly Color GreyColor =
            new Color(Android.App.Application.Context.GetColor(Resource.Color.mainFontColorDarkGrey));


        /// <summary>
        /// This constructor reads no attributes, so _contentType keeps its default value and the
        /// layout ids use the default layouts.
        /// </summary>
        public FormFieldView(Context context) : base(context)
        {
            _headerLabelView = Resource.Layout.form_field_header_content_layout;
            _editFieldView = Resource.Layout.form_field_edit_content_layout;
            _footerErrorLabelView = Resource.Layout.form_field_footer_content_layout;
            Initialize(context);
        }

        public FormFieldView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetupAttributes(context, attrs, 0, 0);
        }

        public FormFieldView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            SetupAttributes(context, attrs, defStyleAttr, 0);
        }

        public FormFieldView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context,
            attrs, defStyleAttr, defStyleRes)
        {
            SetupAttributes(context, attrs, defStyleAttr, defStyleRes);
        }

        /// <summary>
        /// The footer is added after any header and edit parts, giving the child order header, edit
        /// field, footer. The messenger is resolved here and later used by ScrollToView.
        /// </summary>
        private void Initialize(Context context)
        {
            switch (_contentType)
            {
                case ContentType.HeaderContent:
                    SetupHeaderContent(context);
                    break;

                case ContentType.EditContent:
                    SetupEditContent(context);
                    break;
                case ContentType.BothContents:
                    SetupHeaderContent(context);
                    SetupEditContent(context);
                    break;
            }

            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

            SetupFooterContent(context);
        }

        /// <summary>
        /// Unset attributes fall back to the default layouts, content type value 2 and input type
        /// value 0. The typed array is recycled only after Initialize, once every value has been
        /// copied into fields.
        /// </summary>
        private void SetupAttributes(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.FormFieldView, defStyleAttr,
                defStyleRes);
            _headerLabelView = a.GetResourceId(Resource.Styleable.FormFieldView_headerLabelView,
                Resource.Layout.form_field_header_content_layout);
            _editFieldView = a.GetResourceId(Resource.Styleable.FormFieldView_editFieldView,
                Resource.Layout.form_field_edit_content_layout);
            _footerErrorLabelView = a.GetResourceId(Resource.Styleable.FormFieldView_footerErrorLabelView,
                Resource.Layout.form_field_footer_content_layout);
            _contentType = (ContentType) a.GetInt(Resource.Styleable.FormFieldView_contentType, 2);
            _editTextInputType = (EditTextInputType) a.GetInt(Resource.Styleable.FormFieldView_editTextInputType, 0);
            _digitsEditTextValue = a.GetString(Resource.Styleable.FormFieldView_editTextDigits);

            Initialize(context);
            a.Recycle();
        }

        /// <summary>
        /// Shows the limit label only when the edit layout contains it and CharsLimitText is
        /// non-empty; otherwise the label keeps the layout's own visibility. It reads
        /// EditTextField, so it must run after edit content setup.
        /// </summary>
        public void SetupCharLimitControl()
        {
            var limitedCharsControl = this.EditTextField.FindViewById<TextView>(Resource.Id.form_edit_field_chars_limit_textview);
            if (limitedCharsControl != null
                && !StringExtensions.IsNullOrEmpty(this.CharsLimitText)
            )
            {
                limitedCharsControl.Visibility = ViewStates.Visible;
                limitedCharsControl.Text = this.CharsLimitText;
                limitedCharsControl.Invalidate();
            }
        }

        /// <summary>
        /// Either looked-up view can be null if the chosen header layout lacks that id.
        /// SetHeaderColor tolerates a null label, but the status methods do not.
        /// </summary>
        private void SetupHeaderContent(Context context)
        {
            var inflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);

            Header = inflater.Inflate(_headerLabelView, null);
            StatusTextControl = Header.FindViewById<TextView>(Resource.Id.form_field_header_status_textview);
            HeadTextControl = Header.FindViewById<TextView>(Resource.Id.form_field_header_textview);

            AddView(Header);
        }

        /// <summary>
        /// Finds the edit and show/hide views in the chosen edit layout, applies input type and
        /// allowed digits, and hooks focus loss to Validate.
        /// </summary>
        private void SetupEditContent(Context context)
        {
            var inflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
            EditTextField = inflater.Inflate(_editFieldView, null);
            EditTextControl = EditTextField.FindViewById<EditText>(Resource.Id.form_edit_field_edit_text);
            EditText = EditTextField.FindViewById<EditText>(Resource.Id.form_edit_field_edit_text);
            _showHideText = EditTextField.FindViewById<TextView>(Resource.Id.form_edit_field_show_hide_text);
            if (_showHideText != null)
            {
                _showHideText.WeakSubscribe(nameof(_showHideText.Click), ShowHideText_Click);
            }

            SetEditTextInputType(EditText);
            SetEditTextDigits(EditText);


            EditText.WeakSubscribe<EditText, View.FocusChangeEventArgs>(nameof(EditText.FocusChange),
                (sender, args) =>
                {
                    if (!args.HasFocus)
                    {
                        this.Validate?.Execute(this);
                    }
                });

            // For every type except TextDone, a Done action clears focus, which fires the focus
            // handler above and runs Validate. Other actions are left unhandled for the system.
            if (_editTextInputType != EditTextInputType.TextDone)
            {
                EditText.WeakSubscribe<EditText, TextView.EditorActionEventArgs>(nameof(EditText.EditorAction),
                    (sender, args) =>
                    {
                        args.Handled = false;
                        if (args.ActionId != ImeAction.Done)
                        {
                            return;
                        }

                        if (EditText.HasFocus)
                        {
                            EditText.ClearFocus();
                        }

                        args.Handled = true;
                    });
            }

            AddView(EditTextField);
        }

        private void SetupFooterContent(Context context)
        {
            var inflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
            // The footer layout's root must itself be a TextView because of this cast. It starts
            // Gone until an invalid status with text shows it.
            ErrorFooterField = (TextView) inflater.Inflate(_footerErrorLabelView, null);
            ErrorFooterField.Visibility = ViewStates.Gone;
            AddView(ErrorFooterField);
        }

        /// <summary>
        /// Password needs the show/hide toggle in the edit layout, because the toggle is used
        /// without a null check. Text removes the IME action and TextDone asks for a Done key,
        /// while unlisted types keep the layout's input type.
        /// </summary>
        private void SetEditTextInputType(TextView editText)
        {
            switch (_editTextInputType)
            {
                case EditTextInputType.NumberDecimal:
                    editText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    break;
                case EditTextInputType.Phone:
                    editText.InputType = InputTypes.ClassPhone;
                    break;
                case EditTextInputType.Password:
                    editText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    _showHideText.Visibility = ViewStates.Visible;
                    _showHideText.Text = General.Show;
                    break;
                case EditTextInputType.Text:
                    editText.InputType = InputTypes.ClassText;
                    editText.ImeOptions = ImeAction.None;
                    break;
                case EditTextInputType.TextDone:
                    editText.InputType = InputTypes.ClassText;
                    editText.ImeOptions = ImeAction.Done;
                    break;
            }
        }

        /// <summary>
        /// DigitsKeyListener limits typing to the characters in the attribute string.
        /// </summary>
        private void SetEditTextDigits(EditText editText)
        {
            if (StringExtensions.IsNullOrEmpty(_digitsEditTextValue))
            {
                return;
            }

            editText.KeyListener = DigitsKeyListener.GetInstance(_digitsEditTextValue);
        }

        /// <summary>
        /// When required, shows CustomStatusText, or the General.Required string if that is empty;
        /// when not required, shows nothing.
        /// </summary>
        protected void SetStatusText(bool isRequired)
        {
            StatusTextControl.Text = isRequired
                ? String.IsNullOrEmpty(this.CustomStatusText) ? General.Required : this.CustomStatusText
                : string.Empty;
        }

        protected void SetFooterText(bool isValid)
        {
            ErrorFooterField.Text = !isValid ? CustomInvalidText : string.Empty;
        }

        /// <summary>
        /// Only the required case paints anything. Turning the requirement off leaves the blue
        /// color and icon in place, and SetStatusVisibility then hides them.
        /// </summary>
        protected void SetStatusColor(bool isRequired)
        {
            if (!isRequired)
            {
                return;
            }

            StatusTextControl.SetTextColor(BlueColor);
            StatusTextControl.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0,
                Resource.Drawable.common_state_assistance, 0);
        }

        /// <summary>
        /// Null-safe because the header is absent when only edit content is built.
        /// </summary>
        protected void SetHeaderColor(bool isValid)
        {
            if (!isValid)
            {
                HeadTextControl?.SetTextColor(RedColor);
            }
            else
            {
                HeadTextControl?.SetTextColor(GreyColor);
            }
        }

        protected void SetStatusVisibility(bool isRequired)
        {
            StatusTextControl.Visibility = !isRequired ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Visible only when the status is invalid and there is footer text to show.
        /// </summary>
        protected void SetFooterVisibility(bool isValid)
        {
            ErrorFooterField.Visibility = StringExtensions.IsNullOrEmpty(ErrorFooterField.Text) || isValid
                ? ViewStates.Gone
                : ViewStates.Visible;
        }

        /// <summary>
        /// Decides from the stored status rather than the parameter. While valid, nothing happens;
        /// when invalid, it publishes this view's top edge in screen coordinates. For example, a
        /// field whose visible rect starts at 640 px sends Position 640.
        /// </summary>
        private void ScrollToView(bool isValid)
        {
            if (_currentStatus)
            {
                return;
            }

            var rect = new Rect();
            this.GetGlobalVisibleRect(rect);
            var position = rect.Top;
            _messenger.Publish(new ScrollMessage(this) {Position = position});
        }

        /// <summary>
        /// Picks one of four drawables from IsDropDownArrow and validity. Without edit content
        /// there is nothing to restyle.
        /// </summary>
        protected void SetBackgroundDrawable(bool isValid)
        {
            if (EditTextControl == null)
            {
                return;
            }

            if (IsDropDownArrow)
            {
                if (!isValid)
                {
                    EditTextControl.Background =
                        Android.App.Application.Context.GetDrawable(Resource.Drawable.form_field_background_error);
                }
                else
                {
                    EditTextControl.Background =
                        Android.App.Application.Context.GetDrawable(Resource.Drawable.form_field_background_correct);
                }
            }
            else
            {
                if (!isValid)
                    EditTextControl.Background =
                        Android.App.Application.Context.GetDrawable(Resource.Drawable.backgound_form_field_error);
                else
                    EditTextControl.Background =
                        Android.App.Application.Context.GetDrawable(Resource.Drawable.backgound_border_gray);
            }
        }

        /// <summary>
        /// Freezing only this view stops the children from writing into the shared container by
        /// their ids, which repeat in every FormFieldView built from the same layouts. Their state
        /// goes into SavedState instead.
        /// </summary>
        protected override void DispatchSaveInstanceState(SparseArray container)
        {
            DispatchFreezeSelfOnly(container);
        }

        protected override void DispatchRestoreInstanceState(SparseArray container)
        {
            DispatchThawSelfOnly(container);
        }

        /// <summary>
        /// Each child saves its hierarchy into the same ChildrenStates array of this view's
        /// SavedState.
        /// </summary>
        protected override IParcelable OnSaveInstanceState()
        {
            var svd = new SavedState(base.OnSaveInstanceState());
            for (int i = 0; i < ChildCount; i++)
            {
                GetChildAt(i).SaveHierarchyState(svd.ChildrenStates);
            }

            return svd;
        }

        /// <summary>
        /// A state of any other type is ignored, including its base state.
        /// </summary>
        protected override void OnRestoreInstanceState(IParcelable state)
        {
            if (state is SavedState svd)
            {
                base.OnRestoreInstanceState(svd.SuperState);
                for (int i = 0; i < ChildCount; i++)
                {
                    GetChildAt(i).RestoreHierarchyState(svd.ChildrenStates);
                }
            }
        }

        /// <summary>
        /// Toggles between hidden and visible password input, and the toggle label names the next
        /// action.
        /// </summary>
        private void ShowHideText_Click(object sender, EventArgs e)
        {
            if (EditText.InputType.HasFlag(InputTypes.TextVariationVisiblePassword))
            {
                // Hide the password
                EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                _showHideText.Text = General.Show;
            }
            else
            {
                // Show the password
                EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
                _showHideText.Text = General.Hide;
            }
        }
    }
}
