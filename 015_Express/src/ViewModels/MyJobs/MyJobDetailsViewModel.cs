/*
 * Presents one assigned job's detail screen. Setting JobDetails feeds every derived text property,
 * rebuilds the section list through JobDetailsSectionsConverter and raises change notifications
 * for all properties. Sections is shortened to four entries plus a "See more" item until a
 * ShowMoreMessage arrives through the subscription held between OnActivated and OnDeactivated.
 * UpdateData fetches the job again by key and either replaces JobDetails and raises DataUpdated,
 * or shows an error dialog and leaves the current job in place. The two call commands dial the
 * office or the first-day contact and show a dialog when the call cannot be placed.
 */
namespace Express.ViewModels.MyJobs
{
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using MvvmCross.Plugin.Messenger;
    using MvvmCross.ViewModels;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Express.CustomAttributes;
    using Express.Extensions;
    using Express.Helpers;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Messages;
    using Express.MobileApi.Dto.Interfaces.MyJobs;
    using Express.Models;
    using Express.Services.Data.Impl.Rest;
    using Express.Services.Dialog.Parameters;
    using Express.ViewModels.MyJobs.JobDetailsSection;
    using Core.Services.Data;

    [ScreenName("My Job Details")]
    public class MyJobDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised only after UpdateData has replaced JobDetails with a fetched job, never when the
        /// fetch fails.
        /// </summary>
        public event EventHandler DataUpdated;

        /// <summary>
        /// Threshold read by the Sections setter: a list with this many sections or fewer is shown
        /// in full without a "See more" item.
        /// </summary>
        readonly int COLLAPSED_SECTIONS_NUMBER = 4;
        private readonly IContactService _contactService;
        private readonly IRandomHopeImageService _randomHopeImageService;

        /// <summary>
        /// False means Sections is collapsed. The Sections setter recomputes it and OnShowMore sets
        /// it to true.
        /// </summary>
        private bool _showAllItems = false;
        private IEnumerable<MvxViewModel> _sections;
        private IAssignedDetailedJob _jobDetails;

        private string _hopeIcon;

        /// <summary>
        /// Holding the token keeps the ShowMoreMessage subscription alive, and disposing it in
        /// OnDeactivated ends the subscription, so expansion only reacts while the screen is
        /// active.
        /// </summary>
        private MvxSubscriptionToken _showMoreToken;

        public MyJobDetailsViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IContactService contactService,
            IRandomHopeImageService randomHopeImageService)

            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _contactService = contactService;
            _randomHopeImageService = randomHopeImageService;

            CallUsCommand = new MvxCommand(CallOffice);
            CallFirstDayReportPersonCommand = new MvxCommand(CallFirstDayReportPerson);

            // Chosen once per view model instance, so the icon stays the same across data
            // refreshes.
            HopeIcon = _randomHopeImageService.GetRandomHopeImageName(HopeImageStyle.RectangularTransparent);
        }

        public string DetailsButtonTitle => GetTranslation("Details");

        public string ScheduleButtonTitle => GetTranslation("Schedule");

        public string LocationButtonTitle => GetTranslation("Location");

        #region Basic Data

        public string PayRateLabelText => GetTranslation("CurrentHourlyPayRate").ToUpper();

        public string CurrentHoursLabelText => GetTranslation("CurrentHoursThisShift").ToUpper();

        #endregion

        #region Be Prepared

        public string BePreparedLabelText => GetTranslation("BePrepared");

        public string BePreparedShortDescriptionText => GetTranslation("EverythingYouNeedToKnowBeforeStarting");

        public string RequiredEquipmentLabelText => GetTranslation("RequiredEquipment");

        public string GuidelinesShortDescriptionText => GetTranslation("GuidelinesYouMustFollowOnTheJob");

        #endregion

        #region Supervisor

        public string SupervisorLabelText => GetTranslation("Supervisor");

        #endregion

        #region Contract Term

        public string ContractTermLabelText => GetTranslation("AssignmentEstimatedDate");

        public string StartDateLabelText => GetTranslation("StartDate") + ":";

        #endregion

        #region Need help section

        public string NeedHelpLabelText => GetTranslation("NeedHelpOnYourWayToWork");

        public string ExpressConsultantLabelText => GetTranslation("ExpressConsultant");

        public string CallUsTitle => GetTranslation("CallUs");

        #endregion

        #region First day report

        public string FirstDayReportLabelText => GetTranslation("FirstDayReportTo");

        /// <summary>
        /// Yields false when JobDetails is null, because the null-conditional chain gives a null
        /// bool that the ?? turns into false. Otherwise it is true only when ReportToName is not
        /// empty.
        /// </summary>
        public bool ShowFirstDayReportSection => !JobDetails?.ReportToName.IsNullOrEmpty() ?? false;

        #endregion

        #region Binded data

        public string PayRate => JobDetails?.PayRate;

        public string CurrentHours
        {
            get
            {
                if (JobDetails == null) return string.Empty;

                // Casting TotalHours to int truncates rather than rounds. For example, 135 minutes
                // gives "2 h 15 min", and 1500 minutes gives "25 h 0 min" because days are not
                // split out.
                var currentShiftDuration = TimeSpan.FromMinutes(JobDetails.ThisShiftDuration);
                return $"{(int)currentShiftDuration.TotalHours} h {currentShiftDuration.Minutes} min";
            }
        }

        public string SafetyEquipmentListText
        {
            get
            {
                // One check covers a null job, a null equipment list and an empty list: in each
                // case the comparison is not true, so the translated placeholder is returned.
                if (!(JobDetails?.RequiredEquipment?.Count() > 0))
                {
                    return GetTranslation("RequiredEquipmentEmpty");
                }

                return GetFormattedListString(JobDetails?.RequiredEquipment);
            }
        }

        public string SupervisorName => JobDetails?.SupervisorName;

        public string SupervisorJobTitle => JobDetails?.SupervisorTitle;

        public string ContractStartDate => JobDetails?.AssignmentStart.MonthDayYearDateFormat() ?? string.Empty;

        public ICommand CallUsCommand { private set; get; }

        public string FirstDayReportPersonName => JobDetails?.ReportToName;

        public string FirstDayReportPhoneNumber => JobDetails?.ReportToPhone?.FormatPhoneNumber(StringExtensions.PhoneNumberFormat.InParentheses);

        #endregion

        public ICommand CallFirstDayReportPersonCommand { private set; get; }

        public IEnumerable<MvxViewModel> Sections
        {
            get
            {
                // With fewer than five sections, after a ShowMoreMessage, or before any data
                // arrives, the stored list is returned unchanged.
                if (_showAllItems || _sections == null)
                {
                    return _sections;
                }
                var seeMoreItem = new ShowMoreJobDetailSectionViewModel
                {
                    SeeMoreText = GetTranslation("SeeMore")
                };

                // Builds a new list on every read. For example, six sections come back as the
                // first four plus the "See more" item, five entries in all.
                var sections = _sections.Take(4).ToList();
                sections.Add(seeMoreItem);

                return sections;
            }

            set
            {
                _sections = value;
                // Recomputed on every assignment, so a refresh that still yields more than four
                // sections collapses a list the user had expanded. Exactly four sections count as
                // short and are shown in full.
                _showAllItems = _sections.Count() <= COLLAPSED_SECTIONS_NUMBER;
                RaisePropertyChanged(() => Sections);
            }
        }

        public IAssignedDetailedJob JobDetails
        {
            get => _jobDetails;
            set
            {
                _jobDetails = value;
                // Sections is rebuilt before RaiseAllPropertiesChanged, so bindings that refresh
                // on the notification already read sections for the new job.
                Sections = JobDetailsSectionsConverter.Convert(_jobDetails);
                RaiseAllPropertiesChanged();
            }
        }

        public string HopeIcon
        {
            get { return _hopeIcon; }
            set { _hopeIcon = value; RaisePropertyChanged(() => HopeIcon); }
        }

        public override void OnActivated()
        {
            base.OnActivated();
            // Messages are delivered on the main thread, so OnShowMore can raise property changes
            // for bound views directly.
            _showMoreToken = MessengerService.SubscribeOnMainThread<ShowMoreMessage>(OnShowMore);
        }

        public override void OnDeactivated()
        {
            base.OnDeactivated();
            _showMoreToken?.Dispose();
            _showMoreToken = null;
        }

        void OnShowMore(ShowMoreMessage message)
        {
            // Expands the list for any ShowMoreMessage, whatever it contains, until the next
            // Sections assignment collapses it again.
            _showAllItems = true;
            RaisePropertyChanged(() => Sections);
        }

        private void CallOffice()
        {
            // When no job is loaded, a null number is passed. A false result from the contact
            // service is the only path to the error dialog.
            if (!_contactService.CallPhoneNumber(_jobDetails?.OfficePhone))
            {
                ShowErrorDialog("NoPhoneOrEmailMessage");
            }
        }

        private void CallFirstDayReportPerson()
        {
            if (!_contactService.CallPhoneNumber(_jobDetails?.ReportToPhone))
            {
                ShowErrorDialog("NoPhoneOrEmailMessage");
            }
        }

        /// <summary>
        /// The argument is a translation key, and its translated text becomes the dialog title. The
        /// returned task is not awaited, so the command returns before the dialog closes.
        /// </summary>
        private void ShowErrorDialog(string title)
        {
            var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                                        .AddTitle(GetTranslation(title));
            ProcessHUDService.ShowDialogAsync(parametersBuilder.Build(), "");
        }

        private string GetFormattedListString(IEnumerable<string> list)
        {
            // Each entry gets its own bulleted line. For example, ["Helmet", "Gloves"] gives "•
            // Helmet\n• Gloves" with no trailing newline.
            return string.Join("\n", list.Select(s =>
            {
                return $"• {s}";
            }));
        }

        /// <summary>
        /// JobDetails must already be set, because its Key selects the job to fetch. A live request
        /// asks for Live mode, and any other request uses Auto.
        /// </summary>
        public override async Task UpdateData(bool live = false)
        {
            await base.UpdateData(live);

            var response = await DataContext.MyJobsService
                                            .GetMyJob(
                                                JobDetails.Key,
                                                live ? CachedRequestMode.Live : CachedRequestMode.Auto);

            // On failure a dialog is built from the returned error and the method returns, so
            // JobDetails keeps its old value and DataUpdated is not raised.
            if (!DtoExtensions.ResponsesContainValue(out Error error, response))
            {
                await ProcessHUDService.ShowDialogAsync
                    (error.CreateInstabugErrorParameter(GetScreenName()), "");
                return;
            }

            JobDetails = response.Value;

            DataUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
