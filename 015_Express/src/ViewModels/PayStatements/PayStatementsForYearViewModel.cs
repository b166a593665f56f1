/*
 * Shows one year's pay statements as a list of summary rows. Prepare must run first: it stores the
 * view type and year and builds the first rows from the statements it is given. UpdateData then
 * fetches that year's checks from the statements service and rebuilds the rows, except in the
 * last-pay-statements view, which keeps the rows from Prepare. Every row opens the statement file
 * on tap and shares a description on long press. A feature-settings message closes the screen with
 * a result when the feature for the current view is turned off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Support;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Extensions;
using Express.ViewModels.Profile;
using Express.Services;

namespace Express.ViewModels.PayStatements
{
	public class PayStatementsForYearParameters
	{
		/// <summary>
		/// Request code passed to CloseWithResult when the feature is locked out.
		/// </summary>
		public static readonly string RequestCode = nameof(PayStatementsForYearParameters);

		public YearSelectionViewModel.YearSelectionViewType ViewType { get; set; }

		public IEnumerable<PayStatement> PayStatements { get; set; }

		public int SelectedYear { get; set; }
	}

	[ScreenName("Pay Statement For Year")]
	public class PayStatementsForYearViewModel : ProfileBaseViewModel
	{
		public string Title => GetTranslation("PayStatements");

		public IList<ListItemViewModel> Items { get; private set; }
		/// <summary>
		/// A fixed US culture makes the "C" format the same on every device, so a total of 1234.5
		/// is shown as "$1,234.50" whatever the phone's language.
		/// </summary>
		private readonly CultureInfo _info = new CultureInfo("en-US");
		private int _selectedYear;
		private YearSelectionViewModel.YearSelectionViewType _viewType;

		public ICommand GoBackCommand { get; }

		public PayStatementsForYearViewModel(
			Core.Services.Data.IDataContext dataContext,
			ILogger logger,
			IAnalyticsService tracker,
			ISettingsService settingsService,
			IParameterService parameterService,
			IProcessHUDService processHUDService,
			IMvxNavigationService navigationService,
			IConnectivityService connectivityService,
			IDeviceSettingsService deviceSettingsService,
			IShareService shareService
		) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService, connectivityService, deviceSettingsService, shareService)
		{
			GoBackCommand = new MvxCommand(GoBack);
		}

		public override async Task UpdateData(bool live = false)
		{
			// The last-pay-statements view has no single year to refetch, so it keeps the rows
			// built in Prepare.
			if (_viewType == YearSelectionViewModel.YearSelectionViewType.LastPayStatements)
				return;

			// A live refresh forces the Live mode; any other call lets the service use Auto.
			var response = await DataContext.StatementsService.GetYearChecks(_selectedYear, live ? CachedRequestMode.Live : CachedRequestMode.Auto);

			// If the request fails or returns no value, Items keeps its previous rows.
			if (response.Succeed && response.Value != null)
			{
				Items = response.Value.Select(c =>
				{
					var payStatement = new PayStatement(c);
					return CreatePayStatementSummary(payStatement);
				}).ToList();
			}
		}

		public override void Prepare(object parameters)
		{
			if (parameters is PayStatementsForYearParameters payStatementsForYearParameters)
			{
				_viewType = payStatementsForYearParameters.ViewType;
				// Select throws if PayStatements is null, so callers must always pass a sequence,
				// even an empty one.
				Items = payStatementsForYearParameters.PayStatements.Select(CreatePayStatementSummary).ToList();
				_selectedYear = payStatementsForYearParameters.SelectedYear;
			}
		}

		protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
		{
			if (message.IsFeatureSettingGetSuccessfully)
			{
				// Only the W2 view checks the W2 forms setting; every other view type checks the
				// pay statements setting.
				FeatureSettingType type = _viewType == YearSelectionViewModel.YearSelectionViewType.W2 ? FeatureSettingType.ProfileW2Forms : FeatureSettingType.ProfilePayStatements;
				bool payStatementsDisplayEnabled = message.FeatureSettingsResponse.IsFeatureSettingActive(type);
				if (!payStatementsDisplayEnabled)
				{
					await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("ThisFeatureLockedOut")));
					// Runs after the user dismisses the lockout dialog, because the dialog call is
					// awaited.
					CloseWithResult(this, PayStatementsForYearParameters.RequestCode, true);
				}
			}
		}

		private ListItemViewModel CreatePayStatementSummary(PayStatement statement)
		{
			// The lambdas capture the statement, and the tap also reads _selectedYear when it
			// runs, so the row uses the year set in Prepare.
			return new PayStatementSummaryViewModel
			{
				Title = TimeHelpers.MonthDayYearDateFormat(statement.Timestamp),
				AdditionalInformationTitle = statement.CheckNumber,
				Value = statement.Total.ToString("C", _info),
				CanSelect = true,
				Indicator = ListItemIndicator.Details,
				SelectionCommand = new MvxAsyncCommand(() => ShowStatementFile(statement.CheckCntlNo, TimeHelpers.MonthDayYearDateFormat(statement.Timestamp), _selectedYear)),
				LongSelectionCommand = new MvxCommand(() => SharePayStatementDescription(statement))
			};
		}

		private void GoBack()
		{
			_navigationService.Close(this);
		}
	}
}
