// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.ResourceLoader.Droid.Plugin: resources are the app's Assets.
using System.IO;
using Android.Runtime;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Droid.Platform;

namespace Cirrious.MvvmCross.Plugins.ResourceLoader.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            var assets = ResourceTable.FindAsset("", ActivityThread.AppAssembly) ?? Path.Combine(MvxAndroidSetup.ApplicationContext.FilesDir.AbsolutePath, "..", "assets");
            Mvx.RegisterSingleton<IMvxResourceLoader>(new MvxResourceLoader(assets));
        }
    }
}
