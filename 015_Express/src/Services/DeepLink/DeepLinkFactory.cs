/*
 * Turns an incoming URL or push-notification payload into a deep-link object that performs the
 * navigation later. URLs are matched by host. The jobs host yields a JobDeepLink for a numeric id
 * taken from the last path segment. The myjob host with the location path yields a MyJobDeepLink
 * in the job-location state. Payloads are matched by interface type, and anything unrecognised
 * falls back to a profile link. The factory holds the shared services only to hand them to the
 * link it builds; it does no navigation itself.
 */
using System;
using System.Linq;
using Express.Core.Services.Data;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.ViewModels.MyJobs;
using MvvmCross.Plugin.Messenger;
using Serilog;

namespace Express.Services.DeepLink
{
    public class DeepLinkFactory : IDeepLinkFactory, IValidDataContextUsageEvidence
    {
        protected readonly IDataContext _dataContext;
        protected readonly ILocationService _locationService;
        protected readonly IPresenterHelper _presenterHelper;
        protected readonly IProcessHUDService _processHUDService;
        protected readonly IMvxMessenger _messenger;
        protected readonly ILogger _logger;

        public DeepLinkFactory(IDataContext dataContext, ILocationService locationService, IPresenterHelper presenterHelper, IProcessHUDService processHUDService, IMvxMessenger messenger, ILogger logger)
        {
            _dataContext = dataContext;
            // Right after storing the data context, the factory passes itself to it as the
            // IValidDataContextUsageEvidence it implements.
            _dataContext.SetValidDataContextUsageEvidence(this);
            _locationService = locationService;
            _presenterHelper = presenterHelper;
            _processHUDService = processHUDService;
            _messenger = messenger;
            _logger = logger;
        }

        public DeepLinkBase CreateDeepLink(Uri url)
        {
            // For a path such as /job/123, Uri.Segments is "/", "job/", "123", so the id is 123. A
            // path ending in a slash leaves "job/" as the last segment, which fails to parse.
            // After the log, the method falls through to the unsupported-URL branch and returns
            // null.
            if (url.Host == "jobs.staffing.example")
            {
                try
                {
                    // A null segment converts to 0 rather than throwing, so a link with no
                    // segments would open job 0. An out-of-range number throws OverflowException,
                    // which is caught and logged below.
                    var id = Convert.ToInt32(url.Segments.LastOrDefault());
                    return CreateJobDeepLink(id);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    _logger.Error("[DeepLinkFactory] Deeplink error: " + e.Message);
                }
            }
            
            if (url.Host == "myjob" && url.RelativePathByRemovingLastSegment() == "/location/job/")
            {
                var key = url.Segments.LastOrDefault();
                return CreateMyJobDeepLink(MyJobState.JobLocation, key);
            }
            _logger.Error("[DeepLinkFactory] Unsupported URL: " + url);
            return null;
        }

        public DeepLinkBase CreateDeepLink(IPayload payload)
        {
            // The timesheet test comes first, so a payload implementing both interfaces opens the
            // schedule. A null payload, or any other kind, opens the profile with popToRoot set.
            if (payload is ITimesheetPayload)
            {
                var timesheetPayload = payload as ITimesheetPayload;
                return CreateMyJobDeepLink(MyJobState.JobSchedule, timesheetPayload.Key, timesheetPayload.BeginningOfWeek);
            }
            
            if (payload is IAssignedJobPayload)
            {
                var assignedPayload = payload as IAssignedJobPayload;
                return CreateMyJobDeepLink(MyJobState.JobDetails, assignedPayload.Key);
            }
            
            return CreateProfileDeepLink(true);
        }
        
        private DeepLinkBase CreateJobDeepLink(int jobId)
        {
            return new JobDeepLink(_dataContext, _locationService, _presenterHelper, _processHUDService, _messenger, jobId);
        }
        
        private DeepLinkBase CreateMyJobDeepLink(MyJobState jobState, string key, DateTime beginningOfWeek = default(DateTime))
        {
            return new MyJobDeepLink(_dataContext, _presenterHelper, _processHUDService, _messenger, key, beginningOfWeek, jobState);
        }

        private DeepLinkBase CreateProfileDeepLink(bool popToRoot)
        {
            return new ProfileDeepLink(_messenger, popToRoot);
        }
    }
}
