/*
 * Android UI tests for writing diaries and reading the journal. They cover refusing an empty
 * diary, saving again after an offline failure, showing the chosen diet type and activity in the
 * detail, showing the empty-journal card and tutorial once, and colouring readings. Saves are
 * checked by reading the journal back through ApplicationCore, or by the app returning to
 * HomeTabActivity. OpenNewDiary is the shared setup: it starts a fresh member and leaves the app
 * on the new-diary editor.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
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
            // Both the empty text and the toolbar's add button have to be present, because tapping
            // before the toolbar is inflated would find nothing.
            Assert.True(d.WaitFor(() => d.Find("txtDiaryListEmpty")?.Visibility == Android.Views.ViewStates.Visible && d.Find("toolbar_button") != null, 20000), d.Show());
            d.Tap("toolbar_button");
            Assert.True(d.WaitFor(() => d.Current is DiaryNewEditActivity && d.Find("edtDietComment") != null));
            // Saving with nothing written must raise a dialog and leave the editor open, which the
            // next line checks before the dialog is dismissed.
            d.Tap("btnSave");
            Assert.True(d.WaitFor(() => d.Dialog != null), d.Show());
            Assert.IsType<DiaryNewEditActivity>(d.Current);
            d.Tap("positive");

            d.Type("edtDietComment", "brown rice and fish");
            d.Tap("btnSave");
            // Returning to HomeTabActivity is the sign that the editor accepted the save.
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000), d.Show());

            // The journal is read through the app core rather than the screen, so the check is on
            // what was stored.
            var journal = (List<HealthDiary>)Run.Call(h => ApplicationCore.instance.getHealthJournal(h));
            Assert.Contains(journal, x => x.diet != null && x.diet.comment == "brown rice and fish");
        }

        /// <summary>Signs in a member (purpose weight) and opens a new diary from the diary tab, up to its field <paramref name="field"/>.</summary>
        static AndroidHost.AppDriver OpenNewDiary(string field)
        {
            var m = Run.Member(purpose: "3");
            var d = DroidHost.Start();
            DroidHost.LogInTabs(d, m.Account, "secret123");
            DroidHost.OpenDiaryTab(d, "Tabs");
            Assert.True(d.WaitFor(() => d.Find("toolbar_button") != null, 20000), d.Show());
            d.Tap("toolbar_button");
            Assert.True(d.WaitFor(() => d.Current is DiaryNewEditActivity && d.Find(field) != null), d.Show());
            return d;
        }

        [Fact]
        public void ADiaryWithACheckNoteThatFailedToSaveOfflineIsSavedAgainOnline()
        {
            var d = OpenNewDiary("edtCheckComment");
            d.Type("edtCheckComment", "fasting lab test");

            // The base address is a shared static, so it is saved here and set back in the
            // finally, so the next requests reach the test server again even if an assertion
            // fails.
            var address = RemoteServiceRepository.BASE_ADDRESS;
            RemoteServiceRepository.BASE_ADDRESS = "http://127.0.0.1:9";
            try
            {
                d.Tap("btnSave");
                // Waiting for any dialog would match the Loading... progress dialog, so that text
                // is excluded to wait for the failure dialog.
                Assert.True(d.WaitFor(() => d.Dialog != null && !d.Show().Contains("Loading..."), 20000), d.Show());
                Assert.IsType<DiaryNewEditActivity>(d.Current);
                d.Tap("positive");
            }
            finally
            {
                RemoteServiceRepository.BASE_ADDRESS = address;
            }
            // With the address restored, the same editor and its typed note are saved again, this
            // time reaching the server.
            d.Tap("btnSave");
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000), d.Show());

            var journal = (List<HealthDiary>)Run.Call(h => ApplicationCore.instance.getHealthJournal(h));
            Assert.Contains(journal, x => x.check != null && x.check.comment == "fasting lab test");
        }

        [Fact]
        public void ADiaryWrittenWithADietTypeAndAnActivityShowsThemInItsDetail()
        {
            var d = OpenNewDiary("txtTypeDiet");

            d.Tap("txtTypeDiet");
            // The checked catalogue entry is the one whose label the detail must show in
            // txtTypeDiet.
            d.Check("chbFoodCatalog3");
            d.Tap("btnConfirm");
            d.Tap("txtTypeActivity");
            // Picking the activity row opens a minutes field, and confirming stays disabled until
            // minutes are typed.
            d.Select("elvActivity", 1);
            // an open activity without minutes cannot be confirmed
            Assert.False(d.Find("btnConfirm").Enabled, d.Show());
            // The 30 typed here comes back as the minutes in the detail's activity text.
            d.Type("txtTime", "30");
            d.Tap("btnConfirm");
            d.Tap("btnSave");
            // The list must grow past one child before the new diary can be selected at position
            // 1.
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity && (d.Find("lvDiary") as Android.Support.V7.Widget.RecyclerView)?.ChildCount > 1, 20000), d.Show());

            d.Select("lvDiary", 1);
            Assert.True(d.WaitFor(() => d.Current is DiaryDetailViewActivity && (d.Find("txtTypeActivity") as Android.Widget.TextView)?.Text == "中度活動：30分鐘", 20000), d.Show());
            Assert.Equal("蔬菜類", (d.Find("txtTypeDiet") as Android.Widget.TextView).Text);
        }

        [Fact]
        public void TheJournalShowsACardForAMemberWithNoDiaryAndTheDiaryTutorialOnce()
        {
            var m = Run.Member();
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            DroidHost.OpenDiaryTab(d, "TabHost");

            // the tutorial stands in front of the journal until its OK, and is stored as shown
            Assert.True(d.WaitFor(() => d.Find("tutorialBtnOk") != null, 20000), d.Show());
            // Show() names each ImageView's resource in parentheses, which lets the tutorial's
            // picture be checked by name.
            Assert.Contains("tutorialViewFragmentImage ImageView (new_tutor_diary_a)", d.Show());
            d.Tap("tutorialBtnOk");
            // The tutorial flag must already be stored when OK returns, because it is checked
            // without waiting.
            Assert.True(ApplicationCore.instance.boolConfig(AppCore.TUTORIAL_DIARY));
            Assert.Equal(ApplicationCore.instance.lang("WHEN_DIARY_BOOK_EMPTY"), d.Find<TextView>("noDiaryMsg").Text);

            // opened again, the journal loads its card again without the tutorial
            d.Select("TabHost", 0);
            Assert.True(d.WaitFor(() => d.Find("noDiaryMsg") == null, 20000), d.Show());
            d.Select("TabHost", 2);
            Assert.True(d.WaitFor(() => d.Find("noDiaryMsg") != null, 20000), d.Show());
            // Because the flag was stored, reopening the journal must not show the tutorial a
            // second time.
            Assert.Null(d.Find("tutorialBtnOk"));
        }

        [Fact]
        public void AReadingInAJournalRowHasItsConditionsColour()
        {
            var core = Run.SignedIn(purpose: "3");
            // graded by the test server's standards: 150/95 中度, 126/82 輕度
            foreach (var (bp, minutes) in new[] { (new BloodPressure { sys = 150, dia = 95 }, 10), (new BloodPressure { sys = 126, dia = 82 }, 20) })
            {
                // The readings are taken 10 and 20 minutes ago, and each diary is dated 5 minutes
                // after its reading: 5 and 15 minutes ago. So the newer diary, holding 150/95, is
                // the one expected at #0.
                bp.date_time = DateTime.UtcNow.AddMinutes(-minutes);
                var diary = new HealthDiary { diary_id = Guid.NewGuid().ToString(), hid = core.CurrentUser.Hid, date_time = bp.date_time.AddMinutes(5), emotion_id = "2",
                    reference_kind = MeasureValue.BLOOD_PRESSURE, reference_value = bp, activity = new DiaryActivity { type = "walk", time = 30 } };
                Run.Call(h => core.updateDiary(diary, core.CurrentUser, h));
            }
            var d = DroidHost.Current;
            // the diary tab of a member with weight at heart lists every diary
            DroidHost.LogInTabs(d, core.CurrentUser.Account, "secret123");
            DroidHost.OpenDiaryTab(d, "Tabs");
            // A #n suffix finds the n-th view with a repeated id, and waiting for #1 makes sure
            // both rows are drawn.
            Assert.True(d.WaitFor(() => d.Find("layoutMeasureValue#1") != null, 20000), d.Show());
            // The reading's text is the second child of each measure layout.
            Func<int, TextView> value = n => (TextView)d.Find<ViewGroup>("layoutMeasureValue#" + n).GetChildAt(1);
            // Text and colour are compared as one tuple, so a wrong colour fails even when the
            // value is right.
            Assert.Equal(("150/95 mmHg", (int)Color.ParseColor("#fe6622")), (value(0).Text, value(0).CurrentTextColor));
            Assert.Equal(("126/82 mmHg", (int)Color.ParseColor("#f5b421")), (value(1).Text, value(1).CurrentTextColor));
        }
    }
}
