// Stand-in for GalaSoft.MvvmLight.Helpers.Binding<TSource, TTarget> (MvvmLight Android helpers):
// watches the source property path through INotifyPropertyChanged, copies its value to the target
// property, and for TwoWay copies target changes back when the view raises TextChanged/CheckedChange.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace GalaSoft.MvvmLight.Helpers
{
    public class Binding<TSource, TTarget> : Binding
    {
        private readonly Expression<Func<TSource>> sourceExpression;
        private readonly Expression<Func<TTarget>> targetExpression;
        private readonly BindingMode mode;
        private readonly List<Action> detachers = new List<Action>();
        private readonly List<Action> sourceChangedCallbacks = new List<Action>();
        private bool updating;

        public Binding(Expression<Func<TSource>> sourceExpression, Expression<Func<TTarget>> targetExpression, BindingMode mode)
        {
            this.sourceExpression = sourceExpression;
            this.targetExpression = targetExpression;
            this.mode = mode;

            AttachSource(sourceExpression.Body as MemberExpression);
            if (targetExpression != null)
            {
                UpdateTarget();
                if (mode == BindingMode.TwoWay)
                {
                    AttachTarget();
                }
            }
        }

        public TSource Value
        {
            get { return Read(sourceExpression); }
        }

        /// <summary>Runs the callback each time the source value changes.</summary>
        public Binding<TSource, TTarget> WhenSourceChanges(Action callback)
        {
            sourceChangedCallbacks.Add(callback);
            return this;
        }

        public override void Detach()
        {
            foreach (var detach in detachers)
            {
                detach();
            }

            detachers.Clear();
        }

        private static T Read<T>(Expression<Func<T>> expression)
        {
            try
            {
                return expression.Compile()();
            }
            catch (NullReferenceException)
            {
                return default(T);
            }
        }

        private static object Evaluate(Expression expression)
        {
            if (expression == null)
            {
                return null;
            }

            try
            {
                return Expression.Lambda(expression).Compile().DynamicInvoke();
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        /// <summary>Listens on every object along the path, so a replaced inner object is followed too.</summary>
        private void AttachSource(MemberExpression member)
        {
            while (member != null)
            {
                var owner = Evaluate(member.Expression) as INotifyPropertyChanged;
                var name = member.Member.Name;
                if (owner != null)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                        {
                            OnSourceChanged();
                        }
                    };
                    owner.PropertyChanged += handler;
                    detachers.Add(() => owner.PropertyChanged -= handler);
                }

                member = member.Expression as MemberExpression;
            }
        }

        private void OnSourceChanged()
        {
            if (targetExpression != null && mode != BindingMode.OneTime)
            {
                UpdateTarget();
            }

            foreach (var callback in sourceChangedCallbacks.ToArray())
            {
                callback();
            }
        }

        private void UpdateTarget()
        {
            if (updating)
            {
                return;
            }

            var member = targetExpression.Body as MemberExpression;
            var property = member?.Member as PropertyInfo;
            var target = Evaluate(member?.Expression);
            if (property == null || target == null)
            {
                return;
            }

            updating = true;
            try
            {
                property.SetValue(target, Convert(Value, property.PropertyType));
            }
            finally
            {
                updating = false;
            }
        }

        private void AttachTarget()
        {
            var member = targetExpression.Body as MemberExpression;
            var target = Evaluate(member?.Expression);
            if (target == null)
            {
                return;
            }

            // For TwoWay, this stub subscribes to any event named after the target property plus
            // "Changed", or to CheckedChange for Checked. MvvmLight's Android Binding picks a
            // default event only for an EditText's Text (TextChanged) and a CompoundButton's
            // Checked (CheckedChange).
            var eventInfo = target.GetType().GetEvent(member.Member.Name == "Checked" ? "CheckedChange" : member.Member.Name + "Changed");
            if (eventInfo == null)
            {
                return;
            }

            var handler = EventCommandHelper.CreateHandler(eventInfo.EventHandlerType, UpdateSource);
            eventInfo.AddEventHandler(target, handler);
            detachers.Add(() => eventInfo.RemoveEventHandler(target, handler));
        }

        private void UpdateSource()
        {
            if (updating)
            {
                return;
            }

            var member = sourceExpression.Body as MemberExpression;
            var property = member?.Member as PropertyInfo;
            var source = Evaluate(member?.Expression);
            if (property == null || source == null || !property.CanWrite)
            {
                return;
            }

            updating = true;
            try
            {
                property.SetValue(source, Convert(Read(targetExpression), property.PropertyType));
            }
            finally
            {
                updating = false;
            }
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }

            if (type == typeof(string))
            {
                return value.ToString();
            }

            return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
        }
    }
}
