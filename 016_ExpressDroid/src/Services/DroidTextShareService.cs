/*
 * Opens the system share chooser for a plain-text message, using shareTitle as the subject,
 * shareText as the body and popupTitle as the chooser heading.
 */
using Android.Content;
using Android.Content.PM;
using Express.Interfaces;
using Plugin.CurrentActivity;

namespace Express.Droid.Services
{
    public class DroidTextShareService : ITextShareService
    {
        public void Share(string shareTitle, string shareText, string popupTitle)
        {
            var intent = new Intent();
            intent.SetFlags(ActivityFlags.NewTask);
            intent.SetFlags(ActivityFlags.SingleTop);
            intent.SetAction(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, shareTitle);
            intent.PutExtra(Intent.ExtraText, shareText);

            // Needs a current activity from CrossCurrentActivity; a null Current or Activity
            // throws here.
            CrossCurrentActivity.Current.Activity.StartActivity(Intent.CreateChooser(intent, popupTitle));
        }
    }
}
