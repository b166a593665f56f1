// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.Color.Droid.Plugin: loading registers the plugin's "TextColor" target
// binding, which the layouts bind to a converter's native colour.
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Plugins.Color.Droid.BindingTargets;

namespace Cirrious.MvvmCross.Plugins.Color.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.Resolve<IMvxTargetBindingFactoryRegistry>().RegisterCustomBindingFactory<TextView>("TextColor", view => new MvxTextViewTextColorBinding(view));
        }
    }
}
