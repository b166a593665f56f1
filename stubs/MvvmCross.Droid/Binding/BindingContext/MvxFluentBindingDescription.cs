// Stand-in for MvvmCross.Binding.BindingContext.MvxFluentBindingDescription<TTarget, TSource> (MvvmCross 6.x): one fluent
// binding - For (view property or event), To (source path), WithConversion, mode, fallback, command parameter.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Binding.Bindings;
using MvvmCross.Converters;

namespace MvvmCross.Binding.BindingContext
{
    public class MvxFluentBindingDescription<TTarget, TSource> : IMvxFluentBindingDescription
        where TTarget : class
    {
        private readonly TTarget _target;
        private readonly IMvxFluentSet<TSource> _set;
        private readonly MvxBindingDescription _description = new MvxBindingDescription { Mode = MvxBindingMode.Default };
        private string _converterName;
        private Type _converterType;

        internal MvxFluentBindingDescription(TTarget target, IMvxFluentSet<TSource> set)
        {
            _target = target;
            _set = set;
        }

        object IMvxFluentBindingDescription.TargetObject => _target;

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            _description.TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath)
        {
            var path = MvxPropertyPath.Of(targetPropertyPath);
            _description.TargetName = path.Substring(path.LastIndexOf('.') + 1);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            _description.SourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            _description.SourcePath = MvxPropertyPath.Of(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            _converterName = converterName;
            _description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            _description.Converter = converter;
            _description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion<TValueConverter>(object converterParameter = null)
            where TValueConverter : IMvxValueConverter
        {
            _converterType = typeof(TValueConverter);
            _description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> CommandParameter(object parameter)
        {
            _description.CommandParameter = parameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Mode(MvxBindingMode mode)
        {
            _description.Mode = mode;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => Mode(MvxBindingMode.OneWay);

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => Mode(MvxBindingMode.TwoWay);

        public MvxFluentBindingDescription<TTarget, TSource> OneTime() => Mode(MvxBindingMode.OneTime);

        public MvxFluentBindingDescription<TTarget, TSource> OneWayToSource() => Mode(MvxBindingMode.OneWayToSource);

        /// <summary>Starts the next binding of the same set.</summary>
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            return _set.BindFrom(childTarget);
        }

        public void Apply()
        {
            _set.ApplyFrom();
        }

        MvxBindingDescription IMvxFluentBindingDescription.Build()
        {
            var lookup = MvxBindingServices.Converters;
            if (_converterName != null)
            {
                _description.Converter = lookup?.Find(_converterName);
                if (_description.Converter == null)
                    MvxBindingLog.Warning("Could not find value converter {0}", _converterName);
            }
            else if (_converterType != null)
            {
                var name = _converterType.Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                    if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length) { name = name.Substring(0, name.Length - suffix.Length); break; }
                _description.Converter = lookup?.Find(name);
                if ((_description.Converter == null || _description.Converter.GetType() != _converterType) && _converterType.GetConstructor(Type.EmptyTypes) != null)
                    _description.Converter = (IMvxValueConverter)Activator.CreateInstance(_converterType);
            }
            return _description;
        }
    }

    internal static class MvxPropertyPath
    {
        public static string Of(LambdaExpression expression)
        {
            var parts = new List<string>();
            var body = expression.Body;
            while (true)
            {
                if (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                    body = unary.Operand;
                else if (body is MemberExpression member)
                {
                    parts.Insert(0, member.Member.Name);
                    body = member.Expression;
                }
                else
                    break;
            }
            return string.Join(".", parts);
        }
    }
}
