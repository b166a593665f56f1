using System;
using System.Linq;
using galratro.application;
using galratro.domain;
using Xunit;

namespace Galratro.Tests
{
    public class RelationTests
    {
        [Fact]
        public void FamilyRelationsAreAddedSortedAndRemoved()
        {
            var mother = Run.SignedIn();
            var father = Run.SignedIn();
            var core = Run.SignedIn();
            Run.Call(h => core.addRelation(mother.CurrentUser.Hid, "2", h));
            Run.Call(h => core.addRelation(father.CurrentUser.Hid, "1", h));
            Assert.Equal(new[] { mother.CurrentUser.Hid, father.CurrentUser.Hid }, core.RelatedUsers.Select(u => u.Hid));

            Run.Call(h => core.sortRelation(core.RelatedUsers.Reverse().ToList(), h));
            Assert.Equal(new[] { father.CurrentUser.Hid, mother.CurrentUser.Hid }, core.RelatedUsers.Select(u => u.Hid));

            Run.Call(h => core.removeRelation(father.CurrentUser.Hid, h));
            Assert.Equal(mother.CurrentUser.Hid, core.RelatedUsers.Single().Hid);
            Assert.True(core.hasRelatedUser(mother.CurrentUser.Hid));
            Assert.NotNull(Run.Failure(h => core.addRelation("no-such-user", "1", h)));
        }

        [Fact]
        public void HomeOverviewShowsTheLatestReadingsAndMessagesArrive()
        {
            var core = Run.SignedIn();
            var hid = core.CurrentUser.Hid;
            TestServer.Store.Add("readings." + hid + ".bp", "{ \"id\": \"1\", \"date_time\": \"2024-01-01T08:00:00Z\", \"sys\": \"118\", \"dia\": \"76\" }");
            TestServer.Store.Add("readings." + hid + ".bp", "{ \"id\": \"2\", \"date_time\": \"2024-01-02T08:00:00Z\", \"sys\": \"131\", \"dia\": \"84\" }");
            TestServer.Store.Add("messages." + hid, "{ \"id\": \"m1\", \"date_time\": \"2024-01-02T09:00:00Z\", \"header\": \"Hello\" }");

            core.getUserOverview(core.CurrentUser, core.CurrentUser.Token).Wait();
            Assert.Equal(131, core.CurrentUser.Overview.bpdata.sys);

            var messages = (System.Collections.Generic.IList<HealthMessage>)Run.Call(h => core.getMessageList(hid, 1, h));
            Assert.Equal("Hello", messages.Single().header);
            Run.Call(h => core.setMessageRead("m1", h));
            Assert.True((bool)TestServer.Store.Get("messages." + hid + "[0].read"));
        }
    }
}
