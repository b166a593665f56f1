// Stand-in for MvvmCross.Binding.Bindings.Target.MvxPropertyInfoTargetBinding (MvvmCross 6.x): binds a public property of
// the view by reflection; a "<Name>Changed" event on the view (if there is one) carries changes back to the source.
using System;
using System.Reflection;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        private readonly PropertyInfo _property;
        private EventInfo _changedEvent;
        private Delegate _handler;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo property) : base(target)
        {
            _property = property;
        }

        public override Type TargetType => _property.PropertyType;

        /// <summary>
        /// In this stub the mode is TwoWay whenever the view has a "&lt;Name&gt;Changed" event. In
        /// MvvmCross this plain class stays OneWay, and the event-backed two-way case is a separate
        /// class, MvxWithEventPropertyInfoTargetBinding.
        /// </summary>
        public override MvxBindingMode DefaultMode =>
            Target?.GetType().GetEvent(_property.Name + "Changed") != null ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if (!_property.CanWrite)
                return;
            _property.SetValue(target, MvxTypeConversion.To(value, _property.PropertyType));
        }

        public override void SubscribeToEvents()
        {
            if (Target == null)
                return;
            _changedEvent = Target.GetType().GetEvent(_property.Name + "Changed");
            if (_changedEvent == null)
                return;
            _handler = MvxEventDelegates.Create(_changedEvent.EventHandlerType, () => FireValueChanged(_property.GetValue(Target)));
            _changedEvent.AddEventHandler(Target, _handler);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _changedEvent != null && Target != null)
                _changedEvent.RemoveEventHandler(Target, _handler);
            base.Dispose(isDisposing);
        }
    }
}
