/*
 * View model for the pay statement screen. It passes all of its services to BaseViewModel and has
 * no logic of its own beyond Prepare.
 */
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.ViewModels;
using MvvmCross.Navigation;
using Serilog;

namespace Express.Models.Profile
{
	[CustomAttributes.ScreenName("Pay Statement")]
	public class PayStatementViewModel : BaseViewModel
	{
		private PayStatement _payStatement;

		public PayStatementViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, IParameterService parameterService, ISettingsService settingsService, IProcessHUDService processHUDService, IMvxNavigationService navigationService) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
		{
		}

		public override void Prepare(object parameters)
		{
			// Any parameter that is not a PayStatement is ignored, and the previously stored
			// statement stays in place.
			if (!(parameters is PayStatement viewParameters))
				return;
			_payStatement = viewParameters;
		}
	}
}
