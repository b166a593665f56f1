using System;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Zenvafen.Ralvolor.Droid.Controls.Binding
{
    /// <summary>
    /// One-way binding of "Value" on a TsItem: sets its Value.
    /// </summary>
    public class TsItemValueTargetBinding : MvxAndroidTargetBinding
    {
        public TsItemValueTargetBinding(TsItem view) : base(view)
        {
        }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var view = (TsItem)target;
            view.Value = (string)value;
        }
    }
}
