// Stand-in for MvvmCross.Binding.Bindings.Target.MvxEventHandlerEventInfoTargetBinding (MvvmCross 6.x): binds an event of
// the view to a command of the source: raising the event executes the command (if it can execute).
using System;
using System.Reflection;
using System.Windows.Input;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxEventHandlerTargetBinding : MvxTargetBinding
    {
        private readonly EventInfo _event;
        private readonly Delegate _handler;
        private ICommand _command;

        public MvxEventHandlerTargetBinding(object target, EventInfo targetEvent) : base(target)
        {
            _event = targetEvent;
            _handler = MvxEventDelegates.Create(_event.EventHandlerType, Raised);
            _event.AddEventHandler(target, _handler);
        }

        public override Type TargetType => typeof(ICommand);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override void SetValue(object value)
        {
            _command = value as ICommand;
        }

        private void Raised()
        {
            if (_command != null && _command.CanExecute(null))
                _command.Execute(null);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null)
                _event.RemoveEventHandler(Target, _handler);
            base.Dispose(isDisposing);
        }
    }
}
