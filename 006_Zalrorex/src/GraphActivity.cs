/*
 * Loads a saved logger recording from the shared file path, works out its summary statistics, and
 * hosts the screens that show it inside a navigation drawer. OnCreate deserializes the USBDevice
 * and rebuilds its timing fields when the file lacks them. It then fills dev.DataInfo with one
 * SummayInfo per channel that has samples. Every fragment and the report export read that same dev
 * instance. DisplayFragment maps each drawer item id to one of four actions: swapping the view,
 * sending a mail intent, closing the activity, or exporting a report. The export first writes the
 * current plot as graph.png and only then starts a background task. That task puts the image, the
 * logger settings, the summary and the full sample table into a PDF and offers it for sending by
 * mail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using Java.IO;
using Android.Net;
using Zalrorex.Fragments;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Android.Text;
using Java.Lang;
using Android.Text.Style;
using Android.Views;
using Android.Content.PM;
using OxyPlot;
using OxyPlot.Reporting;

namespace Zalrorex
{
    /// <summary>
    /// The activity is locked to portrait orientation and uses the graph theme. Its drawer, toolbar
    /// and content frame come from the GraphView layout.
    /// </summary>
    [Activity(Label = "graph Activity", Theme = "@style/GraphTheme", ScreenOrientation = ScreenOrientation.Portrait)]                    
    public class GraphActivity : AppCompatActivity
    {
        private DrawerLayout drawerLayout;
        private Android.Support.V7.Widget.Toolbar toolbar;
        private NavigationView navigationView;
        /// <summary>
        /// Recording deserialized in OnCreate. The same instance goes to every fragment and to the
        /// PDF task, so the statistics stored into it here are the ones they all display.
        /// </summary>
        private USBDevice dev;
        /// <summary>
        /// Holds the export task while it runs. A new one is created on every export because an
        /// AsyncTask instance can be executed only once.
        /// </summary>
        private CreattingPDFFile createPdfFile;

        /// <summary>
        /// The data is loaded and DataInfo is built before the drawer is wired, so the summaries
        /// already exist when OnStart shows the first fragment. On empty data the method returns
        /// before the drawer setup and leaves the error dialog on screen.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.GraphView);

            //Recive data
            try
            {
                // The file is opened read-only with FileShare.None, so no other open of it
                // succeeds until the stream is closed after the repairs below.
                Stream stream = System.IO.File.Open(mFunction.filePath, FileMode.Open, FileAccess.Read, FileShare.None);
                BinaryFormatter formatter = new BinaryFormatter();
                dev = (USBDevice)formatter.Deserialize(stream);
                // Both checks send an empty recording to the error dialog and stop here. The
                // second check requires at least one channel entry, because index 0 is read
                // without a length test.
                if (dev.myChannelInfo == null)
                {
                    ShowDialog("Empty data");
                    return;
                }
                if (dev.myChannelInfo[0].channelData.Count < 1)
                {
                    ShowDialog("Empty data");
                    return;
                }

                //Correct error when loading data for some device
                if (dev.startofGraph.Year == 1)
                {
                    dev.timeRun = new System.TimeSpan(dev.runtimeDay, dev.runtimeHour, dev.runtimeMinute, dev.runtimeSecond);
                    dev.tttAlarmNtc = new System.TimeSpan(dev.totalAlarmDay, dev.totalAlarmHour, dev.totalAlarmMinute, dev.totalAlarmSecond);
                    dev.lowAlarmNtc = new System.TimeSpan(dev.belowAlarmDay, dev.belowAlarmHour, dev.belowAlarmMinute, dev.belowAlarmSecond);
                    // The unit letter is taken from the first channel's unit name. Any name other
                    // than Fahrenheit gives C.
                    if (dev.myChannelInfo[0].channelUnit == "Fahrenheit")
                    {
                        dev.unit = "F";
                    }
                    else
                    {
                        dev.unit = "C";
                    }
                    // Sample interval in seconds. For example, 0 h 5 m 30 s gives 0*3600 + 5*60 +
                    // 30 = 330.
                    dev.intervalTime = dev.intervalHour * 3600 + dev.intervalMin * 60 + dev.intervalSec;
                    // The first sample time is found by stepping back one interval per sample from
                    // the stop time. For example, 120 samples at 330 s gives stopTime minus 39600
                    // s, which is 11 hours earlier.
                    dev.startofGraph = dev.stopTime.AddSeconds(-dev.myChannelInfo[0].channelData.Count * dev.intervalTime);
                }
                // A missing logger name falls back to the device type string, so later displays
                // always have text there.
                if (dev.loggerName == null)
                {
                    dev.loggerName = dev.deviceType;
                }
                stream.Close();

                //Display summary view
                SummayInfo dataProbeOfOneRow = new SummayInfo();
                SummayInfo dataProbeOfRh = new SummayInfo();
                //For fristChannel
                dataProbeOfOneRow.tttAlarm = dev.tttAlarmNtc.ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);
                // High-alarm time is not stored; it is derived as total alarm time minus low-alarm
                // time. For example, 5 h total and 2 h low gives 3 h high.
                dataProbeOfOneRow.tttHighAlarm = (dev.tttAlarmNtc - dev.lowAlarmNtc).ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);
                dataProbeOfOneRow.tttLowAlarm = dev.lowAlarmNtc.ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);
                // Max and Min keep the element type's default formatting. Average, median and the
                // MKT value use ".00", which always gives two decimals: 21.456 becomes "21.46",
                // and 0.5 becomes ".50" with no leading zero.
                dataProbeOfOneRow.highest = dev.myChannelInfo[0].channelData.Max() + "°" + dev.unit;
                dataProbeOfOneRow.lowest = dev.myChannelInfo[0].channelData.Min() + "°" + dev.unit;
                dataProbeOfOneRow.average = dev.myChannelInfo[0].channelData.Average().ToString(".00") + "°" + dev.unit;
                // len is the first channel's sample count. It also picks the median indexes for
                // the second channel below, so both channels are expected to hold the same number
                // of samples.
                int len = dev.myChannelInfo[0].channelData.Count;
                var sorted0 = dev.myChannelInfo[0].channelData.OrderBy(x => x).ToList();
                // The median is read from a sorted copy. An odd count takes the middle element:
                // len 5 gives sorted0[2]. An even count averages the two middle ones: len 4 gives
                // (4-1)/2 = 1, so sorted0[1] and sorted0[2] are averaged.
                if (len % 2 != 0)
                {
                    dataProbeOfOneRow.median = sorted0[len / 2].ToString(".00") + "°" + dev.unit;
                }
                else
                {
                    dataProbeOfOneRow.median = ((sorted0[(len - 1) / 2] + sorted0[(len - 1) / 2 + 1]) / 2.0).ToString(".00") + "°" + dev.unit;
                }
                // MKT receives the unsorted first-channel samples, and its result is formatted
                // like the average.
                dataProbeOfOneRow.meanKinetic = mFunction.MKT(dev.myChannelInfo[0].channelData).ToString(".00") + "°" + dev.unit;
                // DataInfo is rebuilt from scratch on every create. Its count, 1 or 2, later
                // decides whether the PDF tables have one or two data columns.
                dev.DataInfo = new List<SummayInfo>();
                dev.DataInfo.Add(dataProbeOfOneRow);

                //For secondChannel
                if (dev.myChannelInfo[1].channelData.Count > 0)
                {
                    var sorted1 = dev.myChannelInfo[1].channelData.OrderBy(x => x).ToList();
                    // For this device type the second channel holds relative humidity. Its values
                    // get a percent sign, and the alarm and MKT fields stay empty strings, so
                    // those summary cells show blank.
                    if (dev.deviceType == "PEXO-53rh")
                    {
                        dataProbeOfRh.tttAlarm = "";
                        dataProbeOfRh.tttLowAlarm = "";
                        dataProbeOfRh.tttHighAlarm = "";
                        dataProbeOfRh.highest = dev.myChannelInfo[1].channelData.Max().ToString() + "%";
                        dataProbeOfRh.lowest = dev.myChannelInfo[1].channelData.Min().ToString() + "%";
                        dataProbeOfRh.average = dev.myChannelInfo[1].channelData.Average().ToString(".00") + "%";
                        dataProbeOfRh.meanKinetic = "";
                        if (len % 2 != 0)
                        {
                            dataProbeOfRh.median = sorted1[len / 2].ToString(".00") + "%";
                        }
                        else
                        {
                            dataProbeOfRh.median = ((sorted1[(len - 1) / 2] + sorted1[(len - 1) / 2 + 1]) / 2.0).ToString(".00") + "%";
                        }
                    }
                    else
                    {
                        // Otherwise the second channel is a temperature probe with its own alarm
                        // counters. It is formatted and derived exactly like the first channel.
                        dataProbeOfRh.tttAlarm = dev.tttAlarmRtd.ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);
                        dataProbeOfRh.tttLowAlarm = dev.lowAlarmRtd.ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);
                        dataProbeOfRh.tttHighAlarm = (dev.tttAlarmRtd - dev.lowAlarmRtd).ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);
                        dataProbeOfRh.highest = dev.myChannelInfo[1].channelData.Max().ToString() + "°" + dev.unit;
                        dataProbeOfRh.lowest = dev.myChannelInfo[1].channelData.Min().ToString() + "°" + dev.unit;
                        dataProbeOfRh.average = dev.myChannelInfo[1].channelData.Average().ToString(".00") + "°" + dev.unit;
                        dataProbeOfRh.meanKinetic = mFunction.MKT(dev.myChannelInfo[1].channelData).ToString(".00") + "°" + dev.unit;
                        if (len % 2 != 0)
                        {
                            dataProbeOfRh.median = sorted1[len / 2].ToString(".00") + "°" + dev.unit;
                        }
                        else
                        {
                            dataProbeOfRh.median = ((sorted1[(len - 1) / 2] + sorted1[(len - 1) / 2 + 1]) / 2.0).ToString(".00") + "°" + dev.unit;
                        }
                    }
                    dev.DataInfo.Add(dataProbeOfRh);
                }
            }
            catch
            {
                throw;
            }

            //  Setup Drawwer
            drawerLayout = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawerLayout);
            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);
            // Every drawer selection is routed through DisplayFragment by this handler.
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
            Android.Support.V7.App.ActionBarDrawerToggle toogle = new Android.Support.V7.App.ActionBarDrawerToggle(this, drawerLayout, toolbar,
               Resource.String.open_drawer, Resource.String.close_drawer
                );
            drawerLayout.SetDrawerListener(toogle);
            toogle.SyncState();
        }

        /// <summary>
        /// Runs on every start of the activity, including the return from a mail chooser. When the
        /// first channel has samples it installs the graph view again; otherwise it shows the error
        /// dialog.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (dev.myChannelInfo != null && dev.myChannelInfo[0].channelData.Count > 0)
            {
                DisplayFragment(Resource.Id.nav_graph);
            }
            else
            {
                ShowDialog("Empty data");
            }
        }
        //Handle the event from navigation View
        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // Export and send items also pass through DisplayFragment, and the drawer is closed
            // whatever the item did.
            DisplayFragment(e.MenuItem.ItemId);
            drawerLayout.CloseDrawers();
        }

        /// <summary>
        /// Replace View
        /// </summary>
        /// <param name="fragment"></param>
        private void ReplaceFragment(Android.Support.V4.App.Fragment fragment)
        {
            // A fragment that is already on screen is not replaced again.
            if (fragment.IsVisible)
            {
                return;
            }
            // The new fragment takes the place of whatever occupies contentFrame. No back-stack
            // entry is added, so the back key leaves the activity instead of returning to the
            // previous view.
            Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.contentFrame, fragment);
            transaction.Commit();
        }
        /// <summary>
        /// Replace View
        /// </summary>
        /// <param name="fragment"></param>
        /// <param name="agrDev"></param>
        private void ReplaceFragment(Android.Support.V4.App.Fragment fragment, USBDevice agrDev)
        {
            if (fragment.IsVisible)
            {
                return;
            }

            // The fragment gets an empty Bundle as its arguments. The recording itself reaches the
            // summary fragment through its constructor.
            Bundle data = new Bundle();

            fragment.Arguments = data;
            Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.contentFrame, fragment);
            transaction.Commit();
        }

        /// <summary>
        /// Dislay View
        /// </summary>
        /// <param name="viewID"></param>
        public void DisplayFragment(int viewID)
        {
            // fragment stays null for the send, back and export items, which act without swapping
            // the view.
            Android.Support.V4.App.Fragment fragment = null;
            switch (viewID)
            {
                // Each view case builds a fresh fragment around dev and sets the toolbar title to
                // match.
                case Resource.Id.nav_graph:
                    fragment = new FragmentTemp_Graph(dev);
                    ReplaceFragment(fragment);
                    SupportActionBar.Title = "Graph";
                    break;

                case Resource.Id.nav_sumaryProbe:
                    fragment = new FragmentSummary(dev);
                    ReplaceFragment(fragment, dev);
                    SupportActionBar.Title = "Summary";
                    break;

                case Resource.Id.nav_sendData:
                    // The recipient comes from the private shared preferences key ReceiverEmail,
                    // and is an empty string when none has been saved.
                    string receiver = Application.Context.GetSharedPreferences("Zalrorex", FileCreationMode.Private).GetString("ReceiverEmail", "");
                    // The attachment is the raw recording file that OnCreate read, passed as a
                    // file Uri.
                    Android.Net.Uri fileUri = Android.Net.Uri.FromFile(new Java.IO.File(mFunction.filePath));
                    Intent i = new Intent(Intent.ActionSend);
                    i.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { receiver, "" });
                    i.PutExtra(Android.Content.Intent.ExtraSubject, "Zalrorex data Logger");
                    i.PutExtra(Android.Content.Intent.ExtraText, "This is auto message created by Zalrorex Android App");
                    i.PutExtra(Intent.ExtraStream, fileUri);
                    // The message/rfc822 type limits the chooser to apps that handle mail.
                    i.SetType("message/rfc822");
                    this.StartActivity(Intent.CreateChooser(i, "Send data via:"));
                    break;

                case Resource.Id.nav_showData:
                    fragment = new FrmShowData(dev);
                    ReplaceFragment(fragment);
                    SupportActionBar.Title = "View Data";
                    break;

                case Resource.Id.nav_email:
                    fragment = new FragmentConfiguration();
                    ReplaceFragment(fragment);
                    SupportActionBar.Title = "Configuration";
                    break;

                case Resource.Id.nav_back:
                    // Finish closes this activity and returns to the one that started it.
                    Finish();
                    break;

                case Resource.Id.nav_export:
                    //Checking Directory name ready to create pdf file
                    var dir = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, "Zalrorex/Report");
                    string storagePath = dir.ToString();
                    if (!Directory.Exists(storagePath))
                    {
                        Directory.CreateDirectory(storagePath);
                    }

                    // The plot is captured through the drawing cache of the graph fragment's
                    // static plotViewModel view, so the export depends on that field having been
                    // set by a graph view. The cache is destroyed right after the PNG is written.
                    FragmentTemp_Graph.plotViewModel.DrawingCacheEnabled = true;
                    FragmentTemp_Graph.plotViewModel.BuildDrawingCache(true);
                    ExportBitmapAsPNG(FragmentTemp_Graph.plotViewModel.GetDrawingCache(true), storagePath);
                    FragmentTemp_Graph.plotViewModel.DestroyDrawingCache();
                    // The PNG is written synchronously before the task starts. This order is
                    // required because the task's background step loads graph.png from the same
                    // folder into the PDF.
                    createPdfFile = new CreattingPDFFile(dev,this);
                    createPdfFile.Execute();
                    break;
            }
        }

        void Save_PDF_File()
        {
            System.Console.WriteLine("abcd");
        }

        /// <summary>
        /// In this method to save PNG file. 
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="sdCardPath"></param>
        void ExportBitmapAsPNG(Bitmap bitmap, string sdCardPath)
        {
            // FileMode.Create overwrites graph.png on each export. PNG is lossless, so the encoder
            // ignores the quality value of 100.
            using (var stream = new FileStream(System.IO.Path.Combine(sdCardPath, "graph.png"), FileMode.Create))
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                stream.Close();
            }
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The caller receives Canceled as this activity's result.
            SetResult(Result.Canceled);
        }

        /// <summary>
        /// show error message when receive data is empty
        /// </summary>
        /// <param name="message"></param>
        private void ShowDialog(string message)
        {
            // The OK button closes the activity. The dialog is cancelable, so dismissing it with
            // the back key leaves the activity open.
            new Android.Support.V7.App.AlertDialog.Builder(this)
               .SetTitle("Error")
               .SetMessage(message)
               .SetNegativeButton("OK", (a, b) =>
               {
                   Finish();
               })
               .SetCancelable(true)
               .Show();
        }
        //Class CrreatingPDFAsyncTask
        private class CreattingPDFFile : AsyncTask
        {
            private USBDevice dev;
            private Activity activity;
            private ProgressDialog pd;
            /// <summary>
            /// Set in DoInBackground and read in OnPostExecute; it stays empty until the background
            /// step has run.
            /// </summary>
            public string pathPdf = "";
            public CreattingPDFFile(USBDevice dev, Activity activ)
            {
                this.dev = dev;
                this.activity = activ;
            }

            protected override void OnPreExecute()
            {
                base.OnPreExecute();
                pd = new ProgressDialog(activity);
                pd.SetMessage("Creatting PDF file....");
                pd.SetCanceledOnTouchOutside(false);
                // Any dismissal of the dialog requests cancellation of the task. Touching outside
                // the dialog is blocked, but the back key can still close it.
                pd.SetOnDismissListener(new OnDismissListener(() =>
                {
                    Cancel(true);
                }));

                pd.Show();
            }
            /// <summary>
            /// Adapts a C# delegate to the Java dismiss-listener interface. Deriving from
            /// Java.Lang.Object is what lets the Android side hold and call it.
            /// </summary>
            private sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
            {
                private readonly Action action;
                public OnDismissListener(Action action)
                {
                    this.action = action;
                }
                public void OnDismiss(IDialogInterface dialog)
                {
                    action();
                }
            }
            protected override void OnPostExecute(Java.Lang.Object result)
            {
                // The mail intent mirrors the send-data item, but attaches the PDF at pathPdf
                // instead of the raw recording.
                base.OnPostExecute(result);
                pd.Dismiss();
                string receiver = Application.Context.GetSharedPreferences("Zalrorex", FileCreationMode.Private).GetString("ReceiverEmail", "");
                Android.Net.Uri fileUri = Android.Net.Uri.FromFile(new Java.IO.File(pathPdf));
                Intent i = new Intent(Intent.ActionSend);
                i.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { receiver, "" });
                i.PutExtra(Android.Content.Intent.ExtraSubject, "Zalrorex Report Data");
                i.PutExtra(Android.Content.Intent.ExtraText, "This is Report Summary created by Zalrorex Android App");
                i.PutExtra(Intent.ExtraStream, fileUri);
                i.SetType("message/rfc822");
                this.activity.StartActivity(Intent.CreateChooser(i, "Send file via:"));
            }
            protected override void OnCancelled()
            {

                // The dialog is checked first because it may already be gone when the cancellation
                // came from its own dismissal.
                if (pd.IsShowing)
                {
                    pd.Dismiss();
                }
                base.OnCancelled();
            }
            /// <summary>
            /// Produces an A4 document in three parts. The first page holds the title and graph
            /// image, the next holds the logger information table and the summary table, and the
            /// last holds one row per sample.
            /// </summary>
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                var dir = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, "Zalrorex/Report");
                string storagePath = dir.ToString();
                if (!Directory.Exists(storagePath))
                {
                    Directory.CreateDirectory(storagePath);
                }
                // The fixed file name means each export replaces the previous report, and the old
                // file is deleted first.
                pathPdf = System.IO.Path.Combine(storagePath, "myReportSum.pdf");
                if (System.IO.File.Exists(pathPdf))
                {
                    System.IO.File.Delete(pathPdf);
                }


                var stream = new System.IO.FileStream(pathPdf, FileMode.Create);
                Font myTextfontReport = new Font(Font.HELVETICA, 10, Font.NORMAL, iTextSharp.text.BaseColor.Black);
                Font myTextFontTitle = new Font(Font.HELVETICA, 15, Font.BOLDITALIC, iTextSharp.text.BaseColor.Blue);

                // A4 page with margins of 30 points left, 10 right, 20 top and 20 bottom.
                iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 30, 10, 20, 20);
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);

                doc.Open();
                iTextSharp.text.Paragraph Title = new iTextSharp.text.Paragraph("Elvinia 2 Data Logger", myTextFontTitle);
                Title.Alignment = iTextSharp.text.Element.ALIGN_CENTER;
                doc.Add(Title);

                //Creatting picture
                iTextSharp.text.Image graphReport = iTextSharp.text.Image.GetInstance(storagePath + "/graph.png");
                // ScaleToFit keeps the aspect ratio and scales the image to fit within 1200 by 700
                // points.
                graphReport.ScaleToFit(1200, 700);
                graphReport.SpacingBefore = 10;
                graphReport.Alignment = iTextSharp.text.Element.ALIGN_CENTER;
                doc.Add(graphReport);

                //Second new line
                doc.NewPage();

                //Summary Title
                iTextSharp.text.Paragraph TitleSum = new iTextSharp.text.Paragraph("SUMMARY", myTextFontTitle);
                TitleSum.Alignment = iTextSharp.text.Element.ALIGN_CENTER;
                doc.Add(TitleSum);

                //Table Comment
                PdfPTable tableComment = new PdfPTable(2);
                PdfPCell commentInfo = new PdfPCell(new Phrase("Logger infomation:", myTextFontTitle));
                commentInfo.FixedHeight = 30;
                commentInfo.Border = 0;
                commentInfo.Colspan = 2;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase("Logger type:" + dev.deviceType, myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Padding = 3f;
                commentInfo.Border = 0;
                commentInfo.Colspan = 2;
                tableComment.AddCell(commentInfo);

                commentInfo = new PdfPCell(new Phrase("Description: " + dev.description, myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase("Serial: " + dev.serialNumber, myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase("Firmware: " + dev.firmwareVersion, myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase("Config mode: " + dev.UsageMode, myTextfontReport));
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);

                commentInfo = new PdfPCell(new Phrase("Setting infomation:", myTextFontTitle));
                commentInfo.FixedHeight = 20;
                commentInfo.FixedHeight = 30;
                commentInfo.Border = 0;
                commentInfo.Colspan = 2;
                tableComment.AddCell(commentInfo);
                // The unit shown is the first channel's unit name, not the single letter used in
                // the statistics.
                commentInfo = new PdfPCell(new Phrase("Unit: " + dev.myChannelInfo[0].channelUnit, myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase("Run mode: " + dev.runMode, myTextfontReport));
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);

                string settingTime = "Setting time: ";
                commentInfo = new PdfPCell(new Phrase(settingTime + dev.settingTime.ToString(), myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase("Start delay: " + dev.startDelay + " minute", myTextfontReport));
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);

                commentInfo = new PdfPCell(new Phrase("Measuament:", myTextFontTitle));
                commentInfo.FixedHeight = 30;
                commentInfo.Border = 0;
                commentInfo.Colspan = 2;
                tableComment.AddCell(commentInfo);

                // The interval is printed from its raw hour, minute and second parts, e.g.
                // "0h5m30s".
                commentInfo = new PdfPCell(new Phrase("Sample interval: " + dev.intervalHour + "h" + dev.intervalMin + "m" + dev.intervalSec + "s", myTextfontReport));
                commentInfo.Border = 0;
                commentInfo.FixedHeight = 20;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase("Duration: " + dev.durationDay + " days " + dev.durationHour + " hours", myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);

                string startTime = "Start time: ";
                commentInfo = new PdfPCell(new Phrase(startTime + dev.startTime.ToString(), myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);

                string stopTime = "Stop time: ";
                commentInfo = new PdfPCell(new Phrase(stopTime + dev.stopTime.ToString(), myTextfontReport));
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);

                // Elapsed time uses the same d/h/m/s format as the alarm durations in the summary.
                string elapsed = "Elapsed time: " + dev.timeRun.ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);
                string lineNumberInfo = "Number of Data: " + dev.myChannelInfo[0].channelData.Count;
                commentInfo = new PdfPCell(new Phrase(elapsed, myTextfontReport));
                commentInfo.FixedHeight = 20;
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);
                commentInfo = new PdfPCell(new Phrase(lineNumberInfo, myTextfontReport));
                commentInfo.Border = 0;
                tableComment.AddCell(commentInfo);

                // CompleteRow pads a partly filled last row with default cells so that the row is
                // written out.
                tableComment.CompleteRow();
                tableComment.CompleteRow();
                doc.Add(tableComment);

                //Create Table summary
                PdfPTable tableSum;

                // Two DataInfo entries give a three-column table of label, first channel and
                // second channel; one entry gives two columns. Each statistic is one row: its
                // label followed by the strings prepared in OnCreate.
                if (dev.DataInfo.Count > 1)
                {
                    tableSum = new PdfPTable(3);
                    // The top-left header cell is left blank above the label column.
                    commentInfo = new PdfPCell(new Phrase("", myTextFontTitle));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo.FixedHeight = 30;
                    commentInfo = new PdfPCell(new Phrase("Ambient Temp", myTextFontTitle));
                    commentInfo.FixedHeight = 30;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase("Probe Temp", myTextFontTitle));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Total time alarm", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].tttAlarm, myTextfontReport));
                    commentInfo.Border = 0;
                    commentInfo.FixedHeight = 20;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].tttAlarm, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Total time low alarm", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].tttLowAlarm, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].tttLowAlarm, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Total time high alarm", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].tttHighAlarm, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].tttHighAlarm, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Highest temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].highest, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].highest, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Lowest temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].lowest, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].lowest, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Median temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].median, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].median, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Average temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].average, myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].average, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Mean kenetic temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].meanKinetic, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[1].meanKinetic, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                }
                else
                {
                    tableSum = new PdfPTable(2);
                    commentInfo = new PdfPCell(new Phrase("", myTextFontTitle));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Ambient Temp", myTextFontTitle));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Total time alarm", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].tttAlarm, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Total time low alarm", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].tttLowAlarm, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Total time high alarm", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].tttHighAlarm, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Highest temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].highest, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Lowest temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].lowest, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Median temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].median, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Average temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].average, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                    commentInfo = new PdfPCell(new Phrase("Mean kenetic temperature", myTextfontReport));
                    commentInfo.FixedHeight = 20;
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);
                    commentInfo = new PdfPCell(new Phrase(dev.DataInfo[0].meanKinetic, myTextfontReport));
                    commentInfo.Border = 0;
                    tableSum.AddCell(commentInfo);

                }
                tableSum.CompleteRow();
                doc.Add(tableSum);

                //Create Table Data
                doc.NewPage();
                // Sample table columns: 1-based position, timestamp, first-channel value and, when
                // there are two channels, the second-channel value. The header of that last column
                // depends on the device type.
                PdfPTable tableData;

                if (dev.DataInfo.Count > 1)
                {
                    tableData = new PdfPTable(4);
                }
                else
                {
                    tableData = new PdfPTable(3);
                }

                // Header cells are plain strings in the library's default font.
                tableData.AddCell("Position");
                tableData.AddCell("Time");
                tableData.AddCell("Ambient Temp(°" + dev.unit + ")");
                if (dev.DataInfo.Count > 1)
                {
                    if (dev.deviceType == "PEXO-53rh")
                    {
                        tableData.AddCell("Humidity(%)");
                    }
                    else
                    {
                        tableData.AddCell("Probe(°" + dev.unit + ")");
                    }
                }
                tableData.ElementComplete = false;
                if (dev.DataInfo.Count > 1)
                {

                    // Each timestamp is recomputed as startofGraph plus i sample intervals, so i =
                    // 2 with a 330 s interval is 660 s after the start. The second channel is
                    // indexed with the first channel's i, so it needs at least as many samples.
                    for (int i = 0; i < dev.myChannelInfo[0].channelData.Count; ++i)
                    {
                        PdfPCell cell = new PdfPCell(new Phrase((i + 1).ToString()));
                        tableData.AddCell(cell);
                        tableData.AddCell((dev.startofGraph.AddSeconds(i * dev.intervalTime)).ToString());
                        tableData.AddCell(dev.myChannelInfo[0].channelData[i].ToString());
                        tableData.AddCell(dev.myChannelInfo[1].channelData[i].ToString());
                    }
                }
                else
                {
                    for (int i = 0; i < dev.myChannelInfo[0].channelData.Count; ++i)
                    {
                        PdfPCell cell = new PdfPCell(new Phrase((i + 1).ToString()));
                        tableData.AddCell(cell);
                        tableData.AddCell((dev.startofGraph.AddSeconds(i * dev.intervalTime)).ToString());
                        tableData.AddCell(dev.myChannelInfo[0].channelData[i].ToString());

                    }
                }

                if (dev.DataInfo.Count > 1)
                {
                    // Relative widths: 10, 30, 20, 20 out of 80 give 12.5%, 37.5%, 25% and 25% of
                    // the table width. The single-channel 20, 30, 20 out of 70 gives about 29%,
                    // 43% and 29%.
                    int[] widths = { 10, 30, 20, 20 };
                    tableData.SetWidths(widths);
                }
                else
                {
                    int[] widths = { 20, 30, 20 };
                    tableData.SetWidths(widths);
                }

                doc.Add(tableData);
                // Closing the document finishes the PDF content, and the writer and the file
                // stream are closed after it.
                doc.Close();
                writer.Close();
                stream.Close();

                //Testing from OxyPot
                var t = new OxyPlot.Reporting.Table();
                var c1 = new TableCell();
                c1.Content = "Cell1";
                var c2 = new TableCell();
                c1.Content = "Cell2";
                var c3 = new TableCell();
                c1.Content = "Cell3";
                var r = new OxyPlot.Reporting.TableRow();
                r.Cells.Add(c1);
                r.Cells.Add(c2);
                r.Cells.Add(c3);
                t.Rows.Add(r);

                var pdfExporter = new PortableDocument
                {
                    Title = "Hello world",
                    Author = "Jane Doe",
                };
                pdfExporter.AddPage(OxyPlot.PageSize.A4, PageOrientation.Portrait);
                pdfExporter.SetFont("Arial", 96);
                pdfExporter.DrawText(50, 400, "Hello world!");
                pdfExporter.AddPage(OxyPlot.PageSize.A4, PageOrientation.Portrait);

                return true;
            }
        }
    }
}
