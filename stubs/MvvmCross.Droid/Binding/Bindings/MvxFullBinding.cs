// Stand-in for MvvmCross.Binding.Bindings.MvxFullBinding (MvvmCross 6.x): joins a source path of the data context to a
// view end. Source -> view on every change (OneWay/TwoWay; once for OneTime), converted by the converter; view -> source
// on the view's changes (TwoWay/OneWayToSource), converted back. View updates run on the UI thread. A bound command with
// a command parameter (a literal, or a source path read when it runs) runs with it.
using System;
using System.Globalization;
using System.Windows.Input;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;

namespace MvvmCross.Binding.Bindings
{
    public class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly MvxBindingDescription _description;
        private readonly IMvxTargetBinding _targetBinding;
        private MvxSourcePath _source;
        private object _dataContext;
        private bool _updatingSource;

        public MvxFullBinding(object target, MvxBindingDescription description, IMvxTargetBindingFactoryRegistry registry)
        {
            _description = description;
            Target = target;
            if (registry == null || !registry.TryCreateBinding(target, description.TargetName, out _targetBinding))
            {
                MvxBindingLog.Warning("Failed to create target binding for {0} on {1}", description.TargetName, target?.GetType().Name);
                return;
            }
            _targetBinding.SubscribeToEvents();
            _targetBinding.ValueChanged += TargetOnValueChanged;
        }

        public object Target { get; }

        public IMvxTargetBinding TargetBinding => _targetBinding;

        private MvxBindingMode Mode =>
            _description.Mode != MvxBindingMode.Default ? _description.Mode : _targetBinding?.DefaultMode ?? MvxBindingMode.OneWay;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                _source?.Dispose();
                _source = null;
                if (_targetBinding == null)
                    return;
                if (_description.HasLiteral)
                {
                    UpdateTarget(_description.Literal);
                    return;
                }
                _source = new MvxSourcePath(value, _description.SourcePath);
                if (Mode != MvxBindingMode.OneTime && Mode != MvxBindingMode.OneWayToSource)
                    _source.Changed += (s, e) => UpdateTargetFromSource();
                if (Mode != MvxBindingMode.OneWayToSource)
                    UpdateTargetFromSource();
            }
        }

        private void UpdateTargetFromSource()
        {
            if (_updatingSource || _source == null)
                return;
            UpdateTarget(_source.GetValue());
        }

        private void UpdateTarget(object value)
        {
            var converter = _description.Converter;
            if (converter != null && value != MvxBindingConstant.UnsetValue)
                value = converter.Convert(value, _targetBinding.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == MvxBindingConstant.UnsetValue)
                value = _description.FallbackValue;
            if (value == MvxBindingConstant.DoNothing)
                return;
            if (_description.CommandParameter != null && value is ICommand command)
                value = new MvxWithParameterCommand(command, () => _description.CommandParameter);
            else if (_description.CommandParameterPath != null && value is ICommand pathCommand)
                value = new MvxWithParameterCommand(pathCommand, CommandParameterValue);
            var targetBinding = _targetBinding;
            Android.Runtime.ActivityThread.RunOnUi(() => targetBinding.SetValue(value));
        }

        private object CommandParameterValue()
        {
            using (var path = new MvxSourcePath(_dataContext, _description.CommandParameterPath))
                return path.GetValue();
        }

        private void TargetOnValueChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (_source == null || (Mode != MvxBindingMode.TwoWay && Mode != MvxBindingMode.OneWayToSource))
                return;
            var value = e.Value;
            var converter = _description.Converter;
            if (converter != null)
                value = converter.ConvertBack(value, _source.SourceType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == MvxBindingConstant.UnsetValue || value == MvxBindingConstant.DoNothing)
                return;
            _updatingSource = true;
            try
            {
                _source.SetValue(value);
            }
            finally
            {
                _updatingSource = false;
            }
        }

        public void Dispose()
        {
            _source?.Dispose();
            _source = null;
            if (_targetBinding != null)
            {
                _targetBinding.ValueChanged -= TargetOnValueChanged;
                _targetBinding.Dispose();
            }
        }

        private sealed class MvxWithParameterCommand : ICommand
        {
            private readonly ICommand _inner;
            private readonly Func<object> _parameter;

            public MvxWithParameterCommand(ICommand inner, Func<object> parameter)
            {
                _inner = inner;
                _parameter = parameter;
            }

            public event EventHandler CanExecuteChanged
            {
                add => _inner.CanExecuteChanged += value;
                remove => _inner.CanExecuteChanged -= value;
            }

            public bool CanExecute(object parameter) => _inner.CanExecute(_parameter());

            public void Execute(object parameter) => _inner.Execute(_parameter());
        }
    }
}
