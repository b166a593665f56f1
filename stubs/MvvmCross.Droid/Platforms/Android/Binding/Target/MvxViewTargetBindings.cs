// Stand-in for the MvvmCross 6.x built-in Android view bindings (MvxTextViewTextTargetBinding, MvxCompoundButtonChecked-
// TargetBinding, MvxViewVisibleTargetBinding, MvxViewClickBinding ...): Text and Checked two-way, Visibility/Visible/Hidden,
// Click/LongClick to commands (the view is enabled while the command can execute), DrawableId, BackgroundColor.
using System;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxTextViewTextTargetBinding : MvxAndroidTargetBinding
    {
        public MvxTextViewTextTargetBinding(TextView target) : base(target) { }

        private TextView View => (TextView)Target;

        public override Type TargetType => typeof(string);

        public override MvxBindingMode DefaultMode => Target is EditText ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            var text = value?.ToString() ?? "";
            if (((TextView)target).Text != text)
                ((TextView)target).Text = text;
        }

        public override void SubscribeToEvents()
        {
            if (View != null)
                View.AfterTextChanged += OnAfterTextChanged;
        }

        private void OnAfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e) => FireValueChanged(View?.Text);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && View != null)
                View.AfterTextChanged -= OnAfterTextChanged;
            base.Dispose(isDisposing);
        }
    }

    public class MvxCompoundButtonCheckedTargetBinding : MvxAndroidTargetBinding
    {
        public MvxCompoundButtonCheckedTargetBinding(CompoundButton target) : base(target) { }

        private CompoundButton View => (CompoundButton)Target;

        public override Type TargetType => typeof(bool);

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        protected override void SetValueImpl(object target, object value) => ((CompoundButton)target).Checked = value is bool b && b;

        public override void SubscribeToEvents()
        {
            if (View != null)
                View.CheckedChange += OnCheckedChange;
        }

        private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) => FireValueChanged(e.IsChecked);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && View != null)
                View.CheckedChange -= OnCheckedChange;
            base.Dispose(isDisposing);
        }
    }

    public class MvxViewVisibilityTargetBinding : MvxAndroidTargetBinding
    {
        private readonly string _mode;

        /// <param name="mode">"Visibility" (ViewStates or bool), "Visible" (bool) or "Hidden" (bool)</param>
        public MvxViewVisibilityTargetBinding(View target, string mode) : base(target) { _mode = mode; }

        public override Type TargetType => _mode == "Visibility" ? typeof(ViewStates) : typeof(bool);

        protected override void SetValueImpl(object target, object value)
        {
            var view = (View)target;
            if (value is ViewStates state)
            {
                view.Visibility = state;
                return;
            }
            var flag = value is bool b ? b : value != null;
            if (_mode == "Hidden")
                flag = !flag;
            view.Visibility = flag ? ViewStates.Visible : ViewStates.Gone;
        }
    }

    public class MvxViewClickTargetBinding : MvxAndroidTargetBinding
    {
        private readonly bool _longClick;
        private ICommand _command;

        public MvxViewClickTargetBinding(View target, bool longClick) : base(target)
        {
            _longClick = longClick;
            if (longClick)
                target.LongClick += OnLongClick;
            else
                target.Click += OnClick;
        }

        private View View => (View)Target;

        public override Type TargetType => typeof(ICommand);

        protected override void SetValueImpl(object target, object value)
        {
            if (_command != null)
                _command.CanExecuteChanged -= OnCanExecuteChanged;
            _command = value as ICommand;
            if (_command != null)
                _command.CanExecuteChanged += OnCanExecuteChanged;
            RefreshEnabled();
        }

        private void OnCanExecuteChanged(object sender, EventArgs e) => global::Android.Runtime.ActivityThread.RunOnUi(RefreshEnabled);

        // Posted from CanExecuteChanged, so it can run after the binding is disposed: it reads the view and command once.
        private void RefreshEnabled()
        {
            var view = View;
            var command = _command;
            if (!_longClick && view != null)
                view.Enabled = command == null || command.CanExecute(null);
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (_command != null && _command.CanExecute(null))
                _command.Execute(null);
        }

        private void OnLongClick(object sender, View.LongClickEventArgs e)
        {
            e.Handled = _command != null;
            if (_command != null && _command.CanExecute(null))
                _command.Execute(null);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_command != null)
                    _command.CanExecuteChanged -= OnCanExecuteChanged;
                if (View != null)
                {
                    if (_longClick) View.LongClick -= OnLongClick;
                    else View.Click -= OnClick;
                }
            }
            base.Dispose(isDisposing);
        }
    }

    public class MvxImageViewDrawableIdTargetBinding : MvxAndroidTargetBinding
    {
        public MvxImageViewDrawableIdTargetBinding(ImageView target) : base(target) { }

        public override Type TargetType => typeof(int);

        protected override void SetValueImpl(object target, object value)
        {
            if (value is int id && id != 0)
                ((ImageView)target).SetImageResource(id);
        }
    }

    public class MvxViewBackgroundColorTargetBinding : MvxAndroidTargetBinding
    {
        public MvxViewBackgroundColorTargetBinding(View target) : base(target) { }

        public override Type TargetType => typeof(global::Android.Graphics.Color);

        protected override void SetValueImpl(object target, object value)
        {
            if (value is global::Android.Graphics.Color color)
                ((View)target).SetBackgroundColor(color);
        }
    }
}
