/*
 * Declares a read-only visibility flag and a settable month-year picker view model.
 */
using Express.ViewModels.Profile;

namespace Express.Interfaces
{
	public interface IDatePickerCommonFunction
	{
		bool IsDatePickerVisible { get; }
		MonthYearDatePickerViewModel MonthYearPickerViewModel { get; set; }
	}
}
