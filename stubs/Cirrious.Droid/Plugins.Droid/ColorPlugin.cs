// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.Color.Droid.Plugin. The v3 plugin registers native colour conversion
// for its converters; none of the code here calls them, so loading registers nothing.
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.Color.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
        }
    }
}
