// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.MvxFullBinding: follows a (dotted) source path through
// INotifyPropertyChanged objects and pushes its value, converted, to the target binding; two-way pushes target changes back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Cirrious.MvvmCross.Binding.Bindings.Target;
using Cirrious.MvvmCross.Binding.ExtensionMethods;

namespace Cirrious.MvvmCross.Binding.Bindings
{
    public class MvxFullBinding : IDisposable
    {
        private readonly MvxBindingDescription _description;
        private readonly IMvxTargetBinding _targetBinding;
        private readonly string[] _pathParts;
        private readonly List<INotifyPropertyChanged> _listened = new List<INotifyPropertyChanged>();
        private object _dataContext;
        private bool _updatingTarget;

        public MvxFullBinding(MvxBindingDescription description, IMvxTargetBinding targetBinding)
        {
            _description = description;
            _targetBinding = targetBinding;
            // Only dotted property names are followed here; MvvmCross's source paths also accept
            // indexers such as Items[0].
            _pathParts = string.IsNullOrEmpty(description.SourcePath) || description.SourcePath == "."
                ? new string[0]
                : description.SourcePath.Split('.');
            if (Mode == MvxBindingMode.TwoWay || Mode == MvxBindingMode.OneWayToSource)
            {
                _targetBinding.SubscribeToEvents();
                _targetBinding.ValueChanged += OnTargetValueChanged;
            }
        }

        private MvxBindingMode Mode
        {
            get { return _description.Mode == MvxBindingMode.Default ? _targetBinding.DefaultMode : _description.Mode; }
        }

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                _dataContext = value;
                Listen();
                if (Mode != MvxBindingMode.OneWayToSource)
                    UpdateTarget();
            }
        }

        private void Listen()
        {
            Unlisten();
            var current = _dataContext;
            for (var i = 0; i < _pathParts.Length && current != null; i++)
            {
                if (current is INotifyPropertyChanged notify)
                {
                    notify.PropertyChanged += OnSourcePropertyChanged;
                    _listened.Add(notify);
                }
                current = ReadProperty(current, _pathParts[i]);
            }
        }

        private void Unlisten()
        {
            foreach (var notify in _listened)
                notify.PropertyChanged -= OnSourcePropertyChanged;
            _listened.Clear();
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = _listened.IndexOf(sender as INotifyPropertyChanged);
            if (index < 0)
                return;
            if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != _pathParts[index])
                return;
            if (index < _pathParts.Length - 1)
                Listen();
            if (Mode == MvxBindingMode.OneWay || Mode == MvxBindingMode.TwoWay)
                UpdateTarget();
        }

        private static object ReadProperty(object source, string name)
        {
            var property = source.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return property == null ? null : property.GetValue(source);
        }

        private bool TryReadSource(out object value)
        {
            value = _dataContext;
            if (value == null)
                return false;
            foreach (var part in _pathParts)
            {
                if (value == null)
                    return false;
                var property = value.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                    return false;
                value = property.GetValue(value);
            }
            return true;
        }

        private void UpdateTarget()
        {
            object value;
            if (!TryReadSource(out value))
                value = _description.FallbackValue;
            else if (_description.Converter != null)
                value = _description.Converter.Convert(value, _targetBinding.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            _updatingTarget = true;
            try
            {
                // Exceptions from the converter or from the target's SetValue reach the caller
                // here; MvvmCross catches and traces them during binding execution.
                _targetBinding.SetValue(value);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetValueChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (_updatingTarget || _dataContext == null || _pathParts.Length == 0)
                return;
            var owner = _dataContext;
            for (var i = 0; i < _pathParts.Length - 1 && owner != null; i++)
                owner = ReadProperty(owner, _pathParts[i]);
            if (owner == null)
                return;
            var property = owner.GetType().GetProperty(_pathParts[_pathParts.Length - 1], BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
                return;
            var value = e.Value;
            if (_description.Converter != null)
                value = _description.Converter.ConvertBack(value, property.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            property.SetValue(owner, MvxTypeConversion.MakeSafeValue(property.PropertyType, value));
        }

        public void Dispose()
        {
            Unlisten();
            _targetBinding.ValueChanged -= OnTargetValueChanged;
            _targetBinding.Dispose();
        }
    }
}
