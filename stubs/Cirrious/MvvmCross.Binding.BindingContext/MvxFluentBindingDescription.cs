// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.BindingContext.MvxFluentBindingDescription<TTarget,TSource>: For/To/TwoWay.
using System;
using System.Linq.Expressions;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding.Bindings;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// Has only the expression forms of For and To, plus TwoWay; MvvmCross also offers string
    /// For/To, WithConversion, OneWay and OneTime.
    /// </summary>
    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        public MvxFluentBindingDescription(TTarget target)
        {
            Target = target;
            Description = new MvxBindingDescription();
        }

        public TTarget Target { get; private set; }

        public MvxBindingDescription Description { get; private set; }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath)
        {
            Description.TargetName = MvxPropertyPath.Of(targetPropertyPath.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePropertyPath)
        {
            Description.SourcePath = MvxPropertyPath.Of(sourcePropertyPath.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay()
        {
            Description.Mode = MvxBindingMode.TwoWay;
            return this;
        }
    }
}
