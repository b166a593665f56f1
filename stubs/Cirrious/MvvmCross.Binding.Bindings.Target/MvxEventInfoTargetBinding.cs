// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.Target.MvxEventHandlerEventInfoTargetBinding: an event on the
// target (e.g. Click) runs the bound command.
using System;
using System.Reflection;
using System.Windows.Input;

namespace Cirrious.MvvmCross.Binding.Bindings.Target
{
    public class MvxEventInfoTargetBinding : MvxTargetBinding
    {
        private readonly EventInfo _targetEventInfo;
        private readonly Delegate _handler;
        private ICommand _currentCommand;

        public MvxEventInfoTargetBinding(object target, EventInfo targetEventInfo) : base(target)
        {
            _targetEventInfo = targetEventInfo;
            var method = GetType().GetMethod(nameof(HandleEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(targetEventInfo.EventHandlerType, this, method);
            _targetEventInfo.AddEventHandler(target, _handler);
        }

        public override Type TargetType
        {
            get { return typeof(ICommand); }
        }

        public override void SetValue(object value)
        {
            _currentCommand = value as ICommand;
        }

        private void HandleEvent(object sender, EventArgs e)
        {
            if (_currentCommand != null && _currentCommand.CanExecute(null))
                _currentCommand.Execute(null);
        }

        protected override void Dispose(bool isDisposing)
        {
            _targetEventInfo.RemoveEventHandler(Target, _handler);
        }
    }
}
