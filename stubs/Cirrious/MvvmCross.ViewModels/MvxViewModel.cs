// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxViewModel: property-changed raising and navigation requests.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Start()
        {
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as MemberExpression;
            if (body == null && property.Body is UnaryExpression unary)
                body = unary.Operand as MemberExpression;
            if (body == null)
                throw new ArgumentException("Expression must name a property", nameof(property));
            RaisePropertyChanged(body.Member.Name);
        }

        protected void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            Raise(new PropertyChangedEventArgs(whichProperty));
        }

        protected void RaiseAllPropertiesChanged()
        {
            Raise(new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>As in v3, change notifications reach listeners on the UI thread when the platform has one.</summary>
        private void Raise(PropertyChangedEventArgs args)
        {
            IMvxMainThreadDispatcher dispatcher;
            if (Mvx.TryResolve(out dispatcher))
                dispatcher.RequestMainThreadAction(() => PropertyChanged?.Invoke(this, args));
            else
                PropertyChanged?.Invoke(this, args);
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            return Mvx.Resolve<IMvxViewDispatcher>().ChangePresentation(new MvxClosePresentationHint(viewModel));
        }
    }
}
