/*
 * Exposes a single shared loader whose EnsureLoaded resolves the MvvmCross plugin manager and asks
 * it to load this plugin's platform adaptation.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Zenvafen.Ralvolor.Bluetooth
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader ();

        public void EnsureLoaded ()
        {
            Mvx.Resolve<IMvxPluginManager> ().EnsurePlatformAdaptionLoaded<PluginLoader> ();
        }
    }
}
