// Stand-in for MvvmCross v3 Cirrious.CrossCore.IoC.MvxSimpleIoCContainer: type and singleton registry with constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Cirrious.CrossCore.IoC
{
    public class MvxSimpleIoCContainer
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public static MvxSimpleIoCContainer Instance { get; private set; } = new MvxSimpleIoCContainer();

        /// <summary>Starts with an empty registry (what a new Setup does).</summary>
        public static void Reset()
        {
            Instance = new MvxSimpleIoCContainer();
        }

        public bool CanResolve(Type type)
        {
            lock (_lock)
                return _resolvers.ContainsKey(type);
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Func<object> resolver;
            lock (_lock)
            {
                if (!_resolvers.TryGetValue(type, out resolver))
                {
                    resolved = null;
                    return false;
                }
            }
            resolved = resolver();
            return true;
        }

        public object Resolve(Type type)
        {
            object resolved;
            if (!TryResolve(type, out resolved))
                throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            return resolved;
        }

        public void RegisterType(Type interfaceType, Type constructType)
        {
            lock (_lock)
                _resolvers[interfaceType] = () => IoCConstruct(constructType);
        }

        public void RegisterType(Type interfaceType, Func<object> constructor)
        {
            lock (_lock)
                _resolvers[interfaceType] = constructor;
        }

        public void RegisterSingleton(Type interfaceType, object instance)
        {
            lock (_lock)
                _resolvers[interfaceType] = () => instance;
        }

        public void RegisterSingleton(Type interfaceType, Func<object> constructor)
        {
            object instance = null;
            var created = false;
            var singletonLock = new object();
            lock (_lock)
                _resolvers[interfaceType] = () =>
                {
                    lock (singletonLock)
                    {
                        if (!created)
                        {
                            instance = constructor();
                            created = true;
                        }
                        return instance;
                    }
                };
        }

        /// <summary>Creates the type with its fullest constructor whose parameters are all registered.</summary>
        public object IoCConstruct(Type type)
        {
            // Non-public constructors are tried here as well; MvvmCross looks only at public ones.
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                var arguments = new object[parameters.Length];
                var ok = true;
                for (var i = 0; i < parameters.Length; i++)
                {
                    object argument;
                    if (TryResolve(parameters[i].ParameterType, out argument))
                        arguments[i] = argument;
                    else if (parameters[i].HasDefaultValue)
                        arguments[i] = parameters[i].DefaultValue;
                    else
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok)
                {
                    try
                    {
                        return constructor.Invoke(arguments);
                    }
                    catch (TargetInvocationException ex)
                    {
                        throw ex.InnerException ?? ex;
                    }
                }
            }
            throw new InvalidOperationException("Failed to construct " + type.FullName + ": no constructor whose parameters are all registered");
        }
    }
}
