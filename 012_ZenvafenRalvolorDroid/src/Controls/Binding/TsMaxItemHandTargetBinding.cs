using System;
using Zenvafen.Ralvolor.Core.DataModel;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Zenvafen.Ralvolor.Droid.Controls.Binding
{
    /// <summary>
    /// One-way binding of "PrHand" on a TsMaxItem: sets its PrHand.
    /// </summary>
    public class TsMaxItemHandTargetBinding : MvxAndroidTargetBinding
    {
        public TsMaxItemHandTargetBinding(TsMaxItem view) : base(view)
        {
        }

        public override Type TargetType
        {
            get { return typeof(Hand); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var view = (TsMaxItem)target;
            view.PrHand = (Hand)value;
        }
    }
}
