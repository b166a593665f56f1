/*
 * The launcher activity, which runs the app's HTML page from the assets in a WebView with
 * JavaScript on. It also offers native helpers: a location check, rendering a monthly attendance
 * report from HTML into a PDF, and mailing a file over SMTP. The two PDF methods share WritePdf
 * and differ only in folder. GeneratePDF saves to the public Download folder, and
 * GeneratePDFForAttachment writes to the cache and returns the path Sendmail needs as its
 * attachment.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;

using Android.App;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html.simpleparser;
using Plugin.Geolocator;

namespace Mark_Attendance
{
    [Activity(Label = "Mark Attendance", MainLauncher = true)]
    public class MainActivity : Activity
    {
        WebView webView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            webView = new WebView(this);
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebChromeClient(new MyWebChromeClient());
            SetContentView(webView);
            webView.LoadUrl("file:///android_asset/index.html");
        }

        public bool isGpsAvailable()
        {
            // True only when the device has a location source and it is switched on.
            return CrossGeolocator.Current.IsGeolocationAvailable && CrossGeolocator.Current.IsGeolocationEnabled;
        }

        // Monthly report as PDF in the device's Download folder.
        public void GeneratePDF(string fileName, string html, string year, string month)
        {
            string folder = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            string path = WritePdf(folder, fileName, html, year, month);
            Toast.MakeText(this, "Attendance report saved to " + path, ToastLength.Long).Show();
        }

        // Monthly report as PDF in the app's cache folder, to be sent as a mail attachment; returns its path.
        public string GeneratePDFForAttachment(string fileName, string html, string year, string month)
        {
            return WritePdf(CacheDir.AbsolutePath, fileName, html, year, month);
        }

        private string WritePdf(string folder, string fileName, string html, string year, string month)
        {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            // The name is Attendance_, fileName, month and year joined by underscores, ending in
            // .pdf. FileMode.Create overwrites an existing report with the same name.
            string path = Path.Combine(folder, "Attendance_" + fileName + "_" + month + "_" + year + ".pdf");
            // A4 turned to landscape, with 20-point margins on every side.
            Document document = new Document(PageSize.A4.Rotate(), 20, 20, 20, 20);
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                // The writer must be attached before Open so the content goes into the file. Close
                // finishes the PDF before the stream is disposed.
                PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new Paragraph("Attendance " + month + " " + year));
                // HtmlWorker turns the HTML into elements that are added after the title
                // paragraph.
                foreach (IElement element in HtmlWorker.ParseToList(new StringReader(html), null))
                {
                    document.Add(element);
                }
                document.Close();
            }
            return path;
        }

        // Sends the report through the SMTP server the attendance server names.
        public bool Sendmail(string smtpHost, int port, string fromMail, string password, string toMail, string year, string month, string attachmentPath, string empName)
        {
            // Any failure while building or sending the mail, such as a missing attachment file or
            // an SMTP error, is caught and returned as false, with no detail for the caller.
            try
            {
                using (MailMessage mail = new MailMessage(fromMail, toMail))
                {
                    mail.Subject = "Attendance report " + month + " " + year;
                    mail.Body = "Attendance report of " + empName + " for " + month + " " + year + ".";
                    mail.Attachments.Add(new Attachment(attachmentPath));
                    using (SmtpClient smtp = new SmtpClient(smtpHost, port))
                    {
                        // The sender address also serves as the SMTP user name. Send blocks until
                        // the server answers.
                        smtp.Credentials = new NetworkCredential(fromMail, password);
                        smtp.Send(mail);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
