// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.File.Droid.Plugin: the file store rooted at the app's files folder.
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Droid.Platform;

namespace Cirrious.MvvmCross.Plugins.File.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.RegisterSingleton<IMvxFileStore>(new MvxFileStore(MvxAndroidSetup.ApplicationContext.FilesDir.AbsolutePath));
        }
    }
}
