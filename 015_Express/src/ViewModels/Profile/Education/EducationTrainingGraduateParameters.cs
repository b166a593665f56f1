/*
 * Dialog parameters that carry a school type, an education history item, a section status, an
 * education level and a flag for showing dates, plus a request-code constant whose value is its
 * own name.
 */
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.Services.Dialog.Parameters;
namespace Express.ViewModels.Profile.Education
{
    public class EducationTrainingGraduateParameters : BaseDialogToHideParameters
    {
        public const string EducationTrainingGraduateRequestCode = nameof(EducationTrainingGraduateRequestCode);

        public SchoolType SchoolType { get; set; }

        public IEducationHistoryItem EducationHistoryItem { get; set; }

        public ProfileSectionStatus ProfileSectionStatus { get; set; }

        public EducationLevel ItemType { get; set; }

        public bool ShowDates { get; set; }
    }
}
