/*
 * Drives the screen where a user reviews the jobs or offices they are about to apply to, accepts
 * agreements and submits. Initialize loads the location first, then builds the selectable items
 * from navigation parameters, then loads personal information and profile section status; each
 * item's distance depends on the location already being loaded. Flags from the sections load
 * decide whether the agreement checkboxes appear and gate CanSubmitApplication. DoSubmit records
 * the agreements if they are shown, checks the daily office limit, sends the applications, shows a
 * confirmation screen and possibly a preferred-contact screen, then closes with an
 * ApplicationResult under ConfirmApplicationTag. Two parameter classes at the end carry settings
 * to the confirmation screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.Core.Services.Dialog.Parameters;
using Express.CustomAttributes;
using Express.Exceptions;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.Models.Helpers;
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.ViewModels.PreferredContactMethod;
using Express.ViewModels.Search;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels
{
    [ScreenName("Confirm Application")]
    public class ConfirmApplicationViewModel : SaveProfileInfoBaseViewModel
    {
        /// <summary>
        /// Tag passed to CloseWithResult after a completed submit, so the caller can tell which
        /// result it is receiving.
        /// </summary>
        public static readonly string ConfirmApplicationTag = "ConfirmApplicationTag";

        public string CancelText => GetTranslation("Cancel");

        private readonly IProfileFacade _profileFacade;
        private readonly ILocationService _locationService;

        private IPersonalInformation _personalInformation;

        private ObservableCollection<ISearchResponseViewModel> _applications;
        /// <summary>
        /// The setter also notifies ShowJobs and CanSubmitApplication, because bound views read
        /// those alongside the collection.
        /// </summary>
        public ObservableCollection<ISearchResponseViewModel> Applications
        {
            get => _applications;
            set
            {
                SetProperty(ref _applications, value);
                RaisePropertyChanged(() => ShowJobs);
                RaisePropertyChanged(() => CanSubmitApplication);
            }
        }

        /// <summary>
        /// Read from settings on every access, so a unit change is picked up the next time a
        /// distance is computed.
        /// </summary>
        private DistanceUnit _currentDistanceUnit => SettingsService.GetDistanceUnitForUser();
        /// <summary>
        /// Device position, used for items whose distance source is Location; stays null if no
        /// current location was returned.
        /// </summary>
        private ICoordinates _currentPosition;
        /// <summary>
        /// Most recent saved search location, used for items whose distance source is Search; null
        /// when no saved location exists.
        /// </summary>
        private ICoordinates _currentSearchLocation;

        /// <summary>
        /// True whenever the agreement section is hidden; otherwise both the application agreement
        /// and the work eligibility boxes must be ticked. Example: section shown, agreement
        /// accepted, eligibility false gives false. The age box is not part of this check.
        /// </summary>
        public bool CanSubmitApplication => !ShowAgreementSection ||
                                            (IsApplicationAgreementAccepted && IsEligibleToWork);

        private bool _hasCompletedPersonalInfoAndEmploymentHistory;
        /// <summary>
        /// Shown only when the profile and employment history sections are both complete and the
        /// agreement was not accepted before; it stays false until LoadProfileSections succeeds.
        /// </summary>
        public bool ShowAgreementSection => _hasCompletedPersonalInfoAndEmploymentHistory && !HasAlreadyAcceptedApplicationAgreement;

        private bool _isApplicationAgreementAccepted;
        public bool IsApplicationAgreementAccepted
        {
            get => _isApplicationAgreementAccepted;
            set
            {
                // Assigns and notifies on every set, even when the value is unchanged, so
                // dependent bindings refresh each time.
                _isApplicationAgreementAccepted = value;
                RaisePropertyChanged(() => IsApplicationAgreementAccepted);
                RaisePropertyChanged(() => ConfirmSubmitApplication);
                RaisePropertyChanged(() => CanSubmitApplication);
            }
        }

        public bool HasAlreadyAcceptedApplicationAgreement { get; set; }

       
        private bool _isEligibleToWork;
        public bool IsEligibleToWork
        {
            get => _isEligibleToWork;
            set
            {
                // Same pattern as the agreement flag, so CanSubmitApplication is re-evaluated
                // after every toggle.
                _isEligibleToWork = value;
                RaisePropertyChanged(() => IsEligibleToWork);
                RaisePropertyChanged(() => ConfirmSubmitApplication);
                RaisePropertyChanged(() => CanSubmitApplication);
            }
        }

        private bool _is18YearsOld;
        /// <summary>
        /// Not used by CanSubmitApplication; its value is sent as MeetsAgeRequirement when
        /// agreements are saved in DoSubmit.
        /// </summary>
        public bool Is18YearsOld
        {
            get => _is18YearsOld;
            set => SetProperty(ref _is18YearsOld, value);
        }

        private string _phone;
        public string Phone
        {
            get => _phone;
            private set => SetProperty(ref _phone, value);
        }

        private string _email;
        public string Email
        {
            get => _email;
            private set => SetProperty(ref _email, value);
        }

        private string _applicantName;
        public string ApplicantName
        {
            get => _applicantName;
            private set => SetProperty(ref _applicantName, value);
        }

        public ConfirmApplicationViewModel(IDataContext dataContext, IProfileFacade profileFacade,
            ILogger logger, IAnalyticsService analyticsService, ISettingsService settingsService,
            IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService, IAccountService accountService, ILocationService locationService) :
            base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService, accountService)
        {
            _profileFacade = profileFacade;
            // Makes the facade work against the same data context as this view model; this must
            // happen before any facade call in the load methods.
            _profileFacade.DataContext = DataContext;
            _locationService = locationService;
            _applications = new ObservableCollection<ISearchResponseViewModel>();

            // The submit command can run only while at least one item is selected; each item
            // receives a callback that raises a change for SubmitCommand when its selection
            // changes.
            SubmitCommand = new MvxAsyncCommand(DoSubmit, () => _applications.Any(a => a.Selected));
            CancelCommand = new MvxCommand(DoCancel);
        }

        public override void Prepare(object parameters)
        {
            // Any other parameter type is ignored; for this type only the agreement bindings are
            // refreshed, and the parameter's contents are not read.
            if (!(parameters is ConfirmApplicationParameters))
            {
                return;
            }

            RaisePropertyChanged(() => IsApplicationAgreementAccepted);
            RaisePropertyChanged(() => CanSubmitApplication);
        }

        /// <summary>
        /// False for a null collection as well as an empty one.
        /// </summary>
        public bool ShowJobs => Applications?.Any() == true;

        private async Task LoadPersonalInformation()
        {
            var hudId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            // Cached mode is used; when Value is null the name, phone and email keep their earlier
            // values and only an error is logged.
            var personalInformationResult = await _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);
            if (personalInformationResult.Value != null)
            {
                _personalInformation = personalInformationResult.Value;
                // Joined with a single space, so a null part leaves only the other name and the
                // space.
                ApplicantName = _personalInformation.FirstName + " " + _personalInformation.LastName;
                Phone = _personalInformation.CellPhone;
                Email = _personalInformation.Email;
            }
            else
            {
                Logger.Error("Failed getting Profile Data");
            }

            ProcessHUDService.HideDialog(hudId);
        }

        private bool _areSectionsCompleted;
        private async Task LoadProfileSections()
        {
            var hudId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("GettingProfileInformation")));

            // The spinner is hidden before the result is checked, so it closes on failure as well.
            var sectionsResult = await _profileFacade.GetSections(CachedRequestMode.Auto);
            ProcessHUDService.HideDialog(hudId);

            // On failure the flags stay false, which hides the agreement section and leaves
            // CanSubmitApplication true.
            if (sectionsResult.Succeed)
            {
                HasAlreadyAcceptedApplicationAgreement = sectionsResult.Value.Agreement;
                _hasCompletedPersonalInfoAndEmploymentHistory =
                    sectionsResult.Value.Profile && sectionsResult.Value.EmploymentHistory;
                // Sections count as complete only when LocalProgress returns exactly 1.0; this
                // decides whether the confirmation screen offers building the profile.
                _areSectionsCompleted = sectionsResult.Value.LocalProgress() == 1.0m;

                RaisePropertyChanged(() => HasAlreadyAcceptedApplicationAgreement);
                RaisePropertyChanged(() => ShowAgreementSection);
                RaisePropertyChanged(() => CanSubmitApplication);
            }
        }

        /// <summary>
        /// Shows an error dialog only when fetching the feature settings reported failure; a
        /// successful update does nothing here.
        /// </summary>
        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            if (message.IsFeatureSettingGetSuccessfully == false)
            {
                await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(message.Error, GetScreenName()), FeatureSettingsFailedMessageId);
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Both boxes are reset on every Initialize, so the user has to tick them again each
            // time the screen is initialised.
            IsEligibleToWork = false; // Default val

            Is18YearsOld = false; // Default val

            // Any exception in the load steps goes to the shared error handling instead of
            // escaping Initialize.
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                // load location
                await LoadLocation();

                // Jobs take priority: if both parameters are present, only the jobs are listed.
                if (IsApplyingForJobs)
                {
                    Applications = new ObservableCollection<ISearchResponseViewModel>(GetJobsForApplying());
                }
                else if (IsApplyingToOffices)
                {
                    Applications = new ObservableCollection<ISearchResponseViewModel>(GetOfficesAppliedTo());
                }
                else
                {
                    Logger.Error("Application confirmation could not retrieve jobs or offices applying for.");
                }

                // Also stores _personalInformation, which is later handed to the preferred-contact
                // screen.
                await LoadPersonalInformation();

                // Loaded last; it sets the agreement and completion flags that
                // CanSubmitApplication and the confirmation screen use.
                await LoadProfileSections();
            });
        }

        private async Task LoadLocation()
        {
            var hudId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var loc = await _locationService.GetCurrentLocationAsync();
            if (loc != null)
            {
                _currentPosition = loc.ToCoordinates();
            }

            // Asks for one saved location and uses the first; an empty result leaves the search
            // location null.
            var savedLocations = await _locationService.GetLatestSavedLocationsAsync(1);
            var lastLocation = savedLocations.FirstOrDefault();
            _currentSearchLocation = lastLocation?.ToCoordinates();

            ProcessHUDService.HideDialog(hudId);
        }

        /// <summary>
        /// Every text that depends on IsApplyingForJobs falls back to the office wording when the
        /// jobs parameter is absent or empty.
        /// </summary>
        public string HeaderText =>
            IsApplyingForJobs
                ? GetTranslation("PleaseReviewTheJobsYouAreApplyingFor")
                : GetTranslation("PleaseReviewTheOfficesYouAreApplyingTo");
        public string FirstLastText => GetTranslation("First&LastName");
        public string EmailText => GetTranslation("EmailAddress");
        public string PhoneText => GetTranslation("PhoneNumber");
        public string JobsYouAreApplyingForText =>
            IsApplyingForJobs
                ? GetTranslation("JobsYouAreApplyingFor")
                : GetTranslation("OfficesYouAreApplyingTo");
        public string ConfirmSubmitApplication => GetTranslation("SubmitApplication");
        public string AgreementTitle => GetTranslation("ExpressApplicationAgreement");
        public string AgreementText => GetTranslation("ExpressApplicationAgreementText");
        public string AgreementMoreText => "◦◦◦";
        public string ApplicationAgreementTitle => GetTranslation("IAcceptTheExpressApplicationAgreement");
        public string EligibilityAgreementTitle => GetTranslation("EligibleToWorkAcknowledgement");
        public string AgeAgreementTitle => GetTranslation("AtLeast18YearsOld");

        public ICommand SubmitCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// A new command instance is created on each property read.
        /// </summary>
        public ICommand AcceptApplicationAgreementCommand => new MvxCommand(AcceptApplicationAgreement);

        public ICommand AcceptAgeAgreementCommand => new MvxCommand(AcceptAgeAgreement);

        public ICommand AcceptEligibilityAgreementCommand => new MvxCommand(AcceptEligibilityAgreement);

        /// <summary>
        /// Order matters: agreements are saved first, then the office limit is checked, then
        /// applications are sent, and the result screens run only after a successful send. Any
        /// exception is routed to HandleUnhandledServiceException.
        /// </summary>
        private async Task DoSubmit()
        {
            try
            {
                var hudId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Applying")));

                // Agreements are saved only when the section was shown; IsAuthorized is always
                // sent as true, since CanSubmitApplication required the eligibility box in that
                // case.
                if (ShowAgreementSection)
                {
                    await DataContext.ProfileService.UpdateAgreementsMethod(new AgreementParams
                                                                            {
                                                                                MeetsAgeRequirement = Is18YearsOld,
                                                                                IsAuthorized = true
                                                                            });
                }

                // Materialised once so the same selection is used for the limit check, the apply
                // call and tracking.
                var selectedApplications = _applications.Where(a => a.Selected).ToList();

                // Only offices have a daily limit check. Example: AppliesLeft 2 with 3 selected
                // gives 2 < 3, so the limit dialog is shown and nothing is sent.
                if (!IsApplyingForJobs)
                {
                    Response<IOfficesAppliedToday> response = await DataContext.OfficesService.GetTodaysAppliesAsync();
                    if (!response.Succeed)
                    {
                        ProcessHUDService.HideDialog(hudId);
                        await ShowStandardErrorDialog(response);
                        return;
                    }

                    var appliesLeft = response.Value.AppliesLeft;
                    if (appliesLeft < selectedApplications.Count)
                    {
                        await HandelExceededApplicationLimit(response, hudId);
                        return;
                    }
                }

                // Both paths return a plain Response so the success check and error dialog below
                // are shared.
                var totalAppliesResult = IsApplyingForJobs
                    ? await ApplyForJobs(selectedApplications)
                    : await ApplyForOffices(selectedApplications);

                ProcessHUDService.HideDialog(hudId);

                if (!totalAppliesResult.Succeed)
                {
                    await ShowStandardErrorDialog(totalAppliesResult);
                    return;
                }

                // The confirmation screen's choice is the default close result.
                var closeResult = await ShowConfirmationView();

                var hasPreferredContactMethod = await _profileFacade.HasPreferredContactMethod(CachedRequestMode.Cached);
                // When no preferred contact method exists, the preferred-contact screen's choice
                // replaces the confirmation result: only BuildYourProfile is kept, anything else,
                // including None after an error, becomes Canceled.
                if (!hasPreferredContactMethod)
                {
                    var preferredContactMethodResult = await GoToPrefferedContact();
                    closeResult = preferredContactMethodResult == PreferredContactMethodResult.BuildYourProfile
                                      ? ApplicationResult.BuildYourProfile
                                      : ApplicationResult.Canceled;
                }

                // Tracking happens only after the applications succeeded and the follow-up screens
                // returned.
                TrackApplication(selectedApplications);

                CloseWithResult(this, ConfirmApplicationTag, closeResult);
            }
            catch (Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }
        }

        // Will pop up a dialog based on how many applies the user left submitting.
        private async Task HandelExceededApplicationLimit(Response<IOfficesAppliedToday> currentAppliesStatus, string hudId)
        {
            // Called only after AppliesLeft was found below the selected count.
            var appliesLeft = currentAppliesStatus.Value.AppliesLeft;
            var dailyLimit = currentAppliesStatus.Value.DailyLimit;

            // Negative counts are treated as invalid server data: a generic error dialog is shown
            // and the values are logged instead of building a limit message.
            if (appliesLeft < 0 || dailyLimit < 0)
            {
                var mainParams = new AsyncErrorDialogParametersBuilder()
                                 .AddTitle(GetTranslation("AnErrorOccurred"))
                                 .Build();
                await ProcessHUDService.ShowDialogAsync(mainParams, string.Empty);

                Logger.Error($"Application left is less than zero: '{appliesLeft}' or daily limit is less than zero: '{dailyLimit}'");
                return;
            }

            // The spinner is hidden before the limit dialog so both are not on screen at once.
            ProcessHUDService.HideDialog(hudId);
            var title = GetTranslation("LimitReached");
            var message = GetUserExceededOfficesApplicationMessage(appliesLeft, dailyLimit);

            await ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(title, message), string.Empty);
        }

        private async Task<ApplicationResult> ShowConfirmationView()
        {
            // BuildYourProfileEnabled requires incomplete profile sections and an authenticated
            // user; the subtitle uses plural wording when more than one item is selected.
            // AutoClose is set to false, overriding the default of true.
            var confitmationButtonParameter = new ConfirmationApplicationViewParameters
            {
                ReturnToJobListButtonEnabled = true,
                DoneButtonEnabled = true,
                BuildYourProfileEnabled = _areSectionsCompleted == false && AccountService.IsCurrentUserAuthenticated(),
                ConfirmationText = await GetConfirmationText(),
                ConfirmationSubtitleText = Applications.Count(x => x.Selected) > 1 ? GetTranslation("YourApplicationsAreInReview") : GetTranslation("YourApplicationIsInReview"),
                ReturnToJobListingsText = GetReturnToJobListingsText(),
                AutoClose = false
            };

            var confitmationViewResult = await ShowViewModelWithResultAndCustomParameters<ConfirmationViewModel, ConfirmationViewResult>(ConfirmationViewParameters.ConfirmationViewRequestCode, confitmationButtonParameter);
            // Only a BuildYourProfile result is passed on as such; every other outcome is reported
            // as Canceled.
            return confitmationViewResult == ConfirmationViewResult.BuildYourProfile
                       ? ApplicationResult.BuildYourProfile
                       : ApplicationResult.Canceled;
        }

        private void TrackApplication(IEnumerable<ISearchResponseViewModel> selectedApplications)
        {
            if (IsApplyingForJobs)
            {
                // Job applies are tracked as one event with no title, while office applies below
                // are tracked once per selected office with its title.
                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.JobApply, null);
            }
            else if (IsApplyingToOffices)
            {
                foreach (var app in selectedApplications)
                {
                    Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.OfficeApply, app.Title);
                }
            }
        }

        /// <summary>
        /// The default thank-you text is replaced only for jobs and only when the jobs service
        /// reports that the user has not applied before; the plural form gets the item count
        /// formatted in.
        /// </summary>
        private async Task<string> GetConfirmationText()
        {
            var returnConfirmationText = GetTranslation("ThankYouForApplying");

            if (IsApplyingForJobs)
            {
                bool didUserApplyBefore = await DataContext.JobsService.DidUserApplyBefore();
                if (!didUserApplyBefore)
                {
                    returnConfirmationText = Applications.Count > 1
                                                 ? string.Format(GetTranslation("YouAppliedForYourFirstJobs"), Applications.Count)
                                                 : (GetTranslation("YouAppliedForYourFirstJob"));
                }
            }

            return returnConfirmationText;
        }

        /// <summary>
        /// Example with dailyLimit 5: appliesLeft 0 gives the already-reached text with 5;
        /// appliesLeft 2 gives the exceeding text with 5 and 2; appliesLeft 5 or more falls through
        /// to the equal-daily-limit text.
        /// </summary>
        private string GetUserExceededOfficesApplicationMessage(int appliesLeft, int dailyLimit)
        {
            if (appliesLeft == 0)
            {
                return string.Format(GetTranslation("AppliesLimitAlreadyReached"), dailyLimit);
            }
            if (appliesLeft < dailyLimit)
            {
                return string.Format(GetTranslation("AppliesLimitExceeding"), dailyLimit, appliesLeft);
            }

            return string.Format(GetTranslation("AppliesLimitEqualDailyLimit"), dailyLimit);
        }

        private string GetReturnToJobListingsText()
        {
            if (IsApplyingForJobs)
            {
                // Counts all listed items, not only selected ones, to choose between listings and
                // details wording.
                return Applications.Count > 1
                    ? GetTranslation("ReturnToJobListings")
                    : GetTranslation("ReturnToJobDetails");
            }

            return GetTranslation("ReturnToOfficeDetails");
        }

        /// <summary>
        /// Returns None if showing the screen throws, after the error has been handled; DoSubmit
        /// then closes with Canceled.
        /// </summary>
        private async Task<PreferredContactMethodResult> GoToPrefferedContact()
        {
            try
            {
                var parameters = CreateAppliedPreferredContactParamters();

                var contactResult =
                    await ShowViewModelWithResultAndCustomParameters<AppliedPreferredContactMethodViewModel,
                        PreferredContactMethodResult>(BasePreferredContactMethodViewModel.PreferredContactAfterApply,
                        parameters);

                return contactResult;
            }
            catch (Exception serviceException)
            {
                await HandleUnhandledServiceException(serviceException);
            }

            return PreferredContactMethodResult.None;
        }

        private AppliedPreferredContactParameters CreateAppliedPreferredContactParamters()
        {
            var returnButtonText = CreateReturnButtonText();

            var parameters = new AppliedPreferredContactParameters
                             {
                                 PersonalInformation = _personalInformation,
                                 ReturnText = returnButtonText
                             };
            return parameters;
        }

        /// <summary>
        /// Counts selected items: more than one gives listings wording, otherwise details wording,
        /// for jobs and offices alike.
        /// </summary>
        private string CreateReturnButtonText()
        {
            if (IsApplyingForJobs)
            {
                return GetTranslation(Applications.Count(x => x.Selected) > 1 ? "ReturnToJobListings" : "ReturnToJobDetails");
            }

            return GetTranslation(Applications.Count(x => x.Selected) > 1 ? "ReturnToOfficeListings" : "ReturnToOfficeDetails");
        }

        /// <summary>
        /// Toggles the flag rather than only setting it, so a second tap un-ticks the box; the age
        /// and eligibility handlers below work the same way.
        /// </summary>
        private void AcceptApplicationAgreement() => IsApplicationAgreementAccepted = !IsApplicationAgreementAccepted;

        private void AcceptAgeAgreement() => Is18YearsOld = !Is18YearsOld;

        private void AcceptEligibilityAgreement() => IsEligibleToWork = !IsEligibleToWork;

        /// <summary>
        /// Closes with ApplicationResult.None under
        /// ConfirmationViewParameters.ConfirmationViewRequestCode.
        /// </summary>
        private void DoCancel() => CloseWithResult(this, ConfirmationViewParameters.ConfirmationViewRequestCode, ApplicationResult.None);

        /// <summary>
        /// Read from the parameter service on every access; true only when the parameter exists and
        /// has at least one entry.
        /// </summary>
        private bool IsApplyingForJobs => ParameterService.GetParameterForKey<IEnumerable<IJobResponse>>("ApplyingForJobs")?.Any() == true;

        private bool IsApplyingToOffices => ParameterService.GetParameterForKey<IEnumerable<IOffice>>("ApplyingToOffices")?.Any() == true;

        private IEnumerable<ISearchResponseViewModel> GetJobsForApplying()
        {
            var jobs = ParameterService.GetParameterForKey<IEnumerable<IJobResponse>>("ApplyingForJobs");

            var appliedJobs = new List<JobResponseViewModel>();

            // A job is listed only when it is not hidden, not filled and its ExpireDate is later
            // than the current UTC time; jobs failing any check are dropped silently.
            foreach (var job in jobs)
            {
                // Jobs already marked Applied measure distance from the device position; all
                // others measure from the last search location.
                var distanceSource = job.TrackedJobStatus.HasFlag(TrackedJobStatus.Applied) ? DistanceSource.Location : DistanceSource.Search;

                if (!job.TrackedJobStatus.HasFlag(TrackedJobStatus.Hidden) && job.IsFilled == false)
                {
                    if (job.ExpireDate.CompareTo(DateTime.UtcNow) > 0)
                    {
                        appliedJobs.Add(new JobResponseViewModel(job,
                            GetDistanceWithSource(job.Coordinates, distanceSource),
                            selected => RaisePropertyChanged(() => SubmitCommand),
                            SearchResponseViewModelUsage.ForSearch, true)
                        {
                            ShowBasicInformation = true,
                            ShowStatus = false
                        });
                    }
                }
            }

            return appliedJobs;
        }

        private IEnumerable<ISearchResponseViewModel> GetOfficesAppliedTo()
        {
            var offices = ParameterService.GetParameterForKey<IEnumerable<IOffice>>("ApplyingToOffices");
            // Offices always measure distance from the device position. The Select is deferred and
            // is enumerated when Initialize copies it into the ObservableCollection.
            return offices.Select(o => new OfficeResponseViewModel(o, GetDistanceWithSource(o.Coordinates, DistanceSource.Location),
                selected => RaisePropertyChanged(() => SubmitCommand), SearchResponseViewModelUsage.ForSearch, true));
        }

        /// <summary>
        /// Returns null when the item has no coordinates or the reference point for the chosen
        /// source is missing; there is no fallback to the other source.
        /// </summary>
        private DistanceWithSource GetDistanceWithSource(ICoordinates coordinates, DistanceSource source)
        {
            if (coordinates == null)
            {
                return null;
            }

            if (source == DistanceSource.Location && _currentPosition != null)
            {
                return coordinates.GetDistanceWithSource(_currentPosition, _currentDistanceUnit, source);
            }
            if (source == DistanceSource.Search && _currentSearchLocation != null)
            {
                return coordinates.GetDistanceWithSource(_currentSearchLocation, _currentDistanceUnit, source);
            }

            return null;
        }

        private async Task<Response> ApplyForJobs(IEnumerable<ISearchResponseViewModel> selectedApplications)
        {
            // OfType keeps only job view models, so any other item type in the selection is
            // skipped rather than failing.
            var jobViewModels = selectedApplications.OfType<JobResponseViewModel>();
            Response<IJobApplyResponse> totalAppliesResult = await DataContext.JobsService.ApplyForJobs(jobViewModels.Select(j => j.Response.Id));
            // The typed apply response is reduced to its success flag and error so it matches the
            // office path.
            return new Response { Succeed = totalAppliesResult.Succeed, Error = totalAppliesResult.Error };
        }

        private async Task<Response> ApplyForOffices(IEnumerable<ISearchResponseViewModel> selectedApplications)
        {
            var officeViewModels = selectedApplications.OfType<OfficeResponseViewModel>();
            // Offices are identified by SiteCtlNum rather than an Id.
            return await DataContext.OfficesService.ApplyToOfficesAsync(officeViewModels.Select(o => o.Response.SiteCtlNum));
        }

    }

    /// <summary>
    /// Settings for the confirmation screen; AutoClose defaults to true unless a caller overrides
    /// it.
    /// </summary>
    public class ConfirmationViewParameters
    {
        public static readonly string ConfirmationViewRequestCode = "ConfirmationViewRequestCode";

        public bool DoneButtonEnabled { get; set; }
        public string ConfirmationText { get; set; }
        public string ConfirmationSubtitleText { get; set; }
        public bool AutoClose { get; set; } = true;
    }

    /// <summary>
    /// Adds the button settings used after an application; ShowConfirmationView fills all of them.
    /// </summary>
    public class ConfirmationApplicationViewParameters : ConfirmationViewParameters
    {
        public bool BuildYourProfileEnabled { get; set; }
        public bool ReturnToJobListButtonEnabled { get; set; }
        public string ReturnToJobListingsText { get; set; }
    }
}
