// Stand-in for MvvmCross.Base.MvxSingleton (MvvmCross 6.x): process-wide singletons that can all be cleared.
using System;
using System.Collections.Generic;

namespace MvvmCross.Base
{
    public abstract class MvxSingleton : IDisposable
    {
        private static readonly List<MvxSingleton> Singletons = new List<MvxSingleton>();

        protected MvxSingleton()
        {
            lock (Singletons)
            {
                Singletons.Add(this);
            }
        }

        public static void ClearAllSingletons()
        {
            List<MvxSingleton> all;
            lock (Singletons)
            {
                all = new List<MvxSingleton>(Singletons);
                Singletons.Clear();
            }

            foreach (var singleton in all)
            {
                singleton.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }
}
