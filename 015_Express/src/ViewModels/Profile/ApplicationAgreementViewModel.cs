/*
 * Shows the applicant agreement text with three toggles (application agreement, legal age and
 * eligibility to work) and saves the age and eligibility answers to the profile service. The
 * toggles start from AppAgreementParameters passed to Prepare or from the agreements fetched in
 * UpdateData. Each toggle command flips one backing property, and that property's setter also
 * re-notifies IsSaveEnabled. DoSave wraps the update call in a spinner and then shows either an
 * error dialog or a Saved dialog. On success it marks the model as Edited and closes, so the
 * caller gets true under AppAgreementParameters.RequestCode, while a plain close returns null.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Models;
using Express.Resources;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels.Profile
{
    /// <summary>
    /// Input handed to Prepare to seed the toggles; RequestCode is the key under which DoClose
    /// returns its result.
    /// </summary>
    public class AppAgreementParameters
    {
        public static readonly string RequestCode = "AppAgreementCode";

        public bool MeetsAgeRequirement { get; set; }
        public bool IsEligible { get; set; }
    }

    [ScreenName("Applicant Agreement")]
    public class ApplicationAgreementViewModel : BaseViewModel
    {
        public ApplicationAgreementViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService analyticsService,
            ISettingsService settingsService, IParameterService parameterService, IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            CloseCommand = new MvxCommand(DoClose);
            AcceptApplicationAgreementCommand = new MvxCommand(DoAcceptApplicationAgreement);
            AcceptAgeAgreementCommand = new MvxCommand(DoAcceptAgeAgreement);
            AcceptEligibilityAgreementCommand = new MvxCommand(DoAcceptEligibilityAgreement);
            // Only saving is asynchronous; the toggles and close run synchronously.
            SaveCommand = new MvxAsyncCommand(DoSave);
        }

        /// <summary>
        /// Backing fields are assigned only through their properties, so every change also notifies
        /// IsSaveEnabled.
        /// </summary>
        private bool _isEligibleToWork;
        private bool _meetsAgeRequirement;
        private bool _isApplicationAgreementAccepted;

        #region ViewModel Properties

        public string ViewTitle => GetTranslation("ExpressApplicationAgreement");
        public string AgeAgreementTitle => GetTranslation("LegalAgeToWorkAcknowledgement");
        public string EligibilityAgreementTitle => GetTranslation("EligibleToWorkAcknowledgement");
        public string SaveAgreementTitle => GetTranslation("Save");
        public string ApplicationAgreementTitle => GetTranslation("IAcceptTheExpressApplicationAgreement");

        /// <summary>
        /// The agreement body comes from a static HTML resource, not from the profile service.
        /// </summary>
        public string HtmlContent => HtmlResources.Agreement;

        public ICommand CloseCommand { get; }
        public ICommand AcceptApplicationAgreementCommand { get; }
        public ICommand AcceptAgeAgreementCommand { get; }
        public ICommand AcceptEligibilityAgreementCommand { get; }
        public ICommand SaveCommand { get; }

        public bool IsEligibleToWork
        {
            get => _isEligibleToWork;
            set
            {
                _isEligibleToWork = value;
                RaisePropertyChanged(() => IsEligibleToWork);
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }

        public bool MeetsAgeRequirement
        {
            get => _meetsAgeRequirement;
            set
            {
                _meetsAgeRequirement = value;
                RaisePropertyChanged(() => MeetsAgeRequirement);
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }

        public bool IsApplicationAgreementAccepted
        {
            get => _isApplicationAgreementAccepted;
            set
            {
                _isApplicationAgreementAccepted = value;
                RaisePropertyChanged(() => IsApplicationAgreementAccepted);
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }

        /// <summary>
        /// Save needs both the application agreement and eligibility toggles on; the age toggle is
        /// not part of it, so accepted=true, eligible=true, age=false still enables Save.
        /// </summary>
        public bool IsSaveEnabled => IsApplicationAgreementAccepted && IsEligibleToWork;

        /// <summary>
        /// Set only after a successful save; DoClose turns it into a true or null result.
        /// </summary>
        public bool Edited { get; private set; }

        #endregion

        #region BaseViewModel

        public override void Prepare(object parameters)
        {
            // Any other parameter type, including null, leaves the toggles at their current
            // values.
            if (!(parameters is AppAgreementParameters)) return;

            var appAgreementParameters = (AppAgreementParameters) parameters;

            MeetsAgeRequirement = appAgreementParameters.MeetsAgeRequirement;
            IsEligibleToWork = appAgreementParameters.IsEligible;
            // The application agreement toggle is seeded from IsEligible, so both start in the
            // same state.
            IsApplicationAgreementAccepted = appAgreementParameters.IsEligible;
        }

        public override async Task UpdateData(bool live = false)
        {
            // With live a fresh request is made; otherwise a cached response may be used.
            var response = await DataContext.ProfileService.GetAgreementsMethod(live ? Services.Data.Impl.Rest.CachedRequestMode.Live : Services.Data.Impl.Rest.CachedRequestMode.Cached);
            // On failure the current toggle states are kept.
            if (!response.Succeed) return;
            // A null answer from the service counts as not agreed.
            MeetsAgeRequirement = response.Value.MeetsAgeRequirement ?? false;
            IsEligibleToWork = response.Value.IsAuthorized ?? false;
            // As in Prepare, acceptance is seeded from the same IsAuthorized value as eligibility.
            IsApplicationAgreementAccepted = response.Value.IsAuthorized ?? false;
        }

        #endregion

        #region Command Actions

        private void DoClose()
        {
            // Returns true after a successful save and null otherwise, so callers can tell a saved
            // change from a dismissal.
            this.CloseWithResult(this, AppAgreementParameters.RequestCode, Edited ? (bool?)true : (bool?)null);
        }

        private void DoAcceptApplicationAgreement()
        {
            IsApplicationAgreementAccepted = !IsApplicationAgreementAccepted;
        }

        private void DoAcceptAgeAgreement()
        {
            MeetsAgeRequirement = !MeetsAgeRequirement;
        }

        private void DoAcceptEligibilityAgreement()
        {
            IsEligibleToWork = !IsEligibleToWork;
        }

        private async Task DoSave()
        {
            // The returned id is needed to hide this particular spinner later.
            var processHudId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
            try
            {
                // Only eligibility (sent as IsAuthorized) and age are sent; the application
                // agreement toggle is not part of the request.
                var agreementResponse = await DataContext.ProfileService.UpdateAgreementsMethod(new AgreementParams
                {
                    IsAuthorized = IsEligibleToWork,
                    MeetsAgeRequirement = MeetsAgeRequirement
                });
                // The spinner is hidden before any result dialog so the two never overlap; if the
                // update call throws, this line is skipped and the catch hides it.
                ProcessHUDService.HideDialog(processHudId);

                // Any failure shows the error dialog; only a success is reported as saved.
                if (!agreementResponse.Succeed)
                {
                    // Error data pairs the screen name with the service error for the error
                    // dialog's reporting.
                    var errorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), agreementResponse.Error);
                    var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddError(agreementResponse.Error)
                        .AddInstabugErrorData(errorData);
                    await ProcessHUDService.ShowDialogAsync(parametersBuilder.Build());
                }
                else
                {
                    // Edited is set before closing so DoClose reports true.
                    Edited = true;
                    // The Saved dialog is awaited, so the screen closes only after it is
                    // dismissed.
                    await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")));
                    DoClose();
                }
            }
            catch (Exception exception)
            {
                ProcessHUDService.HideDialog(processHudId);
                // Other exceptions go to the base view model's handler once the spinner is gone.
                await HandleUnhandledServiceException(exception);
            }
        }

        #endregion
    }
}
