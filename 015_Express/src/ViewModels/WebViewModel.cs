/*
 * Shows a page by address with a title, both taken from the WebViewParameters object given to
 * Prepare. Url and ViewTitle raise change notifications through SetProperty, so bindings update
 * when Prepare sets them. Closing returns a BaseResult with IsSuccess set, keyed by
 * WebViewParameters.RequestCode, so the screen that opened this one can match the result to its
 * request.
 */
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;
namespace Express.ViewModels
{
    public class WebViewModel : BaseViewModel
    {
        private string _url;
        private string _viewTitle;

        public string CloseText => GetTranslation("Close");

        public WebViewModel(
            IDataContext dataContext, ILogger logger, IAnalyticsService trackerService, ISettingsService settingsService, IParameterService parametersService, IProcessHUDService processHUDService, IMvxNavigationService navigationService)
            : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
			CloseCommand = new MvxCommand(Close);
        }

        public override void Prepare(object parameters)
        {
            // Any other parameter type, or null, leaves Url and ViewTitle null and the view opens
            // without a page.
            var typedParameters = parameters as WebViewParameters;
            if (typedParameters != null)
            {
                Url = typedParameters.Url;
                ViewTitle = typedParameters.ViewTitle;
            }
        }

        #region Commands

        public ICommand CloseCommand { get; }

        #endregion

        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public string ViewTitle
        {
            get => _viewTitle;
            set => SetProperty(ref _viewTitle, value);
        }

        private void Close()
        {
            // Closing always reports success, whether or not a page was loaded.
            CloseWithResult(this, WebViewParameters.RequestCode, new BaseResult { IsSuccess = true });
        }
    }
}
