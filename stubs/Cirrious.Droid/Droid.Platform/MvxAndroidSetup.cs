// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Droid.Platform.MvxAndroidSetup: the platform start sequence (IoC, plugins,
// first-chance registrations, bootstrap actions, converters and target bindings, then the core App).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding.Binders;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Binding.Droid.Target;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        /// <summary>The application context the platform services (file store, resources) work on.</summary>
        public static Context ApplicationContext { get; private set; }

        /// <summary>
        /// This list is never read by Initialize, so overriding it changes nothing in this stub;
        /// MvvmCross passes these abbreviations to the view type resolver, which uses them to find
        /// the view classes named in layouts.
        /// </summary>
        protected virtual IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get { return new Dictionary<string, string> { { "Mvx", "Cirrious.MvvmCross.Binding.Droid.Views" } }; }
        }

        protected virtual IList<Assembly> AndroidViewAssemblies
        {
            get { return new List<Assembly> { typeof(Android.Views.View).Assembly, typeof(MvxAndroidSetup).Assembly }; }
        }

        protected abstract IMvxApplication CreateApp();

        protected virtual void InitializeFirstChance()
        {
        }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }

        public void Initialize()
        {
            MvxSimpleIoCContainer.Reset();
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new MvxAndroidMainThreadDispatcher());
            Mvx.RegisterSingleton<IMvxPluginManager>(new MvxPluginManager(".Droid"));
            // the binding layer's own targets first; plugins loaded below add theirs
            var registry = new MvxTargetBindingFactoryRegistry();
            registry.RegisterCustomBindingFactory<ImageView>("DrawableName", view => new MvxImageViewDrawableNameTargetBinding(view));
            Mvx.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
            InitializeFirstChance();

            foreach (var bootstrap in GetType().Assembly.GetTypes()
                         .Where(t => !t.IsAbstract && typeof(IMvxBootstrapAction).IsAssignableFrom(t)))
                ((IMvxBootstrapAction)Activator.CreateInstance(bootstrap)).Run();

            var converters = new MvxValueConverterRegistry();
            // These assemblies are used here only to collect value converters; MvvmCross also
            // searches them for the view types that layouts name.
            foreach (var assembly in AndroidViewAssemblies.Concat(new[] { GetType().Assembly }).Distinct())
                converters.AddOrOverwriteFrom(assembly);
            Mvx.RegisterSingleton(converters);
            FillTargetFactories(registry);

            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            Mvx.RegisterSingleton<IMvxViewDispatcher>(new MvxAndroidViewPresenter(ApplicationContext, GetType().Assembly));

            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
        }
    }
}
