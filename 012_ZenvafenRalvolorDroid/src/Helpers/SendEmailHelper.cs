/*
 * Emails every file in one directory as attachments through an SMTP server whose host and port are
 * held in static fields. SendEmail builds the message, attaches the files, sets credentials and
 * TLS, and sends synchronously. An exception in any of these steps is logged and sets
 * IsSendMailSuccessfully to false instead of reaching the caller.
 */
using Zenvafen.Ralvolor.Core.Helpers;
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public class SendEmailHelper : ISendEmailHelper
    {
        private const string SenderAddress = "report-sender@mail.example";

        /// <summary>
        /// SMTP server; runs and tests point it at this machine (RALVOLOR_SMTP_HOST / RALVOLOR_SMTP_PORT).
        /// </summary>
        public static string SmtpHost = Environment.GetEnvironmentVariable("RALVOLOR_SMTP_HOST") ?? "smtp.mail.example";
        /// <summary>
        /// The port falls back to 25 when the variable is missing or is not an integer. Host and
        /// port are read once during type initialization, and later environment changes have no
        /// effect.
        /// </summary>
        public static int SmtpPort = int.TryParse(Environment.GetEnvironmentVariable("RALVOLOR_SMTP_PORT"), out var port) ? port : 25;

        /// <summary>
        /// Only meaningful after SendEmail has returned; before the first call it is false.
        /// </summary>
        public bool IsSendMailSuccessfully { get; private set; }

        public void SendEmail(string filePath, string title, string toEmail)
        {
            // Configure mail client
            try
            {
                MailMessage mail = new MailMessage();
                SmtpClient SmtpServer = new SmtpClient(SmtpHost);

                // Mail config
                mail.From = new MailAddress(SenderAddress);
                // An address that cannot be parsed throws here, which lands in the catch block and
                // leaves the flag false.
                mail.To.Add(toEmail);
                mail.Subject = title;

                // Body
                mail.Body = Core.Helpers.StringHelper.FormatWithNewLine(Core.Localization.Localizer.GetText("TextBody"));

                // Files
                var files = System.IO.Directory.GetFiles(filePath);

                // GetFiles lists only the top level of the directory, so subdirectories are not
                // attached. An empty directory sends a mail with no attachments, and a missing
                // directory throws.
                foreach (var f in files)
                {
                    // Each file is attached as a generic binary stream, with its creation, write
                    // and access times copied into the Content-Disposition header.
                    Attachment reportAttachment = new Attachment(f, MediaTypeNames.Application.Octet);
                    ContentDisposition disposition = reportAttachment.ContentDisposition;
                    disposition.CreationDate = System.IO.File.GetCreationTime(f);
                    disposition.ModificationDate = System.IO.File.GetLastWriteTime(f);
                    disposition.ReadDate = System.IO.File.GetLastAccessTime(f);
                    mail.Attachments.Add(reportAttachment);
                }

                //SET SERVER AND ACCOUNT
                SmtpServer.Port = SmtpPort;
                // The user name is the sender address. The password is read from the environment
                // at send time, so it can change between calls.
                SmtpServer.Credentials = new System.Net.NetworkCredential(
                   SenderAddress.Length > 0 ? SenderAddress : string.Empty, Environment.GetEnvironmentVariable("RALVOLOR_SMTP_PASSWORD"), "mail.example");
                // With EnableSsl the client upgrades the connection with STARTTLS, so Send throws
                // if the server does not offer it.
                SmtpServer.EnableSsl = true;

                // Blocks the calling thread until the server accepts the message or the attempt
                // fails.
                SmtpServer.Send(mail);

                IsSendMailSuccessfully = true;
            }
            catch (Exception e)
            {
                // Only the exception message is logged, not the stack trace.
                Android.Util.Log.WriteLine(Android.Util.LogPriority.Error, "SEND EMAIL", "Error: " + e.Message);

                IsSendMailSuccessfully = false;
            }
        }
    }
}
