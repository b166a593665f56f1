/*
 * Turns three kinds of pending offline changes into backend requests: agreements, notification
 * deletions and preferred availability. Agreements go through ValueConverter. Each pending
 * notification becomes a DeleteNotificationParams carrying its MessageId. Each availability row is
 * copied field by field into an AvailabilityParams. All requests share one list and are sent in
 * that order. After they succeed, FinalizeSynchronizationRequests deletes the pending rows of all
 * three types from the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Converters;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Persistence.Impl.Models.Profile;
using Express.Core.Services.Persistence.Models.Notifications;

namespace Express.Services.Synchronization.Impl.Providers
{
    /// <inheritdoc />
    public class JobApplicationsSynchronizationProvider : BaseSynchronizationProvider
    {
        /// <inheritdoc />
        public override async Task FinalizeSynchronizationRequests(IDatabaseContext databaseContext)
        {
            //Removing all agreements from the db because after syncing they are not required anymore, we use the online stored records instead.
            await databaseContext.DatabaseService.RemoveSynchronizationPending<SQLiteAgreement>();
            // Pending notification deletions are removed once their delete requests have been
            // sent.
            await databaseContext.DatabaseService.RemoveSynchronizationPending<SQLiteNotificationWithPayload>();
            // Pending availability rows are removed as well, so the same availability is not sent
            // again on the next run.
            await databaseContext.DatabaseService.RemoveSynchronizationPending<SQLitePreferredAvailability>();
        }

        /// <inheritdoc />
        public override async Task<ICollection<IEndpointDefinition>> PrepareRequests(IDatabaseContext databaseContext)
        {
            // Send order follows insertion order: agreements, then deletions, then availabilities.
            // A non-conflict failure on any request throws, and the requests after it are never
            // sent.
            var requests = new List<IEndpointDefinition>();

            //Get the Agreements
            var savedAgreements = await databaseContext.DatabaseService.GetSynchronizationPending<SQLiteAgreement>();
            var agreementRequests = new List<AgreementParams>();
            // The null-conditional turns a null query result into a null list, which the check
            // below handles. The empty list created above is simply replaced.
            agreementRequests = savedAgreements?.Select(sql => ValueConverter.Convert<AgreementParams>(sql)).ToList();
            // Agreements are added only when at least one converted request exists.
            if (agreementRequests != null && agreementRequests.Any())
                requests.AddRange(agreementRequests);

            //Get the notifications
            var savedNotifications = await databaseContext.DatabaseService.GetSynchronizationPending<SQLiteNotificationWithPayload>();
            var notificationRequests = new List<int>();
            // Yields one id per pending notification. For example, rows with MessageId 5 and 9
            // give two delete requests, one with Id 5 and one with Id 9.
            notificationRequests = savedNotifications.Select(sql=> sql.MessageId).ToList();
            foreach (var request in notificationRequests)
            {
                // Each id becomes a separate request, so each deletion is its own HTTP call.
                requests.Add(new DeleteNotificationParams() { Id = request });
            }

            //Get the Availabilities
            var savedAvailabilities = await databaseContext.DatabaseService.GetSynchronizationPending<SQLitePreferredAvailability>();

            //Loop through the savedAvailabilities and convert to request
            foreach (var savedAvailability in savedAvailabilities)
            {
                // Every pending availability row becomes its own request with every field copied
                // across. ReferralSource is cast to ListItem to fit the request type.
                var availability = new AvailabilityParams()
                {
                    Id = savedAvailability.Id,
                    CurrentlyEmployed = savedAvailability.CurrentlyEmployed,
                    MinimumIncome = savedAvailability.MinimumIncome,
                    EmploymentTypeEither = savedAvailability.EmploymentTypeEither,
                    EmploymentTypePartTime = savedAvailability.EmploymentTypePartTime,
                    EmploymentTypeFullTime = savedAvailability.EmploymentTypeFullTime,
                    Overtime = savedAvailability.Overtime,
                    Sunday = savedAvailability.Sunday,
                    Saturday = savedAvailability.Saturday,
                    Friday = savedAvailability.Friday,
                    Thursday = savedAvailability.Thursday,
                    Wednesday = savedAvailability.Wednesday,
                    Tuesday = savedAvailability.Tuesday,
                    Monday = savedAvailability.Monday,
                    TwelveHourShift = savedAvailability.TwelveHourShift,
                    RotatingShift = savedAvailability.RotatingShift,
                    MidnightShift = savedAvailability.MidnightShift,
                    EveningShift = savedAvailability.EveningShift,
                    DayShift = savedAvailability.DayShift,
                    ReferralSource = (ListItem)savedAvailability.ReferralSource,
                    RecentApplications = savedAvailability.RecentApplications,
                    StaffingServiceCompanies = savedAvailability.StaffingServiceCompanies,
                    StaffingServiceNames = savedAvailability.StaffingServiceNames,
                    StaffingService = savedAvailability.StaffingService,
                    ExpectedIncome = savedAvailability.ExpectedIncome
                };
                requests.Add(availability);
            }

            // An empty list, meaning nothing is pending in any of the three tables, makes
            // SynchronizationService skip sending and finalizing for this provider.
            return requests;
        }
    }
}
