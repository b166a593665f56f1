// Stand-in machinery: the other apps of the device that answer an app's intents: a share target (SEND), a mail app and a camera
// (IMAGE_CAPTURE), whose picture is a blank placeholder written where the caller asks, answered with OK.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Provider;

namespace Android.Runtime
{
    public static class DeviceApps
    {
        static readonly string[][] apps =
        {
            new[] { Intent.ActionSend, "com.android.messaging", "com.android.messaging.ShareIntentActivity", "Messaging" },
            new[] { MediaStore.ActionImageCapture, "com.android.camera", "com.android.camera.CaptureActivity", "Camera" },
            // a mail app: mailto: links (SENDTO) and mails to compose (SEND of message/rfc822), in its own process
            new[] { Intent.ActionSendto, "com.android.email", "com.android.email.ComposeActivity", "Email", "mailto" },
            new[] { Intent.ActionSend, "com.android.email", "com.android.email.ComposeActivity", "Email", "message/rfc822" },
        };

        /// <summary>The activities of the device's apps that take the intent's action (and its data's scheme or type, where the app names one).</summary>
        public static IList<ResolveInfo> Answering(Intent intent) => apps.Where(a => a[0] == intent.Action && (a.Length < 5 || a[4] == intent.Scheme || a[4] == intent.Type))
            .Select(a => new ResolveInfo { PackageName = a[1], Label = a[3], ActivityInfo = new ActivityInfo { PackageName = a[1], Name = a[2], ProcessName = a.Length < 5 ? null : a[1] } }).ToList();

        /// <summary>The camera's answer to a capture intent: a blank picture at the intent's output, then OK to the caller.</summary>
        public static void AnswerForResult(Activity caller, Intent intent, int requestCode)
        {
            if (intent.Action != MediaStore.ActionImageCapture || !(intent.GetParcelableExtra(MediaStore.ExtraOutput) is Android.Net.Uri output)) return;
            using (var s = caller.ContentResolver.OpenOutputStream(output)) Bitmap.CreateBitmap(640, 480, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, s);
            ActivityThread.Print("[camera] a blank picture written to " + output);
            ActivityThread.Post(() => caller.ActivityResultInternal(requestCode, Result.Ok, new Intent()));
        }
    }
}
