/*
 * Keeps an optional UI culture override chosen from the profile's primary language and exposes the
 * active culture code. When no override is set, it falls back to the device UI culture.
 */
using Express.Configuration;
using System.Globalization;
using Enums = Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.Helpers
{
    public static class CultureHelper
    {
        private static CultureInfo OverridingUICulture { get; set; }
        /// <summary>
        /// Uses the current UI culture whenever no override has been set or SetUICulture has
        /// cleared it.
        /// </summary>
        private static CultureInfo CultureName => OverridingUICulture ?? CultureInfo.CurrentUICulture;

        public static string GetCultureCode() => CultureName.Name;

        public static void SetUICulture(Enums.PrimaryLanguage primaryLanguage)
        {
            // A language other than USA or Canada makes GetCulture return null, which removes any
            // earlier override.
            OverridingUICulture = GetCulture(primaryLanguage);
        }

        /// <summary>
        /// Ignores the override and works from the device UI culture. A supported culture is
        /// returned as is, an unsupported fr-CA maps to en-CA, and anything else maps to en-US. The
        /// supported check runs first, so fr-CA reaches the en-CA branch only when it is not in
        /// SupportedCultures.
        /// </summary>
        public static CultureInfo GetCurrentOrDefaultCultureInfo()
        {
            CultureInfo currentCultureInfo = CultureInfo.CurrentUICulture;
            if (CultureInfoConfiguration.SupportedCultures.Contains(currentCultureInfo.Name))
            {
                return currentCultureInfo;
            }
            else
            {
                if (currentCultureInfo.Name.Equals("fr-CA"))
                {
                    return new CultureInfo("en-CA");
                }

                return new CultureInfo("en-US");
            }
        }

        private static CultureInfo GetCulture(Enums.PrimaryLanguage primaryLanguage)
        {
            switch (primaryLanguage)
            {
                case Enums.PrimaryLanguage.USA:
                    {
                        return new CultureInfo("en-US");
                    }
                case Enums.PrimaryLanguage.Canada:
                    {
                        return new CultureInfo("en-CA");
                    }
                default:
                    return null;
            }
        }
    }
}
