/*
 * Drives the Android app through the DroidHost driver to cover a diary's detail page. One test
 * seeds a diary through the core, likes it from its journal row, edits it and changes the like.
 * Another opens a followed member's diary from a link received before sign-in. The third saves a
 * camera photo and checks that it survives a restart. Each step taps or selects a view by id, then
 * waits up to twenty seconds on a condition, passing d.Show() so that a timeout prints the screen.
 * Server state lives in TestServer.Store, which the tests seed and read directly.
 */
using System;
using System.IO;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Widget;
using galratro.domain;
using galratro.droid;
using Xunit;

namespace Galratro.Tests
{
    public class DroidDiaryDetailTests
    {
        [Fact]
        public void ADiaryOpenedFromTheDiaryTabIsEditedLikedAndItsLikesListed()
        {
            var core = Run.SignedIn();
            var d = DroidHost.Current;
            // Dating the diary five minutes back puts it in the past, and its comment park is the
            // text the detail's txtNoteActivity is matched against further down.
            var diary = new HealthDiary { diary_id = Guid.NewGuid().ToString(), hid = core.CurrentUser.Hid, date_time = DateTime.UtcNow.AddMinutes(-5), emotion_id = "2", activity = new DiaryActivity { type = "walk", time = 30, comment = "park" } };
            Run.Call(h => core.updateDiary(diary, core.CurrentUser, h));
            DroidHost.LogInHome(d, core.CurrentUser.Account, "secret123");

            DroidHost.OpenDiaryTab(d, "TabHost");
            // The diary tutorial covers the tab the first time it opens and has to be dismissed
            // before the list takes taps.
            Assert.True(d.WaitFor(() => d.Find("tutorialBtnOk") != null, 20000), d.Show());
            d.Tap("tutorialBtnOk");
            // The diary is later selected at position 1, so the wait asks for more than one child
            // to be sure that row exists.
            Assert.True(d.WaitFor(() => (d.Find("lvDiary") as RecyclerView)?.ChildCount > 1, 20000), d.Show());
            // the list row's like opens its emotion list; picking one likes the diary
            d.Tap("imgLike");
            d.Select("rvLike", 2);
            // A count of 1 is the only sign that the like from the row was stored.
            Assert.True(d.WaitFor(() => (d.Find("txtTotalLike") as TextView)?.Text == "1", 20000), d.Show());
            d.Select("lvDiary", 1);
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("txtNoteActivity") as TextView)?.Text == "park", 20000), d.Show());

            // The detail's toolbar button opens the editor, which must arrive filled with the
            // stored comment before it is changed.
            d.Tap("toolbarButton");
            Assert.True(d.WaitFor(() => d.Current is DiaryNewEditActivity && (d.Find("edtActivityComment") as EditText)?.Text == "park", 20000), d.Show());
            d.Type("edtActivityComment", "lake");
            d.Tap("btnSave");
            // Seeing lake on the detail shows that the save went through and that the detail
            // reloaded the diary rather than keeping its old copy.
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("txtNoteActivity") as TextView)?.Text == "lake", 20000), d.Show());

            d.Tap("imgLike");
            d.Select("rvLike", 1);
            // the count stays 1 when a like is changed, so wait for the icon the reloaded diary gives
            Assert.True(d.WaitFor(() => (d.Find("imgLike") as ImageView)?.ImageResourceName == "like_small_happy", 20000), d.Show());
            // Tapping the count opens the like list, where Show() must list the liking member and
            // the new icon's resource name in parentheses.
            d.Tap("txtTotalLike");
            Assert.True(d.WaitFor(() => d.Current is DiaryLikeListActivity && d.Show().Contains("Tester") && d.Show().Contains("(like_small_happy)"), 20000), d.Show());
        }

        [Fact]
        public void ALinkToTheDiaryOfAFollowedMemberOpensThatDiaryAfterSignIn()
        {
            var followed = Run.Member();
            var family = Run.Member(purpose: "1");
            Run.Follow(family.Hid, followed.Hid);
            // The N format gives 32 hex digits without hyphens, so each run stores its diary under
            // an id of its own.
            var id = "link-" + Guid.NewGuid().ToString("N");
            // The diary is added straight into the server store, belonging to the followed member,
            // with an ISO UTC time, no likes and no messages, so only the link can lead the family
            // member to it.
            TestServer.Store.Add("diaries", "{ \"diary_id\": \"" + id + "\", \"hid\": \"" + followed.Hid + "\", \"state\": \"default\", \"date_time\": \""
                + DateTime.UtcNow.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ssZ") + "\", \"activity\": { \"type\": \"ACTIVITY_MODERATED\", \"time\": \"45\", \"comment\": \"park\" }, \"like_emotions\": [], \"message\": [] }");
            var d = DroidHost.Start();
            // the link (as a notification or a device's link hands it on) waits for the sign-in
            galratro.droid.ApplicationCore.instance.handleOpenUrl("galratro://diary?hid=" + followed.Hid + "&diaryId=" + id);
            DroidHost.LogInHome(d, family.Account, "secret123");
            // the followed member's diary opens; no "no longer followed" notice
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("txtNoteActivity") as TextView)?.Text == "park", 20000), d.Show());
        }

        [Fact]
        public void ADiarySavedWithACameraPhotoShowsThatPictureInItsDetailAfterARestart()
        {
            var m = Run.Member(purpose: "3");
            // Each run gets its own temporary storage folder. Passing the same path to Start again
            // below gives the restarted app the files the first run left.
            var storage = Path.Combine(Path.GetTempPath(), "galratro-droid-tests", Guid.NewGuid().ToString("N"));
            var d = DroidHost.Start(storage);
            DroidHost.LogInTabs(d, m.Account, "secret123");
            DroidHost.OpenDiaryTab(d, "Tabs");
            Assert.True(d.WaitFor(() => d.Find("toolbar_button") != null, 20000), d.Show());
            d.Tap("toolbar_button");
            Assert.True(d.WaitFor(() => d.Current is DiaryNewEditActivity && d.Find("btnDietPhoto") != null), d.Show());
            d.Tap("btnDietPhoto");
            // The photo dialog's second entry is the camera source, which this test relies on.
            d.Select("dialog", 1);
            d.Tap("btnSave");
            // the save uploads the photo and then deletes the device's copy: the restarted app has only the server's
            Assert.True(d.WaitFor(() => TestServer.Store.Get("photos")?.Any(f => (string)f["hid"] == m.Hid) == true, 20000), d.Show());

            // Starting again on the same storage stands for an app restart, so the detail can only
            // get the picture from the server.
            d = DroidHost.Start(storage);
            // The restarted app must restore the member from its stored session before the diary
            // tab can list anything.
            Assert.True(d.WaitFor(() => ApplicationCore.instance.CurrentUser?.Hid == m.Hid, 20000), d.Show());
            DroidHost.OpenDiaryTab(d, "Tabs");
            Assert.True(d.WaitFor(() => (d.Find("lvDiary") as RecyclerView)?.ChildCount > 1, 20000), d.Show());
            d.Select("lvDiary", 1);
            // the camera's 640x480 picture at the detail's sample size, not the 1x1 placeholder
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("firstImage") as ImageView)?.ImageBitmap?.Width == 320, 20000), d.Show());
        }
    }
}
