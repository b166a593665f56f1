using System;
using Google.Android.Material.Tabs;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>The messages tab: a message's details, marked read on the server.</summary>
    public class DroidMessagesTests
    {
        [Fact]
        public void OpeningAMessageShowsItAndMarksItRead()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s).Notifications.Add(new JObject
            {
                ["MessageId"] = 5, ["Type"] = 13, ["Status"] = 1, ["Title"] = "Your pay statement is ready", ["Body"] = "See Profile", ["CreatedAt"] = DateTime.Today
            })))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(3).Select();
                var list = host.App.Find<MvxRecyclerView>("menuItemsRecyclerView");
                // the anonymous (empty) list cached before sign-in can stay until the cache updater's next round (60 s)
                Assert.True(host.App.WaitFor(() => list.ChildCount == 1, 65000), host.App.Show());

                list.GetChildAt(0).PerformClick();
                Assert.True(host.App.WaitFor(() => host.App.Find("message_details_body")?.IsShown == true), host.App.Show());
                Assert.Contains("\"See Profile\"", host.App.Show());
                Assert.Equal(2, (int)host.Server.Store.Accounts[Seeds.User].Notifications[0]["Status"]);
            }
        }
    }
}
