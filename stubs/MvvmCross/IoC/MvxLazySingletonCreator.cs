// Stand-in for MvvmCross.IoC.MvxLazySingletonCreator (MvvmCross 6.x): builds one instance on first use and keeps it.
using System;

namespace MvvmCross.IoC
{
    public class MvxLazySingletonCreator
    {
        private readonly object _lockObject = new object();
        private readonly Func<object> _constructor;
        private object _instance;

        public MvxLazySingletonCreator(Type type)
            : this(() => Mvx.IoCProvider.IoCConstruct(type))
        {
        }

        public MvxLazySingletonCreator(Func<object> constructor)
        {
            _constructor = constructor;
        }

        public object Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                lock (_lockObject)
                {
                    // A failed construction is not kept, so a later resolve tries again.
                    _instance ??= _constructor();
                    return _instance;
                }
            }
        }
    }
}
