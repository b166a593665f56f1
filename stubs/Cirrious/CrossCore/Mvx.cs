// Stand-in for MvvmCross v3 Cirrious.CrossCore.Mvx: static IoC access.
using System;
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore
{
    /// <summary>
    /// Only IoC access is offered here, while the MvvmCross Mvx class also has static Trace,
    /// Warning, Error and CallbackWhenRegistered members.
    /// </summary>
    public static class Mvx
    {
        public static bool CanResolve<T>() where T : class
        {
            return MvxSimpleIoCContainer.Instance.CanResolve(typeof(T));
        }

        public static T Resolve<T>() where T : class
        {
            return (T)MvxSimpleIoCContainer.Instance.Resolve(typeof(T));
        }

        public static bool TryResolve<T>(out T service) where T : class
        {
            object resolved;
            var ok = MvxSimpleIoCContainer.Instance.TryResolve(typeof(T), out resolved);
            service = resolved as T;
            return ok;
        }

        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            MvxSimpleIoCContainer.Instance.RegisterType(typeof(TInterface), typeof(TType));
        }

        public static void RegisterSingleton<TInterface>(TInterface service) where TInterface : class
        {
            MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), service);
        }

        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), () => constructor());
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), () => MvxSimpleIoCContainer.Instance.IoCConstruct(typeof(TType)));
        }

        public static void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), MvxSimpleIoCContainer.Instance.IoCConstruct(typeof(TType)));
        }

        public static T IocConstruct<T>() where T : class
        {
            return (T)MvxSimpleIoCContainer.Instance.IoCConstruct(typeof(T));
        }

        public static object IocConstruct(Type type)
        {
            return MvxSimpleIoCContainer.Instance.IoCConstruct(type);
        }
    }
}
