/*
 * Checks that a notification deletion reaches the server store. It also checks that the deep-link
 * factory picks a link type from the URI's host and path, returning null for an unknown host.
 */
using System;
using Express.Services.Data.Impl.Rest;
using Express.Services.DeepLink;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    public class MessagesTests
    {
        [Fact]
        public void ADeletedMessageLeavesTheServer()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s).Notifications.Add(new JObject
            {
                ["MessageId"] = 5, ["Type"] = 13, ["Status"] = 1, ["Title"] = "Your pay statement is ready", ["Body"] = "See Profile", ["CreatedAt"] = DateTime.Today
            })))
            {
                var messages = host.SignIn().MessagesService;
                // A live read confirms the single seeded notification is there before it is
                // deleted.
                Assert.Single(host.Run(messages.GetNotifications(CachedRequestMode.Live)).Value);

                Assert.True(host.Run(messages.DeleteNotification(5)).Succeed);
                Assert.Empty(host.Server.Store.Accounts[Seeds.User].Notifications);
            }
        }

        [Theory]
        [InlineData("https://jobs.staffing.example/job/2", typeof(JobDeepLink))]
        [InlineData("express://myjob/location/job/" + Seeds.JobKey, typeof(MyJobDeepLink))]
        [InlineData("https://elsewhere.example/job/2", null)]
        public void ADeepLinkIsReadByItsHostAndPath(string link, Type expected)
        {
            using (var host = new DroidTestHost(s => { Seeds.JobsAndOffices(s); Seeds.WithJob(s); }))
            {
                // The factory is resolved only after the app has started and shown the tour.
                host.WaitForActivity<Express.Droid.Views.TourGetStartedView>();
                // The null-conditional GetType lets the unknown-host case compare null with null.
                Assert.Equal(expected, host.Resolve<IDeepLinkFactory>().CreateDeepLink(new Uri(link))?.GetType());
            }
        }
    }
}
