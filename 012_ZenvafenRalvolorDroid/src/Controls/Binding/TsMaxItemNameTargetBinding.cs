using System;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Zenvafen.Ralvolor.Droid.Controls.Binding
{
    /// <summary>
    /// One-way binding of "Name" on a TsMaxItem: sets its Name.
    /// </summary>
    public class TsMaxItemNameTargetBinding : MvxAndroidTargetBinding
    {
        public TsMaxItemNameTargetBinding(TsMaxItem view) : base(view)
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
            var view = (TsMaxItem)target;
            view.Name = (string)value;
        }
    }
}
