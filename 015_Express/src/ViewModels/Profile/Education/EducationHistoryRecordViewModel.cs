/*
 * A list row for one education history entry. Setting EducationHistory copies the subject and
 * degree names into their own title properties and then raises change notifications for all
 * properties, so the institution, time frame and combined text refresh together. The selection
 * command and whether dates are shown are fixed at construction.
 */
using System.Windows.Input;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
namespace Express.ViewModels.Profile.Education
{
    public class EducationHistoryRecordViewModel : ListItemViewModel
    {
        private readonly bool _showTimeFrames;

        public EducationHistoryRecordViewModel(IEducationHistoryItem educationHistory,
                                               ICommand openEducation,
                                               bool showTimeFrames)
        {
            EducationHistory = educationHistory;
            SelectionCommand = openEducation;
            _showTimeFrames = showTimeFrames;
        }

        private IEducationHistoryItem _educationHistory;
        public IEducationHistoryItem EducationHistory
        {
            get => _educationHistory;
            set
            {
                _educationHistory = value;

                // Null-conditional access lets a missing item, subject or degree produce a null
                // title; InstitutionTitle and TimeFrames read the item directly, so they need it
                // to be non-null.
                SubjectsTitle = _educationHistory?.Subject?.Name;
                CertificationTypeTitle = _educationHistory?.Degree?.Name;

                RaiseAllPropertiesChanged();
            }
        }

        public string InstitutionTitle => _educationHistory.Institution;

        string _subjectsTitle;
        public string SubjectsTitle
        {
            get => _subjectsTitle;
            set
            {
                _subjectsTitle = value;
                RaisePropertyChanged(() => SubjectsTitle);
                RaisePropertyChanged(() => CertificationAndSubject);
            }
        }

        string _certificationTypeTitle;
        public string CertificationTypeTitle
        {
            get => _certificationTypeTitle;
            set
            {
                _certificationTypeTitle = value;
                RaisePropertyChanged(() => CertificationTypeTitle);
                RaisePropertyChanged(() => CertificationAndSubject);
            }
        }

        public bool ShowTimeFrames => _showTimeFrames;

        public string TimeFrames => _educationHistory.From + " - " + _educationHistory.To;

        /// <summary>
        /// Example: subject Nursing and degree Associate give "Nursing | Associate"; a null part
        /// leaves its side empty, as in " | Associate".
        /// </summary>
        public string CertificationAndSubject => SubjectsTitle + " | " + CertificationTypeTitle;
    }
}
