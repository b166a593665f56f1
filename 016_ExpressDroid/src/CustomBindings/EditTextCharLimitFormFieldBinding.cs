/*
 * Binding that feeds a character limit text into a FormFieldView. Each new value is stored in
 * CharsLimitText and then SetupCharLimitControl is called, so the setup runs after the text is set
 * and runs again on every update.
 */
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;

namespace Express.Droid.CustomBindings
{
    public class EditTextCharLimitFormFieldBinding : MvxAndroidTargetBinding
    {
        #region Properties
        protected FormFieldView FormFieldView => (FormFieldView)Target;

        public override Type TargetType => typeof(string);
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        #endregion Properties

        #region Constructors
        public EditTextCharLimitFormFieldBinding(FormFieldView formFieldView) : base(formFieldView)
        {
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            ((FormFieldView)target).CharsLimitText = (string)value;
            ((FormFieldView)target).SetupCharLimitControl();
        }
        #endregion Methods
    }
}
