/*
 * Drives the app from the profile tab to one seeded pay check and checks what happens to its PDF:
 * it is handed to an outside viewer, it is not fetched when downloads are limited to Wi-Fi, it
 * sits behind a password prompt, or it closes when that prompt is cancelled. OpenStatement seeds
 * the check, signs in, sets the Wi-Fi-only setting and then navigates. Every test starts from it
 * and disposes the host it returns. The extra fields merged into the check steer each case: a
 * PdfPassword field makes the app ask for a password.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Express.Interfaces;
using Google.Android.Material.Tabs;
using MvvmCross;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → all pay statements → a year → a check: its PDF is fetched, shown and handed to a viewer.</summary>
    public class DroidPayStatementsTests
    {
        /// <summary>Signs in with a 2025 check (with the given extra fields) and opens it from all previous pay statements.</summary>
        private static DroidTestHost OpenStatement(JObject extra, bool wiFiOnly = false)
        {
            var check = new JObject { ["CheckCntlNo"] = 15, ["CheckNo"] = "100015", ["CheckDate"] = "12/05/2025", ["Id"] = "15", ["Name"] = "Jane Doe", ["Total"] = 612.40m, ["PayTotals"] = new JArray() };
            // Merge adds or overwrites the given fields, so an empty JObject leaves the check
            // exactly as built above.
            check.Merge(extra);
            var host = new DroidTestHost(s => Seeds.Account(s).PayChecks[2025] = new List<JObject> { check });
            host.SignInToTabs();
            // this device is not on Wi-Fi: documents download on it only with the Wi-Fi-only setting off
            Mvx.IoCProvider.Resolve<ISettingsService>().DownloadDocsOnWifiOnly = wiFiOnly;
            // Index 4 is the tab that holds the "All previous pay statements" row.
            host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
            host.TapText("All previous pay statements");
            host.TapText("2025");
            // This matches the check's CheckNo, the label the year page lists.
            host.TapText("100015");
            // The caller owns the host and must dispose it. The statement may still be loading, so
            // each test waits for its own marker.
            return host;
        }

        [Fact]
        public void AStatementOfAYearOpensAsPdf()
        {
            using (var host = OpenStatement(new JObject()))
            {
                Assert.True(host.App.WaitFor(() => host.App.Find("open")?.IsShown == true), host.App.Show());
                host.App.Tap("open");
                // The "open" tap sends a chooser, and Last takes the most recent intent the app
                // sent.
                var chooser = host.App.SentIntents.Last();
                // The chooser wraps the actual view intent as its ExtraIntent, so it is unwrapped
                // before its MIME type is checked.
                var view = (Intent)chooser.GetParcelableExtra(Intent.ExtraIntent);
                Assert.Equal("application/pdf", view.Type);
            }
        }

        [Fact]
        public void AStatementIsNotDownloadedOffWiFiWhileDocumentsDownloadOnWiFiOnly()
        {
            using (var host = OpenStatement(new JObject(), wiFiOnly: true))
            {
                // With Wi-Fi-only on and the device off Wi-Fi, the app asks before downloading.
                // Answering No must keep the request off the server.
                Assert.True(host.App.WaitFor(() => host.App.Find("No")?.IsShown == true), host.App.Show());
                host.App.Tap("No");
                // Assert.False on a 3 s wait: this passes only if no GET of the statement PDF
                // appears in the request log within that time. ToList searches a snapshot of the
                // log.
                Assert.False(host.WaitForServer(() => host.Server.Store.RequestLog.ToList().Any(l => l.StartsWith("GET api/statements/pdf")), 3000), host.App.Show());
            }
        }

        [Fact]
        public void AProtectedStatementAsksForItsPasswordUntilItIsRight()
        {
            using (var host = OpenStatement(new JObject { ["PdfPassword"] = "s3cret" }))
            {
                Assert.True(host.App.WaitFor(() => host.App.Find("passwordInputText")?.IsShown == true), host.App.Show());
                host.App.Type("passwordInputText", "wrong");
                host.App.Tap("OK");
                // The wrong entry must bring a wrong-password message and leave the prompt up for
                // a second try.
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Wrong pass")), host.App.Show());
                host.App.Type("passwordInputText", "s3cret");
                // The field masks its input, one bullet per typed character.
                Assert.Contains("passwordInputText EditText \"••••••\"", host.App.Show());
                host.App.Tap("OK");
                // Success means the image view shows a picture, that is, the decrypted PDF
                // rendered.
                Assert.True(host.App.WaitFor(() => host.App.Execute("show image").Contains("picture")), host.App.Show());
            }
        }

        [Fact]
        public void APasswordPromptCancelledByATapOutsideClosesTheStatement()
        {
            using (var host = OpenStatement(new JObject { ["PdfPassword"] = "s3cret" }))
            {
                Assert.True(host.App.WaitFor(() => host.App.Find("passwordInputText")?.IsShown == true), host.App.Show());
                // a tap outside the prompt cancels it
                host.App.Dialog.Cancel();
                // Both the prompt and the PDF page's back control must be gone: cancelling leaves
                // the statement screen too, not just the prompt.
                Assert.True(host.App.WaitFor(() => host.App.Find("passwordInputText") == null && host.App.Find("pdf_back") == null), host.App.Show());
            }
        }
    }
}
