/*
 * Treats an education entry as having a degree only when Degree exists, its Id is non-zero and
 * IsNullOrEmpty returns false for its name.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;

namespace Express.Extensions
{
    public static class IEducationHistoryItemExtensions
    {
        public static  bool HasDegree(this IEducationHistoryItem educationHistoryItem)
        {
            var degree = educationHistoryItem.Degree;

            if (degree == null)
                return false;

            return degree.Id != 0 && !degree.Name.IsNullOrEmpty();
        }
    }
}
