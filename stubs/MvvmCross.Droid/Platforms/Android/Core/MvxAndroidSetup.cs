// Stand-in for MvvmCross.Platforms.Android.Core.MvxAndroidSetup (MvvmCross 6.x): the Android start-up - application
// context, top-activity monitor, views container (request translator + view model loader), view presenter and dispatcher,
// and on InitializeLastChance the binding builder: value converters (FillValueConverters) and target bindings
// (FillTargetFactories).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Core;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup : MvxSetup
    {
        public Context ApplicationContext { get; private set; }

        public virtual void PlatformInitialize(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public override void InitializePrimary()
        {
            base.InitializePrimary();
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
            var container = new MvxAndroidViewsContainer(AndroidViewAssemblies);
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewModelRequestTranslator>(container);
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewModelLoader>(container);
        }

        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => AndroidViewAssemblies.ToList();

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MvxAndroidViewPresenter(AndroidViewAssemblies);
        }

        protected override IMvxViewDispatcher CreateViewDispatcher()
        {
            var presenter = CreateViewPresenter();
            if (!Mvx.IoCProvider.CanResolve<IMvxAndroidViewPresenter>())
                Mvx.IoCProvider.RegisterSingleton(presenter);
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            return new MvxAndroidViewDispatcher(presenter);
        }

        protected override void InitializeLastChance()
        {
            InitializeBindingBuilder();
            base.InitializeLastChance();
        }

        protected virtual void InitializeBindingBuilder()
        {
            var converters = new MvxValueConverterRegistry();
            Mvx.IoCProvider.RegisterSingleton<IMvxValueConverterRegistry>(converters);
            Mvx.IoCProvider.RegisterSingleton<IMvxValueConverterLookup>(converters);
            FillValueConverters(converters);

            var targets = new MvxTargetBindingFactoryRegistry { DefaultBindings = MvxAndroidBindingBuilder.CreateDefault };
            Mvx.IoCProvider.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(targets);
            FillTargetFactories(targets);
        }

        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            (registry as MvxValueConverterRegistry)?.AddOrOverwriteFrom(ValueConverterAssemblies);
        }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup
        where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp() => Mvx.IoCProvider.IoCConstruct<TApplication>();

        protected override IEnumerable<Assembly> ValueConverterAssemblies =>
            base.ValueConverterAssemblies.Concat(new[] { typeof(TApplication).Assembly }).ToList();
    }
}
