// Stand-in for MvvmCross.ViewModels.MvxNotifyPropertyChanged (MvvmCross 6.x): INotifyPropertyChanged with
// RaisePropertyChanged (by name or expression), SetProperty and RaiseAllPropertiesChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            return RaisePropertyChanged(GetPropertyNameFromExpression(property));
        }

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        public virtual Task RaiseAllPropertiesChanged()
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            // This stub raises the event at once on the calling thread and returns a completed
            // task; MvvmCross by default dispatches PropertyChanged to the main thread.
            PropertyChanged?.Invoke(this, changedArgs);
            return Task.CompletedTask;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        private static string GetPropertyNameFromExpression<T>(Expression<Func<T>> expression)
        {
            var body = expression.Body;
            if (body is UnaryExpression unary)
                body = unary.Operand;

            if (body is MemberExpression member)
                return member.Member.Name;

            throw new ArgumentException("The expression must name a property", nameof(expression));
        }
    }
}
