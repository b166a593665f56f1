using System.Collections.Generic;
using System.Linq;
using galratro.application;
using galratro.domain;
using galratro.droid;
using Xunit;

namespace Galratro.Tests
{
    public class DroidDiaryTests
    {
        [Fact]
        public void ANewDiaryWithADietNoteIsStoredAndAnEmptyOneIsRefused()
        {
            var m = Run.Member(purpose: "3");
            var d = DroidHost.Start();
            DroidHost.LogInTabs(d, m.Account, "secret123");

            // the diary tab of a member (purpose weight) with no diary yet lists none, and its add starts the first
            DroidHost.OpenDiaryTab(d, "Tabs");
            Assert.True(d.WaitFor(() => d.Find("txtDiaryListEmpty")?.Visibility == Android.Views.ViewStates.Visible && d.Find("toolbar_button") != null, 20000), d.Show());
            d.Tap("toolbar_button");
            Assert.True(d.WaitFor(() => d.Current is DiaryNewEditActivity && d.Find("edtDietComment") != null));
            d.Tap("btnSave");
            Assert.True(d.WaitFor(() => d.Dialog != null), d.Show());
            Assert.IsType<DiaryNewEditActivity>(d.Current);
            d.Tap("positive");

            d.Type("edtDietComment", "brown rice and fish");
            d.Tap("btnSave");
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000), d.Show());

            var journal = (List<HealthDiary>)Run.Call(h => ApplicationCore.instance.getHealthJournal(h));
            Assert.Contains(journal, x => x.diet != null && x.diet.comment == "brown rice and fish");
        }

        [Fact]
        public void ADiaryWrittenWithADietTypeAndAnActivityShowsThemInItsDetail()
        {
            var m = Run.Member(purpose: "3");
            var d = DroidHost.Start();
            DroidHost.LogInTabs(d, m.Account, "secret123");
            DroidHost.OpenDiaryTab(d, "Tabs");
            Assert.True(d.WaitFor(() => d.Find("toolbar_button") != null, 20000), d.Show());
            d.Tap("toolbar_button");
            Assert.True(d.WaitFor(() => d.Current is DiaryNewEditActivity && d.Find("txtTypeDiet") != null), d.Show());

            d.Tap("txtTypeDiet");
            d.Check("chbFoodCatalog3");
            d.Tap("btnConfirm");
            d.Tap("txtTypeActivity");
            d.Select("elvActivity", 1);
            // an open activity without minutes cannot be confirmed
            Assert.False(d.Find("btnConfirm").Enabled, d.Show());
            d.Type("txtTime", "30");
            d.Tap("btnConfirm");
            d.Tap("btnSave");
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity && (d.Find("lvDiary") as Android.Support.V7.Widget.RecyclerView)?.ChildCount > 1, 20000), d.Show());

            d.Select("lvDiary", 1);
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("txtTypeActivity") as Android.Widget.TextView)?.Text == "中度活動：30分鐘", 20000), d.Show());
            Assert.Equal("蔬菜類", (d.Find("txtTypeDiet") as Android.Widget.TextView).Text);
        }
    }
}
