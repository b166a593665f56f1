using System;
using System.IO;
using System.Linq;
using Android.Widget;
using galratro.droid;
using Xunit;

namespace Galratro.Tests
{
    public class DroidHistoryTests
    {
        static void seed(string hid, string kind, DateTime t, string fields)
        {
            var id = kind + t.Ticks;
            TestServer.Store.Add("readings." + hid + "." + kind, "{ \"id\": \"" + id + "\", \"guid\": \"g-" + id + "\", \"date_time\": \"" + t.ToString("yyyy-MM-ddTHH:mm:ssZ") + "\", " + fields + " }");
        }

        /// <summary>Signs in a member with two blood pressure readings (150/95, 120/80) of this hour, a pulse, a blood sugar, a BMI and a muscle ratio, and opens the overview tab.</summary>
        static AndroidHost.AppDriver OverviewOfMemberWithReadings()
        {
            var m = Run.Member();
            var hid = m.Hid;
            var now = DateTime.UtcNow.AddMinutes(-5);
            seed(hid, "bp", now, "\"sys\": \"150\", \"dia\": \"95\"");
            seed(hid, "bp", now.AddMinutes(-5), "\"sys\": \"120\", \"dia\": \"80\"");
            seed(hid, "pulse", now, "\"pulse\": \"72\"");
            seed(hid, "bg", now, "\"bg\": \"140\", \"timeSlot\": \"AC_B\"");
            seed(hid, "bmi", now, "\"bmi\": \"24.2\", \"weight\": \"70\"");
            seed(hid, "muscle_ratio", now, "\"muscle_ratio\": \"31.5\"");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            d.Select("TabHost", 1);
            // the rows show first, the readings once the sync has brought them
            Assert.True(d.WaitFor(() => (d.Find("lvValues") as ListView)?.Count > 1 && d.Show().Contains("\"150\""), 20000), d.Show());
            return d;
        }

        /// <summary>Opens the overview's row that shows <paramref name="value"/>.</summary>
        static void SelectOverviewRow(AndroidHost.AppDriver d, string value)
        {
            d.Select("lvValues", int.Parse(System.Text.RegularExpressions.Regex.Match(d.Show(), @"\[(\d+)\][^\n]*""" + value + @"""").Groups[1].Value));
        }

        /// <summary>Opens the overview's blood pressure row (150/95) and the week of its history, whose systolic average is 135.</summary>
        static void OpenBloodPressureWeek(AndroidHost.AppDriver d)
        {
            SelectOverviewRow(d, "150");
            // the day's load starts off the UI thread after the screen is up: its rows, then its end re-enabling the tabs
            Assert.True(d.WaitFor(() => d.Current is BloodPressureHistoryActivity && d.Find("bloodPressureSysText") != null && d.Find("tabHost").Enabled, 20000), d.Show());
            // the screen's tutorial (its first page t20) stands in front of it until its OK
            Assert.Contains("tutorialViewFragmentImage ImageView (t20)", d.Show());
            d.Tap("tutorialBtnOk");
            d.Select("tabHost", 1);
            Assert.True(d.WaitFor(() => (d.Find("lblOverallSYS") as TextView)?.Text == "135" && d.Find("toolbar_menu").Enabled, 20000), d.Show());
        }

        [Fact]
        public void TheOverviewListsTheLatestReadingsAndOpensTheirHistoryWhoseWeekAveragesThem()
        {
            var d = OverviewOfMemberWithReadings();
            Assert.Matches("\"mmHg\" \"150\" \"95\"", d.Show());
            Assert.Contains("\"31.5\"", d.Show());
            OpenBloodPressureWeek(d);
            Assert.Equal("88", d.Find<TextView>("lblOverallDIA").Text);
            Assert.Equal("150", d.Find<TextView>("txtSysMaxValue").Text);
            // a week with readings hides its empty message with the panel holding it
            Assert.DoesNotContain("開始量測囉", d.Show());
        }

        [Fact]
        public void TheReadingsOfTheHistoryWeekAreExportedAsTheCoresHealthReport()
        {
            var d = OverviewOfMemberWithReadings();
            OpenBloodPressureWeek(d);
            d.Tap("toolbar_menu");
            Assert.True(d.WaitFor(() => d.Current is MeasureValueTableActivityBase && d.Find<ListView>("measure_value_array_list").Count == 2, 20000), d.Show());

            d.Tap("measure_value_export");
            d.Menu("openExcel");
            Assert.True(d.WaitFor(() => d.SentIntents.Any(), 20000), d.Show());
            var pdf = Path.Combine(d.Current.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments).AbsolutePath, "MeasureValuePDF.pdf");
            var reader = new iTextSharp.text.pdf.PdfReader(pdf);
            // the page writes its words in UCS-2, each text drawn as one string
            var page = System.Text.Encoding.Latin1.GetString(reader.GetPageContent(1));
            reader.Close();
            string ucs2(string text) => System.Text.Encoding.Latin1.GetString(System.Text.Encoding.BigEndianUnicode.GetBytes(text));
            // the title, a word of the table's header, the 150/95 reading with its pulse in their columns
            Assert.All(new[] { "我的量測記錄本", "收縮壓", "150", "95", "72" }, w => Assert.Contains("(" + ucs2(w) + ")", page));
            // the footer's page of pages
            Assert.Contains(ucs2("頁數1/1") + ")", page);
        }

        [Fact]
        public void TheMuscleRatioHistorysDayListsTheReadingWithItsValue()
        {
            var d = OverviewOfMemberWithReadings();
            SelectOverviewRow(d, "31.5");
            Assert.True(d.WaitFor(() => d.Current is MuscleRatioHistoryActivity && (d.Find("lvBMR") as ListView)?.Count == 1, 20000), d.Show());
            Assert.Matches(@"\[0\] ""[0-9/: ]+"" ""31.5""", d.Show());
        }

        [Fact]
        public void AHistoryScreenClosedWithNoNetworkLossLeavesNoListenerOnTheCore()
        {
            var d = OverviewOfMemberWithReadings();
            SelectOverviewRow(d, "31.5");
            Assert.True(d.WaitFor(() => d.Current is MuscleRatioHistoryActivity && (d.Find("lvBMR") as ListView)?.Count == 1, 20000), d.Show());
            d.Back();
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000), d.Show());
            // the history screen was the core's only listener for a network loss: a closed one must not be held
            var lost = typeof(galratro.application.AppCore).GetField("NetworkLosted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ApplicationCore.instance);
            Assert.Null(lost);
        }

        [Fact]
        public void AnOverviewPageLeftAndOpenedAgainLeavesOneListenerOnItsMember()
        {
            var d = OverviewOfMemberWithReadings();
            d.Select("TabHost", 0);
            d.Select("TabHost", 1);
            Assert.True(d.WaitFor(() => d.Show().Contains("\"150\""), 20000), d.Show());
            // the page made anew listens for its member's overview; the one it replaced must not be held
            var updated = typeof(galratro.domain.User).GetField("OverviewUpdated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ApplicationCore.instance.CurrentUser) as Delegate;
            Assert.Single(updated.GetInvocationList());
        }

        [Fact]
        public void AStepReadingOfLateYesterdayLeavesTheWholeGoalForToday()
        {
            var m = Run.Member();
            TestServer.Store.Put("accounts." + m.Account + ".profile.step_goal", "\"8000\"");
            // yesterday's total of 6500, taken a minute before midnight: less than a day ago
            seed(m.Hid, "step", DateTime.Today.AddMinutes(-1).ToUniversalTime(), "\"step\": \"6500\"");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            d.Select("TabHost", 1);
            Assert.True(d.WaitFor(() => d.Show().Contains("\"6,500\""), 20000), d.Show());
            // today has no steps yet: the whole goal is left, not the 1500 yesterday left
            Assert.Contains("\"本日還剩8000步\"", d.Show());
        }

        [Fact]
        public void TheTemperatureHistorysMenuOffersStepsOnlyToAMemberWithSteps()
        {
            var m = Run.Member();
            var now = DateTime.UtcNow.AddMinutes(-5);
            // a temperature and a pulse, no steps
            seed(m.Hid, "temperature", now, "\"temperature\": \"36.8\"");
            seed(m.Hid, "pulse", now, "\"pulse\": \"72\"");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            d.Select("TabHost", 1);
            Assert.True(d.WaitFor(() => (d.Find("lvValues") as ListView)?.Count > 1 && d.Show().Contains("\"36.8\""), 20000), d.Show());
            SelectOverviewRow(d, "36.8");
            Assert.True(d.WaitFor(() => d.Current is BodyTemperatureActivity && d.Find("btnMenuTitle")?.Enabled == true, 20000), d.Show());
            d.Tap("btnMenuTitle");
            Assert.True(d.WaitFor(() => d.Find("btnStep") != null, 20000), d.Show());
            Assert.True(d.Find("btnPulse").Enabled);
            Assert.False(d.Find("btnStep").Enabled);
        }

        [Fact]
        public void AFamilyMembersHomeShowsTheFollowedMembersPage()
        {
            var followed = Run.Member();
            var family = Run.Member(purpose: "1");
            Run.Follow(family.Hid, followed.Hid);
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, family.Account, "secret123");
            // the page of a followed member with blood pressure at heart, before that member's overview arrives
            Assert.True(d.WaitFor(() => d.Find("dashboard_module_sub_value1_main") != null, 20000), d.Show());
        }

        [Fact]
        public void TheBloodSugarYearShowsNoSharesOfAMealTimeNeverMeasuredAsZero()
        {
            var m = Run.Member();
            // a blood sugar before breakfast only
            seed(m.Hid, "bg", DateTime.UtcNow.AddMinutes(-5), "\"bg\": \"140\", \"timeSlot\": \"AC_B\"");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            d.Select("TabHost", 1);
            Assert.True(d.WaitFor(() => d.Show().Contains("\"140\""), 20000), d.Show());
            SelectOverviewRow(d, "140");
            Assert.True(d.WaitFor(() => d.Current is BloodSugarHistoryActivity && d.Find("tabHost")?.Enabled == true, 20000), d.Show());
            if (d.Find("tutorialBtnOk") != null)
                d.Tap("tutorialBtnOk");
            d.Select("tabHost", 3);
            // the year's before-meal shares: all of it the one reading's grade
            Assert.True(d.WaitFor(() => new[] { "txtLowPercent", "txtNormalPercent", "txtHighPercent" }.Any(f => (d.Find(f) as TextView)?.Text == "100%"), 20000), d.Show());
            d.Tap("btnAfterMeal");
            Assert.Equal(new[] { "0%", "0%", "0%" }, new[] { "txtLowPercent", "txtNormalPercent", "txtHighPercent" }.Select(f => d.Find<TextView>(f).Text));
        }

        [Fact]
        public void ANewMembersOverviewListsTheTenTypesNeverMeasured()
        {
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, Run.Member().Account, "secret123");
            d.Select("TabHost", 1);
            // the tenth is on the footer's third line
            Assert.True(d.WaitFor(() => (d.Find("labOverView10") as TextView)?.Text == "體溫", 20000), d.Show());
            // the line's two slots after the tenth hold no type: a tap on one opens nothing
            d.Tap("labOverView11");
            Assert.IsType<HomeTabActivity>(d.Current);
        }

        [Fact]
        public void TheOverviewsFooterDropsEachTypeOnceItIsMeasuredAndGoesWithTheLast()
        {
            var m = Run.Member();
            var now = DateTime.UtcNow.AddMinutes(-5);
            // all but body fat and temperature
            seed(m.Hid, "bp", now, "\"sys\": \"120\", \"dia\": \"80\"");
            seed(m.Hid, "bg", now, "\"bg\": \"95\", \"timeSlot\": \"AC_B\"");
            seed(m.Hid, "pulse", now, "\"pulse\": \"72\"");
            seed(m.Hid, "step", now, "\"step\": \"6500\"");
            seed(m.Hid, "bmi", now, "\"bmi\": \"24.2\", \"weight\": \"70\"");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            d.Select("TabHost", 1);
            Assert.True(d.WaitFor(() => (d.Find("labOverView02") as TextView)?.Text == "體溫", 20000), d.Show());
            // a temperature is measured on the pairing screen the footer opens, then the overview is back
            seed(m.Hid, "temperature", now, "\"temperature\": \"36.8\"");
            d.Tap("labOverView02");
            d.Back();
            Assert.True(d.WaitFor(() => d.Show().Contains("\"36.8\"") && d.Find<TextView>("labOverView02").Text == "", 20000), d.Show());
            Assert.Equal("體脂率", d.Find<TextView>("labOverView01").Text);
            // then the body fat, the last one never measured: the footer goes
            seed(m.Hid, "body_fat", now, "\"body_fat\": \"21.5\", \"weight\": \"70\"");
            d.Tap("labOverView01");
            d.Back();
            Assert.True(d.WaitFor(() => d.Show().Contains("\"21.5\"") && d.Find("linearContent").Visibility == Android.Views.ViewStates.Gone, 20000), d.Show());
        }

        [Fact]
        public void TheOverviewsFooterIsFilledAgainWhenItsViewComesBackFromTheBackStack()
        {
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, Run.Member().Account, "secret123");
            d.Select("TabHost", 1);
            Assert.True(d.WaitFor(() => (d.Find("labOverView10") as TextView)?.Text == "體溫", 20000), d.Show());
            // the member's status page goes to the back stack under another page and comes back, its view made anew
            Func<Android.Support.V4.App.FragmentManager, System.Collections.Generic.IEnumerable<Android.Support.V4.App.Fragment>> all = null;
            all = fm => fm.Fragments.SelectMany(f => new[] { f }.Concat(all(f.ChildFragmentManager)));
            var status = all(((HomeTabActivity)d.Current).SupportFragmentManager).OfType<HealthOverviewStatusViewFragment>().Single();
            var footer = d.Find("labOverView10");
            status.FragmentManager.BeginTransaction().Replace(status.Id, new Android.Support.V4.App.Fragment()).AddToBackStack(null).Commit();
            d.Wait(500);
            status.FragmentManager.PopBackStack();
            Assert.True(d.WaitFor(() => status.IsResumed && d.Find("labOverView10") != footer, 20000), d.Show());
            Assert.True(d.WaitFor(() => (d.Find("labOverView10") as TextView)?.Text == "體溫", 20000), d.Show());
        }

        [Fact]
        public void HealthAnalysisDrawsTheMonthsGradedSystolicWithItsLastDayAndAnEmptyAfterMealPageAndSharesTheDiaries()
        {
            var m = Run.Member(purpose: "3");
            var hid = m.Hid;
            // a systolic 150 of the period's last day (today) and a 130: by the standards 中度 and 輕度, their mean 140 中度
            seed(hid, "bp", DateTime.UtcNow, "\"sys\": \"150\", \"dia\": \"95\"");
            seed(hid, "bp", DateTime.UtcNow.AddDays(-3), "\"sys\": \"130\", \"dia\": \"85\"");
            // blood sugar before meals only
            seed(hid, "bg", DateTime.UtcNow.AddDays(-2), "\"bg\": \"95\", \"timeSlot\": \"AC_B\"");
            Action<string, string> diary = (id, sections) => TestServer.Store.Add("diaries", "{ \"diary_id\": \"" + id + hid + "\", \"hid\": \"" + hid + "\", \"state\": \"default\", \"date_time\": \""
                + DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-ddTHH:mm:ssZ") + "\", " + sections + ", \"like_emotions\": [], \"message\": [] }");
            // a diary of two food types, 45 minutes of moderate activity and a medicine taken late
            diary("a-", "\"diet\": { \"type\": \"STAPLE_FOOD;VEGETABLES\" }, \"activity\": { \"type\": \"ACTIVITY_MODERATED\", \"time\": \"45\" }, \"medicine\": { \"compliance\": \"AFTER_WARE\" }");
            // and one with its sections left empty, which the app saves as null: counted as none
            diary("b-", "\"diet\": null, \"activity\": null, \"medicine\": null");
            var d = DroidHost.Start();
            DroidHost.LogInTabs(d, m.Account, "secret123");

            // the analysis button of the diary tab (purpose weight)
            DroidHost.OpenDiaryTab(d, "Tabs");
            Assert.True(d.WaitFor(() => d.Find("fdt_imgHealthAnalysis") != null, 20000), d.Show());
            d.Tap("fdt_imgHealthAnalysis");
            Func<Android.Views.View, System.Collections.Generic.IEnumerable<Android.Views.View>> all = null;
            all = v => new[] { v }.Concat(v is Android.Views.ViewGroup g ? g.Children.SelectMany(all) : Enumerable.Empty<Android.Views.View>());
            // the shown pages of each pager (blood pressure first, its first page systolic)
            Func<bool, HealthAnalysisContentView[]> pages = bp => d.Current is HealthAnalysisActivity ? all(d.Current.ContentRoot).OfType<BGHealthAnalysisViewPager>().Where(p => p is BPHealthAnalysisViewPager == bp).SelectMany(all).OfType<HealthAnalysisContentView>().ToArray() : new HealthAnalysisContentView[0];
            // the answer is in once the blood sugar before meals has its mean
            Assert.True(d.WaitFor(() => pages(false).FirstOrDefault()?.Mean == "95", 20000), d.Show());
            // what a page draws: title, mean, description, then each grade's label and share
            Func<HealthAnalysisContentView, System.Collections.Generic.List<(string Text, Android.Graphics.Color Color)>> drawn = page =>
            {
                var canvas = new Android.Graphics.Canvas(Android.Graphics.Bitmap.CreateBitmap(360, 180, Android.Graphics.Bitmap.Config.Argb8888));
                page.Draw(canvas);
                return canvas.DrawnTexts;
            };
            var systolic = drawn(pages(true)[0]);
            Assert.Equal(new[] { "血壓", "140", "收縮壓平均", "正常", "0%", "輕度", "50%", "中度", "50%", "重度", "0%" }, systolic.Select(t => t.Text));
            Assert.Equal(Android.Graphics.Color.ParseColor("#FF601B"), systolic[1].Color);
            // the blood sugar pager's next page: after meals
            d.Tap("btnNext#1");
            var afterMeal = drawn(pages(false).Last());
            Assert.Equal(new[] { "血糖", "--", "餐後平均", "過低", "- -%", "正常", "- -%", "過高", "- -%" }, afterMeal.Select(t => t.Text));
            // the diary's shares: each food type half, the moderate level all of the activity, the medicine once; no mood
            Assert.Equal(new[] { "主食類", "50", "蔬菜類", "50", "--類", "--" }, new[] { "txt_food_first_title", "txt_food_first_value", "txt_food_second_title", "txt_food_second_value", "txt_food_third_title", "txt_food_third_value" }.Select(f => (d.Find(f) as TextView)?.Text));
            Assert.Equal(new[] { "100", "45分鐘", "--", "100", "1次", "--" }, new[] { "txt_sport_middle_value", "txt_sport_middle_summary", "txt_sport_light_value", "txt_drug_after_ware_value", "txt_drug_after_ware_summary", "txt_good_mood_value" }.Select(f => (d.Find(f) as TextView)?.Text));
        }
    }
}
