using System.Collections.Generic;

namespace Express.Configuration
{
    public static class JobSearchConstants
    {
        /// <summary>
        /// Country ids in which jobs can be searched and applied for.
        /// </summary>
        public static readonly IList<int> SupportedCountryIds = new List<int> { (int)CountryEnum.USA, (int)CountryEnum.Canada };
    }
}
