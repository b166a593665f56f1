/*
 * Three date-picker targets: start date, end date and completion date.
 */
namespace Express.Helpers
{
    public enum DatePickerSelection
    {
        StartDate,
        EndDate,
        CompletionDate
    }
}
