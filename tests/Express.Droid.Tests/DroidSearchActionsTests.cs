using System.Linq;
using Android.Content;
using Android.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>Search: a picked suggestion, a checked result saved from the bottom actions bar, a job and an office removed from the
    /// watchlist, the watchlist's sort, the 18+ answer
    /// of the application form and Build your profile after it, an office's site and mail, directions to an office picked on the map.</summary>
    public class DroidSearchActionsTests
    {
        [Fact]
        public void APickedKeywordSuggestionFillsTheKeywords()
        {
            using (var host = new DroidTestHost(s => { Seeds.Account(s); Seeds.JobsAndOffices(s); }))
            {
                host.SignInToTabs();
                host.TapWhenReady("search_keywords_edit_text");
                // Type needs the field to exist, so the test first waits for the keywords screen
                // to appear.
                host.App.WaitFor(() => host.App.Find("editText_keywords") != null);
                host.App.Type("editText_keywords", "Forkl");
                // Typing the prefix brings up suggestions; TapText finds the suggestion's text and
                // walks up to the first parent that takes the click.
                host.TapText("Forklift Operator");
                Assert.True(host.App.WaitFor(() => host.App.Find<EditText>("editText_keywords").Text == "Forklift Operator"), host.App.Show());
            }
        }

        [Fact]
        public void ACheckedResultIsSavedFromTheBottomActions()
        {
            using (var host = new DroidTestHost(s => { Seeds.Account(s); Seeds.JobsAndOffices(s); }))
            {
                // SearchForklift leaves the forklift results listed; checking a row's box brings
                // up the bottom actions bar whose action saves the checked row.
                DroidJobDetailsTests.SearchForklift(host);
                host.App.Check("cell_job_checkbox");
                host.TapWhenReady("bottom_actions_action");
                var account = host.Server.Store.Accounts[Seeds.User];
                // TrackedJobs maps a job id to a flag value, and the save counts once job 1's
                // value has bit 1 set: a value of 1 passes, 2 does not.
                Assert.True(host.WaitForServer(() => account.TrackedJobs.TryGetValue(1, out var s) && (s & 1) != 0, 15000), host.App.Show());
                // the saved row is unchecked and the bar goes
                Assert.True(host.App.WaitFor(() => host.App.Find("bottom_actions_container")?.IsShown == false, 15000), host.App.Show());
            }
        }

        [Fact]
        public void AJobRemovedFromTheWatchlistLeavesIt()
        {
            // Tracking job 1 with flag 1 before sign-in makes it the watchlist's only row.
            using (var host = new DroidTestHost(s => { Seeds.JobsAndOffices(s); Seeds.Account(s).TrackedJobs[1] = 1; }))
            {
                host.SignInToTabs();
                RemoveTheWatchlistsOnlyRow(host, "cell_job_checkbox");
            }
        }

        /// <summary>Opens the watchlist, checks its one row, removes it and waits for the empty watchlist.</summary>
        static void RemoveTheWatchlistsOnlyRow(DroidTestHost host, string checkbox)
        {
            // The wait counts the shown list's children, so the row is bound before its checkbox
            // is checked.
            host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(1).Select();
            Assert.True(host.App.WaitFor(() => Shown<MvxRecyclerView>(host.App.Current.ContentRoot, Droid.Resource.Id.jobSearchTableView)?.ChildCount == 1, 15000), host.App.Show());
            host.App.Check(checkbox);
            host.TapWhenReady("bottom_actions_action");
            host.TapWhenReady("Yes, remove");
            // The empty-state title being shown means no tracked row is left.
            Assert.True(host.App.WaitFor(() => host.App.Find("track_no_data_title")?.IsShown == true, 15000), host.App.Show());
        }

        [Fact]
        public void AnOfficeRemovedFromTheWatchlistLeavesIt()
        {
            using (var host = new DroidTestHost(s => { Seeds.JobsAndOffices(s); Seeds.Account(s).TrackedOffices[101] = 1; }))
            {
                // the watchlist shows offices once the search is in offices mode
                DroidOfficeDetailsTests.SearchOffices(host);
                RemoveTheWatchlistsOnlyRow(host, "cell_office_checkbox");
                // The removal is also checked on the server: office 101's flag in the store goes
                // back to 0.
                Assert.True(host.WaitForServer(() => host.Server.Store.Accounts[Seeds.User].TrackedOffices[101] == 0, 15000), host.App.Show());
            }
        }

        [Fact]
        public void TheWatchlistFilterSortsItByTitle()
        {
            // Two tracked jobs give the watchlist two rows for the title sort to order.
            using (var host = new DroidTestHost(s => { Seeds.JobsAndOffices(s); var a = Seeds.Account(s); a.TrackedJobs[2] = 1; a.TrackedJobs[1] = 1; }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(1).Select();
                MvxRecyclerView list = null;
                // the watchlist's results list (the search tab's hidden one has the same id)
                Assert.True(host.App.WaitFor(() => (list = Shown<MvxRecyclerView>(host.App.Current.ContentRoot, Droid.Resource.Id.jobSearchTableView))?.ChildCount == 2, 15000), host.App.Show());
                host.TapWhenReady("track_filter_button");
                // Waits until the filter view model's activation has run, so its options are
                // loaded before filter_by_title is tapped.
                host.WaitForLoaded<Express.ViewModels.Search.FilterJobsViewModel>();
                host.TapWhenReady("filter_by_title");
                host.TapWhenReady("filter_apply");
                // The refine-mode text names the title sort, and the first two rows read in
                // alphabetical order of title.
                Assert.True(host.App.WaitFor(() => host.App.Find<TextView>("track_refine_mode").Text.Contains("title")
                    && list.GetChildAt(0).FindViewById<TextView>(Droid.Resource.Id.cell_job_title).Text == "Forklift Operator"
                    && list.GetChildAt(1).FindViewById<TextView>(Droid.Resource.Id.cell_job_title).Text == "Warehouse Associate", 15000), host.App.Show());
            }
        }

        /// <summary>
        /// Depth-first search: returns v when it is a T with this id and is shown, else the first
        /// match in its children's subtrees, else null. Android's IsShown also needs every ancestor
        /// to be visible, so of two lists sharing an id only the one on the visible tab matches.
        /// </summary>
        static T Shown<T>(Android.Views.View v, int id) where T : Android.Views.View =>
            v is T t && v.Id == id && v.IsShown ? t
            : (v as Android.Views.ViewGroup)?.Children.Select(c => Shown<T>(c, id)).FirstOrDefault(c => c != null);

        [Fact]
        public void TheCheckedAgeBoxIsSentAndBuildYourProfileFollows()
        {
            using (var host = new DroidTestHost(s =>
            {
                Seeds.JobsAndOffices(s);
                var account = Seeds.ReadyToApply(s);
                // With the agreements entry removed, the server has no age answer until the app
                // sends one, which the wait further down relies on.
                account.Profile.Remove("api/profile/agreements");
                // a full address completes the personal information
                account.PersonalInformation["AddressLine1"] = "1 Elm Street";
                account.PersonalInformation["StateName"] = "Oklahoma";
                account.PersonalInformation["PostalCode"] = "73100";
                account.Profile["api/profile/workhistories"] = new JArray(new JObject { ["Id"] = 1, ["CompanyName"] = "Acme", ["EndingJobTitle"] = "Clerk" });
            }))
            {
                DroidJobDetailsTests.OpenFirstForkliftJob(host);
                host.TapWhenReady("one_click_apply_button");
                Assert.True(host.App.WaitFor(() => host.App.Find("age_checkbox")?.IsShown == true, 15000), host.App.Show());
                // The form also lists the job being applied to, checked in the screen dump.
                Assert.Contains("cell_job_title TextView \"Forklift Operator\"", host.App.Show());
                foreach (var box in new[] { "agreement_checkbox", "eligibility_checkbox", "age_checkbox" })
                    host.App.Check(box);
                host.TapWhenReady("confirmButton");
                var profile = host.Server.Store.Accounts[Seeds.User].Profile;
                // The app's answers land under the agreements key; the test waits until it is
                // there with MeetsAgeRequirement true.
                Assert.True(host.WaitForServer(() => profile.TryGetValue("api/profile/agreements", out var a) && (bool)a["MeetsAgeRequirement"], 15000), host.App.Show());
                host.TapWhenReady("build_profile_button");
                // The profile completion view being shown means Build your profile opened the
                // profile.
                Assert.True(host.App.WaitFor(() => host.App.Find("profile_completion_percent")?.IsShown == true, 15000), host.App.Show());
            }
        }

        [Fact]
        public void AnOfficesSiteAndMailGoToTheBrowserAndTheMailApp()
        {
            using (var host = new DroidTestHost(s => { Seeds.Account(s); Seeds.JobsAndOffices(s); }))
            {
                DroidOfficeDetailsTests.OpenSpringfieldNorth(host);
                host.TapWhenReady("office_visit_site");
                // Opening the site shows up as a sent ACTION_VIEW intent; StartsWith("http")
                // accepts both http and https data URIs.
                Assert.True(host.App.WaitFor(() => host.App.SentIntents.Any(i => i.Action == Intent.ActionView && i.Data?.Scheme?.StartsWith("http") == true)), host.App.Show());
                host.TapWhenReady("office_email");
                // Mail goes out as ACTION_SENDTO with a mailto URI, compared as its string form,
                // in which the @ is percent-encoded.
                Assert.True(host.App.WaitFor(() => host.App.SentIntents.Any(i => i.Action == Intent.ActionSendto && i.Data?.ToString() == "mailto:office101%40staffing.example")), host.App.Show());
            }
        }

        [Fact]
        public void AnOfficeWithoutAnEmailAddressSaysSoUntilDismissed()
        {
            // An empty EmailAddress on the first seeded office makes the email action put up an
            // error dialog.
            using (var host = new DroidTestHost(s => { Seeds.Account(s); Seeds.JobsAndOffices(s); s.Offices[0]["EmailAddress"] = ""; }))
            {
                DroidOfficeDetailsTests.OpenSpringfieldNorth(host);
                host.TapWhenReady("office_email");
                // the title, its message and the Dismiss button
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("dialog_error_message TextView \"This office has no email address.\"")), host.App.Show());
                host.App.Tap("Dismiss");
                // Dialog going back to null confirms that Dismiss closed it.
                Assert.True(host.App.WaitFor(() => host.App.Dialog == null), host.App.Show());
            }
        }

        [Fact]
        public void DirectionsGoToTheMapsAppForTheOfficeTappedOnTheMap()
        {
            using (var host = new DroidTestHost(s => { Seeds.Account(s); Seeds.JobsAndOffices(s); }))
            {
                DroidOfficeDetailsTests.SearchOffices(host);
                Android.Gms.Maps.GoogleMap map = null;
                // Waits for the map with both office markers; map is kept so a marker can be
                // picked by its position.
                Assert.True(host.App.WaitFor(() => (map = host.App.Find<Android.Gms.Maps.MapView>("MapView").Map).Markers.Count == 2), host.App.Show());
                // Springfield South's marker
                host.App.Select("MapView", map.Markers.ToList().FindIndex(m => m.Position.Latitude == 35.4));
                // Selecting the marker shows that office's cell; checking it enables the
                // directions action.
                host.App.Check("cell_office_checkbox");
                host.TapWhenReady("bottom_actions_directions");
                // The maps URL's destination is the picked marker's coordinates, 35.4,-97.5,
                // followed by a label in parentheses.
                Assert.True(host.App.WaitFor(() => host.App.SentIntents.Any(i => i.Action == Intent.ActionView && i.Data?.ToString().StartsWith("https://maps.google.com/maps?daddr=35.4,-97.5(") == true)), host.App.Show());
            }
        }
    }
}
