/*
 * Keeps the list of known configuration environments and remembers the selected one by name in the
 * key-value store. The default environment always sits first in the list, followed by the
 * alternatives. A read looks up the stored name in that list. When nothing is stored or the name
 * matches no environment, it falls back to the default and writes the default's name back.
 */
using System.Collections.Generic;
using System.Linq;
using Express.Configuration;
using Express.Interfaces;

namespace Express.Services
{
    public class ConfigurationService : IConfigurationService
    {
        private static string ConfigurationEnvironmentKey = "ConfigurationEnvironmentKey";
        private readonly IKeyValueStoreService _keyValueStoreService;
        private readonly IList<IConfigurationEnvironment> _environments;
        private readonly IConfigurationEnvironment _defaultEnvironment;

        public ConfigurationService(
            IKeyValueStoreService keyValueStoreService,
            IConfigurationEnvironment defaultEnvironmentConfiguration,
            params IConfigurationEnvironment[] alternativeEnvironmentConfiguration)
        {
            _keyValueStoreService = keyValueStoreService;
            _defaultEnvironment = defaultEnvironmentConfiguration;

            _environments = new List<IConfigurationEnvironment> { defaultEnvironmentConfiguration };
            // Union keeps first occurrences and drops duplicates by the environments' default
            // equality, so the default stays at index 0 even if it is also passed among the
            // alternatives.
            _environments = _environments.Union(alternativeEnvironmentConfiguration).ToList();
        }

        public IEnumerable<IConfigurationEnvironment> GetConfigurationEnvironments()
        {
            return _environments;
        }

        public IConfigurationEnvironment GetCurrentConfiguration()
        {
            if (_keyValueStoreService.TryGetValueForKey(ConfigurationEnvironmentKey, out string environmentString))
            {
                var currentConfig = _environments.FirstOrDefault(c => c.Name == environmentString);
                if (currentConfig != null)
                {
                    return currentConfig;
                }
            }

            //get default
            return GetDefaultConfiguration();
        }

        private IConfigurationEnvironment GetDefaultConfiguration()
        {
            _keyValueStoreService.SetValueForKey(ConfigurationEnvironmentKey, _defaultEnvironment.Name);

            return _environments.FirstOrDefault(c => c.Name == _defaultEnvironment.Name) ?? _environments.FirstOrDefault();
        }

        /// <summary>
        /// Only the name is stored, and a name not in the list is replaced by the default's on the
        /// next GetCurrentConfiguration.
        /// </summary>
        public void SetCurrentConfiguration(IConfigurationEnvironment configuration)
        {
            _keyValueStoreService.SetValueForKey(ConfigurationEnvironmentKey, configuration.Name);
        }
    }
}
