/*
 * A single object that exposes fifteen remote data services as properties, covering
 * authentication, location, lookups, offices, profile, jobs, time cards, messages, settings and
 * sweepstakes, so callers reach all of them through one context.
 */
using Express.Interfaces;
using Express.Services.Data;
using System.Threading.Tasks;

namespace Express.Core.Services.Data
{
    public interface IDataContext
    {
        /// <summary>
        /// The evidence is supplied through a setter rather than the constructor, so it can be
        /// provided after the context already exists.
        /// </summary>
        void SetValidDataContextUsageEvidence(IValidDataContextUsageEvidence evidence);

        IAuthenticationService AuthenticationService { get; }

        IGeoLocationService GeoLocationService { get; }

        IKeywordsService KeywordsService { get; }

        ILookupService LookupService { get; }

        IOfficesService OfficesService { get; }

        IProfileService ProfileService { get; }

        ISendPushNotificationTokenService PushNotificationTokenService { get; }

        IStatementsService StatementsService { get; }

        ITimeCardService TimeCardService { get; }

        ITimesheetService TimesheetService { get; }

        IJobsService JobsService { get; }

        IMyJobsService MyJobsService { get; }

        IMessagesService MessagesService { get; }

        IWebSettingsService WebSettingsService { get; }

        ISweepstakeDataService SweepstakeDataService { get; }

        /// <summary>
        /// Cancellation is asynchronous, so it is only known to have completed once the returned
        /// task is awaited.
        /// </summary>
        Task CancelRunningOperationsAsync();
    }
}
