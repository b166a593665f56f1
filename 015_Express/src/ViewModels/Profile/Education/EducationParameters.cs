/*
 * Bundles the high-school status, the education history items and whether dates are shown.
 * EducationTrainingViewModel.Prepare consumes it, and UpdateData builds it from service responses.
 * RequestCode keys that screen's close result.
 */
namespace Express.ViewModels.Profile.Education
{
    using MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
    using MobileApi.Dto.Parameters.ApplicationProfile.Enums;
    using System.Collections.Generic;

    public class EducationParameters
    {
		#region Members

		public EducationParameters() { }

		public static readonly string RequestCode = "EducationParametersCode";

        #endregion

        #region Properties

        public HighSchoolGraducateTypes HighSchoolType { get; set; }

		/// <summary>
		/// When this is null, Prepare clears the list and builds no sections at all.
		/// </summary>
		public List<IEducationHistoryItem> EducationHistory { get; set; }

		public bool EducationDatesEnabled { get; set; }
        
        #endregion        
    }
}
