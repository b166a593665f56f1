/*
 * Shows the details of one interview. InitializeViewModel uses the company name as Title and wraps
 * each detail entry in a JobInterviewSectionViewModel, giving each one a call command so the
 * section can ask to dial a number. OnCall passes the number to the contact service and shows a
 * translated error message when the call cannot be placed.
 */
namespace Express.ViewModels.MyJobs
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using Serilog;
    using Express.CustomAttributes;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.MobileApi.Dto.Interfaces.Interviews;
    using Express.Services.Dialog.Parameters;
    using Express.ViewModels.MyJobs.JobInterviewsSection;
    using Core.Services.Data;

    [ScreenName("Interview Details")]
    public class MyJobInterviewDetailsViewModel : BaseViewModel
    {
        private readonly IContactService _contactService;
        private List<JobInterviewSectionViewModel> _sections;
        private string _title;

        #region public properties

        public List<JobInterviewSectionViewModel> Sections
        {
            get => _sections;
            set => SetProperty(ref _sections, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// A new command instance is created on every read, so each section built in
        /// InitializeSections holds its own command.
        /// </summary>
        public ICommand CallCommand => new MvxAsyncCommand<string>(OnCall);
        #endregion

        public MyJobInterviewDetailsViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService trackerService,
            ISettingsService settingsService,
            IParameterService parametersService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IContactService contactService) : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
            _contactService = contactService;
        }

        /// <summary>
        /// Must run before the view reads Title or Sections, which stay null until then. A null
        /// argument would throw on the first access.
        /// </summary>
        public void InitializeViewModel(IInterviewWithDetails interviewDetails)
        {
            Title = interviewDetails.CompanyName;
            InitializeSections(interviewDetails.Details);
        }

        private void InitializeSections(IEnumerable<IInterviewDetails> details)
        {
            // Null and empty inputs both yield an empty list rather than null, so a bound list
            // sees no items instead of a missing source.
            if (details == null || !details.Any())
            {
                Sections = new List<JobInterviewSectionViewModel>();
                return;
            }

            // The Select is lazy and runs once when the List constructor copies it, so each
            // section is built exactly once.
            var vms = details.Select(x => new JobInterviewSectionViewModel(x, CallCommand));

            Sections = new List<JobInterviewSectionViewModel>(vms);
        }

        private async Task OnCall(string phoneNumber)
        {
            if (!_contactService.CallPhoneNumber(phoneNumber))
            {
                string title = GetTranslation("NoPhoneOrEmailMessage");
                var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                                            .AddMessage(title);

                // ConfigureAwait(false) lets the continuation resume off the UI thread. No work
                // follows the await.
                await ProcessHUDService.ShowDialogAsync(parametersBuilder.Build(), "").ConfigureAwait(false);
            }
        }
    }
}
