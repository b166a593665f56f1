/*
 * Configures the MvvmCross Android host before the shared `App` starts. `InitializeFirstChance`
 * registers the platform helpers and a single Bluetooth adapter in the `Mvx` container before
 * calling the base. The binding registry maps property names on the custom `TsItem`, `TsMaxItem`
 * and `CountDownView` controls to target bindings. It also adds this assembly and the "dc" prefix
 * to the view lookup tables, so layouts can name those controls.
 */
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Zenvafen.Ralvolor.Bluetooth;
using Zenvafen.Ralvolor.Bluetooth.Droid;
using Zenvafen.Ralvolor.Core;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Models;
using Zenvafen.Ralvolor.Core.UITest.Droid;
using Zenvafen.Ralvolor.Droid.Controls;
using Zenvafen.Ralvolor.Droid.Controls.Binding;
using Zenvafen.Ralvolor.Droid.Helpers;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Droid
{
    /// <summary>
    /// Holds the application context for MvvmCross; every setup step below is an override that the
    /// framework base class calls.
    /// </summary>
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get
            {
                // Starts from the base dictionary and adds one entry, so the built-in
                // abbreviations stay available.
                var namespaceAbbreviations = base.ViewNamespaceAbbreviations;

                // Lets layout XML write `dc.SomeControl` instead of the full
                // `Zenvafen.Ralvolor.Droid.Controls.SomeControl`.
                namespaceAbbreviations["dc"] = "Zenvafen.Ralvolor.Droid.Controls";

                return namespaceAbbreviations;
            }
        }

        protected override IList<Assembly> AndroidViewAssemblies
        {
            get
            {
                var viewAssemblies = base.AndroidViewAssemblies;
                // Adds this assembly to the view assemblies, which lets the custom controls
                // declared here be created by name from layouts.
                viewAssemblies.Add(GetType().Assembly);
                return viewAssemblies;
            }
        }

        /// <summary>
        /// The shared `App` object, created here, drives startup and navigation.
        /// </summary>
        protected override IMvxApplication CreateApp()
        {
            return new App();
        }

        protected override void InitializeFirstChance()
        {
            // `RegisterType` builds a new helper instance on each resolve.
            Mvx.RegisterType<IResourceHelper, ResourceHelper>();
            Mvx.RegisterType<IDeviceHelper, DeviceHelper>();
            Mvx.RegisterType<ISendEmailHelper, SendEmailHelper>();
            Mvx.RegisterType<INetworkConnectionHelper, NetworkConnectionHelper>();
            // The BLE adapter is a singleton instead, so every resolver gets the same
            // `AndroidBleAdapter` object.
            Mvx.RegisterSingleton<IBleAdapter>(new AndroidBleAdapter());

            // The base runs after the registrations, so they are already in place when it runs.
            base.InitializeFirstChance();
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // Each line binds a property name used in layouts (`Name`, `Value`, `PsHand` and so
            // on) on a given control type to a factory that wraps the view in the matching target
            // binding.
            registry.RegisterCustomBindingFactory<TsItem>("Name", view => new TsItemNameTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsItem>("Value", view => new TsItemValueTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsItem>("Unit", view => new TsItemUnitTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsItem>("Hint", view => new TsItemHintTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsItem>("State", view => new TsItemStateTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsItem>("PsHand", view => new TsItemHandTargetBinding(view));

            registry.RegisterCustomBindingFactory<TsMaxItem>("Name", view => new TsMaxItemNameTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsMaxItem>("Value", view => new TsMaxItemValueTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsMaxItem>("Unit", view => new TsMaxItemUnitTargetBinding(view));
            registry.RegisterCustomBindingFactory<TsMaxItem>("PrHand", view => new TsMaxItemHandTargetBinding(view));

            // `CountDownView` gets a custom `Text` target.
            registry.RegisterCustomBindingFactory<CountDownView>("Text", view => new CountDownViewTextTargetBinding(view));

            // The base registrations are added after the custom ones.
            base.FillTargetFactories(registry);
        }
    }
}
