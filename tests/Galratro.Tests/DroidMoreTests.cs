/*
 * Drives the Android app's More tab, relations page, purpose wizard, home messages and article
 * screens through AppDriver. Each test starts its own app on fresh storage with DroidHost.Start,
 * signs in a member made by Run.Member (password secret123), then checks both what the screens
 * show and what TestServer.Store holds afterwards. Server data a screen must load (messages,
 * articles, relations) is put in the store before the app starts, so the first load already sees
 * it. Almost every action is followed by a WaitFor on the next activity or stored value, with
 * d.Show() as the failure message so a timeout prints the screen as it was.
 */
using System.Linq;
using Android.Widget;
using galratro.droid;
using Xunit;

namespace Galratro.Tests
{
    public class DroidMoreTests
    {
        /// <summary>Taps a home tab's indicator (0 home … 3 articles, 4 more).</summary>
        static void Tab(AndroidHost.AppDriver d, int index)
        {
            // The index counts the TabHost's indicators in the order the app adds them; tests use
            // 3 for articles and 4 for More.
            d.Select("TabHost", index);
        }

        /// <summary>Signs the account in and opens row n of the More tab's list.</summary>
        static AndroidHost.AppDriver OpenMoreRow(string account, int row)
        {
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, account, "secret123");
            Tab(d, 4);
            // The More tab's list is only looked for after the tab switch, so the row is selected
            // once lvValues exists rather than on the previous tab.
            Assert.True(d.WaitFor(() => d.Find("lvValues") != null), d.Show());
            // Rows used by these tests: 1 opens the profile, 2 the relations page (for a purpose
            // "2" member) and 3 the notification setting.
            d.Select("lvValues", row);
            return d;
        }

        /// <summary>
        /// Selects a row of any list by its view name; the article tests use it to walk category,
        /// list and favourites screens.
        /// </summary>
        static void Row(AndroidHost.AppDriver d, string list, int position)
        {
            d.Select(list, position);
        }

        [Fact]
        public void TheMoreTabShowsTheProfileTurnsANotificationOffAndLogsOut()
        {
            var m = Run.Member();
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            Tab(d, 4);
            // btnLogout only exists once the More tab is drawn, so the lvValues row below is
            // selected on that tab.
            Assert.True(d.WaitFor(() => d.Find("btnLogout") != null), d.Show());

            d.Select("lvValues", 1);
            Assert.True(d.WaitFor(() => d.Current is MoreFeatureProfileActivity), d.Show());
            // The profile screen shows the hid the server gave the member at registration.
            Assert.Equal(m.Hid, d.Find<TextView>("txtHID").Text);
            // the gender picker's second value, female, is saved
            d.Tap("txtGender");
            d.Select("pickerLeft", 1);
            d.Tap("btnOK");
            // the picker's dialog closes on the server's answer; a Back before it would close the dialog, not the screen
            Assert.True(d.WaitFor(() => d.Dialog == null, 20000), d.Show());
            // The server's stored gender is "0", which is the stored value and not the picker
            // index 1 that was selected.
            Assert.Equal("0", (string)TestServer.Store.Get("accounts['" + m.Account + "'].profile.gender"));
            d.Back();
            // After Back the home tabs are shown again with More still selected, which is why
            // lvValues can be selected again without Tab.
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000), d.Show());
            d.Select("lvValues", 3);
            Assert.True(d.WaitFor(() => d.Current is NotifySettingActivity && d.Find("btnSwitch") != null), d.Show());
            // The switch starts checked for a new member, so Check turns it off and the app sends
            // that to the server as notification.step false.
            d.Check("btnSwitch");
            Assert.True(d.WaitFor(() => (bool?)TestServer.Store.Get("accounts['" + m.Account + "'].notification.step") == false), d.Show());
            d.Back();

            d.Tap("btnLogout");
            // Logout asks for confirmation first; "positive" is the confirming button of that
            // dialog, and the app then returns to LoginActivity.
            d.Tap("positive");
            Assert.True(d.WaitFor(() => d.Current is LoginActivity, 20000), d.Show());
        }

        [Fact]
        public void ANotificationTurnedOffStaysOffWhenItsRowIsDrawnAgain()
        {
            var m = Run.Member();
            var d = OpenMoreRow(m.Account, 3);
            Assert.True(d.WaitFor(() => d.Current is NotifySettingActivity && d.Find("btnSwitch") != null), d.Show());
            // A new member's step notification starts switched on, so the Check below is a
            // switch-off.
            Assert.True(d.Find<ToggleButton>("btnSwitch").Checked);
            d.Check("btnSwitch");
            Assert.True(d.WaitFor(() => (bool?)TestServer.Store.Get("accounts['" + m.Account + "'].notification.step") == false), d.Show());
            // the list draws its rows anew from its items
            Assert.False(d.Find<ToggleButton>("btnSwitch").Checked, d.Show());
        }

        [Fact]
        public void AFamilyMemberIsFollowedByTheirIdFromTheRelationsPage()
        {
            // The other member is made first only to have a hid to follow; m, with purpose "2",
            // gets the relations page on More row 2 with its add button.
            var other = Run.Member();
            var m = Run.Member(purpose: "2");
            var d = OpenMoreRow(m.Account, 2);
            Assert.True(d.WaitFor(() => d.Find("btn_add_relation") != null), d.Show());
            d.Tap("btn_add_relation");
            Assert.True(d.WaitFor(() => d.Current is MoreFeaturesAddRelationActivity), d.Show());
            // The family member is named by their hid, as shown on their own profile.
            d.Type("txtHID", other.Hid);
            d.Tap("btnOK");
            // Success is the add screen closing back to FollowRelatedActivity with exactly one
            // family row.
            Assert.True(d.WaitFor(() => d.Current is FollowRelatedActivity && d.Find<ListView>("lv_family").Adapter.Count == 1, 20000), d.Show());
            // The server keeps the relation as entry 0 of relations.<hid of m>, holding the
            // followed member's hid.
            Assert.Equal(other.Hid, (string)TestServer.Store.Get("relations." + m.Hid + "[0].hid"));
        }

        [Fact]
        public void TheRelationsPageShowsItsMemoOnceAfterResumingAndSwitchingModes()
        {
            var other = Run.Member();
            var m = Run.Member(purpose: "2");
            // The relation is in the store before the app starts, so the page opens with one row
            // whose memo can be counted.
            Run.Follow(m.Hid, other.Hid);
            var d = OpenMoreRow(m.Account, 2);
            Assert.True(d.WaitFor(() => d.Current is FollowRelatedActivity && d.Find<ListView>("lv_family").Adapter.Count == 1, 20000), d.Show());
            // Counts txt_memo as a whole word in the screen dump, one per memo view shown; names
            // that continue with a letter, digit or underscore are not counted.
            int memos() => System.Text.RegularExpressions.Regex.Matches(d.Show(), @"\btxt_memo\b").Count;
            // The page opens in edit mode, so the single relation shows one memo.
            Assert.Equal(1, memos());
            // the normal mode hides the memo; resumed there, the page is back in edit mode, and Edit keeps it once
            d.Tap("btn_edit");
            Assert.Equal(0, memos());
            d.Tap("btn_add_relation");
            Assert.True(d.WaitFor(() => d.Current is MoreFeaturesAddRelationActivity), d.Show());
            d.Back();
            Assert.True(d.WaitFor(() => d.Current is FollowRelatedActivity), d.Show());
            d.Tap("btn_edit");
            // One memo, not two, after leaving to the add screen, coming back and toggling edit
            // again.
            Assert.Equal(1, memos());
        }

        [Fact]
        public void ThePurposeChangedToFollowBothLeadsThroughItsPagesToTheFamilyMemberFollowedAndIsStored()
        {
            var other = Run.Member();
            var m = Run.Member();
            // The member has the default purpose "0"; row 1 opens the profile, whose
            // btnTargetdisease starts the purpose wizard.
            var d = OpenMoreRow(m.Account, 1);
            Assert.True(d.WaitFor(() => d.Current is MoreFeatureProfileActivity), d.Show());
            d.Tap("btnTargetdisease");
            Assert.True(d.WaitFor(() => d.Current is MoreFeatureSetPurposeActivity && d.Find("radioButtonFollowBoth") != null), d.Show());
            // Wizard pages in order: purpose (follow both), condition (weight), then the family
            // member's track code.
            d.Check("radioButtonFollowBoth");
            d.Tap("btnNext");
            Assert.True(d.WaitFor(() => d.Find("radioButtonWeight") != null), d.Show());
            d.Check("radioButtonWeight");
            d.Tap("btnNext");
            Assert.True(d.WaitFor(() => d.Find("txtFamilyTrackCode") != null), d.Show());
            d.Type("txtFamilyTrackCode", other.Hid);
            d.Tap("btnNext");
            // The last Next saves the profile; purpose "2" is waited for since the server write
            // comes after the screens.
            Assert.True(d.WaitFor(() => (string)TestServer.Store.Get("accounts['" + m.Account + "'].profile.purpose") == "2", 20000), d.Show());
            // The track code typed on the last page becomes the member's first relation on the
            // server.
            Assert.Equal(other.Hid, (string)TestServer.Store.Get("relations." + m.Hid + "[0].hid"));
        }

        [Fact]
        public void TheConditionPageKeepsNextDisabledUntilAConditionIsChosen()
        {
            var m = Run.Member(purpose: "1");
            // a family member with no condition of their own
            TestServer.Store.Put("accounts." + m.Account + ".profile.targetdisease", "\"0\"");
            var d = OpenMoreRow(m.Account, 1);
            Assert.True(d.WaitFor(() => d.Current is MoreFeatureProfileActivity), d.Show());
            d.Tap("btnTargetdisease");
            Assert.True(d.WaitFor(() => d.Current is MoreFeatureSetPurposeActivity && d.Find("radioButtonFollowSelf") != null), d.Show());
            d.Check("radioButtonFollowSelf");
            d.Tap("btnNext");
            Assert.True(d.WaitFor(() => d.Find("radioButtonBloodPressure") != null), d.Show());
            // With no condition stored, the condition page opens with Next disabled, and choosing
            // one enables it at once, without a server round trip.
            Assert.False(d.Find("btnNext").Enabled);
            d.Check("radioButtonBloodPressure");
            Assert.True(d.Find("btnNext").Enabled);
        }

        [Fact]
        public void ThePurposePageOfAWeightMemberKeepsNextDisabledUntilAPurposeIsChosen()
        {
            // Unlike the purpose "1" member above, this member's purpose page itself starts with
            // Next disabled.
            var m = Run.Member(purpose: "3");
            var d = OpenMoreRow(m.Account, 1);
            Assert.True(d.WaitFor(() => d.Current is MoreFeatureProfileActivity), d.Show());
            d.Tap("btnTargetdisease");
            Assert.True(d.WaitFor(() => d.Current is MoreFeatureSetPurposeActivity && d.Find("radioButtonFollowSelf") != null), d.Show());
            Assert.False(d.Find("btnNext").Enabled);
            d.Check("radioButtonFollowSelf");
            Assert.True(d.Find("btnNext").Enabled);
        }

        [Fact]
        public void TheInteractionGroundOpensFromHomeWithTheMessagesFamilySent()
        {
            var m = Run.Member();
            // The message is stored under messages.<hid> before the app starts, so home's first
            // load finds it.
            TestServer.Store.Add("messages." + m.Hid, "{ \"id\": \"m1\", \"date_time\": \"2026-12-01T08:00:00Z\", \"fromName\": \"Mum\", \"header\": \"Walk more\", \"body\": \"see you\", \"link\": \"\" }");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            Assert.True(d.WaitFor(() => d.Find("btn_MoreMessages") != null), d.Show());
            d.Tap("btn_MoreMessages");
            // The interaction ground lists the message by its header.
            Assert.True(d.WaitFor(() => d.Current is InteractGroundActivity && d.Show().Contains("Walk more"), 20000), d.Show());
        }

        [Fact]
        public void HomeListsAMessageThatArrivedWhileItWasPausedWithoutBeingStopped()
        {
            var m = Run.Member();
            TestServer.Store.Add("messages." + m.Hid, "{ \"id\": \"m1\", \"date_time\": \"2026-12-01T08:00:00Z\", \"fromName\": \"Mum\", \"header\": \"Walk more\", \"body\": \"see you\", \"link\": \"\" }");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            // The first message on screen shows home finished its first load before the second
            // message is stored.
            Assert.True(d.WaitFor(() => d.Show().Contains("Walk more"), 20000), d.Show());
            TestServer.Store.Add("messages." + m.Hid, "{ \"id\": \"m2\", \"date_time\": \"2026-12-02T08:00:00Z\", \"fromName\": \"Mum\", \"header\": \"Drink water\", \"body\": \"see you\", \"link\": \"\" }");
            // a new intent pauses and resumes home without stopping it, as a screen partly over it does
            d.Current.DeliverNewIntent(new Android.Content.Intent());
            // The second message can only appear through a reload that home runs on being resumed.
            Assert.True(d.WaitFor(() => d.Show().Contains("Drink water"), 20000), d.Show());
        }

        [Fact]
        public void AnArticleFoundThroughItsCategoryIsFavouritedAndListedAmongTheFavourites()
        {
            // The article type DM gets a sub-type "7" named Diet, which the category screen lists.
            TestServer.Store.Put("article_types.DM", "{ \"7\": \"Diet\" }");
            // The server serves the picture from this map, keyed by file name, with Picture's
            // base64 text as its content; the article's img path names the same file.
            TestServer.Store.Put("pictures", "{ \"greens.png\": \"" + Picture + "\" }");
            TestServer.Store.Add("articles", "{ \"id\": \"dm7\", \"article_origin\": \"portal\", \"type\": \"DM\", \"sub_type\": \"7\", \"title\": \"Eat greens\", \"content\": \"<p>greens</p>\", \"img\": \"/pictures/greens.png\", \"date_time\": \"2026-12-01T08:00:00Z\" }");
            var m = Run.Member();
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            Tab(d, 3);
            // btnFavorites shows the articles tab is drawn; its lvArticles row 0 opens the
            // category screen, while the later lvArticles is the list inside ArticleListActivity.
            Assert.True(d.WaitFor(() => d.Find("btnFavorites") != null), d.Show());
            Row(d, "lvArticles", 0);
            Assert.True(d.WaitFor(() => d.Current is ArticleCategoryActivity && d.Show().Contains("Diet")), d.Show());
            Row(d, "articleCategoryListView", 0);
            Assert.True(d.WaitFor(() => d.Current is ArticleListActivity && d.Show().Contains("Eat greens")), d.Show());
            Row(d, "lvArticles", 0);
            Assert.True(d.WaitFor(() => d.Current is ArticleActivity && d.Find<TextView>("txtTitle").Text == "Eat greens"), d.Show());
            d.Tap("btnLike");
            // The like is confirmed when txtLike changes to the core's localized "Liked" text.
            Assert.True(d.WaitFor(() => d.Find<TextView>("txtLike").Text == galratro.droid.ApplicationCore.instance.lang("Liked")), d.Show());

            // Three Backs leave the article, list and category screens, back to the articles tab
            // with its favourites button.
            d.Back(); d.Back(); d.Back();
            d.Tap("btnFavorites");
            Assert.True(d.WaitFor(() => d.Current is ArticleFavoritesActivity && d.Show().Contains("Eat greens")), d.Show());
            // the row's picture is the article's (8x6), not the placeholder
            Assert.True(d.WaitFor(() => d.Find<ImageView>("imgV_article_pic").ImageBitmap?.Width == 8, 20000), d.Show());
        }

        /// <summary>An 8x6 PNG.</summary>
        const string Picture = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEUlEQVR4nGNIW2WMFTEMpAQAyVU8kf7cBLAAAAAASUVORK5CYII=";

        [Fact]
        public void AnArticleSharedToAFollowedMemberReachesThemWithTheArticlesOrigin()
        {
            // The article's origin is "clinic" and it has a url, which the share screen shows.
            TestServer.Store.Add("articles", "{ \"id\": \"sl1\", \"article_origin\": \"clinic\", \"type\": \"SL\", \"title\": \"Sleep well\", \"content\": \"<p>sleep</p>\", \"url\": \"https://portal.example/sl1\", \"date_time\": \"2026-12-01T08:00:00Z\" }");
            var other = Run.Member();
            // m follows other, so other is the first row of the share screen's related users.
            var m = Run.Member(purpose: "1");
            Run.Follow(m.Hid, other.Hid);
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            // The article is opened directly by id and origin through intent extras, not through
            // the article tabs.
            var intent = new Android.Content.Intent(d.Current, typeof(ArticleActivity));
            intent.PutExtra(ArticleActivity.ARTICLE_ID, "sl1");
            intent.PutExtra(ArticleActivity.ARTICLE_ORIGIN, "clinic");
            d.Current.StartActivity(intent);
            Assert.True(d.WaitFor(() => d.Current is ArticleActivity && d.Find<TextView>("txtTitle").Text == "Sleep well", 20000), d.Show());

            d.Tap("btnShare");
            // btnShare opens a menu; the share-to-member item is chosen by its id.
            d.Menu("action_share_other_service");
            Assert.True(d.WaitFor(() => d.Current is ArticleShareOtherActivity && d.Find<TextView>("txtArticleUrl").Text == "https://portal.example/sl1"), d.Show());
            Row(d, "listRelatedUsers", 0);
            d.Type("edtShareMessage", "read this");
            d.Tap("btnShare");
            // the server finds the article by its id and origin
            Assert.True(d.WaitFor(() => d.Toasts.Contains(galratro.droid.ApplicationCore.instance.lang("SHARE_SUCCESS")), 20000), d.Show());
            // The typed text becomes the body of the first message stored for the followed member.
            Assert.Equal("read this", (string)TestServer.Store.Get("messages." + other.Hid + "[0].body"));
        }
    }
}
