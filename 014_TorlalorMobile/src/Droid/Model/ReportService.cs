using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Views;
using System;
using System.IO;
using Environment = System.Environment;
using System.Threading.Tasks;

namespace Torlalor.Mobile.Droid.Model
{
    internal class ReportService : IReportService
    {
        private const int ErrorMessageViewTimeMs = 2000;
        private const int ReportGenerationCompleteRequestCode = 1;

        private readonly IDialogService dialogService;
        private readonly IProgressDialogService progressService;
        private readonly IDispatchOnUIThread dispatcher;
        private readonly ILogService logService;
        private string reportFileName;

        public ReportService(IDialogService dialog, IProgressDialogService progress, IDispatchOnUIThread dispatcher, ILogService log)
        {
            this.dialogService = dialog;
            this.progressService = progress;
            this.dispatcher = dispatcher;
            this.logService = log;
        }

        public void GenerateReport(ISnapshot snapshot)
        {
            var report = new Report();

            // Start a timer going that we refer to once the report has been created
            var generationStart = Environment.TickCount;

            progressService.Show("Generating PDF...");

            Task.Run(() =>
            {
                try
                {
                    var context = MainActivity.CurrentMainActivity;

                    var reportDirectory = Path.Combine(context.CacheDir.Path, "Reports");
                    // Remove previous generated reports
                    if (Directory.Exists(reportDirectory))
                    {
                        DeleteExistingReports(reportDirectory);
                    }
                    var dir = Directory.CreateDirectory(reportDirectory);
                    // Stored in a field because completion runs later on the UI thread; a second
                    // report started before then overwrites it and both completions share the
                    // newer file.
                    this.reportFileName = Path.Combine(
                        reportDirectory,
                        $"Report_{GetVinForFilename(snapshot)}_{DateTime.Now.ToString("yyyyMMdd_hhmmss")}.pdf");

                    report.CreateReport(this.reportFileName, snapshot);

                    // Calculate the time the report generation has so far taken
                    int reportGenerationTime = Environment.TickCount - generationStart;

                    // Artificially delay the time we take to generate the report so the loading screen is more visible
                    if (reportGenerationTime < ErrorMessageViewTimeMs)
                    {
                        // Pads the run to at least two seconds, e.g. a 600 ms generation waits a
                        // further 1400 ms; this blocks a thread-pool thread, not the UI thread.
                        Task.Delay(ErrorMessageViewTimeMs - reportGenerationTime).Wait();
                    }

                    // Hiding the spinner and starting the share chooser touch UI objects, so they
                    // run through the dispatcher rather than on this background thread.
                    dispatcher.Invoke(() => ReportProcessingCompleted());

                }
                catch (Exception ex)
                {
                    logService.WriteLine(ex.ToString());
                    dispatcher.Invoke(() => progressService.Hide());
                    // Nothing awaits this task, so the failure is shown to the user here, after the
                    // spinner is hidden so it is not left showing.
                    dispatcher.Invoke(() => dialogService.ShowMessage(ex.Message, null));
                }
            });
        }

        private static void DeleteExistingReports(string path)
        {
            try
            {
                // Only files matching the report pattern are removed; anything else in the folder
                // stays.
                var files = Directory.GetFiles(path, "Report_*.pdf");
                for (int i = 0; i < files.Length; i++)
                {
                    File.Delete(files[i]);
                }
            }
            catch (Exception)
            {
                // We don't care if this fails because these files are throw away
            }
        }

        private string GetVinForFilename(ISnapshot snapshot)
        {
            // A missing VIN becomes seventeen zeros, the standard VIN length, so the file name
            // keeps its shape.
            return string.IsNullOrEmpty(snapshot.Vin) ? new string('0', 17) : snapshot.Vin;
        }

        /// <summary>
        /// Method called when the PDF file has been generated
        /// </summary>
        private void ReportProcessingCompleted()
        {
            progressService.Hide();
            if (!string.IsNullOrEmpty(this.reportFileName))
            {
                SharePdf(reportFileName);
            }
        }

        private void SharePdf(string path)
        {
            var context = MainActivity.CurrentMainActivity;
            var file = new Java.IO.File(path);

            // The authority must equal the package name plus ".provider" as declared in the
            // manifest, or this throws.
            var uri = FileProvider.GetUriForFile(
                context,
                context.ApplicationContext.PackageName + ".provider",
                file);

            var sendIntent = new Intent("android.intent.action.SEND");
            sendIntent.SetType("*/*");
            sendIntent.PutExtra(Intent.ExtraStream, uri);
            sendIntent.PutExtra("subject", "Torlalor Report Share");
            sendIntent.PutExtra(Intent.ExtraSubject, "Torlalor Report Share");

            // Assign some flags to the intent so package viewing the intent doesn't crash
            sendIntent.SetFlags(ActivityFlags.GrantReadUriPermission);

            try
            {
                context.StartActivityForResult(Intent.CreateChooser(sendIntent, "Share PDF"), ReportService.ReportGenerationCompleteRequestCode);
            }
            catch (ActivityNotFoundException)
            {
                this.dialogService.ShowMessage("No Application Found", "Install an application that will allow you to share the PDF.");
            }
        }
    }
}
