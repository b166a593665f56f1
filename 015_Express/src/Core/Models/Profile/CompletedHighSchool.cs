/*
 * Wraps a single HighSchoolGraducateTypes enum value behind the ICompletedHighSchool interface.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.Core.Models.Profile
{
    public class CompletedHighSchool : ICompletedHighSchool
    {
        public HighSchoolGraducateTypes HighSchoolGraducateTypes { get; set; }
    }
}
