/*
 * Tests the core's family relations, which are added, reordered by sortRelation, removed, and
 * refused for an unknown hid; and checks that HomeViewModel, for a member following nobody, raises
 * Loaded by the time the latest messages arrive.
 */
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
            var mother = Run.Member();
            var father = Run.Member();
            // The two members exist before the core signs in as a third, new member who then
            // follows them.
            var core = Run.SignedIn();
            Run.Call(h => core.addRelation(mother.Hid, "2", h));
            Run.Call(h => core.addRelation(father.Hid, "1", h));
            Assert.Equal(new[] { mother.Hid, father.Hid }, core.RelatedUsers.Select(u => u.Hid));

            // The reversed list is sent as the new order, and RelatedUsers follows it.
            Run.Call(h => core.sortRelation(core.RelatedUsers.Reverse().ToList(), h));
            Assert.Equal(new[] { father.Hid, mother.Hid }, core.RelatedUsers.Select(u => u.Hid));

            Run.Call(h => core.removeRelation(father.Hid, h));
            Assert.Equal(mother.Hid, core.RelatedUsers.Single().Hid);
            Assert.True(core.hasRelatedUser(mother.Hid));
            // An hid no member has makes addRelation fail instead of adding a row.
            Assert.NotNull(Run.Failure(h => core.addRelation("no-such-user", "1", h)));
        }

        [Fact]
        public void TheHomeOfAMemberNotFollowingFamilyEndsLoadingOnceTheMessagesArrive()
        {
            var core = Run.SignedIn();
            var home = new HomeViewModel(core) { Owner = core.CurrentUser };
            var loaded = false;
            var updated = new System.Threading.ManualResetEventSlim();
            home.Loaded += (s, e) => loaded = true;
            home.MessageUpdated += (s, e) => updated.Set();
            home.getLatestMessage();
            Assert.True(updated.Wait(20000));
            // Loaded has already been raised when MessageUpdated fires.
            Assert.True(loaded);
        }
    }
}
