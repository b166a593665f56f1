// Stand-in for MvvmCross.Base.MvxSingleton<TInterface> (MvvmCross 6.x): one instance per interface.
using MvvmCross.Exceptions;

namespace MvvmCross.Base
{
    public abstract class MvxSingleton<TInterface> : MvxSingleton
        where TInterface : class
    {
        public static TInterface Instance { get; private set; }

        protected MvxSingleton()
        {
            if (Instance != null)
                throw new MvxException("You cannot create more than one instance of MvxSingleton");

            Instance = this as TInterface;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && ReferenceEquals(Instance, this))
                Instance = null;

            base.Dispose(isDisposing);
        }
    }
}
