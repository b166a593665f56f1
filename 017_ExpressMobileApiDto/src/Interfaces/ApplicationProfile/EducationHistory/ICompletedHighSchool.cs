using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory
{
    /// <summary>
    /// Information about Graduated From High School
    /// </summary>
    public interface ICompletedHighSchool
    {
        /// <summary>
        /// Value of Graduation From High School
        /// </summary>
        HighSchoolGraducateTypes HighSchoolGraducateTypes { get; }
    }
}
