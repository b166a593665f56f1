using System.Collections.Generic;

namespace Express.Configuration
{
    public static class JobSearchConstants
    {
        /// <summary>
        /// Country ids in which jobs can be searched and applied for.
        /// </summary>
        public static readonly IReadOnlyCollection<int> SupportedCountryIds = new[] { (int)CountryEnum.USA, (int)CountryEnum.Canada };
    }
}
