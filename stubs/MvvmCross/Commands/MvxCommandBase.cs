// Stand-in for MvvmCross.Commands.MvxCommandBase (MvvmCross 6.x): CanExecuteChanged raised on the UI thread.
using System;
using MvvmCross.Base;

namespace MvvmCross.Commands
{
    public abstract class MvxCommandBase : MvxMainThreadDispatchingObject
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            InvokeOnMainThread(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Turns a command parameter into T: null gives default(T), other values are converted when needed.</summary>
        protected static T ToParameter<T>(object parameter)
        {
            if (parameter == null)
                return default;

            if (parameter is T typed)
                return typed;

            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (targetType.IsEnum)
                return (T)Enum.Parse(targetType, parameter.ToString());

            return (T)Convert.ChangeType(parameter, targetType, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
