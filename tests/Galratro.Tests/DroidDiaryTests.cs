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
            var m = Run.Member();
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");

            // the diary tab of a member with no diary yet lists none
            ((Android.Widget.TabHost)d.Current.FindViewById(Android.Resource.Id.TabHost)).CurrentTab = 2;
            Assert.True(d.WaitFor(() => d.Find("txtDiaryListEmpty")?.Visibility == Android.Views.ViewStates.Visible, 20000), d.Show());
            if (d.Dialog != null) d.Tap("negative");
            d.Current.StartActivity(typeof(DiaryNewEditActivity));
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
