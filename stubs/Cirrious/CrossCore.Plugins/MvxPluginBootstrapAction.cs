// Stand-in for MvvmCross v3 Cirrious.CrossCore.Plugins.MvxPluginBootstrapAction<TPluginLoader>: loads a plugin at setup.
using System.Reflection;

namespace Cirrious.CrossCore.Plugins
{
    /// <summary>
    /// Run reads the loader's static Instance field and loads it directly, while MvvmCross asks the
    /// registered IMvxPluginManager to load the plugin.
    /// </summary>
    public class MvxPluginBootstrapAction<TPluginLoader> : IMvxBootstrapAction where TPluginLoader : IMvxPluginLoader
    {
        public virtual void Run()
        {
            var instance = (IMvxPluginLoader)typeof(TPluginLoader).GetField("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            instance.EnsureLoaded();
        }
    }
}
