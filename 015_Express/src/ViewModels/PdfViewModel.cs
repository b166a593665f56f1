/*
 * Shows a PDF preview screen. Prepare copies the file path and title from PdfViewParameters into
 * notifying properties that the view binds to, and GoBack closes the screen.
 */
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces.Dialog;
using Express.Interfaces;
using MvvmCross.Navigation;
using Serilog;
using System.Windows.Input;
using MvvmCross.Commands;

namespace Express.ViewModels
{
    /// <summary>
    /// Navigation parameter for PdfViewModel; its Prepare ignores other parameter types.
    /// </summary>
    public class PdfViewParameters
    {
        public string FilePath { get; set; }

        public string Title { get; set; }
    }

    [ScreenName("PDF Preview")]
    public class PdfViewModel : BaseViewModel
    {
        private string _filePath;
        private string _title;

        #region Properties
        /// <summary>
        /// Both setters use SetProperty, which raises change notification only when the value
        /// actually differs.
        /// </summary>
        public string FilePath
        {
            get => _filePath;
            set => SetProperty(ref _filePath, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        #endregion

        #region Bindings
        /// <summary>
        /// Created once in the constructor; it only closes this view.
        /// </summary>
        public ICommand GoBackCommand { get; }
        #endregion

        public PdfViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker,
            ISettingsService settingsService, IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            GoBackCommand = new MvxCommand(GoBack);
        }
        public override void Prepare(object parameters)
        {
            // Any other parameter leaves FilePath and Title at their previous values, which are
            // null on a fresh instance.
            if (parameters is PdfViewParameters pdfParameters)
            {
                FilePath = pdfParameters.FilePath;
                Title = pdfParameters.Title;
            }
        }

        private void GoBack()
        {
            _navigationService.Close(this);
        }
    }

}
