using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Services.Data.Impl.Rest;
using Express.Services.Synchronization;
using Express.ViewModels.MyJobs;
using MvvmCross.Navigation;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xunit;

namespace Express.Tests
{
    public class TimesheetTests
    {
        [Fact]
        public async Task SubmittingTheWeekAfterConfirmingSendsItToTheOffice()
        {
            using (var host = new ExpressTestHost(s => Seeds.WithTimeCard(s)))
            {
                await host.SignInAsync();
                var data = host.DataContext();
                var summary = await data.TimesheetService.GetTimesheetWeekSummary(Seeds.JobKey, Seeds.BeginningOfWeek, CachedRequestMode.Live);
                var card = await data.TimeCardService.GetTimeCard(new TimeCardParams { Key = Seeds.JobKey, BeginningOfWeek = Seeds.BeginningOfWeek }, CachedRequestMode.Live);
                Assert.True(card.Succeed, card.Error?.Message);

                _ = host.Resolve<IMvxNavigationService>().Navigate<SubmitHoursViewModel, object>(new SubmitHoursParameters
                {
                    WeekSummary = summary.Value, TimeCard = card.Value, KeyForTimecard = Seeds.JobKey, Key = Seeds.JobKey,
                    BeginningOfWeek = Seeds.BeginningOfWeek, JobTitle = "Forklift Operator", IsActiveAssignment = true
                });
                var submit = await host.WaitFor<SubmitHoursViewModel>();
                submit.SubmitCommand.Execute(null);

                var confirm = await host.WaitFor<ConfirmTimesheetViewModel>();
                Assert.Contains($"I confirm the hours of {Seeds.JobKey} are correct.", confirm.Message);
                Assert.StartsWith("<html>", confirm.Message);
                confirm.OKCommand.Execute(null);

                var stored = host.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey];
                await ExpressTestHost.WaitUntil(() => stored["SubmittedAt"] != null);
                Assert.Equal(2, (int)stored["Days"][0]["Status"]);
                Assert.Equal(4, (int)stored["AttestationId"]);
            }
        }

        [Fact]
        public async Task HoursEditedOfflineReachTheServerWhenTheNetworkIsBack()
        {
            using (var host = new ExpressTestHost(s => Seeds.WithTimeCard(s)))
            {
                await host.SignInAsync();
                var data = host.DataContext();
                var week = new TimeCardParams { Key = Seeds.JobKey, BeginningOfWeek = Seeds.BeginningOfWeek };
                var card = (await data.TimeCardService.GetTimeCard(week, CachedRequestMode.Live)).Value;
                var json = JObject.FromObject(card);
                json["Days"][0]["Hours"] = 7;
                var edited = json.ToObject<Express.Models.TimeCard.TimeCard>();

                EssentialsHost.NetworkOverride = NetworkAccess.None;
                var offline = await data.TimeCardService.UpdateTimeCard(new UpdatedTimeCardParams { TimeCard = edited }, week);
                Assert.Equal(ResponseType.Cached, offline.Type);
                Assert.Equal(8, (int)host.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey]["Days"][0]["Hours"]);

                EssentialsHost.NetworkOverride = NetworkAccess.Internet;
                await host.Resolve<ISynchronizationService>().SynchronizeDataIfNeededAsync();

                await ExpressTestHost.WaitUntil(() => (int)host.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey]["Days"][0]["Hours"] == 7);
            }
        }
    }
}
