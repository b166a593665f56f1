// Stand-in for MvvmCross v3 Cirrious.CrossCore.Plugins.IMvxPluginLoader.
namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }
}
