// Stand-in for MvvmCross v3 Cirrious.CrossCore.Plugins.IMvxPluginManager.
namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxPluginManager
    {
        void EnsurePlatformAdaptionLoaded<T>() where T : IMvxPluginLoader;
    }
}
