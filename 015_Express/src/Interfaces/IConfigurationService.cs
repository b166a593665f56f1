/*
 * Declares listing the available configuration environments and getting or setting the current
 * one, all typed as IConfigurationEnvironment.
 */
using System.Collections.Generic;

using Express.Configuration;

namespace Express.Interfaces
{
    public interface IConfigurationService
    {
        IEnumerable<IConfigurationEnvironment> GetConfigurationEnvironments();

        IConfigurationEnvironment GetCurrentConfiguration();

        void SetCurrentConfiguration(IConfigurationEnvironment configuration);
    }
}
