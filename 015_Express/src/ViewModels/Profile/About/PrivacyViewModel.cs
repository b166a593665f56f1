/*
 * Shows the privacy policy as HTML with placeholders filled from the main office's details.
 * Prepare takes typed PrivacyViewParameters and stores the view mode. A null argument leaves the
 * mode at its current value. HtmlContent is rebuilt on every read: it deserialises the office JSON
 * resource with the injected serializer and substitutes that office into the HTML. If
 * deserialisation or substitution throws, the error is logged and the HTML comes back without
 * substitution. GoBackCommand closes the screen.
 */
namespace Express.ViewModels.Profile.About
{
    using CustomAttributes;
    using Express.Core.Services.Data;
    using Express.Extensions;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Models.Office;
    using Express.Resources;
    using Express.Services.Support;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using MvvmCross.ViewModels;
    using Serilog;
    using System;
    using System.Windows.Input;

    [ScreenName("Privacy Policy")]
    public class PrivacyViewModel : BaseViewModel, IMvxViewModel<PrivacyViewParameters>
    {
        #region Members

        protected readonly ISerializer _serializer;

        #endregion

        public ICommand GoBackCommand { get; private set; }
        public string Title => GetTranslation("PrivacyPolicy");

        #region Constructors

        public PrivacyViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            ISerializer serializer) : base(
                dataContext,
                logger,
                tracker,
                settingsService,
                parameterService,
                processHUDService,
                navigationService)
        {
            _serializer = serializer;
            GoBackCommand = new MvxCommand(GoBack);
        }
        public PrivacyViewType PrivacyViewType { get; private set; }

        #endregion

        public void Prepare(PrivacyViewParameters parameters)
        {
            if (parameters == null)
            {
                return;
            }
            PrivacyViewType = parameters.ViewType;
        }

        public string CloseText => GetTranslation("Close");
        private void GoBack()
        {
            _navigationService.Close(this);
        }
        /// <summary>
        /// Deserialisation runs again on each read, so bindings that read this property often
        /// repeat the work.
        /// </summary>
        public string HtmlContent
        { 
            get
            {
                var privacyBuilder = HtmlResources.Privacy;
                var officeJson = JsonResources.MainOffice;
                try
                {
                    var office = _serializer.Deserialize<Office>(officeJson);
                    // If this throws, privacyBuilder still holds the raw HTML resource, and that
                    // raw HTML is returned.
                    privacyBuilder = privacyBuilder.ReplacePlaceholders(office);
                }
                catch (Exception ex)
                {
                    Logger.Error($"Can't deserialize {officeJson} to Office -- {ex.Message}");
                }

                return privacyBuilder;
            }
        }
    }
}
