/*
 * Runs a bound command whenever the text view loses focus and passes the view itself as the
 * parameter, so the command can read the view's text. The constructor attaches the focus handler,
 * SetValueImpl stores or replaces the command, and Dispose detaches the handler. No CanExecute
 * check is made before Execute.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using System.Windows.Input;

namespace Express.Droid.CustomBindings
{
    /// <summary>
    /// Binds an ICommand to a plain text field or list picker: the command runs when the view loses
    /// focus, as FormFieldView's Validate does for its edit text.
    /// </summary>
    public class TextViewValidateBinding : MvxAndroidTargetBinding
    {
        #region Fields
        /// <summary>
        /// Null until bound or when the bound value is not an ICommand; losing focus then runs
        /// nothing.
        /// </summary>
        private ICommand _command;
        #endregion Fields

        #region Properties
        protected TextView View => (TextView)Target;
        #endregion Properties

        #region Constructors
        public TextViewValidateBinding(TextView view) : base(view)
        {
            view.FocusChange += ViewOnFocusChange;
        }
        #endregion Constructors

        #region Methods
        private void ViewOnFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Gaining focus is ignored, so the command runs once per focus loss.
            if (!e.HasFocus)
            {
                _command?.Execute(View);
            }
        }

        protected override void SetValueImpl(object target, object value)
        {
            _command = value as ICommand;
        }

        /// <summary>
        /// OneWay: the command only comes from the view model and nothing flows back.
        /// </summary>
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override Type TargetType => typeof(ICommand);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                TextView view = View;
                // Target can be missing by the time of disposal, so the handler is removed only
                // when a view is still there.
                if (view != null)
                    view.FocusChange -= ViewOnFocusChange;
            }
            base.Dispose(isDisposing);
        }
        #endregion Methods
    }
}
