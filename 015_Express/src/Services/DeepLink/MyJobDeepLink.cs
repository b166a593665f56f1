/*
 * Resolves a deep link to one of the user's jobs. It switches the tab bar to the jobs section,
 * then loads the job details and the time card for the week while a spinner is shown. On success
 * it keeps the navigation parameters for the job screen. FetchData must run before
 * ProcessNavigation, which only uses the parameters FetchData stored. Failures end in an error
 * dialog and a false result.
 */
using System;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Constants;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Resources;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.ViewModels;
using Express.ViewModels.MyJobs;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using TimeHelpers = Express.Helpers.TimeHelpers;

namespace Express.Services.DeepLink
{
    public class MyJobDeepLink : DeepLinkBase, IResolvableDeepLink
    {
        protected readonly IDataContext _dataContext;
        protected readonly IPresenterHelper _presenterHelper;
        protected readonly IProcessHUDService _processHUDService;
        protected readonly IMvxMessenger _messenger;

        private readonly int _jobId;
        private string _key;
        /// <summary>
        /// Stays DateTime.MinValue when the link is built with a job id, which FetchData treats as
        /// today.
        /// </summary>
        private readonly DateTime _beginningOfWeek;
        private MyJobState _jobState;
        private MyJobParameters _myJobParameters;

        public MyJobDeepLink(
            IDataContext dataContext,
            IPresenterHelper presenterHelper,
            IProcessHUDService processHUDService,
            IMvxMessenger messenger,
            int jobId,
            MyJobState jobState)
        {
            _dataContext = dataContext;
            _presenterHelper = presenterHelper;
            _processHUDService = processHUDService;
            _messenger = messenger;
            _jobId = jobId;
            _jobState = jobState;
        }
   
        public MyJobDeepLink(
            IDataContext dataContext,
            IPresenterHelper presenterHelper,
            IProcessHUDService processHUDService,
            IMvxMessenger messenger,
            string key,
            DateTime beginningOfWeek,
            MyJobState jobState)
        {
            _dataContext = dataContext;
            _presenterHelper = presenterHelper;
            _processHUDService = processHUDService;   
            _messenger = messenger;
            _key = key;
            _beginningOfWeek = beginningOfWeek;
            _jobState = jobState;
        }

        public async Task<bool> FetchData()
        {
            _messenger.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.MyJobs, true));

            var processDialog = _processHUDService.ShowDialog(new SpinnerDialogParameters(Resources.General.Loading));

            // A missing week start falls back to today. The time-card request passes that date
            // with Monday to TimeHelpers.BeginningOfWeek, while SelectedDate keeps the unadjusted
            // date.
            var timesheetDate = _beginningOfWeek == DateTime.MinValue ? DateTime.Today : _beginningOfWeek;
            
            // Both requests use CachedRequestMode.Auto and run one after the other, not in
            // parallel.
            var jobDetailsResult = await _dataContext.MyJobsService.GetMyJob(_key, CachedRequestMode.Auto);

            var timeCardResult = await _dataContext.TimeCardService.GetTimeCard(new TimeCardParams() {Key = _key, BeginningOfWeek = TimeHelpers.BeginningOfWeek(timesheetDate, DayOfWeek.Monday)}, CachedRequestMode.Auto);

            // The spinner is hidden before the results are checked, so any error dialog appears on
            // its own.
            _processHUDService.HideDialog(processDialog);

            // Navigation parameters are built only when both responses carry values; the overtime
            // policy is taken from the job details.
            if (DtoExtensions.ResponsesContainValue(new Response[] {jobDetailsResult, timeCardResult}))
            {
                _myJobParameters = new MyJobParameters
                {
                    InitialJobState = _jobState,
                    Job = jobDetailsResult.Value,
                    TimeCard = timeCardResult.Value,
                    SelectedDate = timesheetDate,
                    OvertimePolicy = jobDetailsResult.Value.OvertimePolicy
                };     
                return true;
            }
            
            // In both failure branches the dialog is built from the job-details error, including
            // when only the time card lacks a value.
            if (jobDetailsResult.Value == null)
            {
                var parameters = new AsyncErrorDialogParametersBuilder().AddError(jobDetailsResult.Error).Build();
                await _processHUDService.ShowDialogAsync(parameters);
                return false;
            }

            var builder = new AsyncErrorDialogParametersBuilder().AddError(jobDetailsResult.Error);

            await _processHUDService.ShowDialogAsync(builder.Build());
            return false;
        }


        /// <summary>
        /// Shows MyJobViewModel with the parameters from FetchData; they are null if FetchData has
        /// not succeeded.
        /// </summary>
        public override async void ProcessNavigation(BaseViewModel currentViewModel)
        {
            currentViewModel.ShowViewModelWithCustomParameters<MyJobViewModel>(_myJobParameters);
        }
    }
}
