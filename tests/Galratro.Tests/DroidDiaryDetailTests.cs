using System;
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
            var diary = new HealthDiary { diary_id = Guid.NewGuid().ToString(), hid = core.CurrentUser.Hid, date_time = DateTime.UtcNow.AddMinutes(-5), emotion_id = "2", activity = new DiaryActivity { type = "walk", time = 30, comment = "park" } };
            Run.Call(h => core.updateDiary(diary, core.CurrentUser, h));
            DroidHost.LogInHome(d, core.CurrentUser.Account, "secret123");

            DroidHost.OpenDiaryTab(d, "TabHost");
            Assert.True(d.WaitFor(() => d.Find("tutorialBtnOk") != null, 20000), d.Show());
            d.Tap("tutorialBtnOk");
            Assert.True(d.WaitFor(() => (d.Find("lvDiary") as RecyclerView)?.ChildCount > 1, 20000), d.Show());
            // the list row's like opens its emotion list; picking one likes the diary
            d.Tap("imgLike");
            d.Select("rvLike", 2);
            Assert.True(d.WaitFor(() => (d.Find("txtTotalLike") as TextView)?.Text == "1", 20000), d.Show());
            d.Select("lvDiary", 1);
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("txtNoteActivity") as TextView)?.Text == "park", 20000), d.Show());

            d.Tap("toolbarButton");
            Assert.True(d.WaitFor(() => d.Current is DiaryNewEditActivity && (d.Find("edtActivityComment") as EditText)?.Text == "park", 20000), d.Show());
            d.Type("edtActivityComment", "lake");
            d.Tap("btnSave");
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("txtNoteActivity") as TextView)?.Text == "lake", 20000), d.Show());

            d.Tap("imgLike");
            d.Select("rvLike", 1);
            // the count stays 1 when a like is changed, so wait for the icon the reloaded diary gives
            Assert.True(d.WaitFor(() => (d.Find("imgLike") as ImageView)?.ImageResourceName == "like_small_happy", 20000), d.Show());
            d.Tap("txtTotalLike");
            Assert.True(d.WaitFor(() => d.Current is DiaryLikeListActivity && d.Show().Contains("Tester") && d.Show().Contains("(like_small_happy)"), 20000), d.Show());
        }
    }
}
