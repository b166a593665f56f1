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
    /// MvvmCross platform setup for the Android app: registers platform services, custom view
    /// namespaces and assemblies, and the custom target bindings used by the layouts.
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
                var namespaceAbbreviations = base.ViewNamespaceAbbreviations;

                // Lets layout XML refer to custom controls with the short "dc" prefix instead of
                // the full namespace.
                namespaceAbbreviations["dc"] = "Zenvafen.Ralvolor.Droid.Controls";

                return namespaceAbbreviations;
            }
        }

        protected override IList<Assembly> AndroidViewAssemblies
        {
            get
            {
                var viewAssemblies = base.AndroidViewAssemblies;
                // Adds this assembly so MvvmCross can inflate the custom controls declared in it
                // from layout XML.
                viewAssemblies.Add(GetType().Assembly);
                return viewAssemblies;
            }
        }

        protected override IMvxApplication CreateApp()
        {
            return new App();
        }

        /// <summary>
        /// Platform services are registered before base initialization so they can be resolved once
        /// the core app starts.
        /// </summary>
        protected override void InitializeFirstChance()
        {
            Mvx.RegisterType<IResourceHelper, ResourceHelper>();
            Mvx.RegisterType<IDeviceHelper, DeviceHelper>();
            Mvx.RegisterType<ISendEmailHelper, SendEmailHelper>();
            Mvx.RegisterType<INetworkConnectionHelper, NetworkConnectionHelper>();
            // A single Bluetooth adapter instance is shared by every resolver, unlike the helpers
            // above, which get a new instance on each resolve.
            Mvx.RegisterSingleton<IBleAdapter>(new AndroidBleAdapter());

            base.InitializeFirstChance();
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // Each entry maps a binding property name on a control type to the target binding that
            // applies it; a name missing here cannot be bound on that control.
            registry.RegisterCustomBindingFactory<TsItem>("Name", binary => new TsItemNameTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsItem>("Value", binary => new TsItemValueTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsItem>("Unit", binary => new TsItemUnitTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsItem>("Hint", binary => new TsItemHintTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsItem>("State", binary => new TsItemStateTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsItem>("PsHand", binary => new TsItemHandTargetBinding(binary));

            registry.RegisterCustomBindingFactory<TsMaxItem>("Name", binary => new TsMaxItemNameTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsMaxItem>("Value", binary => new TsMaxItemValueTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsMaxItem>("Unit", binary => new TsMaxItemUnitTargetBinding(binary));
            registry.RegisterCustomBindingFactory<TsMaxItem>("PrHand", binary => new TsMaxItemHandTargetBinding(binary));

            registry.RegisterCustomBindingFactory<CountDownView>("Text", binary => new CountDownViewTextTargetBinding(binary));

            // Base registration runs after the custom factories.
            base.FillTargetFactories(registry);
        }
    }
}
