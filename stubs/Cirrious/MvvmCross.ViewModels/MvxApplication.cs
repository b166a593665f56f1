// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxApplication: the core app object Setup creates.
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton<IMvxAppStart>(appStart);
        }
    }
}
