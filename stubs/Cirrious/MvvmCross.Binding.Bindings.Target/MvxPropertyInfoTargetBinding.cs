// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.Target.MvxPropertyInfoTargetBinding: sets a target property by
// reflection; two-way when the target has a "<Property>Changed" event.
using System;
using System.Reflection;

namespace Cirrious.MvvmCross.Binding.Bindings.Target
{
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        private readonly PropertyInfo _targetPropertyInfo;
        private EventInfo _changedEvent;
        private Delegate _handler;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target)
        {
            _targetPropertyInfo = targetPropertyInfo;
        }

        public override Type TargetType
        {
            get { return _targetPropertyInfo.PropertyType; }
        }

        public override MvxBindingMode DefaultMode
        {
            // Here this class handles two-way binding through a "<Property>Changed" event; in
            // MvvmCross it stays one-way, and MvxWithEventPropertyInfoTargetBinding adds that.
            get { return ChangedEvent != null ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay; }
        }

        private EventInfo ChangedEvent
        {
            get { return Target.GetType().GetEvent(_targetPropertyInfo.Name + "Changed"); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            _targetPropertyInfo.SetValue(target, value);
        }

        public override void SubscribeToEvents()
        {
            _changedEvent = ChangedEvent;
            if (_changedEvent == null)
                return;
            var invoke = _changedEvent.EventHandlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters();
            var method = GetType().GetMethod(nameof(OnTargetChanged), BindingFlags.NonPublic | BindingFlags.Instance);
            if (parameters.Length != 2)
                return;
            _handler = Delegate.CreateDelegate(_changedEvent.EventHandlerType, this, method, false);
            if (_handler == null)
                return;
            _changedEvent.AddEventHandler(Target, _handler);
        }

        private void OnTargetChanged(object sender, EventArgs e)
        {
            FireValueChanged(_targetPropertyInfo.GetValue(Target));
        }

        protected override void Dispose(bool isDisposing)
        {
            if (_handler != null)
                _changedEvent.RemoveEventHandler(Target, _handler);
            _handler = null;
        }
    }
}
