// Stand-in for GalaSoft.MvvmLight.Helpers.ExtensionsAndroid (MvvmLight Android helpers):
// SetBinding, SetCommand and GetAdapter as the app calls them.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Android.Views;

namespace GalaSoft.MvvmLight.Helpers
{
    public static class ExtensionsAndroid
    {
        public static Binding<TSource, TTarget> SetBinding<TSource, TTarget>(
            this object target,
            Expression<Func<TSource>> sourcePropertyExpression,
            Expression<Func<TTarget>> targetPropertyExpression,
            BindingMode mode = BindingMode.Default)
        {
            return new Binding<TSource, TTarget>(sourcePropertyExpression, targetPropertyExpression, mode);
        }

        public static Binding<TSource, TSource> SetBinding<TSource>(
            this object source,
            Expression<Func<TSource>> sourcePropertyExpression,
            BindingMode mode = BindingMode.Default)
        {
            return new Binding<TSource, TSource>(sourcePropertyExpression, null, mode);
        }

        /// <summary>
        /// Runs the command when the element raises the named event (if CanExecute allows), and
        /// keeps a view's Enabled in step with CanExecute.
        /// </summary>
        public static void SetCommand(this object element, string eventName, ICommand command)
        {
            var eventInfo = element.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException("Event not found: " + eventName, nameof(eventName));
            }

            var handler = EventCommandHelper.CreateHandler(eventInfo.EventHandlerType, () =>
            {
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                }
            });
            eventInfo.AddEventHandler(element, handler);

            var view = element as View;
            if (view != null)
            {
                view.Enabled = command.CanExecute(null);
                command.CanExecuteChanged += (s, e) => view.Enabled = command.CanExecute(null);
            }
        }

        public static ObservableAdapter<T> GetAdapter<T>(this IList<T> list, Func<int, T, View, View> getTemplateDelegate)
        {
            return new ObservableAdapter<T>
            {
                DataSource = list,
                GetTemplateDelegate = getTemplateDelegate
            };
        }
    }
}
