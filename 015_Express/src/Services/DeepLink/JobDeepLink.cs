/*
 * Loads a single job by id and then opens it in the job details pager. FetchData publishes a
 * Search tab-bar message and shows a spinner around the fetch. On success it stores pager
 * parameters holding the one job and the current coordinates. A failed fetch shows an error dialog
 * through the callback and returns false. ProcessNavigation only reads the stored parameters, so
 * it relies on an earlier FetchData that returned true.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.Resources;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.ViewModels;
using Express.ViewModels.Search;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models.MetricsEvents;
using MvvmCross.Plugin.Messenger;

namespace Express.Services.DeepLink
{
    public class JobDeepLink : DeepLinkBase, IResolvableDeepLink
    {
        protected readonly IDataContext _dataContext;
        protected readonly ILocationService _locationService;
        protected readonly IPresenterHelper _presenterHelper;
        protected readonly IProcessHUDService _processHUDService;
        protected readonly IMvxMessenger _messenger;
        private readonly int _jobId;
        /// <summary>
        /// Set only by a successful FetchData; until then it is null and is passed as is to the
        /// modal.
        /// </summary>
        private JobDetailsPagerViewModel.JobDetailsPagerParameters _parameters;

        public JobDeepLink(IDataContext dataContext, ILocationService locationService, IPresenterHelper presenterHelper, IProcessHUDService processHUDService, IMvxMessenger messenger, int jobId)
        {
            _dataContext = dataContext;
            _locationService = locationService;
            _presenterHelper = presenterHelper;
            _processHUDService = processHUDService;
            _messenger = messenger;
            _jobId = jobId;
        }

        public async Task<bool> FetchData()
        {
            _messenger.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Search, false));
            var dialogId = _processHUDService.ShowDialog(new SpinnerDialogParameters(General.Loading));
            // The spinner is hidden after the fetch returns, with or without a job, and before the
            // location lookup starts.
            var job = await _dataContext.JobsService.GetJobByIdAsync(_jobId, async error => await OnGetJobsByIdFailed(error));
            _processHUDService.HideDialog(dialogId);
            if (job != null)
            {
                var jobs = new List<IJobResponse>();
                jobs.Add(job);
                // A null location leaves Coordinates null rather than failing.
                var location = await _locationService.GetCurrentLocationAsync();
                _parameters = new JobDetailsPagerViewModel.JobDetailsPagerParameters()
                {
                    Jobs = jobs,
                    Coordinates = location?.ToCoordinates()
                };
                return true;
            }
            return false;
        }

        /// <summary>
        /// CantFindJob is only the starting title; the error dialog parameters replace it for
        /// unsupported-network, no-connectivity and timeout errors.
        /// </summary>
        private async Task OnGetJobsByIdFailed(Error error)
        {
            var dialogParams = new AsyncErrorDialogParametersBuilder()
                .AddError(error)
                .AddTitle(General.CantFindJob)
                .Build();
            await _processHUDService.ShowDialogAsync(dialogParams);
        }

        public override async void ProcessNavigation(BaseViewModel currentViewModel)
        {
            currentViewModel.ShowViewModelAsModalWithCustomParameters<JobDetailsPagerViewModel>(_parameters);
        }
    }
}
