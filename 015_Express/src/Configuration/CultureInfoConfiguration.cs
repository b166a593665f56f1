using System.Collections.Generic;

namespace Express.Configuration
{
    public static class CultureInfoConfiguration
    {
        /// <summary>
        /// Cultures the app has texts for.
        /// </summary>
        public static readonly IList<string> SupportedCultures = new List<string> { "en-US", "en-CA" };
    }
}
