// Stand-in for MvvmCross.IoC.MvxIoCProvider / MvxIoCContainer (MvvmCross 6.x): a working IoC container with
// singletons, lazy singletons, per-resolve types and constructor injection (the constructor with most parameters).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Base;
using MvvmCross.Exceptions;
using MvvmCross.Logging;

namespace MvvmCross.IoC
{
    public class MvxIoCProvider : MvxSingleton<IMvxIoCProvider>, IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        private readonly object _lockObject = new object();
        [ThreadStatic] private static HashSet<Type> _constructing;

        /// <summary>
        /// Takes no IMvxIocOptions, unlike the MvvmCross method, which accepts them as an optional
        /// argument.
        /// </summary>
        public static IMvxIoCProvider Initialize()
        {
            if (Instance != null)
                return Instance;

            return new MvxIoCProvider();
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lockObject)
            {
                return _resolvers.ContainsKey(type);
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryResolve(type, out var resolved))
                throw new MvxIoCResolveException("Failed to resolve type {0}", type.FullName);

            return resolved;
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var result = TryResolve(typeof(T), out var value);
            resolved = value as T;
            return result;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Func<object> resolver;
            lock (_lockObject)
            {
                _resolvers.TryGetValue(type, out resolver);
            }

            if (resolver == null)
            {
                resolved = null;
                return false;
            }

            resolved = resolver();
            return true;
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
                throw new MvxIoCResolveException("Failed to find constructor for type {0}", type.FullName);

            _constructing ??= new HashSet<Type>();
            if (!_constructing.Add(type))
                throw new MvxIoCResolveException("Circular reference while constructing {0}", type.FullName);

            try
            {
                var arguments = constructor.GetParameters().Select(p => GetParameterValue(type, p)).ToArray();
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException invocation)
                {
                    throw new MvxIoCResolveException(invocation.InnerException ?? invocation, "Failed to construct and initialize ViewModel for type {0}", type.FullName);
                }
            }
            finally
            {
                _constructing.Remove(type);
            }
        }

        private object GetParameterValue(Type type, ParameterInfo parameter)
        {
            if (TryResolve(parameter.ParameterType, out var value))
                return value;

            // An IMvxLog parameter gets a log named after the type being constructed.
            if (parameter.ParameterType == typeof(IMvxLog))
            {
                return TryResolve(typeof(IMvxLogProvider), out var provider)
                    ? ((IMvxLogProvider)provider).GetLogFor(type)
                    : new MvxLog(type.Name);
            }

            if (parameter.IsOptional)
                return parameter.DefaultValue is DBNull ? null : parameter.DefaultValue;

            throw new MvxIoCResolveException("Failed to resolve parameter for parameter {0} of type {1} when creating {2}",
                parameter.Name, parameter.ParameterType.Name, type.FullName);
        }

        public void RegisterType<TFrom, TTo>()
            where TFrom : class
            where TTo : class, TFrom
            => RegisterType(typeof(TFrom), typeof(TTo));

        public void RegisterType<TInterface>(Func<TInterface> constructor)
            where TInterface : class
            => RegisterType(typeof(TInterface), () => constructor());

        public void RegisterType(Type tFrom, Type tTo) => SetResolver(tFrom, () => IoCConstruct(tTo));

        public void RegisterType(Type t, Func<object> constructor) => SetResolver(t, constructor);

        public void RegisterSingleton<TInterface>(TInterface theObject)
            where TInterface : class
            => RegisterSingleton(typeof(TInterface), (object)theObject);

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor)
            where TInterface : class
            => RegisterSingleton(typeof(TInterface), () => theConstructor());

        public void RegisterSingleton(Type tInterface, object theObject) => SetResolver(tInterface, () => theObject);

        public void RegisterSingleton(Type tInterface, Func<object> theConstructor)
        {
            // A singleton given by its constructor is built on first resolve and kept.
            var creator = new MvxLazySingletonCreator(theConstructor);
            SetResolver(tInterface, () => creator.Instance);
        }

        public void ConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
            => RegisterSingleton<TInterface>(IoCConstruct<TType>());

        public void LazyConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
            => RegisterSingleton(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        public void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor)
            where TInterface : class
            => RegisterSingleton(typeof(TInterface), () => constructor());

        private void SetResolver(Type type, Func<object> resolver)
        {
            lock (_lockObject)
            {
                _resolvers[type] = resolver;
            }
        }
    }
}
