/*
 * Binding that runs a view-model command on each touch event a View receives. The constructor
 * subscribes to Touch, SetValue stores the command directly and bypasses the empty SetValueImpl,
 * and Dispose unsubscribes.
 */
using MvvmCross.Binding;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using Android.Views;

namespace Express.Droid.CustomBindings
{
    public class MvxViewTouchBinding : MvxAndroidTargetBinding
    {
        #region Fields
        private readonly View _view;
        private IMvxCommand _command;
        #endregion Fields

        #region Constructors
        public MvxViewTouchBinding(View view) : base(view)
        {
            _view = view;
            _view.Touch += ViewOnTouch;
        }
        #endregion Constructors

        #region Methods
        private void ViewOnTouch(object sender, View.TouchEventArgs eventArgs)
        {
            // Handled stays false so the view's own touch handling, such as clicks, still runs.
            // The command runs for every event of a gesture, not only once per gesture.
            eventArgs.Handled = false;
            _command?.Execute();
        }

        public override void SetValue(object value)
        {
            _command = (IMvxCommand)value;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
                _view.Touch -= ViewOnTouch;
            base.Dispose(isDisposing);
        }

        protected override void SetValueImpl(object target, object value)
        {
        }

        public override Type TargetType => typeof(IMvxCommand);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        #endregion Methods
    }
}
