// Stand-in for the MvvmCross 6.x source-binding chain: follows a dotted property path ("A.B.C", "" or "." = the source
// itself) on the data context, listening to INotifyPropertyChanged on every step, and writes back to the last step.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Binding.Bindings
{
    public class MvxSourcePath : IDisposable
    {
        private readonly object _root;
        private readonly string[] _segments;
        private readonly List<INotifyPropertyChanged> _listening = new List<INotifyPropertyChanged>();

        public MvxSourcePath(object root, string path)
        {
            _root = root;
            path = path?.Trim() ?? "";
            // Splits on dots only, so a step with an indexer such as Items[0] is looked up as a
            // property of that name, is not found, and reads as UnsetValue; MvvmCross source paths
            // also resolve indexers.
            _segments = path.Length == 0 || path == "." ? new string[0] : path.Split('.');
            Subscribe();
        }

        public event EventHandler Changed;

        public Type SourceType
        {
            get
            {
                if (_segments.Length == 0)
                    return _root?.GetType() ?? typeof(object);
                var parent = Walk(_segments.Length - 1);
                return Property(parent, _segments[_segments.Length - 1])?.PropertyType ?? typeof(object);
            }
        }

        public object GetValue()
        {
            var value = _root;
            foreach (var segment in _segments)
            {
                var property = Property(value, segment);
                if (property == null)
                    return MvxBindingConstant.UnsetValue;
                value = property.GetValue(value);
            }
            return value;
        }

        public void SetValue(object value)
        {
            if (_segments.Length == 0)
                return;
            var parent = Walk(_segments.Length - 1);
            var property = Property(parent, _segments[_segments.Length - 1]);
            if (property == null || !property.CanWrite)
                return;
            property.SetValue(parent, MvxTypeConversion.To(value, property.PropertyType));
        }

        private object Walk(int steps)
        {
            var value = _root;
            for (int i = 0; i < steps && value != null; i++)
                value = Property(value, _segments[i])?.GetValue(value);
            return value;
        }

        private static PropertyInfo Property(object source, string name)
        {
            if (source == null)
                return null;
            try
            {
                return source.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            }
            catch (AmbiguousMatchException)
            {
                // a "new" property hiding a base one: take the most derived
                for (var t = source.GetType(); t != null; t = t.BaseType)
                {
                    var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (p != null) return p;
                }
                return null;
            }
        }

        private void Subscribe()
        {
            Unsubscribe();
            var value = _root;
            for (int i = 0; i < _segments.Length && value != null; i++)
            {
                if (value is INotifyPropertyChanged npc)
                {
                    npc.PropertyChanged += OnPropertyChanged;
                    _listening.Add(npc);
                }
                value = Property(value, _segments[i])?.GetValue(value);
            }
        }

        private void Unsubscribe()
        {
            foreach (var npc in _listening)
                npc.PropertyChanged -= OnPropertyChanged;
            _listening.Clear();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = _listening.IndexOf((INotifyPropertyChanged)sender);
            if (index < 0)
                return;
            if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != _segments[index])
                return;
            if (index < _segments.Length - 1)
                Subscribe();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Unsubscribe();
        }
    }
}
