/*
 * Maps a date picker selection to its localized title text.
 */
using Serilog;

namespace Express.Helpers
{
    public static class DatePickerHelper
    {
        public static string GetPickerTitle(this DatePickerSelection selection, ILogger logger)
        {
            switch (selection)
            {
                case DatePickerSelection.StartDate:
                    return Resources.General.SelectAStartDate;
                case DatePickerSelection.EndDate:
                    return Resources.General.SelectAEndDate;
                case DatePickerSelection.CompletionDate:
                    return Resources.General.SelectACompletionDate;
                // Any other value is logged as an error and yields null, so callers must handle a
                // missing title. The logger is used only on this path.
                default:
                    logger.Error("DatePickerHelper.GetPickerTitle: Unhandled value");
                    return null;
            }
        }
    }
}
