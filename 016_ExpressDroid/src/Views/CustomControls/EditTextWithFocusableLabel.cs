/*
 * A labelled text field built from an inflated layout that holds a title TextView and an EditText,
 * with properties that push values straight into those child views. Validity recolours the label
 * and swaps the field background, and a date or time value is shown as plain text. Assigning a
 * picker command turns the field into a tap target that runs the command instead of opening the
 * keyboard.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;
using Express.Droid.Extensions;
using Express.Models;
using MvvmCross.Commands;
using Android.Text.Method;
using Android.Views;
using Express.Droid.Converters;

namespace Express.Droid.Views.CustomControls
{
    public class EditTextWithFocusableLabel : FrameLayout
    {
        string _title;
        TextView _textView;
        EditText _editText;

        bool _isFieldValid;

        string _dateTimeDisplayValue;
        MvxCommand _activatePickerCommand;

        bool _isEnabled;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                _textView.Text = _title;
            }
        }

        public bool IsFieldValid
        {
            get => _isFieldValid;
            set
            {
                _isFieldValid = value;
                // Valid fields get the grey label colour and invalid ones red; the background
                // comes from ValidationBackgroundValueConverter given the same flag.
                _textView.SetTextColor(GetTextColor(_isFieldValid));
                _editText.Background = (Drawable)new ValidationBackgroundValueConverter().Convert(_isFieldValid, null, null, null);
            }
        }

        Color GetTextColor(bool isFieldValid)
        {
            if (isFieldValid) return new Color(Android.App.Application.Context.GetColor(Express.Droid.Resource.Color.express_grey));
            else return new Color(Android.App.Application.Context.GetColor(Express.Droid.Resource.Color.express_red));
        }

        public string DateTimeDisplayValue
        {
            get => _dateTimeDisplayValue;
            set
            {
                // A value is written only when it differs from the visible text, so rebinding the
                // same text leaves the EditText and its cursor untouched; in that case the backing
                // field also stays as it was.
                if(!_editText.Text.Equals(value))
                {
                    _dateTimeDisplayValue = value;
                    _editText.Text = _dateTimeDisplayValue;
                }
            }
        }

        public MvxCommand ActivatePickerCommand
        {
            get => _activatePickerCommand;
            set
            {
                _activatePickerCommand = value;
                
                // The keyboard is suppressed on focus, because input comes from the picker
                // instead.
                _editText.ShowSoftInputOnFocus = false;
                // Each assignment subscribes another Touch handler; each handler reads the field,
                // so it runs the latest command.
                _editText.Touch += (sender, args) =>
                {
                    // Handled stays false so the EditText still processes the touch itself; only
                    // the finger-up action focuses the field and runs the command.
                    args.Handled = false;
                    if (args.Event.Action != MotionEventActions.Up) return;
                    _editText.RequestFocus();
                    _activatePickerCommand?.Execute();
                };
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                _editText.Enabled = _isEnabled;
            }
        }

        public EditTextWithFocusableLabel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        /// <summary>
        /// Used for an existing Java-side instance. It skips Init, so the child views stay unset,
        /// and the property setters above depend on them.
        /// </summary>
        protected EditTextWithFocusableLabel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        void Init(Context context)
        {
            // Inflated with no parent, so the layout root's own layout parameters are ignored and
            // AddView gives it FrameLayout defaults.
            var view = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.editText_title, null);

            AddView(view);

            _textView = view.FindViewById<TextView>(Resource.Id.labelTitle);
            _editText = view.FindViewById<EditText>(Resource.Id.editText);

            _editText.FocusChange += (sender, args) =>
           {
               // When the EditText loses focus, the label takes it if the label is focusable;
               // otherwise RequestFocus returns false.
               if (!args.HasFocus) _textView.RequestFocus();
           };
        }
    }
}
