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
    }
}
