/*
 * Sets the header caption of a FormFieldView from a string. Each update looks up the TextView with
 * id textViewFormFieldHeader inside the view's Header and assigns the text, so that view must
 * exist in the header layout; a null string is passed through as the text.
 */
using System;
using Android;
using Android.Widget;
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Express.Droid.CustomBindings
{
    public class HeaderTextFormFieldBinding : MvxAndroidTargetBinding
    {
        #region Properties
        protected FormFieldView FormFieldView => (FormFieldView)Target;

        public override Type TargetType => typeof(string);
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        #endregion Properties

        #region Constructors
        public HeaderTextFormFieldBinding(FormFieldView formFieldView) : base(formFieldView)
        {
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            var headerText = (string)value;
            ((FormFieldView)target).Header.FindViewById<TextView>(Resource.Id.textViewFormFieldHeader).Text = headerText;
        }
        #endregion Methods
    }
}
