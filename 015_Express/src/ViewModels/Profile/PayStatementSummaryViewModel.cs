/*
 * Holds the display values for one pay statement summary row, including whether the row is the
 * total.
 */
namespace Express.ViewModels.Profile
{
    public class PayStatementSummaryViewModel : ListItemViewModel
    {
        public bool IsRepresentTotalSummary { get; set; }

        public string AdditionalInformationTitle { get; set; }

        public string Value { get; set; }
    }
}
