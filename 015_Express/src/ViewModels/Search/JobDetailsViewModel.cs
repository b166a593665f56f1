/*
 * Backs the details screen for one job offer. It shows the offer's title, office, pay, distance
 * and status as bound properties, and wires commands to share, save, remove, call, email, get
 * directions and run a bottom action. Setting CurrentJobOffer drives everything: it copies the
 * offer's tracked status into JobStatus and notifies every property, and most getters read
 * _currentJobOffer directly, so it must be assigned before bindings evaluate. Saving, removing,
 * applying and marking as viewed each end by refetching the job through UpdateDataTask in cached
 * mode, which replaces CurrentJobOffer on success. UpdatingDataFlag and a lazily created
 * cancellation source coordinate those refetches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models.Helpers;
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.Core.Services.Data;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using Splat;

namespace Express.ViewModels.Search
{
    /// <summary>
    /// Extends JobApplyViewModel and reuses its inherited ApplyForJobs, UpdateData, error-handling
    /// and dialog helpers in the commands below.
    /// </summary>
    [ScreenName("Job Details")]
    public class JobDetailsViewModel : JobApplyViewModel
    {
        #region Services

        private readonly IShareService _shareService;

        /// <summary>
        /// Used directly only by DoBottomAction to dial the office when an interview is booked; the
        /// same instance is also handed to the base class.
        /// </summary>
        private readonly IContactService _contactService;

        private readonly IMapNavigationService _mapNavigationService;

        #endregion

        #region Private properties

        /// <summary>
        /// Backing field that CancelUpdating sets to null after cancelling, so the next read of
        /// CancellationTokenSource builds a new, uncancelled source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Created on first access, so callers can always read Token without a null check;
                // after CancelUpdating clears the field, this getter creates a replacement.
                return _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource());
            }
        }

        /// <summary>
        /// Device position, read only by DistanceAwayValueTitle; while it is null the distance
        /// shows the not-available text.
        /// </summary>
        private ICoordinates _currentPosition;

        /// <summary>
        /// The offer on screen; it is assigned through CurrentJobOffer so that JobStatus and all
        /// notifications follow it.
        /// </summary>
        private IJobResponse _currentJobOffer;

        /// <summary>
        /// Separate copy of the tracked status so it can be raised on its own; every
        /// CurrentJobOffer assignment overwrites it with the offer's value.
        /// </summary>
        private TrackedJobStatus _jobStatus;
        private string _hopeIcon;
        /// <summary>
        /// True while UpdateDataTask is fetching; it disables the bottom action unless an interview
        /// is booked.
        /// </summary>
        private bool _updatingDataFlag;

        #endregion

        public JobDetailsViewModel(
            IDataContext dataContext,
            IProfileFacade profileFacade,
            IAuthenticationFacade authenticationFacade,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IShareService shareService,
            IContactService contactService,
            IParameterService parameterService,
            IAccountService accountService,
            IRandomHopeImageService randomHopeImageService,
            IMapNavigationService mapNavigationService)
            : base(
                  dataContext,
                  profileFacade,
                  authenticationFacade,
                  logger,
                  tracker,
                  settingsService,
                  parameterService,
                  processHUDService,
                  navigationService,
                  contactService,
                  accountService)
        {
            _shareService = shareService;
            _contactService = contactService;

            _mapNavigationService = mapNavigationService;

            // Each async command wraps one Do method; DirectionsCommand is synchronous because
            // opening maps awaits nothing.
            ShareCommand = new MvxAsyncCommand(DoShare);
            SaveCommand = new MvxAsyncCommand(DoSave);
            RemoveCommand = new MvxAsyncCommand(DoRemove);
            CallCommand = new MvxAsyncCommand(DoCall);
            EmailCommand = new MvxAsyncCommand(DoEmail);
            DirectionsCommand = new MvxCommand(DoDirections);

            // A plain MvxCommand around an async lambda returns to the caller as soon as
            // DoBottomAction yields, so DoBottomAction catches its own exceptions.
            BottomActionCommand = new MvxCommand(async () => {
                await DoBottomAction();
            });

            LocationTextSuffix = GetTranslation("FromMyLocation");

            // The image name is chosen once per view model, so it stays fixed while the screen is
            // open.
            HopeIcon = randomHopeImageService.GetRandomHopeImageName(HopeImageStyle.RoundedOpaque);
        }

        #region View bound properties

        public ICoordinates CurrentPosition
        {
            get => _currentPosition;
            set
            {
                _currentPosition = value;
                RaisePropertyChanged(() => CurrentPosition);
            }
        }

        public IJobResponse CurrentJobOffer
        {
            get => _currentJobOffer;
            set
            {
                _currentJobOffer = value;
                // JobStatus is set first so its setter raises the status-dependent properties, and
                // RaiseAllPropertiesChanged then refreshes everything else that reads the new
                // offer. A null value throws here because its TrackedJobStatus is read.
                JobStatus = value.TrackedJobStatus;
                this.RaiseAllPropertiesChanged();
            }
        }

        public bool SaveButtonVisible
        {
            get
            {
                return GetSaveButtonVisibility();
            }
        }

        /// <summary>
        /// Save shows only for an unexpired job that is neither applied to nor saved. Example: a
        /// viewed, unsaved, unexpired job shows Save; once saved, the same job shows Remove
        /// instead.
        /// </summary>
        private bool GetSaveButtonVisibility()
        {
            return
                !IsExpired &&
                !JobsStateHelper.IsApplied(JobStatus) &&
                !JobsStateHelper.IsSaved(JobStatus);
        }

        public bool RemoveButtonVisible
        {
            get
            {
                return
                    GetRemoveButtonVisibility();
            }
        }

        /// <summary>
        /// Differs from the save check only in requiring IsSaved, so for any unexpired, unapplied
        /// job exactly one of Save or Remove is visible, and neither is visible once applied or
        /// expired.
        /// </summary>
        private bool GetRemoveButtonVisibility()
        {
            return
                !IsExpired &&
                !JobsStateHelper.IsApplied(JobStatus) &&
                JobsStateHelper.IsSaved(JobStatus);
        }

        public bool ShareButtonSeparatorVisible
        {
            get
            {
                return SaveButtonVisible || RemoveButtonVisible;
            }
        }

        public bool OfficeInfoVisible
        {
            // The office getters below dereference Office without null checks, so they read
            // without an exception only when this is true.
            get => (CurrentJobOffer.Office != null);
        }

        public TrackedJobStatus JobStatus
        {
            get => _jobStatus;
            set
            {
                _jobStatus = value;
                RaiseJobStatusRelatedPropertiesChanged();
            }
        }

        /// <summary>
        /// Lists every property whose value depends on JobStatus; a new status-dependent property
        /// has to be added here, or the view will not refresh it when the status changes.
        /// </summary>
        private void RaiseJobStatusRelatedPropertiesChanged()
        {
            RaisePropertyChanged(() => JobStatus);
            RaisePropertyChanged(() => JobStatusName);
            RaisePropertyChanged(() => JobStatusColor);
            RaisePropertyChanged(() => BottomActionEnabled);
            RaisePropertyChanged(() => BottomActionTitle);
            RaisePropertyChanged(() => SaveButtonVisible);
            RaisePropertyChanged(() => RemoveButtonVisible);
            RaisePropertyChanged(() => ShareButtonSeparatorVisible);
        }

        public string HopeIcon
        {
            get => _hopeIcon;

            // SetProperty raises the change notification only when the value actually differs.
            set => this.SetProperty(ref _hopeIcon, value);
        }

        public string PostedDateTitle
        {
            get
            {
                // Ceiling rounds any partial day up. A job posted 1.2 days ago gives 2 and the
                // plural key, one posted 3 hours ago gives 1 and the singular key, and a posting
                // time in the future gives 0 or less and also the singular key.
                var daysSincePosted = Math.Ceiling((DateTime.UtcNow - _currentJobOffer.PostedAt).TotalDays);

                return string.Format(GetTranslation(daysSincePosted > 1 ? "PostedDaysAgo" : "PostedDayAgo"), daysSincePosted);
            }
        }

        public string LocationTextSuffix { get; set; }

        public string JobTitle => _currentJobOffer.Title;

        public string CityTitle => _currentJobOffer.City;

        public string JobStatusName
        {
            get
            {
                return JobsStateHelper.GetCurrentName(JobStatus, CurrentJobOffer.IsFilled, IsExpired);
            }
        }

        public SplatColor JobStatusColor
        {
            get
            {
                return JobsStateHelper.GetCurrentColor(JobStatus, CurrentJobOffer.IsFilled, IsExpired);
            }
        }

        public string EmailTitle => GetTranslation("EmailUs");

        public string CallTitle => GetTranslation("CallUs");

        public string ExpressEmployeeText => GetTranslation("ExpressEmployeeText");

        public string ExpressEmployeeSubscript => string.Empty;

        /// <summary>
        /// Unlike the neighbouring office getters, this one tolerates a missing offer or office and
        /// returns an empty string.
        /// </summary>
        public string ExpressOfficeTitle => _currentJobOffer?.Office?.OfficeName ?? string.Empty;

        /// <summary>
        /// Joins the three address lines with single spaces and trims only the ends. For example,
        /// lines "A", "B" and an empty third line give "A B"; null lines concatenate as empty.
        /// </summary>
        public string ExpressOfficeAddress => (_currentJobOffer.Office.AddressLine1 + " " + _currentJobOffer.Office.AddressLine2 + " " + _currentJobOffer.Office.AddressLine3).Trim();

        /// <summary>
        /// Builds the "City, ST Postal" form from the three office fields; Trim removes only
        /// leading and trailing spaces.
        /// </summary>
        public string ExpressOfficeCity => (_currentJobOffer.Office.CityName + ", " +  _currentJobOffer.Office.StateAbbr + " " + _currentJobOffer.Office.PostalCode).Trim() ;

        /// <summary>
        /// The address and the city line are split onto two lines for display.
        /// </summary>
        public string ExpressOfficeCityAndAddress => ExpressOfficeAddress + Environment.NewLine + ExpressOfficeCity;

        public string ExpressOfficeHours => _currentJobOffer.Office.OpeningHours;

        public bool HasOpeningHours => !String.IsNullOrEmpty(ExpressOfficeHours);

        public string ExpressOfficePhoneNumber => _currentJobOffer.Office.OfficePhone;

        public string ShareTitle => GetTranslation("Share");

        public string SaveTitle => GetTranslation("Save");

        public string RemoveTitle => GetTranslation("Remove");

        public string PayRateTitle => GetTranslation("RateOfPay");

        public string PayRateValueTitle
        {
            get
            {
                // Whitespace-only pay counts as missing and falls back to the to-be-determined
                // text.
                if (!string.IsNullOrWhiteSpace(_currentJobOffer.Pay))
                {
                    return _currentJobOffer.Pay;
                }

                return GetTranslation("ToBeDetermined");
            }
        }

        public string DistanceAwayTitle => GetTranslation("DistanceAway");

        public string DistanceAwayValueTitle
        {
            get
            {
                IDistance distance = null;

                // Distance is computed only when both positions exist, in the unit the user chose
                // in settings.
                if (CurrentPosition != null && _currentJobOffer.Coordinates != null)
                {
                    distance = CoordinatesExtension.GetDistance(CurrentPosition, _currentJobOffer.Coordinates, SettingsService.GetDistanceUnitForUser());
                }

                // Any missing coordinate, or a null result from GetDistance, gives the
                // not-available text.
                if (distance == null)
                {
                    return GetTranslation("NotAvailable");
                }

                return distance.GetAwayText();
            }
        }

        public string JobDescriptionTitle => GetTranslation("JobDescription");

        /// <summary>
        /// Swaps non-breaking spaces (U+00A0) for ordinary spaces so line wrapping can break at
        /// them; a null description stays null.
        /// </summary>
        public string JobShortDescriptionTitle => _currentJobOffer.ShortDescription?.Replace("\u00A0", " ");

        public string BottomActionTitle
        {
            get
            {
                // The checks run in the same order as DoBottomAction: expired or filled first,
                // then a booked interview, otherwise apply. The title and the action must stay in
                // step.
                if (IsExpired || CurrentJobOffer.IsFilled)
                {
                    return GetTranslation("ViewCurrentJobOpenings");
                }

                // HasFlag matches any combined status that includes InterviewBooked, not only that
                // exact value.
                if (JobStatus.HasFlag(TrackedJobStatus.InterviewBooked))
                {
                    return GetTranslation("CallToScheduleAnInterview");
                }

                return GetTranslation("ApplyNow");
            }
        }

        public bool IsExpired
        {
            get
            {
                // True once ExpireDate lies in the past relative to UTC now, so ExpireDate is
                // expected in UTC; a job expiring later today still counts as active.
                return (_currentJobOffer.ExpireDate - DateTime.UtcNow).TotalDays < 0;
            }
        }

        public bool BottomActionEnabled
        {
            get
            {
                // During a refresh the button is disabled, except when an interview is booked,
                // because that branch of DoBottomAction only dials the office and reads no
                // refreshed status.
                return (!UpdatingDataFlag || JobStatus.HasFlag(TrackedJobStatus.InterviewBooked));
            }
        }

        public bool UpdatingDataFlag
        {
            get
            {
                return _updatingDataFlag;
            }

            set
            {
                _updatingDataFlag = value;

                RaisePropertyChanged(() => UpdatingDataFlag);
                // BottomActionEnabled is derived from this flag, so it is raised alongside it.
                RaisePropertyChanged(() => BottomActionEnabled);
            }
        }

        #endregion

        #region Commands

        public ICommand ShareCommand { get; }

        private async Task DoShare()
        {
            // The share service takes a list, so the single offer is wrapped in a one-item list.
            await ExecuteInCatchBlockWithErrorHandling(async () => await _shareService.ShareJobOfferWithJobResponse(new List<IJobResponse>() {_currentJobOffer}, DataContext));
            
        }

        public ICommand SaveCommand { get; }

        private async Task DoSave()
        {
            // The error callback handles a save that did not fully succeed. The job is refetched
            // in either case so that the status and buttons update, and the success dialog and
            // analytics follow only when the save finished successfully.
            await ExecuteInCatchBlockWithErrorHandling(async () => {
                var finishedSuccessfully = await DataContext.JobsService.SaveTrackedJobsAsync(
                    new List<int>() { _currentJobOffer.Id },
                    async (response) => await OnSavingTrackedJobsWithError(response));
                
                await UpdateDataTask(CachedRequestMode.Cached);

                if (finishedSuccessfully)
                {
                    // The SavedJob text takes a count, which is 1 here because one job is saved.
                    var title = string.Format(GetTranslation("SavedJob"), 1);

                    Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.SavedJob, _currentJobOffer.Id.ToString());

                    await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(title));
                }
            });
        }

        public ICommand RemoveCommand { get; }

        private async Task DoRemove()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () => {
                // The confirm callback has its own error-handling wrapper, so a failure while
                // removing or refreshing is handled even when the dialog invokes the callback.
                GetRemoveJobConfirmation(async (obj, args) => await ExecuteInCatchBlockWithErrorHandling(async () =>
                {
                    // The confirmation dialog is closed before the remove request and the refresh
                    // run.
                    ProcessHUDService.HideDialog(RemoveItemDialogId);

                    Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.RemovedJob, _currentJobOffer.Id.ToString());

                    await DataContext.JobsService.RemoveTrackedJobs(new List<int>() { _currentJobOffer.Id });

                    await UpdateDataTask(CachedRequestMode.Cached);
                }),
                (obj, args) =>
                {
                    // Cancelling only closes the dialog and changes nothing.
                    ProcessHUDService.HideDialog(RemoveItemDialogId);
                },
                SearchMode.Jobs);
            });
        }

        public ICommand CallCommand { get; }

        private async Task DoCall()
        {
            // Null-conditional access passes null to the inherited helper when the offer or its
            // office is missing.
            await PerformCallAndShowDialogIfPhoneNotAvailable(_currentJobOffer?.Office?.OfficePhone);
        }

        public ICommand EmailCommand { get; }

        private async Task DoEmail()
        {
            // Appends the job order number in parentheses, as " (12345)", only when one exists;
            // otherwise the placeholder gets an empty string.
            var jobOrderlDescription = _currentJobOffer.JobOrderNumber.IsNullOrEmpty() ? string.Empty : $" ({_currentJobOffer.JobOrderNumber})";

            var message = string.Format(GetTranslation("QuestionAboutJobOffer"), _currentJobOffer.Title, jobOrderlDescription);

            // Falls back to the office email when the job has no contact email; the result is null
            // if both are missing.
            var emailTo = _currentJobOffer.ContactEmail.IsNullOrWhiteSpace() ?
                _currentJobOffer.Office?.EmailAddress :
                _currentJobOffer.ContactEmail;

            await SendEmailAndShowDialogIfEmailNotAvailable(emailTo, message);
        }

        public ICommand DirectionsCommand { get; }

        private void DoDirections()
        {
            // Sends the combined street and city text as one query string.
            _mapNavigationService.OpenMaps($"{ExpressOfficeAddress}, {ExpressOfficeCity}");
        }

        public ICommand BottomActionCommand { get; }

        private async Task DoBottomAction()
        {
            try
            {
                // An expired or filled job cannot be applied to, so the search tab is published
                // instead.
                if (IsExpired || CurrentJobOffer.IsFilled)
                {
                    MessengerService.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Search, true));

                    return;
                }

                if (JobStatus.HasFlag(TrackedJobStatus.InterviewBooked))
                {
                    // The office phone is read directly here; when CallPhoneNumber returns false,
                    // a no-phone error dialog is shown and no application starts.
                    if (_contactService.CallPhoneNumber(_currentJobOffer.Office.OfficePhone) == false)
                    {
                        var dialogParams = new AsyncErrorDialogParametersBuilder()
                            .AddTitle(GetTranslation("NoPhoneOrEmailMessage"));

                        await ProcessHUDService.ShowDialogAsync(dialogParams.Build());
                    }

                    return;
                }

                await StartApplyingProcess();
            }
            catch (Exception e)
            {
                // Any exception from the three branches goes to the inherited handler rather than
                // escaping the command.
                await HandleUnhandledServiceException(e);
            }
        }

        #endregion

        #region Public behavior

        /// <summary>
        /// Marks the job as viewed through the jobs service only when the status lacks the Viewed
        /// flag, so repeat visits send nothing. On a response without a value it shows an error
        /// dialog and skips the refresh; otherwise it refetches so the new status appears.
        /// </summary>
        public async Task SetViewPreviouslyViewedState()
        {
            if (!JobStatus.HasFlag(TrackedJobStatus.Viewed))
            {
                var viewResponse = await DataContext.JobsService.ViewTrackedJobs(new List<int>() { _currentJobOffer.Id });

                if (DtoExtensions.ResponsesContainValue(out var error, viewResponse) == false)
                {
                    await ProcessHUDService.ShowDialogAsync(
                        InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName()));

                    return;
                }

                await UpdateDataTask(CachedRequestMode.Cached);
            }
        }

        #endregion

        #region Private behavior

        /// <summary>
        /// Passed to SaveTrackedJobsAsync as its error callback. A Cached response type is treated
        /// like a successful save, with the same dialog and analytics as DoSave; any other type
        /// shows an error dialog built from the response error.
        /// </summary>
        private async Task OnSavingTrackedJobsWithError(Response response)
        {
            if (response.Type == ResponseType.Cached)
            {
                var title = string.Format(GetTranslation("SavedJob"), 1);

                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.SavedJob, _currentJobOffer.Id.ToString());

                await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(title));
            }
            else
            {
                await ProcessHUDService.ShowDialogAsync(
                    InstabugErrorHelper.CreateInstabugErrorParameter(response.Error, GetScreenName()));
            }
        }

        /// <summary>
        /// Applies using a one-item list. A BuildYourProfile result publishes a switch to the
        /// profile tab, and the job is refetched afterwards in every case so the status reflects
        /// the application.
        /// </summary>
        private async Task StartApplyingProcess()
        {
            var jobList = new List<IJobResponse>() { _currentJobOffer };

            var result = await ApplyForJobs(jobList);

            if (result == ApplicationResult.BuildYourProfile)
            {
                MessengerService.Publish(
                    new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Profile, false));
            }

            await UpdateDataTask(CachedRequestMode.Cached);
        }

        /// <summary>
        /// After the base refresh, this job is refetched only for a live refresh or when it is
        /// already marked viewed.
        /// </summary>
        public override async Task UpdateData(bool live = false)
        {
            await base.UpdateData(live);

            if (live || JobStatus.HasFlag(TrackedJobStatus.Viewed))
            {
                await UpdateDataTask(CachedRequestMode.Cached);
            }
        }

        /// <summary>
        /// Requests cancellation of a running refresh before starting a new one; the new one then
        /// uses a fresh token source.
        /// </summary>
        private async Task UpdateDataTask(CachedRequestMode requestMode)
        {
            if (UpdatingDataFlag)
            {
                CancelUpdating();
            }

            try
            {
                UpdatingDataFlag = true;

                // The token goes to Task.Run; a cancelled token makes the await below throw, which
                // the catch block hands to HandleUnhandledServiceException.
                var jobTask = Task.Run(() => DataContext.JobsService.GetJobByIdAsync(_currentJobOffer.Id, requestMode), CancellationTokenSource.Token);

                // ConfigureAwait(true) resumes on the captured context, so CurrentJobOffer and its
                // notifications are set there.
                var result = await jobTask.ConfigureAwait(true);

                if (DtoExtensions.ResponsesContainValue(out var error, result))
                {
                    // Assigning through the property updates JobStatus and refreshes every
                    // binding.
                    CurrentJobOffer = result.Value;

                    return;
                }

                OnGetJobsByIdFailed(error);
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
            finally
            {
                // Cleared on success, failure and exception alike, which re-enables the bottom
                // action.
                UpdatingDataFlag = false;
            }
        }

        /// <summary>
        /// Cancels the current source and drops it, so the next access creates a fresh one; a
        /// source that is already cancelled is left as is.
        /// </summary>
        private void CancelUpdating()
        {
            if (CancellationTokenSource.IsCancellationRequested == false &&
                CancellationTokenSource.Token.CanBeCanceled)
            {
                CancellationTokenSource.Cancel();

                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Shows the error dialog built from the fetch error together with this screen's name.
        /// </summary>
        private async Task OnGetJobsByIdFailed(Error error)
        {
            await ProcessHUDService.ShowDialogAsync(
                InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName()));
        }

        #endregion
    }
}
