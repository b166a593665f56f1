/*
 * Custom binding that runs a view-model command whenever a CheckBox is checked or unchecked. The
 * constructor subscribes to CheckedChange, SetValueImpl stores the command the view model
 * supplies, and each change passes the new checked state as the command parameter. Dispose removes
 * the handler so the view no longer refers to the binding.
 */
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using System.Windows.Input;

namespace Express.Droid.CustomBindings
{
    public class CheckBoxChangedBinding : MvxAndroidTargetBinding
    {
        #region Fields
        private ICommand _command;
        #endregion Fields

        #region Properties
        protected CheckBox View => (CheckBox)Target;
        #endregion Properties

        #region Constructors
        public CheckBoxChangedBinding(CheckBox view) : base(view)
        {
            view.CheckedChange += CheckBoxOnCheckedChange;
        }
        #endregion Constructors

        #region Methods
        private void CheckBoxOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_command == null)
            {
                return;
            }

            var isRowSelected = e.IsChecked;
            _command.Execute(isRowSelected);
        }

        protected override void SetValueImpl(object target, object value)
        {
            // A value that is not an ICommand leaves the field null, and later checkbox changes
            // are then ignored.
            _command = value as ICommand;
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override Type TargetType => typeof(ICommand);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                CheckBox view = View;
                if (view != null)
                    view.CheckedChange -= CheckBoxOnCheckedChange;
            }
            base.Dispose(isDisposing);
        }
        #endregion Methods
    }
}
