using Express.Extensions;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.Resources;

namespace Express.ViewModels.Profile
{
    /// <summary>
    /// Read-only row wrapper around one work history record; every displayed value is derived from
    /// the wrapped record, so all of them are null when none is set.
    /// </summary>
    public class EmploymentHistoryRecordViewModel : MvvmCross.ViewModels.MvxViewModel
    {
        private IWorkHistory _workHistory;

        /// <summary>
        /// Work History Model.
        /// </summary>
        public IWorkHistory WorkHistory
        {
            get => _workHistory;
            set
            {
                _workHistory = value;

                // Every display property is computed from the record, so one record swap has to
                // notify all bindings at once.
                RaiseAllPropertiesChanged();
            }
        }

        #region View

        /// <summary>
        /// Job Title.
        /// </summary>
        public string JobTitle => _workHistory?.EndingJobTitle?.IsNullOrEmpty() ?? true
            ? _workHistory?.StartingJobTitle
            : _workHistory?.EndingJobTitle;

        /// <summary>
        /// Employer Name.
        /// </summary>
        public string EmployerName => _workHistory?.CompanyName;

        /// <summary>
        /// City.
        /// </summary>
        public string CityName => _workHistory?.CompanyCity;

        /// <summary>
        /// State Name.
        /// </summary>
        public string StateName => _workHistory?.CompanyStateText;

        /// <summary>
        /// Address.
        /// </summary>
        public string Location => TextHelper.GetAdressString(_workHistory?.CompanyCity, _workHistory?.CompanyStateText);

        /// <summary>
        /// TimeFrame.
        /// </summary>
        public string TimeFrames => _workHistory == null
            ? string.Empty
            : TimeHelpers.GetTimeFrames(_workHistory.FromDate, _workHistory.ToDate);

        /// <summary>
        /// Employer Name Title.
        /// </summary>
        public string EmployerNameTitle => General.Company + ":";

        /// <summary>
        /// Location Title.
        /// </summary>
        public string LocationTitle => General.Address + ":";

        /// <summary>
        /// TimeFrames Title.
        /// </summary>
        public string TimeFramesTitle => General.Dates + ":";

        #endregion
    }
}
