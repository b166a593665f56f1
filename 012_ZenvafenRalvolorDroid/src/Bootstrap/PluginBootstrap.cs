/*
 * Registers the MvvmCross Color, File and ResourceLoader plugins. Each class is empty and derives
 * from MvxPluginBootstrapAction with that plugin's loader, so the generic base does all the
 * loading.
 */
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.ResourceLoader;
using Cirrious.MvvmCross.Plugins.Color;

namespace Zenvafen.Ralvolor.Droid.Bootstrap
{
    public class ColorPluginBootstrap
    : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Color.PluginLoader>
    {
    }

    public class FilePluginBootstrap
        : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.File.PluginLoader>
    {
    }

    public class ResourceLoaderPluginBootstrap
        : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.ResourceLoader.PluginLoader>
    {
    }
}
