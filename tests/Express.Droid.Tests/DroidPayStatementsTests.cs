using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Google.Android.Material.Tabs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → all pay statements → a year → a check: its PDF is fetched, shown and handed to a viewer.</summary>
    public class DroidPayStatementsTests
    {
        [Fact]
        public void AStatementOfAYearOpensAsPdf()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s).PayChecks[2025] = new List<JObject>
            {
                new JObject { ["CheckCntlNo"] = 15, ["CheckNo"] = "100015", ["CheckDate"] = "12/05/2025", ["Id"] = "15", ["Name"] = "Jane Doe", ["Total"] = 612.40m, ["PayTotals"] = new JArray() }
            }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("All previous pay statements");
                host.TapText("2025");
                host.TapText("100015");
                Assert.True(host.App.WaitFor(() => host.App.Find("No")?.IsShown == true), host.App.Show());
                host.App.Tap("No"); // documents download on Wi-Fi only: not this device's settings
                Assert.True(host.App.WaitFor(() => host.App.Find("open")?.IsShown == true), host.App.Show());
                host.App.Tap("open");
                var chooser = host.App.SentIntents.Last();
                var view = (Intent)chooser.GetParcelableExtra(Intent.ExtraIntent);
                Assert.Equal("application/pdf", view.Type);
            }
        }

        [Fact]
        public void AProtectedStatementAsksForItsPasswordUntilItIsRight()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s).PayChecks[2025] = new List<JObject>
            {
                new JObject { ["CheckCntlNo"] = 15, ["CheckNo"] = "100015", ["CheckDate"] = "12/05/2025", ["Id"] = "15", ["Name"] = "Jane Doe", ["Total"] = 612.40m, ["PayTotals"] = new JArray(), ["PdfPassword"] = "s3cret" }
            }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("All previous pay statements");
                host.TapText("2025");
                host.TapText("100015");
                Assert.True(host.App.WaitFor(() => host.App.Find("passwordInputText")?.IsShown == true), host.App.Show());
                host.App.Type("passwordInputText", "wrong");
                host.App.Tap("OK");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Wrong pass")), host.App.Show());
                host.App.Type("passwordInputText", "s3cret");
                Assert.Contains("passwordInputText EditText \"••••••\"", host.App.Show());
                host.App.Tap("OK");
                Assert.True(host.App.WaitFor(() => host.App.Execute("show image").Contains("picture")), host.App.Show());
            }
        }
    }
}
