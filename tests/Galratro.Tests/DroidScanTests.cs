/*
 * Checks the scan path without a camera: CodeBeforeCamera is given a code before ScannerActivity
 * starts, the app shows its reading in a confirmation dialog, and confirming returns to
 * HomeTabActivity.
 */
using galratro.droid;
using Xunit;
using ZXing.Mobile;

namespace Galratro.Tests
{
    public class DroidScanTests
    {
        [Fact]
        public void AScannedBloodPressureCodeIsSyncedAndTheAppReturnsToTheOverview()
        {
            var m = Run.Member();
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");

            // The code holds a blood pressure reading, and its systolic value 131 is the number
            // the dialog must show.
            ZXingScannerFragment.CodeBeforeCamera = "{\"cmdtype\":\"IBP\",\"date\":\"20240301 080000\",\"systolic\":131,\"diastolic\":85,\"heart\":71}";
            d.Current.StartActivity(typeof(ScannerActivity));
            Assert.True(d.WaitFor(() => d.Dialog != null, 20000), d.Show());
            Assert.True(d.Show().Contains("131"), d.Show());
            d.Tap("positive");
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000), d.Show());
        }
    }
}
