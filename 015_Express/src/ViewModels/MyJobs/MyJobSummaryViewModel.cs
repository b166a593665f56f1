/*
 * Wraps an assigned job as a list item, exposing display strings built from its fields plus a
 * caller-set distance, and flags for details and active state.
 */
using Express.Extensions;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;

namespace Express.ViewModels.MyJobs
{
    public class MyJobSummaryViewModel : ListItemViewModel
    {
        private readonly IAssignedJob _item;

        public MyJobSummaryViewModel(IAssignedJob item)
        {
            _item = item;
        }

        /// <summary>
        /// For JobTitle "Welder" and ShiftName " Night ", this gives "Welder (Night)".
        /// </summary>
        public override string Title => $"{_item?.JobTitle} ({_item?.ShiftName?.Trim()})";

        public string Distance { get; set; }

        public string CompanyName => _item?.ClientName;

        public string LocationInfo => $"{_item?.LocationCity}, {_item?.LocationState}";

        public bool HasSeparator => !Distance.IsNullOrWhiteSpace() && !LocationInfo.IsNullOrWhiteSpace();

        /// <summary>
        /// The whole string is uppercased, so a rate of 15 gives "15/HR".
        /// </summary>
        public string RateTimeInfo => $"{_item?.PayRate}/hr".ToUpper();

        public bool HasDetails => _item.Type.Equals(MyJobType.C2C);

        public bool IsActive => _item.IsJobAssignmentActive();
    }
}
