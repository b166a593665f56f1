/*
 * Shows the EULA HTML and, when opened in setup-account mode, offers agree and disagree buttons.
 * Prepare reads the view mode from EulaViewParameters, and that mode drives both ShowAgreeButtons
 * and how Navigate presents the privacy screen. Agree and disagree close the screen with a
 * nullable bool result under EulaViewParameters.EulaRequestCode. GoBack closes it without a
 * result. In every other mode the screen is read-only and only offers navigation.
 */
namespace Express.ViewModels.Profile.About
{
    using CustomAttributes;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Presentation;
    using Express.Resources;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using MvvmCross.ViewModels;
    using Serilog;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Express.Core.Services.Data;

    [ScreenName("EULA screen")]
    public class EulaViewModel : BaseViewModel
    {
        #region Properties

        public ICommand AgreeCommand { get; private set; }

        public ICommand DisagreeCommand { get; private set; }

        public ICommand GoBackCommand { get; private set; }

        public string Title => GetTranslation("EULA");

        public string AgreeLabel => GetTranslation("IAgree");

        public string DisagreeLabel => GetTranslation("IDisagree");

        public string HtmlContent => HtmlResources.Eula;

        /// <summary>
        /// True only for EulaViewSetupAccount. With no parameters EulaViewType keeps its enum
        /// default, so the buttons show only if that default is the setup-account value.
        /// </summary>
        public bool ShowAgreeButtons => EulaViewType == EulaViewType.EulaViewSetupAccount;

        #endregion

        #region Constructors

        public EulaViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService) : base(
                dataContext,
                logger,
                tracker,
                settingsService,
                parameterService,
                processHUDService,
                navigationService)
        {
            AgreeCommand = new MvxCommand(DoAgree);
            DisagreeCommand = new MvxCommand(DoDisagree);
            GoBackCommand = new MvxCommand(GoBack);
        }

        #endregion

        public EulaViewType EulaViewType { get; private set; }

        /// <summary>
        /// Any argument that is not EulaViewParameters, including null, is ignored, and
        /// EulaViewType keeps its current value.
        /// </summary>
        public override void Prepare(object parameters)
        {
            if (!(parameters is EulaViewParameters eulaParameters))
            {
                return;
            }
            EulaViewType = eulaParameters.ViewType;
        }

        #region Navigate to next screen
        public string CloseText => GetTranslation("Close");

        /// <summary>
        /// Each read of the getter builds a new command, so bindings that read it twice hold
        /// different instances.
        /// </summary>
        public MvxCommand Navigate
        {
            get
            {
                return new MvxCommand(() =>
                {
                    MvxBundle presentationBundle = null;
                    PrivacyViewParameters parameters = null;
                    // In setup-account mode the privacy screen opens modally and gets
                    // setup-account parameters. In other modes both the parameters and the bundle
                    // stay null, so it opens with default presentation.
                    if (EulaViewType == EulaViewType.EulaViewSetupAccount)
                    {
                        var dict = new Dictionary<string, string>
                        {
                            { PresentationInfo.StyleOverride, PresentationStyle.Modal }
                        };
                        presentationBundle = new MvxBundle(dict);
                        parameters = new PrivacyViewParameters { ViewType = PrivacyViewType.PrivacyViewSetupAccount };
                    }
                    _navigationService.Navigate<PrivacyViewModel, PrivacyViewParameters>(parameters, presentationBundle);
                });
            }
        }
        #endregion

        #region Methods

        private void DoAgree()
        {
            // Agreeing sends true and disagreeing sends false, both under the same request code,
            // so the caller tells them apart by value alone.
            CloseWithResult<bool?>(this, EulaViewParameters.EulaRequestCode, true);
        }

        private void DoDisagree()
        {
            CloseWithResult<bool?>(this, EulaViewParameters.EulaRequestCode, false);
        }

        private void GoBack()
        {
            _navigationService.Close(this);
        }
        #endregion
    }
}
