/*
 * Signs the seeded user in, edits time cards while the network override is set to none, and checks
 * that each update is answered as Cached and leaves the server unchanged. Once the override is
 * back to Internet and synchronization runs, the held edits must reach the server store. Cards are
 * read live, edited as JSON and turned back into the model, so only the changed hours differ from
 * what the server holds.
 */
using System;
using System.Linq;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Services.Data.Impl.Rest;
using Express.Services.Synchronization;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xunit;

namespace Express.Tests
{
    public class TimesheetTests
    {
        [Fact]
        public void HoursEditedOfflineReachTheServerWhenTheNetworkIsBack()
        {
            // Seeds.WithTimeCard gives the server a card for Seeds.JobKey whose first day holds 8
            // hours, as the assertion after the offline update confirms.
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s)))
            {
                var timeCards = host.SignIn().TimeCardService;
                var week = new TimeCardParams { Key = Seeds.JobKey, BeginningOfWeek = Seeds.BeginningOfWeek };
                // Live mode reads from the server, and round-tripping through JObject lets one
                // day's hours change without building a TimeCard by hand.
                var json = JObject.FromObject(host.Run(timeCards.GetTimeCard(week, CachedRequestMode.Live)).Value);
                json["Days"][0]["Hours"] = 7;
                // This is a reference into the server store's JSON, so reading it after the
                // offline update shows whether anything reached the server.
                var stored = host.Server.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey];

                EssentialsHost.NetworkOverride = NetworkAccess.None;
                var offline = host.Run(timeCards.UpdateTimeCard(new UpdatedTimeCardParams { TimeCard = json.ToObject<Express.Models.TimeCard.TimeCard>() }, week));
                // With no network the update is expected to be kept locally and answered with the
                // Cached type, while the stored first day stays at 8.
                Assert.Equal(ResponseType.Cached, offline.Type);
                Assert.Equal(8, (int)stored["Days"][0]["Hours"]);

                EssentialsHost.NetworkOverride = NetworkAccess.Internet;
                host.Run(host.Resolve<ISynchronizationService>().SynchronizeDataIfNeededAsync());
                // Synchronization is awaited, but the server write is still polled for up to 15
                // seconds, until day one reads 7.
                Assert.True(host.WaitForServer(() => (int)host.Server.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey]["Days"][0]["Hours"] == 7, 15000));
            }
        }

        [Fact]
        public void TwoWeeksEditedOfflineBothReachTheServer()
        {
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s)))
            {
                var timeCards = host.SignIn().TimeCardService;
                var week = new TimeCardParams { Key = Seeds.JobKey, BeginningOfWeek = Seeds.BeginningOfWeek };
                // Moving BeginningOfWeek back 7 days gives the previous week's start for the same
                // job.
                var lastWeek = new TimeCardParams { Key = Seeds.JobKey, BeginningOfWeek = Seeds.BeginningOfWeek.AddDays(-7) };
                var json = JObject.FromObject(host.Run(timeCards.GetTimeCard(week, CachedRequestMode.Live)).Value);
                json["Days"][0]["Hours"] = 7;
                // last week's card: the same Monday a week earlier, 6 hours
                var lastJson = (JObject)json.DeepClone();
                foreach (var date in lastJson.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Date).ToList())
                {
                    // Every date token is shifted, not only the week's start, so each day in the
                    // clone moves with its week; a day 7 days after the start stays 7 days after
                    // the new start.
                    date.Value = ((DateTime)date).AddDays(-7);
                }
                lastJson["Days"][0]["Hours"] = 6;

                EssentialsHost.NetworkOverride = NetworkAccess.None;
                try
                {
                    Assert.Equal(ResponseType.Cached, host.Run(timeCards.UpdateTimeCard(new UpdatedTimeCardParams { TimeCard = json.ToObject<Express.Models.TimeCard.TimeCard>() }, week)).Type);
                    Assert.Equal(ResponseType.Cached, host.Run(timeCards.UpdateTimeCard(new UpdatedTimeCardParams { TimeCard = lastJson.ToObject<Express.Models.TimeCard.TimeCard>() }, lastWeek)).Type);
                }
                finally
                {
                    EssentialsHost.NetworkOverride = NetworkAccess.Internet;
                }
                host.Run(host.Resolve<ISynchronizationService>().SynchronizeDataIfNeededAsync());

                var stored = host.Server.Store.Accounts[Seeds.User].TimeCards;
                // Both edits must arrive, so neither queued update may replace the other. The
                // current week stays under the plain job key, while the earlier week is expected
                // under the job key followed by "@" and its start date in year-month-day form.
                Assert.True(host.WaitForServer(() => (int)stored[Seeds.JobKey]["Days"][0]["Hours"] == 7
                    && stored.TryGetValue(Seeds.JobKey + "@" + lastWeek.BeginningOfWeek.ToString("yyyy-MM-dd"), out var last) && (int)last["Days"][0]["Hours"] == 6, 15000));
            }
        }
    }
}
