/*
 * Drives a jobs screen with two tabs, current assignments and previous ones, where each tab shows
 * a list of sections: one section per job, plus one holding all recent interviews on the active
 * tab. UpdateData reads the previous-jobs feature flag and then calls FetchJobs. FetchJobs loads
 * the active list and, when the flag is on, the past list in parallel, appends the interview
 * section to the active list, and raises Items and NoDataVisible so the bound view redraws. Row
 * commands open job details, the schedule, an interview or the submit-hours flow, and a submitted
 * timesheet can reload the active list. The unsubmitted-timecard badge is recomputed after each
 * active fetch and on every refresh message, and is sent to the tab bar through the messenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Messages;
using Express.Models;
using Express.Models.Helpers;
using Express.Services;
using Express.Services.ContextualHelp;
using Express.Services.ContextualHelp.Impl;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Exceptions;
using Express.ViewModels;
using MvvmCross.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Navigation;
using Serilog;
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Services.Data;
using Express.Interfaces.Dialog;
using Express.Services.Exceptions.Impl;

namespace Express.ViewModels.MyJobs
{
	[ScreenName("My Jobs")]
	public class MyJobsViewModel : BaseViewModel, ISecuredScreen, IMyJobsContextualViewModel
	{
		private readonly ILocationService _locationService;
		private readonly IAccountService _accountService;
		private readonly IFeatureSettingsService _featureSettingsService;
		private readonly IContextualHelpService _contextualHelpService;
		private readonly IKeyValueStoreService _keyValueStoreService;
		private readonly ISettingsService _settingsService;
		/// <summary>
		/// Keeping the token in a field keeps the badge-refresh subscription alive for as long as
		/// the view model lives, because MvvmCross messenger subscriptions end once their token is
		/// collected.
		/// </summary>
		private readonly MvxSubscriptionToken _refreshUnsubmittedTimecardsBadge;

		private bool _showTip;

		/// <summary>
		/// Both lists are created empty in the constructor and later replaced as whole lists by the
		/// fetch methods, so Items never returns null.
		/// </summary>
		private List<ListSectionViewModel> _activeJobs;
		private List<ListSectionViewModel> _pastJobs;
		private bool _pastJobsTabEnabled;
		private UserInfo _userInfo;
		private bool _existUnsubmittedTimecards;
		/// <summary>
		/// Starts on the active tab. JobType switches tabs, and UpdateData moves it back to Active
		/// when the previous-jobs feature turns off.
		/// </summary>
		private MyJobType _jobType = MyJobType.Active;

		public string Title => GetTranslation("Jobs");

		public string ActiveJobsButtonTitle => GetTranslation("Active");

		public string PastJobsButtonTitle => GetTranslation("Previous");

		public string NoDataTitle => GetTranslation("NoJobsToDisplay");

		public string PullToRefreshTitle => GetTranslation("PullToRefresh");

		public string AttireIcon => "\uF553";

		public MyJobType JobType
		{
			get
			{
				return _jobType;
			}
			private set
			{
				_jobType = value;
				// Raising every property lets Items, NoDataVisible and the tab titles all follow
				// the selected tab.
				this.RaiseAllPropertiesChanged();
			}
		}

		public IEnumerable<ListSectionViewModel> Items
		{
			get
			{
				// Picks the list bound to the screen from the selected tab and does not copy it.
				return (JobType == MyJobType.Active) ? _activeJobs : _pastJobs;
			}
		}

		public bool NoDataVisible
		{
			get
			{
				// Counts sections, not rows, for the selected tab only.
				return (JobType == MyJobType.Active) ?
					!_activeJobs.Any() : !_pastJobs.Any();
			}
		}

		public bool IsUserAuthenticated => _accountService.IsCurrentUserAuthenticated();

		public bool ShowTip
		{
			get
			{
				return _showTip;
			}
			set
			{
				// The equality guard skips the change notification when the value is already set.
				if (_showTip == value)
				{
					return;
				}

				_showTip = value;

				RaisePropertyChanged(() => ShowTip);
			}
		}

		public StateChangedHandler ContextualHelpStateChanged { get; set; }

		/// <summary>
		/// The view sets this provider so the contextual help service can locate the tab bar
		/// button.
		/// </summary>
		public Func<ContextualHelpElementData> TabBarButtonPositionProvider { get; set; }

		public ContextualHelpElementData GetTabBarButtonPosition()
		{
			// Combines the view-supplied position with the translated help text that is shown next
			// to the jobs tab button.
			return GetContextualHelpElement(TabBarButtonPositionProvider,
				textMessage: GetTranslation("ManageYourActiveJobsAndViewPreviousJobs"));
		}

		public ICommand ShowActiveJobsCommand { get; private set; }

		public ICommand ShowPastJobsCommand { get; private set; }

		public ICommand AttireCommand { get; private set; }

		public bool PastJobsTabEnabled
		{
			get { return _pastJobsTabEnabled; }
			// The past-jobs command checks this value in its can-execute predicate, and FetchJobs
			// reads it to decide whether past jobs are loaded.
			set
			{
				_pastJobsTabEnabled = value;
				this.RaiseAllPropertiesChanged();
			}
		}

		public bool ExistUnsubmittedTimecards
		{
			get
			{
				return _existUnsubmittedTimecards;
			}

			// Publishes the badge message on every assignment, even when the value has not
			// changed, so the tab bar always gets the latest result.
			set
			{
				_existUnsubmittedTimecards = value;
				MessengerService.Publish(new TabBarBadgeMyJobsMessage(this, _existUnsubmittedTimecards));
			}
		}

		public MyJobsViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, ISettingsService settingsService, 
			IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService, 
			ILocationService locationService, IAccountService accountService, IFeatureSettingsService featureSettingsService, IContextualHelpService contextualHelpService, IKeyValueStoreService keyValueStoreService) :
			base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
		{
			_locationService = locationService;
			_accountService = accountService;
			_featureSettingsService = featureSettingsService;
			_contextualHelpService = contextualHelpService;
			_keyValueStoreService = keyValueStoreService;
			_settingsService = settingsService;
			ShowActiveJobsCommand = new MvxCommand(ShowActiveJobs);
			// The past-jobs tab can be tapped only while PastJobsTabEnabled is true.
			ShowPastJobsCommand = new MvxAsyncCommand(ShowPastJobs, () => PastJobsTabEnabled);
			AttireCommand = new MvxAsyncCommand(ShowAttire);

			_pastJobs = new List<ListSectionViewModel>();
			_activeJobs = new List<ListSectionViewModel>();

			// The handler awaits the badge check so that each refresh message queries the jobs
			// service again.
			_refreshUnsubmittedTimecardsBadge = MessengerService.Subscribe<RefreshUnsubmittedTimecardsBadgeMessage>(
				async (message) => await CheckUnsubmittedTimecardsBadge(message));
		}

		public override void OnActivated()
		{
			base.OnActivated();

			// Contextual help starts processing first, and then any listener set by the view is
			// told that the help state may have changed.
			_contextualHelpService.Process(this);

			ContextualHelpStateChanged?.Invoke();
		}

		public override void OnDeactivated()
		{
			// Help processing stops before the base deactivation runs.
			_contextualHelpService.Stop(this);

			base.OnDeactivated();
		}

		public override async Task UpdateData(bool live = false)
		{
			await base.UpdateData(live);

			ExecuteInCatchBlockWithErrorHandling(async () =>
			{
				// Shows the pull-to-refresh indicator during loading. It is cleared after the
				// account is read, and also inside FetchJobs when that fetch fails.
				PullToRefreshingFlag = true;

				var featureIsActive = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.MyJobsPrevious);
				// The flag must be set before FetchJobs runs, because FetchJobs loads the past
				// list only when the tab is enabled.
				PastJobsTabEnabled = featureIsActive;

				await FetchJobs(live);

				// When the past tab is showing but the feature has just been turned off, the
				// screen falls back to the active tab.
				if (JobType == MyJobType.Past && !PastJobsTabEnabled)
				{
					ShowActiveJobsCommand.Execute(null);
				}

				_userInfo = await _accountService.GetCurrentAccount();

				PullToRefreshingFlag = false;

				// The tip is shown once. Clearing the stored flag right after showing it keeps
				// later refreshes from showing it again.
				if (IsUserAuthenticated && _settingsService.EnableScreenTips && _settingsService.ShowMyJobsPullToRefreshTip)
				{
					//Show tip
					ShowTip = true;
					//Hide tip
					_settingsService.ShowMyJobsPullToRefreshTip = false;
				}
			});
		}

		protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
		{
			// Reloads only when the feature settings were fetched successfully. UpdateData is
			// called without live, so the job requests use Auto cache mode.
			if (!message.IsFeatureSettingGetSuccessfully)
			{
				return;
			}
			UpdateData();
		}

		/// <summary>
		/// Reloads only the active tab and leaves the past list untouched. A signed-out user gets
		/// just the interview section.
		/// </summary>
		private async Task FetchActiveJobs(bool pullViewData)
		{
			var activeJobs = IsUserAuthenticated ?
				await FetchJobs(MyJobType.Active, pullViewData) : new List<ListSectionViewModel>();

			activeJobs.Add(await FetchInterviews());

			_activeJobs = activeJobs;

			RaisePropertyChanged(() => Items);
			RaisePropertyChanged(() => NoDataVisible);
		}

		public async Task FetchJobs(bool pullViewData)
		{
			try
			{
				if (IsUserAuthenticated)
				{
					var activeJobsTask = FetchJobs(MyJobType.Active, pullViewData);

					// With the past tab disabled no task is started. The null is filtered out so
					// that WhenAll awaits only real tasks, and _pastJobs keeps its previous
					// contents.
					var pastJobsTask = PastJobsTabEnabled ? FetchJobs(MyJobType.Past, pullViewData) : null;
					var allTasks = new[] { activeJobsTask, pastJobsTask }.Where(t => t != null);
					await Task.WhenAll(allTasks);

					// Reading Result here does not block, because WhenAll has already completed
					// both tasks.
					var activeJobs = activeJobsTask?.Result;
					if (activeJobs != null)
					{
						// The interview section is appended after the job sections, so it is
						// always the last section on the active tab.
						activeJobs.Add(await FetchInterviews());
					}

					var pastJobs = pastJobsTask?.Result;

					if (activeJobs != null)
					{
						_activeJobs = activeJobs;
					}

					if (pastJobs != null)
					{
						_pastJobs = pastJobs;
					}

				}
				else
				{
					// A signed-out user sees both tabs empty, and both fields then refer to the
					// same list instance.
					_activeJobs = _pastJobs = new List<ListSectionViewModel>();
				}

				RaisePropertyChanged(() => Items);
				RaisePropertyChanged(() => NoDataVisible);
			}
			catch (Exception ex)
			{
				// Stops the refresh indicator before the error is reported, because the exception
				// is handled here and does not reach UpdateData.
				PullToRefreshingFlag = false;
				await HandleUnhandledServiceException(ex);
			}
		}

		private async Task<ListSectionViewModel> FetchInterviews()
		{
			var interviews = await DataContext.MyJobsService.GetMyRecentInterviewsListAsync();
			return CreateInterviewViewModel(interviews);
		}

		private async Task<List<ListSectionViewModel>> FetchJobs(MyJobType type, bool live)
		{
			IList<IAssignedJob> jobList;
			// Active jobs come from the detailed endpoint and past jobs from the plain one. A live
			// request forces Live cache mode, and otherwise Auto mode is used. Request failures
			// are reported through OnFetchingJobsError.
			if (type == MyJobType.Active)
			{
				jobList = await DataContext.MyJobsService.GetMyDetailedJobsSortedAsync(type, OnFetchingJobsError,
					live ? CachedRequestMode.Live : CachedRequestMode.Auto);
			}
			else
			{
				jobList = await DataContext.MyJobsService.GetMyJobsSortedAsync(type, OnFetchingJobsError,
					live ? CachedRequestMode.Live : CachedRequestMode.Auto);
			}

			// No jobs gives an empty list, so an empty fetch replaces what is shown.
			return await MapJobsToViewModels(type, jobList);
		}

		private async Task<List<ListSectionViewModel>> MapJobsToViewModels(MyJobType type, IList<IAssignedJob> jobList)
		{
			var viewModels = new List<ListSectionViewModel>();

			if (jobList != null)
			{
				var jobModels = await CreateMyJobViewModels(type, jobList);
				viewModels.AddRange(jobModels);
			}

			return viewModels;
		}

		private ListSectionViewModel CreateInterviewViewModel(IList<IInterview> interviews)
		{
			// A null interview list still gives a section, so the active list gains exactly one
			// interview section on every fetch.
			if (interviews == null)
			{
				return new ListSectionViewModel();
			}
			var modelItems = new List<ListItemViewModel>();

			foreach (var interview in interviews)
			{
				// Each interview becomes a highlighted row that opens that interview's details
				// when tapped.
				var model = new MyJobInterviewViewModel(interview)
				{
					Title = GetTranslation("InterviewTitle"),
					SelectionCommand = new MvxAsyncCommand(() => ShowInterview(interview, MyJobState.JobDetails)),
					Indicator = ListItemIndicator.Details,
					CanSelect = true,
					IsHighlighted = true
				};
				modelItems.Add(model);
			}

			return new ListSectionViewModel
			{
				Items = modelItems
			};
		}

		private async Task<List<ListSectionViewModel>> CreateMyJobViewModels(MyJobType type, IList<IAssignedJob> assignedJobs)
		{
			var jobs = new List<ListSectionViewModel>();
			var currentDistanceUnit = SettingsService.GetDistanceUnitForUser();
			// The location is read once for the whole batch and used for every job's distance.
			var currentLocation = await _locationService.GetCurrentLocationAsync();

			// Show shifts with Start Date first in Active view.
			var sortedAssignedJobs = assignedJobs.OrderByDescending(x => x.ShiftStart.HasValue).ThenBy(x => x.ShiftStart);

			foreach (var job in sortedAssignedJobs)
			{
				// Only jobs on the active tab whose assignment is still active get a tappable
				// summary row, so past-job summaries are never selectable.
				var isJobActive = type == MyJobType.Active && job.IsJobAssignmentActive();

				var listItems = new List<ListItemViewModel>
				{
					new MyJobSummaryViewModel(job)
					{
						SelectionCommand = new MvxAsyncCommand(() => ShowMyJob(job.Key, MyJobState.JobDetails)),
						Indicator = ListItemIndicator.Details,
						CanSelect = isJobActive,
						Distance = job.Coordinates != null && currentLocation != null
							? job.Coordinates.GetDistance(currentLocation.ToCoordinates(), currentDistanceUnit).GetAwayText()
							: GetTranslation("NotAvailableAcronym"),
						IsHighlighted = job.HasUnsubmittedTimesheets
					}
				};

				// The next-shift row opens the schedule view at the job's shift start and passes
				// the job's overtime policy.
				if (type == MyJobType.Active && job.HasNextShift())
				{
					listItems.Add(new MyJobNextShiftViewModel(job, GetTranslation("ScheduleDetails"))
					{
						Title = GetTranslation("NextShift"),
						SelectionCommand = new MvxAsyncCommand(() => ShowMyJob(job.Key, MyJobState.JobSchedule, job.ShiftStart, job.OvertimePolicy)),
						Indicator = ListItemIndicator.Details,
						CanSelect = true,
						IsHighlighted = job.HasUnsubmittedTimesheets
					});
				}

				// Adds one action row per unsubmitted timesheet, each opening the submit-hours
				// flow for that timesheet's week.
				if (type == MyJobType.Active && job.HasUnsubmittedTimesheets)
				{
					foreach (var unsubmmittedTimesheet in job.UnsubmittedTimesheets)
					{
						listItems.Add(new MyJobUnsubmittedTimesheetViewModel(unsubmmittedTimesheet)
						{
							Title = GetTranslation("ActionRequired"),
							Text = GetTranslation("SubmitYourTimecard"),
							SelectionCommand = new MvxAsyncCommand(() => OnUnsubmittedTimesheetTap(unsubmmittedTimesheet, isJobActive, job.OfficePhone)),
							Indicator = ListItemIndicator.Details,
							CanSelect = true,
							IsHighlighted = job.HasUnsubmittedTimesheets
						});
					}
				}

				jobs.Add(new ListSectionViewModel { Items = listItems });
			}

			// Refresh badge 
			if (type == MyJobType.Active)
			{
				// The badge is recomputed only after an active-tab fetch, so every active reload
				// also updates the tab bar badge.
				await CheckUnsubmittedTimecardsBadge();
			}

			return jobs;
		}

		private async Task OnFetchingJobsError(Response response)
		{
			// Attaches the screen name and the response error as bug-report data to the error
			// dialog.
			var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
			var dialogParams = new AsyncErrorDialogParametersBuilder()
				.AddInstabugErrorData(instabugErrorData)
				.AddError(response.Error);

			await ProcessHUDService.ShowDialogAsync(dialogParams.Build());
		}

		private async Task OnUnsubmittedTimesheetTap(IUnsubmittedTimesheet timesheet, bool isActive, string officePhone)
		{
			try
			{
				// The spinner stays up while the week summary and the time card load in parallel,
				// and it is hidden before any result is handled.
				var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

				var weekSummaryResponseTask = DataContext.TimesheetService.GetTimesheetWeekSummary(timesheet.Key, timesheet.PeriodStart);
				var timeSheetResponseTask = DataContext.TimeCardService.GetTimeCard(new TimeCardParams()
				{
					Key = timesheet.Key,
					BeginningOfWeek = timesheet.PeriodStart
				});

				await Task.WhenAll(timeSheetResponseTask, weekSummaryResponseTask);

				ProcessHUDService.HideDialog(dialogId);

				// Both responses must hold values before the submit flow can open. Otherwise the
				// error from the out parameter, when present, decides which message is shown.
				if (DtoExtensions.ResponsesContainValue(out Error error, weekSummaryResponseTask.Result, timeSheetResponseTask.Result))
				{
					var weekSummary = weekSummaryResponseTask.Result.Value;
					var timeSheet = timeSheetResponseTask.Result.Value;

					var submitHoursParams = new SubmitHoursParameters
					{
						WeekSummary = weekSummary,
						TimeCard = timeSheet,
						KeyForTimecard = timesheet.Key,
						BeginningOfWeek = timesheet.PeriodStart,
						ExistActiveDay = false,
						SubmitDate = null,
						OpenedAsUnsubmitted = true,
						IsActiveAssignment = isActive,
						OfficePhone = officePhone
					};

					try
					{
						// Opens submit-hours as a child screen and waits until it closes with a
						// result.
						var submitAttestationResult = await this.ShowViewModelAsChildWithResultAndCustomParameters<
							SubmitHoursViewModel, SubmitHoursResult>(SubmitHoursParameters.SubmitHoursRequestCode, submitHoursParams);

						if (submitAttestationResult.ShouldRefresh)
						{
							// Reloads the active tab live so the row for a submitted timesheet and
							// the badge reflect the server state.
							await FetchActiveJobs(true);
						}

						if (submitAttestationResult.IsTimecardSubmitted)
						{
							var submittedTimecardParameters = new TimeCardParams { Key = timesheet.Key, BeginningOfWeek = timesheet.PeriodStart };
							// Re-reads the submitted time card in Live mode; the returned response
							// is not used here.
							await DataContext.TimeCardService.GetTimeCard(submittedTimecardParameters, CachedRequestMode.Live);
						}
					}
					catch (Exception ex)
					{
						await HandleUnhandledServiceException(ex);
					}
				}
				else if (error != null)
				{
					// HTTP 412 Precondition Failed gets the specific "cannot submit" message, and
					// any other failure gets the general request-failed text.
					var message = error.HttpStatusCode == HttpStatusCode.PreconditionFailed
					   ? GetTranslation("CannotSubmitTimesheet")
					   : GetTranslation("RequestFailed");

					var dialogParams = new AsyncErrorDialogParametersBuilder()
						.AddMessage(message)
						.AddError(error);

					await ProcessHUDService.ShowDialogAsync(dialogParams.Build());
				}
				else
				{
					//This else can happen if the received error is null. So inform the user with a general message
					ProcessHUDService.ShowDialog(new DialogParameters
					{
						Title = GetTranslation("CannotSubmitTimesheet"),
						Type = DialogState.Error
					});
				}
			}
			catch (Exception ex)
			{
				await HandleUnhandledServiceException(ex);
			}
		}

		/// <summary>
		/// The optional message parameter lets this method serve as the messenger handler and also
		/// be called directly after an active fetch.
		/// </summary>
		public async Task CheckUnsubmittedTimecardsBadge(RefreshUnsubmittedTimecardsBadgeMessage message = null)
		{
			ExistUnsubmittedTimecards = await DataContext.MyJobsService.HasUnsubmittedTimecardsAsync();
		}

		public async Task ShowInterview(IInterview interview, MyJobState state)
		{
			// The spinner's id goes to the opened screen so that screen can hide it. Every failure
			// path here hides it before showing an error.
			var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

			try
			{
				var interviewResponse = await DataContext.MyJobsService.GetMyInterviewAsync(interview.InterviewKey);

				if (DtoExtensions.ResponsesContainValue(interviewResponse))
				{
					// The job view opens in interview mode on its details state.
					var interviewParameters = new InterviewParameters
					{
						InitialJobState = MyJobState.JobDetails,
						DialogToHideId = dialogId,
						MyJobMode = MyJobMode.AsInterviewView,
						InterviewDetails = interviewResponse.Value
					};

					await this.ShowViewModelWithCustomParameters<MyJobViewModel>(interviewParameters);
				}
				else
				{
					ProcessHUDService.HideDialog(dialogId);

					var dialogParams = new AsyncErrorDialogParametersBuilder()
						.AddError(interviewResponse.Error);

					await ProcessHUDService.ShowDialogAsync(dialogParams.Build());
				}
			}
			catch (Exception ex)
			{
				ProcessHUDService.HideDialog(dialogId);
				await HandleUnhandledServiceException(ex);
			}
		}

		public async Task ShowMyJob(string key, MyJobState state, DateTime? selectedDate = null,
									string scheduleDetail = null)
		{
			try
			{
				//Fetch timesheets from repository
				var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

				// Without a selected date, today's week is loaded. The week passed to the time
				// card request starts on Monday.
				var timesheetDate = selectedDate ?? DateTime.Today;

				// Both reads use cached data, so opening a job does not force a network round
				// trip.
				Response<IAssignedDetailedJob> jobDetailsResult = await DataContext.MyJobsService.GetMyJob(key, CachedRequestMode.Cached);

				Response<ITimeCard> timesheetResult = await DataContext.TimeCardService.GetTimeCard(new TimeCardParams
				{
					Key = key.ToString(),
					BeginningOfWeek = TimeHelpers.BeginningOfWeek(timesheetDate, DayOfWeek.Monday)
				}, CachedRequestMode.Cached);

				if (
					DtoExtensions.ResponsesContainValue(
						jobDetailsResult,
						timesheetResult))
				{
					await this.ShowViewModelWithCustomParameters<MyJobViewModel>(
						new MyJobParameters
						{
							InitialJobState = state,
							Job = jobDetailsResult.Value,
							TimeCard = timesheetResult.Value,
							SelectedDate = timesheetDate,
							DialogToHideId = dialogId,
							OvertimePolicy = jobDetailsResult.Value.OvertimePolicy
						}
					);
				}
				else
				{
					ProcessHUDService.HideDialog(dialogId);

					// A missing job detail is reported first. Only when the job loaded is the time
					// card's error shown.
					if (jobDetailsResult.Value == null)
					{
						var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), jobDetailsResult.Error);
						var dialogParams = new AsyncErrorDialogParametersBuilder()
							.AddInstabugErrorData(instabugErrorData)
							.AddError(jobDetailsResult.Error);

						await ProcessHUDService.ShowDialogAsync(dialogParams.Build());
					}
					else
					{
						var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), timesheetResult.Error);
						var dialogParams = new AsyncErrorDialogParametersBuilder()
							.AddInstabugErrorData(instabugErrorData)
							.AddError(timesheetResult.Error);

						await ProcessHUDService.ShowDialogAsync(dialogParams.Build());
					}
				}
			}
			catch (Exception exception)
			{
				await HandleUnhandledServiceException(exception);
			}
		}

		private void ShowActiveJobs()
		{
			// The JobType setter already raises every property, and these explicit raises keep the
			// list binding in step.
			JobType = MyJobType.Active;

			RaisePropertyChanged(() => Items);
			RaisePropertyChanged(() => NoDataVisible);
		}

		private async Task ShowPastJobs()
		{
			await ExecuteInCatchBlockWithErrorHandling(async () =>
			{
				// The flag is checked again at tap time. When the feature is off, the tab stays
				// where it is and only PastJobsTabEnabled is updated.
				var featureIsActive = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.MyJobsPrevious);
				PastJobsTabEnabled = featureIsActive;

				if (!featureIsActive)
				{
					return;
				}

				JobType = MyJobType.Past;

				RaisePropertyChanged(() => Items);
				RaisePropertyChanged(() => NoDataVisible);
			});
		}

		private async Task ShowAttire()
		{
			await _navigationService.Navigate<WorkAttireViewModel>();
		}

		public override void ClearViewModelData()
		{
			base.ClearViewModelData();

			// Clears both lists in place and forgets the account, then raises Items and
			// NoDataVisible so the view shows the empty state.
			_pastJobs?.Clear();
			_activeJobs?.Clear();
			_userInfo = null;

			RaisePropertyChanged(() => Items);
			RaisePropertyChanged(() => NoDataVisible);
		}
	}
}
