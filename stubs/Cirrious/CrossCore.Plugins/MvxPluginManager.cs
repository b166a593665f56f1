// Stand-in for MvvmCross v3 Cirrious.CrossCore.Plugins.MvxFilePluginManager: finds a plugin's platform adaptation
// by the v3 naming rule "<loader namespace><platform suffix>.Plugin" among the loaded assemblies and loads it once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cirrious.CrossCore.Plugins
{
    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly string _platformSuffix;
        private readonly HashSet<Type> _loaded = new HashSet<Type>();

        public MvxPluginManager(string platformSuffix)
        {
            _platformSuffix = platformSuffix;
        }

        public void EnsurePlatformAdaptionLoaded<T>() where T : IMvxPluginLoader
        {
            lock (_loaded)
            {
                if (!_loaded.Add(typeof(T)))
                    return;
            }
            var pluginName = typeof(T).Namespace + _platformSuffix + ".Plugin";
            var pluginType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(pluginName, false))
                .FirstOrDefault(t => t != null);
            if (pluginType == null)
                throw new InvalidOperationException("Plugin platform adaptation not found: " + pluginName);
            ((IMvxPlugin)Activator.CreateInstance(pluginType)).Load();
        }
    }
}
