// Stand-in for MvvmCross v3 Cirrious.CrossCore.Plugins.IMvxPlugin: a platform adaptation of a plugin.
namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxPlugin
    {
        void Load();
    }
}
