using System.Collections.Generic;

namespace Express.Configuration
{
    public static class CultureInfoConfiguration
    {
        /// <summary>
        /// Cultures the app has texts for.
        /// </summary>
        public static readonly IReadOnlyCollection<string> SupportedCultures = new[] { "en-US", "en-CA" };
    }
}
