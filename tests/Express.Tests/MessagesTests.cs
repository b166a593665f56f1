using System;
using System.Linq;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.DeepLink;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    public class MessagesTests
    {
        [Fact]
        public async Task AMessageIsReadThenDeleted()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s).Notifications.Add(new JObject
            {
                ["MessageId"] = 5, ["Type"] = 13, ["Status"] = 1, ["Title"] = "Your pay statement is ready", ["Body"] = "See Profile", ["CreatedAt"] = DateTime.Today
            })))
            {
                await host.SignInAsync();
                var messages = host.DataContext().MessagesService;

                var message = Assert.Single((await messages.GetNotifications(CachedRequestMode.Live)).Value);
                Assert.Equal("Your pay statement is ready", message.Title);
                Assert.Equal("notification_pay_statement", Express.Helpers.NotificationTypeHelper.Icon(message.Type));

                var read = await messages.MarkNotificationAsRead(5);
                Assert.True(read.Succeed, read.Error?.Message);
                Assert.Equal(2, (int)host.Store.Accounts[Seeds.User].Notifications[0]["Status"]);
                Assert.True((await messages.DeleteNotification(5)).Succeed);
                Assert.Empty(host.Store.Accounts[Seeds.User].Notifications);
            }
        }

        [Fact]
        public async Task DeepLinksOpenAJobOrAnAssignment()
        {
            using (var host = new ExpressTestHost(s => { Seeds.JobsAndOffices(s); Seeds.WithJob(s); }))
            {
                await host.SignInAsync();
                // A device that knows where it is.
                ((TestLocationService)host.Resolve<Express.Interfaces.ILocationService>()).Enabled = true;
                Xamarin.Essentials.EssentialsHost.Location = new Xamarin.Essentials.Location(35.5, -97.5);
                await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
                var factory = host.Resolve<IDeepLinkFactory>();

                var jobLink = Assert.IsType<JobDeepLink>(factory.CreateDeepLink(new Uri("https://jobs.staffing.example/job/2")));
                Assert.True(await jobLink.FetchData());
                Assert.IsType<MyJobDeepLink>(factory.CreateDeepLink(new Uri($"express://myjob/location/job/{Seeds.JobKey}")));
                Assert.Null(factory.CreateDeepLink(new Uri("https://elsewhere.example/job/2")));
            }
        }
    }
}
