// Stand-in for MvvmCross.Core.MvxSetup (MvvmCross 6.x): the start-up sequence shared by the platform setups -
// IoC container, view model loader, navigation service, view dispatcher, then the app's Initialize between
// InitializeFirstChance and InitializeLastChance.
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Core
{
    public abstract class MvxSetup
    {
        /// <summary>
        /// Creates only the IoC provider; the MvvmCross setup also starts its logging services and
        /// settings in this step.
        /// </summary>
        public virtual void InitializePrimary()
        {
            MvxIoCProvider.Initialize();
        }

        public virtual void InitializeSecondary()
        {
            var ioc = Mvx.IoCProvider;
            var loader = new MvxViewModelLoader();
            ioc.RegisterSingleton<IMvxViewModelLoader>(loader);
            ioc.RegisterSingleton<IMvxNavigationService>(InitializeNavigationService(loader));

            var dispatcher = CreateViewDispatcher();
            ioc.RegisterSingleton<IMvxViewDispatcher>(dispatcher);
            ioc.RegisterSingleton<IMvxMainThreadDispatcher>(dispatcher);
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(dispatcher);

            InitializeFirstChance();

            var app = CreateApp();
            ioc.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();

            InitializeLastChance();
        }

        protected virtual IMvxNavigationService InitializeNavigationService(IMvxViewModelLoader viewModelLoader)
        {
            return new MvxNavigationService(viewModelLoader);
        }

        protected abstract IMvxApplication CreateApp();

        protected abstract IMvxViewDispatcher CreateViewDispatcher();

        protected virtual void InitializeFirstChance()
        {
        }

        protected virtual void InitializeLastChance()
        {
        }

        protected IEnumerable<Type> CreatableTypes()
        {
            return CreatableTypes(GetType().Assembly);
        }

        protected virtual IEnumerable<Type> CreatableTypes(Assembly assembly)
        {
            return assembly.CreatableTypes();
        }
    }
}
