using System.Linq;
using Xunit;

namespace Express.Tests
{
    public class DroidOfficeDetailsTests
    {
        /// <summary>Searches and switches to the office search; returns the results list once it shows the offices.</summary>
        internal static MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerView SearchOffices(DroidTestHost host)
        {
            var list = DroidJobDetailsTests.SearchForklift(host);
            // the job search has finished (refine is enabled again) before the mode changes
            host.App.WaitFor(() => host.App.Find("refine_button").Enabled);
            host.TapWhenReady("search_mode_image_view");
            host.TapWhenReady("search_mode_offices_button");
            Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Springfield North"), 15000), host.App.Show());
            return list;
        }

        /// <summary>Searches, switches to the office search and opens the first office (a tap selects it, the next opens it).</summary>
        internal static void OpenSpringfieldNorth(DroidTestHost host)
        {
            var list = SearchOffices(host);
            list.GetChildAt(0).PerformClick();
            list.GetChildAt(0).PerformClick();
        }

        [Fact]
        public void AnOfficesDetailsShowItsStreetAboveItsCityAndItsPictures()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); }))
            {
                var list = SearchOffices(host);
                Android.Gms.Maps.GoogleMap map = null;
                Assert.True(host.App.WaitFor(() => (map = host.App.Find<Android.Gms.Maps.MapView>("MapView").Map).Markers.Count == 2), host.App.Show());
                // Springfield North's marker selects the office: the map header shows its banner; a tap on its row opens it
                host.App.Select("MapView", map.Markers.ToList().FindIndex(m => m.Position.Latitude == 35.5));
                Assert.True(host.App.WaitFor(() => host.App.Find<Android.Widget.ImageView>("section_office_background_image").ImageBitmap != null), host.App.Show() + host.Errors);
                list.GetChildAt(0).PerformClick();
                Assert.True(host.App.WaitFor(() => host.App.Execute("show officeDetailsPager").Contains("OfficeLocationOnlyImage ImageView (office_picturesprofile.png) picture 8x6"), 15000),
                    host.App.Execute("show officeDetailsPager") + host.Errors);
                var details = host.App.Execute("show officeDetailsPager");
                Assert.Contains("OfficeMapOrLocationImage ImageView (office_picturesbackground.png) picture 8x6", details);
                Assert.Contains("office_address_line1 TextView \"101 Main Street\" color #000000\noffice_address TextView \"Springfield, OK 73100\"", details);
                // none thrown by the office code (standard error is the process's: an earlier test's app may still write to it)
                Assert.DoesNotMatch(@"NullReferenceException[^\n]*\n\s+at Express\.ViewModels\.(Search\.ListingsViewModel|Offices\.)", host.Errors);
            }
        }

        [Fact]
        public void AnOfficeOfTheOfficeSearchOpensItsDetailsAndApplyingPastTheDailyLimitIsRefused()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); s.MaxDailyOfficeApplications = 0; }))
            {
                OpenSpringfieldNorth(host);
                Assert.True(host.App.WaitFor(() => host.App.Find("office_name")?.IsShown == true), host.App.Show());
                Assert.Contains("office_name TextView \"Springfield North\"", host.App.Show());

                host.TapWhenReady("office_apply_button");
                // the command needs the loaded applications: the form lists them once loaded
                Assert.True(host.App.WaitFor(() => host.App.Find("jobs_applying_for_text")?.IsShown == true, 15000), host.App.Show());
                host.TapWhenReady("confirmButton");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Limit reached"), 20000), host.App.Show());
                Assert.False(host.Server.Store.Accounts[Seeds.User].TrackedOffices.ContainsKey(101));
            }
        }
    }
}
