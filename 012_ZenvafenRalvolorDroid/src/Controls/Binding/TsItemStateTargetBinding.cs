/*
 * MvvmCross target binding that copies a bound TestItemState into a TsItem's State. It is one-way
 * by default, so state changes flow only from the view model to the item.
 */
using System;
using Zenvafen.Ralvolor.Core.ViewModels;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Zenvafen.Ralvolor.Droid.Controls.Binding
{
    /// <summary>
    /// One-way binding of "State" on a TsItem: sets its State.
    /// </summary>
    public class TsItemStateTargetBinding : MvxAndroidTargetBinding
    {
        public TsItemStateTargetBinding(TsItem view) : base(view)
        {
        }

        public override Type TargetType
        {
            get { return typeof(TestItemState); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var view = (TsItem)target;
            // The value is cast straight to TestItemState with no conversion, so the binding
            // source must supply that exact type.
            view.State = (TestItemState)value;
        }
    }
}
