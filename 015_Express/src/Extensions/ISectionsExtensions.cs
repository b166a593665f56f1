/*
 * Returns the share of the seven section flags that are true, as a fraction from 0 to 1; for
 * example, three true flags give 3/7, about 0.4286.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;

namespace Express.Extensions
{
    public static class ISectionsExtensions
    {
        public static decimal LocalProgress(this ISections sections)
            => decimal.Divide((sections.Agreement ? 1 : 0) +
                              (sections.Availibility ? 1 : 0) +
                              (sections.EducationTraining ? 1 : 0) +
                              (sections.EmploymentHistory ? 1 : 0) +
                              (sections.References ? 1 : 0) +
                              (sections.Skills ? 1 : 0) +
                              (sections.Profile ? 1 : 0), 7M);
    }
}
