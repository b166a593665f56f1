using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidHost;
using OxyPlot.Series;
using Xunit;

namespace Zalrorex.Tests
{
    public class ZalrorexTests
    {
        [Fact]
        public void MainMenuOpensEachScreenAndExitCloses()
        {
            // Start(nfc: true) installs an NFC adapter that reports itself enabled, so the read
            // screen does not show the no-NFC dialog.
            var d = ZalrorexHost.Start(nfc: true);
            Assert.IsType<MainActivity>(d.Current);
            // Each tuple pairs a main-menu button id with the activity type its tap must bring to
            // the front.
            foreach (var (button, screen) in new[] { ("btnSetting", typeof(SettingNFCActivity)), ("btnReadData", typeof(ReadNFCActivity)), ("btnGeneral", typeof(GeneralInfomation)) })
            {
                d.Tap(button);
                Assert.IsType(screen, d.Current);
                d.Back();   // the "tap the logger" prompt
                d.WaitFor(() => d.Current is MainActivity);
                Assert.IsType<MainActivity>(d.Current);
            }
            // The open button shows a file-picker dialog rather than a new activity, so the check
            // is on the dialog's rendered ids and not on d.Current.
            d.Tap("btnOpen");
            Assert.Contains("filePickerList", d.Show());
            d.Tap("filePickerCancel");
            Assert.Null(d.Dialog);
            d.Tap("btnExit");
            Assert.True(d.IsClosed);
        }

        [Fact]
        public void WithoutNfcTheReadScreenSaysSo()
        {
            var d = ZalrorexHost.Start(nfc: false);
            d.Tap("btnReadData");
            // With no adapter installed, tapping Read data shows a dialog instead of the tag
            // prompt.
            Assert.Contains("No NFC available", d.Dialog.Describe());
            d.Tap("Ok");
            // Confirming that dialog closes the whole app, not just the read screen.
            Assert.True(d.IsClosed);
        }

        [Fact]
        public void ReadingALoggerSavesTheFileAndOpensTheGraph()
        {
            var d = ZalrorexHost.Start(nfc: true);
            var logger = new LoggerTag();
            ZalrorexHost.ReadLogger(d, logger);

            var graph = Assert.IsType<GraphActivity>(d.Current);
            // Directory.GetFiles throws if the data folder was never made, so this also proves the
            // read created it; Single requires exactly one saved file.
            Assert.Single(Directory.GetFiles(ZalrorexHost.DataFolder, "*.hidmpl"));
            // The plot model is read through a static member of the graph fragment type, not
            // through the graph activity instance.
            var model = Fragments.FragmentTemp_Graph.plotViewModel.Model;
            var ambient = model.Series.OfType<LineSeries>().First();
            Assert.Equal(59, ambient.Points.Count);
            // The third argument compares to three decimal places, so floating-point rounding in
            // the readings does not fail the check.
            Assert.Equal(20.0, ambient.Points[0].Y, 3);
            Assert.Equal(25.8, ambient.Points[58].Y, 3);
        }

        [Fact]
        public void LoggerWithOneReadingOpensTheGraph()
        {
            var d = ZalrorexHost.Start(nfc: true);
            ZalrorexHost.ReadLogger(d, new LoggerTag { Samples = 1 });

            Assert.IsType<GraphActivity>(d.Current);
            var model = Fragments.FragmentTemp_Graph.plotViewModel.Model;
            var ambient = model.Series.OfType<LineSeries>().First();
            Assert.Single(ambient.Points);
            // Converts OxyPlot's double X value back to a DateTime; with one reading, the axis
            // title must give that same instant as both start and end.
            var start = OxyPlot.Axes.DateTimeAxis.ToDateTime(ambient.Points[0].X);
            Assert.EndsWith("Record from: " + start + " to " + start, model.Axes[0].Title);
        }

        [Fact]
        public void EmptyLoggerIsReportedAndNothingIsSaved()
        {
            var d = ZalrorexHost.Start(nfc: true);
            ZalrorexHost.ReadLogger(d, new LoggerTag { RunHours = 0 });
            Assert.Contains("Device is empty data!", d.Dialog.Describe());
            // The && short-circuits, so GetFiles is only called when the folder exists; a missing
            // folder and an empty one both pass.
            Assert.False(Directory.Exists(ZalrorexHost.DataFolder) && Directory.GetFiles(ZalrorexHost.DataFolder).Any());
        }

        static AppDriver OpenSavedFile()
        {
            var d = ZalrorexHost.Start(nfc: true);
            ZalrorexHost.ReadLogger(d, new LoggerTag());
            var storage = Android.OS.Environment.StorageRoot;
            // The second driver runs over the first run's storage root instead of a new temp
            // folder, so the picker can list the file just saved.
            d = AndroidHost.AppDriver.Start("006_Zalrorex", storage);
            d.Tap("btnOpen");
            var list = d.Find<ListView>("filePickerList");
            // Picks the first list row whose text ends in .hidmpl; First throws if the picker
            // lists no such file.
            int row = Enumerable.Range(0, list.Count).First(i => list.GetItemAtPosition(i).ToString().EndsWith(".hidmpl"));
            d.Select("filePickerList", row);
            Assert.IsType<GraphActivity>(d.Current);
            return d;
        }

        [Fact]
        public void OpenedFileShowsSummaryAndDataPages()
        {
            var d = OpenSavedFile();
            d.Menu("nav_sumaryProbe");
            Assert.Equal("PEXO-48", d.Find<EditText>("txtLoggerType").Text);
            Assert.Equal("Cold room", d.Find<EditText>("txtDescription").Text);
            Assert.StartsWith("25.8", d.Find<EditText>("DA1highest").Text);

            d.Menu("nav_showData");
            var table = d.Find<ListView>("listdatafromDevice");
            Assert.Equal(34, table.Count);                       // header + 33 rows
            var pages = d.Find<LinearLayout>("lnScroll");
            Assert.Equal(2, pages.ChildCount);
            pages.GetChildAt(1).PerformClick();
            d.Pump();
            // Page two holds the remaining 26 of the 59 readings, and the table shows them without
            // a header row.
            Assert.Equal(26, table.Count);                       // rows 34..59
            Assert.Contains("\"34\"", d.Show());
        }

        [Fact]
        public void GraphAndDataPagesMadeAgainByTheSystemOpen()
        {
            var d = OpenSavedFile();
            var graph = (GraphActivity)d.Current;
            // as after a restore: the system makes each page again by its parameterless constructor, without the device
            foreach (var type in new[] { typeof(Fragments.FragmentTemp_Graph), typeof(Fragments.FrmShowData) })
            {
                // Java.Lang.Object.CreateInstance builds the fragment without passing it the
                // logger data, so the fragment has to get its data some other way.
                var page = (Android.Support.V4.App.Fragment)Java.Lang.Object.CreateInstance(type);
                graph.SupportFragmentManager.BeginTransaction().Replace(d.IdOf("contentFrame"), page).Commit();
                d.Pump();
                // A non-null View shows that the page's view was built without an exception.
                Assert.NotNull(page.View);
            }
            d.Menu("nav_showData");
            Assert.Equal(34, d.Find<ListView>("listdatafromDevice").Count);
        }

        [Fact]
        public void SummaryMedianIsTheMiddleOfTheSortedReadings()
        {
            var d = ZalrorexHost.Start(nfc: true);
            // 20.0 … 25.8 in shuffled order: the middle reading in time is 22.6, the median 22.9
            ZalrorexHost.ReadLogger(d, new LoggerTag { Ambient = i => 200 + i * 7 % 59 });
            d.Menu("nav_sumaryProbe");
            Assert.StartsWith("22.90", d.Find<EditText>("DA1median").Text);
        }

        [Fact]
        public void SummaryShowsAStopOnTheFirstOfTheMonth()
        {
            var d = ZalrorexHost.Start(nfc: true);
            ZalrorexHost.ReadLogger(d, new LoggerTag { StopDay = 1 });
            d.Menu("nav_sumaryProbe");
            // The expected text is made with DateTime.ToString in the current culture, so it only
            // matches if the summary field uses the same default format.
            Assert.Equal(new System.DateTime(2024, 6, 1, 9, 0, 0).ToString(), d.Find<EditText>("txtTime_Stop").Text);
        }

        [Fact]
        public void SavedReceiverAddressIsUsedToSendData()
        {
            var d = OpenSavedFile();
            d.Menu("nav_email");
            d.Type("txtIP", "127.0.0.1");
            d.Type("txtReceiverMail", "qa@example.com");
            d.Tap("btnSave");
            d.Menu("nav_sendData");
            // The last sent intent is a chooser whose ExtraIntent holds the real ActionSend
            // intent.
            var chooser = d.SentIntents.Last();
            var send = (Intent)chooser.GetParcelableExtra(Intent.ExtraIntent);
            Assert.Equal(Intent.ActionSend, send.Action);
            // Only the first entry of the ExtraEmail array is checked against the saved receiver.
            Assert.Equal("qa@example.com", send.GetStringArrayExtra(Intent.ExtraEmail)[0]);
        }

        [Fact]
        public void PdfReportHoldsTheSummaryTable()
        {
            var d = OpenSavedFile();
            d.Menu("nav_export");
            // The export finishes by sending an intent, so the test waits up to 20000 ms for one
            // before looking for the PDF.
            d.WaitFor(() => d.SentIntents.Any(), 20000);
            var pdf = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Zalrorex", "Report", "myReportSum.pdf");
            Assert.True(File.Exists(pdf));
            var reader = new iTextSharp.text.pdf.PdfReader(pdf);
            // The raw content stream of page two is decoded as Latin-1 so the literal strings in
            // its text operators can be searched as plain text.
            var page2 = System.Text.Encoding.Latin1.GetString(reader.GetPageContent(2));
            Assert.Contains("SUMMARY", page2);
            Assert.Contains("Highest temperature", page2);
            // Close releases the reader's hold on the PDF file.
            reader.Close();
        }
    }
}
