/*
 * Shows a welcome title and an HTML description taken from WelcomeMessageViewModelParameters.
 * Closing first records through the welcome service that the message was presented and then closes
 * the screen, so the record is written only when the user closes it. If Prepare gets no parameters
 * of that type, the screen closes itself at once.
 */
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels
{
    [ScreenName("Welcome Message Screen")]
    public class WelcomeMessageViewModel : BaseViewModel
    {
        public ICommand CloseCommand { get; }
		public string WelcomeTitleText { get; private set; }
        public string CloseText => GetTranslation("Close");
		public string WelcomeDescriptionText { get; private set; }

		public WelcomeMessageViewModel(
			IDataContext dataContext,
			ILogger logger,
			IAnalyticsService tracker,
			IParameterService parameterService,
			ISettingsService settingsService,
		    IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
		    IWelcomeMessageService welcomeMessageService) :
			base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
		{
			CloseCommand = new MvxCommand(() =>
			{
				// Recorded before closing, so the flag is set even though the screen is gone right
				// after.
				welcomeMessageService.SetWelcomeMessagePresented();
				_navigationService.Close(this);
			});
		}

        public override void Prepare(object parameters)
        {
            base.Prepare(parameters);

			var typedParameters = parameters as WelcomeMessageViewModelParameters;
			// Without a title and text the screen has nothing to show, so it closes instead of
			// appearing empty.
			if (typedParameters == null)
            {
                _navigationService.Close(this);
                return;
            }

			WelcomeTitleText = typedParameters.WelcomeTitleText;
            WelcomeDescriptionText = typedParameters.WelcomeMessageHtmlText;
            // Both properties have plain private setters with no notification, so it has to be
            // raised here or bound views keep empty text.
            RaisePropertyChanged(() => WelcomeTitleText);
			RaisePropertyChanged(() => WelcomeDescriptionText);
		}
	}
}
