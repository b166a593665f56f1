/*
 * Hands phone calls and e-mails to other apps. It builds a URI with CreateDroidUri and starts an
 * Android intent from the application context. Each method returns a failure result when the URI
 * builder returns null.
 */
using Android.Content;
using Android.Net;
using Express.Droid.Helpers;
using Express.Interfaces;
using Express.Models;
using Express.Services.Support;
using Java.Util;

namespace Express.Droid.Services
{
    public class DroidContactService : IContactService
    {
        private readonly IPlatformProviderService _platformProviderService;

        public DroidContactService(IPlatformProviderService platformProviderService)
        {
            _platformProviderService = platformProviderService;
        }

        public bool CallPhoneNumber(string phoneNumber)
        {
            Uri uri = CreateDroidUri.CreatePhoneUri(phoneNumber);
            if (uri != null)
            {
                // ActionDial opens the dialer with the number filled in; the user still has to
                // place the call.
                var intent = new Intent(Intent.ActionDial, uri);
                // An activity started from the Application context rather than from an Activity
                // needs NewTask, otherwise Android refuses to start it.
                intent.SetFlags(ActivityFlags.NewTask);                
                Android.App.Application.Context.StartActivity(intent);
                return true;
            }
            return false;
        }

        public SendEmailStatus SendEmail(string emailAddress, string subject = null)
        {
            // The mail-client check runs first, so on a device without one the result is
            // EmailNotSupported even when the address is invalid.
            if (!_platformProviderService.IsMailClientSupported())
                return SendEmailStatus.EmailNotSupported;

            Uri uri = CreateDroidUri.CreateMailUri(emailAddress, subject);
            if (uri == null)
                return SendEmailStatus.NoPhoneOrEmailMessage;

            // ActionSendto with a mail URI opens a compose screen in a mail app.
            Intent intent = new Intent(Intent.ActionSendto);
            intent.SetData(uri);
            intent.SetFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
            // This status only means the compose intent was started; nothing here observes whether
            // a message is actually sent.
            return SendEmailStatus.EmailHasBeenSentSuccessfully;
        }
    }
}
