/*
 * Builds share titles and bodies for a pay statement, the app link, job offers and offices, and
 * passes them to the platform text share service. For jobs and offices, a first-name greeting
 * replaces the anonymous one when a signed-in account can be loaded, and a plural template is
 * chosen when more than one item is shared. Links come from web settings fetched through the data
 * context, with fixed fallback URLs when a setting is missing or empty. Each shared job and office
 * is also reported to analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Messages;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Plugin.Messenger;
using Serilog;
using Express.Configuration.AnalyticsConstants;

namespace Express.Services
{
    public class ShareService : IShareService
    {
        readonly IAccountService _accountService;
        readonly ITextShareService _textShareService;
        readonly IAnalyticsService _analyticsService;
        readonly IMvxMessenger _messenger;
        readonly ILogger _logger;

        public ShareService(IAccountService accountService, ITextShareService textShareService, IAnalyticsService analyticsService, IMvxMessenger messenger, ILogger logger)
        {
            _accountService = accountService;
            _textShareService = textShareService;
            _analyticsService = analyticsService;
            _messenger = messenger;
            _logger = logger;
        }

        public void SharePayStatement(PayStatement payStatement)
        {
            // The total uses the C currency format of the current culture, and the date goes
            // through the TimeHelpers month-day-year formatter.
            _textShareService.Share($"Pay statement",
                $"Pay statement {payStatement.CheckNumber} for {TimeHelpers.MonthDayYearDateFormat(payStatement.Timestamp)}; {payStatement.Total:C}",
                Resources.General.SharePayStatement);
        }

        public async Task ShareAppLink(IDataContext dataContext)
        {
            try
            {
                var shareAppLink = Resources.General.ShareAppLinkText;
                var shareAppTitle = Resources.General.ShareThisApp;
                var subject = Resources.General.ShareAppMessageSubject;
                // The null-conditionals make an empty settings response leave appLink null, which
                // then takes the fallback below.
                var appLink = (await dataContext.WebSettingsService.GetSettingsAsync())?.Value?.GetValue(SettingType.AppStoreApplicationUrl);

                if (appLink.IsNullOrEmpty())
                {
                    appLink = "http://www.jobsportal.example";
                }

                _textShareService.Share(subject, $"{shareAppLink}{appLink}", shareAppTitle);
            }
            catch (Exception ex)
            {
                // Any failure, including one from the settings call, is logged and swallowed. Only
                // an invalid refresh token is also broadcast, so the app can react to the lost
                // session.
                _logger.Error(ex.Message);
                if (ex is RefreshTokenInvalidException)
                {
                    _messenger.Publish(new RefreshTokenFailedMessage(this, true));
                }
            }
        }

        public async Task ShareJobOfferWithJobResponse(IEnumerable<IJobResponse> offers, IDataContext dataContext)
        {
            // Materialises the sequence once because it is walked three times below: for the
            // title, for the body and for analytics.
            var jobResponses = offers as IList<IJobResponse> ?? offers.ToList();
            var shareTitle = GetJobsShareTitleString(jobResponses);
            var jobsShareText = await GetJobsShareString(jobResponses, dataContext);

            _textShareService.Share(shareTitle, jobsShareText, Resources.General.ShareThisJob);

            // Analytics runs after the share call returns and sends one SharedJob event per job
            // id.
            foreach (var jobResponse in jobResponses.Select(x => x.Id))
            {
                _analyticsService.TrackUserFlow(UserFlowAction.SharedJob, jobResponse.ToString(), 0);
            }
        }

        public async Task ShareOfficesAsync(IEnumerable<IOffice> offices)
        {
            if (offices == null)
            {
                _logger.Error("List of offices is null");
                return;
            }

            var officesList = offices.ToList();
            // Zero or one office uses the singular template; only two or more switch to the plural
            // one.
            var shareMessage = officesList.Count() > 1
                ? Resources.General.ShareOfficesMessageAnonymousMany
                : Resources.General.ShareOfficesMessageAnonymousOne;

            if (_accountService.IsCurrentUserAuthenticated())
            {
                var account = await _accountService.GetCurrentAccount();

                // As in the jobs path, a null account from GetCurrentAccount keeps the anonymous
                // message.
                if (account != null)
                {
                    shareMessage = string.Format(officesList.Count() > 1
                        ? Resources.General.ShareOfficesMessageAuthenticatedMany
                        : Resources.General.ShareOfficesMessageAuthenticatedOne, account.FirstName);
                }
            }

            // branches collects the comma-separated office names that become the share title,
            // while sb collects the message body.
            var branches = new StringBuilder();
            var sb = new StringBuilder($"{shareMessage}{(global::System.Environment.NewLine)}");

            foreach (var office in officesList)
            {
                branches.Append(office.OfficeName ?? "");

                // Each office adds a blank line, then its name and URL, falling back to the portal
                // URL when none is set. The Trim below removes the trailing newline.
                sb.AppendLine($"{(global::System.Environment.NewLine)}{office.OfficeName} {office.OfficeUrl ?? "http://www.jobsportal.example"}");
                
                // Omits the separator after the last office, so distinct offices A and B give the
                // title "A, B".
                if (officesList.Last() != office)
                {
                    branches.Append(", ");
                }

                _analyticsService.TrackUserFlow(UserFlowAction.SharedOffice, office.SiteCtlNum.ToString(), 0);
            }

            _textShareService.Share(branches.ToString(), sb.ToString().Trim(), Resources.General.ShareThisOffice);
        }

        async Task<string> GetJobsShareString(ICollection<IJobResponse> offers, IDataContext dataContext)
        {
            var sb = new StringBuilder();
            // The same singular/plural and anonymous/first-name selection as for offices, here for
            // the opening line of the jobs body.
            var message = offers.Count() > 1
                ? Resources.General.ShareJobsMessageAnonymousMany
                : Resources.General.ShareJobsMessageAnonymousOne;

            if (_accountService.IsCurrentUserAuthenticated())
            {
                var account = await _accountService.GetCurrentAccount();

                if (account != null)
                {
                    message = string.Format(offers.Count() > 1
                        ? Resources.General.ShareJobsMessageAuthenticatedMany
                        : Resources.General.ShareJobsMessageAuthenticatedOne, account.FirstName);
                }
            }

            var baseUrl = await GetJobsBaseUrl(dataContext);

            sb.AppendLine(message);
            sb.AppendLine();

            foreach (var jobResponse in offers)
            {
                sb.AppendLine($"{jobResponse.Title} {baseUrl}{jobResponse.Id}");
                sb.AppendLine();
            }

            // Trim drops the blank line left after the last job.
            return sb.ToString().Trim();
        }

        async Task<string> GetJobsBaseUrl(IDataContext dataContext)
        {
            // Fetches settings separately from the app-link path. A missing or empty
            // JobLinkBaseUrl falls back to the fixed jobs URL.
            var response = await dataContext.WebSettingsService.GetSettingsAsync();
            var baseUrl = response?.Value?.GetValue(SettingType.JobLinkBaseUrl);

            return baseUrl.IsNullOrEmpty() ? "https://jobs.jobsportal.example/job/" : baseUrl;
        }

        string GetJobsShareTitleString(ICollection<IJobResponse> offers)
        {
            var sb = new StringBuilder();

            foreach (var offer in offers)
            {
                // A null title adds nothing but still gets its separator.
                sb.Append(offer.Title ?? "");

                if (offers.Last() != offer)
                {
                    sb.Append(", ");
                }
            }

            return sb.ToString();
        }
    }
}
