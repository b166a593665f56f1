/*
 * One-way binding that enables or disables the EditText inside a FormFieldView from a bool. The
 * EditText is captured once in the constructor, so the binding keeps acting on that control even
 * if the view's EditText property changes later.
 */
using Android.Widget;
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;

namespace Express.Droid.CustomBindings
{
    public class EditTextEnableFormFieldBinding : MvxAndroidTargetBinding
    {
        #region Properties
        protected FormFieldView FormFieldView => (FormFieldView)Target;

        public override Type TargetType => typeof(bool);

        protected EditText EditTextControl { get; set; }
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        #endregion Properties

        #region Constructors
        public EditTextEnableFormFieldBinding(FormFieldView target) : base(target)
        {
            EditTextControl = target.EditText;
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            if (!(target is FormFieldView targetFormFieldView))
                return;

            // The value must be a bool, because the unboxing cast does not accept null.
            EditTextControl.Enabled = (bool)value;
        }
        #endregion Methods
    }
}
