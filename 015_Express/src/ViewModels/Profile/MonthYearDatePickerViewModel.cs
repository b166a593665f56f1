/*
 * Backs a month-and-year picker. Setup builds the year list, selects the newest year and month,
 * then applies a preset string if it can be read. Years run from 1900 to the current UTC year, and
 * the month list is rebuilt on each year change, ending at the current UTC month for the current
 * year. Month and year commands change the selection. Done reports an MM/yyyy string and Cancel
 * reports null, both through the UpdateDate callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;

using Express.Configuration;
using Express.Core.Services.Data;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Resources;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Serilog;

namespace Express.ViewModels.Profile
{
    public class MonthYearDatePickerViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// First selectable year; GetYears counts from it inclusively.
        /// </summary>
        private const int StartYear = 1900;

        private string _pickerTitle;
        /// <summary>
        /// Date picker title.
        /// </summary>
        public string PickerTitle
        {
            get => _pickerTitle;
            set => SetProperty(ref _pickerTitle, value);
        }

        private IEnumerable<KeyValuePair<int, string>> _months;
        /// <summary>
        /// List of Months.
        /// </summary>
        public IEnumerable<KeyValuePair<int, string>> Months
        {
            get => _months;
            private set => SetProperty(ref _months, value);
        }

        private KeyValuePair<int, string> _selectedMonth;

        public KeyValuePair<int, string> SelectedMonth
        {
            get => _selectedMonth;

            private set => SetProperty(ref _selectedMonth, value);
        }

        private IEnumerable<KeyValuePair<int, string>> _years;
        /// <summary>
        /// List of Years.
        /// </summary>
        public IEnumerable<KeyValuePair<int, string>> Years
        {
            get => _years;
            private set => SetProperty(ref _years, value);
        }

        private KeyValuePair<int, string> _selectedYear;

        public KeyValuePair<int, string> SelectedYear
        {
            get => _selectedYear;

            private set
            {
                SetProperty(ref _selectedYear, value);

                // Each year change rebuilds Months and, if the old month key is missing, moves to
                // the last month, e.g. month 11 selected, then the current year chosen while the
                // current UTC month is 3, gives month 3.
                Months = GetMonths(_selectedYear.Key);

                if (!Months.Any(m => m.Key == _selectedMonth.Key))
                {
                    SelectedMonth = Months.Last();
                }
            }
        }

        /// <summary>
        /// Assigned by the view; it receives the formatted MM/yyyy text on Done and null on Cancel.
        /// </summary>
        public Action<string> UpdateDate { get; set; }

        #endregion

        #region Commands

        public ICommand MonthSelectionCommand { get; private set; }

        public ICommand YearSelectionCommand { get; private set; }

        public ICommand DoneCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        #endregion

        #region Constructors

        public MonthYearDatePickerViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService trackerService, ISettingsService settingsService,
            IParameterService parametersService, IProcessHUDService processHUDService, IMvxNavigationService navigationService) : base(dataContext, logger, trackerService, settingsService,
             parametersService, processHUDService, navigationService)
        {
            DoneCommand = new MvxCommand(DonePickingMonthYear);
            CancelCommand = new MvxCommand(() => UpdateDate?.Invoke(null));
            MonthSelectionCommand = new MvxCommand<KeyValuePair<int, string>>(MonthSelectionChanged);
            YearSelectionCommand = new MvxCommand<KeyValuePair<int, string>>(YearSelectionChanged);
        }

        #endregion

        #region Public Methods

        public void Setup(string title, string monthYear)
        {
            PickerTitle = title;

            Years = GetYears();

            // Setting SelectedYear is what first fills Months, and because the default month key 0
            // is never offered it already selects the last month, so the next assignment repeats
            // that choice.
            SelectedYear = Years.Last();

            SelectedMonth = Months.Last();

            ParseSelectedMonthYear(monthYear);
        }

        #endregion

        #region Private Methods

        private IEnumerable<KeyValuePair<int, string>> GetMonths(int year)
        {
            var dateFormat = CultureHelper.GetCurrentOrDefaultCultureInfo().DateTimeFormat;

            // MonthNames ends with an empty entry in 12-month cultures; dropping blanks leaves the
            // 12 names in calendar order.
            var months = dateFormat.MonthNames.Where(m => !string.IsNullOrEmpty(m));

            int numberOfMonths = months.Count();

            // For the current UTC year only months up to now are offered, e.g. in month 3 the list
            // is January to March with keys 1 to 3.
            if (DateTime.UtcNow.Year == year)
            {
                numberOfMonths = DateTime.UtcNow.Month;
            }

            return Enumerable.Range(1, numberOfMonths)
                .Select((monthNumber) => new KeyValuePair<int, string>(monthNumber, months.ElementAt(monthNumber - 1)));
        }

        private IEnumerable<KeyValuePair<int, string>> GetYears()
        {
            // Inclusive count, e.g. a span from 1900 to 1902 gives 1902 - 1900 + 1 = 3 years.
            int numberOfYears = DateTime.UtcNow.Year - StartYear + 1;

            return Enumerable.Range(StartYear, numberOfYears).Select((year) => new KeyValuePair<int, string>(year, year.ToString("D4")));
        }

        private void MonthSelectionChanged(KeyValuePair<int, string> month)
        {
            SelectedMonth = month;
        }

        private void YearSelectionChanged(KeyValuePair<int, string> year)
        {
            SelectedYear = year;
        }

        private void DonePickingMonthYear()
        {
            // Month padded to two digits and year to four, e.g. keys 3 and 1999 give 03/1999.
            var formattedDate = String.Format("{0:D2}/{1:D4}", SelectedMonth.Key, SelectedYear.Key);

            UpdateDate?.Invoke(formattedDate);
        }

        private void ParseSelectedMonthYear(string monthYearString)
        {
            // Null or empty text keeps the defaults chosen in Setup.
            if (string.IsNullOrEmpty(monthYearString))
            {
                return;
            }

            var match = Regex.Match(monthYearString, ValidationConfiguration.MonthYearStringPattern);

            // Group 0 is the whole match, so four groups means the month-year pattern supplies
            // three captures, read as month in group 1 and year in group 3; otherwise the
            // year-only pattern is tried, with the year in group 1.
            if (match.Groups.Count != 4)
            {
                match = Regex.Match(monthYearString, ValidationConfiguration.YearOnlyPattern);

                if (match.Groups?.Count != 2)
                {
                    return;
                }

                int yearKey;

                // A year that is not in the offered list is ignored, leaving the Setup default.
                if (int.TryParse(match.Groups[1].Value, out yearKey) && _years.Any(y => y.Key == yearKey))
                {
                    SelectedYear = _years.FirstOrDefault(y => y.Key == yearKey);

                    return;
                }

                return;
            }

            // DateTime.TryParse uses the current culture. The year is set before the month because
            // changing the year rebuilds the month list that the month is looked up in.
            if (DateTime.TryParse(monthYearString, out DateTime result))
            {
                SelectedYear = _years.FirstOrDefault(y => y.Key == result.Year);

                SelectedMonth = _months.FirstOrDefault(m => m.Key == result.Month);
            }
            else
            {
                int yearKey;

                // Used when the text does not parse as a date. Year and month are each applied
                // only if their keys exist in the offered lists, with the year first for the same
                // reason.
                if (int.TryParse(match.Groups[3].Value, out yearKey) && _years.Any(y => y.Key == yearKey))
                {
                    SelectedYear = _years.FirstOrDefault(y => y.Key == yearKey);
                }

                int monthKey;

                if (int.TryParse(match.Groups[1].Value, out monthKey) && _months.Any(m => m.Key == monthKey))
                {
                    SelectedMonth = _months.FirstOrDefault(m => m.Key == monthKey);
                }
            }
        }

        #endregion
    }
}
