/*
 * Each test starts the app, opens one dialog fragment on the current activity with a Bundle of
 * arguments and a tag, then drives its views by id through app.Driver. The outcome is read from
 * one of several places: the dialog's Dismissed event arguments, toasts, the fake server's message
 * log, the intents the app sent, ConfigHolder, or files in the app's storage. Arguments are always
 * in place before Show, and the driver is pumped afterwards, so the dialog's views exist before
 * any typing or tapping.
 */
using System.IO;
using System.Linq;
using Path = System.IO.Path;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using AppServices.Dialog;
using AppServices.Holder;
using Xunit;

namespace AppServices.Tests
{
    // The dialogs are library components of screens this part does not hold: each is opened here on the
    // running app the way such a screen would (fragment manager, arguments, tag) and used through the host.
    public class DialogTests
    {
        /// <summary>
        /// Takes only framework DialogFragments, because it shows them through the activity's
        /// FragmentManager. Arguments are set before Show so the dialog can read them when it
        /// builds its views. Pump then runs the pending fragment transaction; without it, Find,
        /// Type and Tap would not see the dialog.
        /// </summary>
        static void Open(ServicesApp app, Android.App.DialogFragment dialog, string tag, Bundle args)
        {
            dialog.Arguments = args;
            dialog.Show(app.Driver.Current.FragmentManager, tag);
            app.Driver.Pump();
        }

        [Fact]
        public void ForwardMessage_GoesToTheContactPickedFromTheFilteredList()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                DialogForwardMessage dialog = new DialogForwardMessage();
                Bundle args = new Bundle();
                args.PutString("NxCode", "NX1");
                args.PutString("MessageBody", "P123-7- part ready");
                // The list holds two contacts as a JSON array of SnCode and FullName pairs; the
                // dialog offers exactly these as forward targets.
                args.PutString("listUserForward", "[{\"SnCode\":\"SN2\",\"FullName\":\"Ali Rezaei\"},{\"SnCode\":\"SN3\",\"FullName\":\"Sara Karimi\"}]");
                dialog.Arguments = args;
                // This dialog is a support-library fragment, so Open cannot take it; it is shown
                // through the SupportFragmentManager of the current activity, cast to
                // FragmentActivity.
                dialog.Show(((Android.Support.V4.App.FragmentActivity)app.Driver.Current).SupportFragmentManager, "DialogForwardMessage");
                app.Driver.Pump();

                // The filter text is lower case while the name is "Sara Karimi", so the list must
                // match regardless of case. Row 0 of the filtered list is then Sara, whose code
                // SN3 must appear as ToCode.
                app.Driver.Type("txtFilterForwardMessage", "sara");
                app.Driver.Select("lstForwardMessage", 0);
                app.Driver.Tap("btnSendForwardMsg");

                // Assert.Single also proves that one tap sends exactly one message.
                var sent = Assert.Single(app.Server.Messages);
                Assert.Equal("SN3", (string)sent["ToCode"]);
                Assert.Equal("NX1", (string)sent["FromCode"]);
                Assert.Contains(app.Driver.Toasts, t => t.Contains("Sara Karimi"));
            }
        }

        [Fact]
        public void EditMobile_TakesElevenDigitsStartingWith09_RefusesOthers()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                DialogEditMobile dialog = new DialogEditMobile();
                string taken = null;
                dialog.Dismissed += (s, e) => taken = e.Text;
                Open(app, dialog, "DialogEditMobile", null);

                // "0812345678" has ten digits and starts with 08, so it fails both the length rule
                // and the prefix rule. The dialog stays open, shows its refusal toast and never
                // raises Dismissed.
                app.Driver.Type("txtEditMobileNo", "0812345678");
                app.Driver.Tap("btnChangeEditMobile");
                Assert.Contains("شماره موبایل معتبر نمی باشد.", app.Driver.Toasts);
                Assert.Null(taken);

                // Eleven digits starting with 09 are accepted. Dismissed carries the typed text,
                // and the dialog closes, which leaves Driver.Dialog null.
                app.Driver.Type("txtEditMobileNo", "09123456789");
                app.Driver.Tap("btnChangeEditMobile");
                Assert.Equal("09123456789", taken);
                Assert.Null(app.Driver.Dialog);
            }
        }

        [Fact]
        public void VerifySms_ConfirmsTheRightCode_RefusesAWrongOne()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                DialogVerifySms dialog = new DialogVerifySms();
                bool confirmed = false;
                dialog.Dismissed += (s, e) => confirmed = e.Confirm;
                Bundle args = new Bundle();
                args.PutString("MobileNo", "09123456789");
                args.PutString("SmsVerify", "48213");
                Open(app, dialog, "DialogVerifySms", args);
                // The screen shows the MobileNo argument in Persian digits, not the ASCII digits
                // it was given.
                Assert.Contains("۰۹۱۲۳۴۵۶۷۸۹", app.Driver.Show());

                // 48212 differs from the SmsVerify argument 48213 only in the last digit; that is
                // enough for the dialog to refuse it and leave confirmed false.
                app.Driver.Type("txtSmsVerifySms", "48212");
                app.Driver.Tap("btnConfirmVerifySms");
                Assert.Contains("کد فعال سازی معتبر نمی باشد.", app.Driver.Toasts);
                Assert.False(confirmed);

                app.Driver.Type("txtSmsVerifySms", "48213");
                app.Driver.Tap("btnConfirmVerifySms");
                Assert.True(confirmed);
            }
        }

        [Fact]
        public void PopUpTelNo_DialsThePickedNumber()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                Bundle args = new Bundle();
                // The second number is written in Persian digits. Row 1 must still dial
                // "tel:09121112233", so the digits are converted to ASCII before the dial intent
                // is built.
                args.PutStringArray("telNoArray", new[] { "02188776655", "۰۹۱۲۱۱۱۲۲۳۳" });
                Open(app, new DialogPopUpTelNo(), "DialogPopUpTelNo", args);

                app.Driver.Select("lstPopUpTelNo", 1);
                app.Driver.Tap("btnConfirmPopUpTelNo");

                // Last() takes the most recent intent the app sent, which is the one the confirm
                // tap raised.
                Intent dial = app.Driver.SentIntents.Last();
                Assert.Equal(Intent.ActionDial, dial.Action);
                Assert.Equal("tel:09121112233", dial.Data.ToString());
            }
        }

        [Fact]
        public void PopUpJobDist_SetsTheReplyCode()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                DialogPopUpJobDist dialog = new DialogPopUpJobDist();
                string reply = null;
                dialog.Dismissed += (s, e) => reply = e.Text;
                Bundle args = new Bundle();
                args.PutString("NxCode", "NX1");
                args.PutString("MessageBody", "P123-7-");
                // The two arrays run in parallel: row i shows listBindJobDistCode[i] and stands
                // for code Listjobdistcode[i]. Row 1 therefore pairs the second name with code
                // "6".
                args.PutStringArray("listBindJobDistCode", new[] { "ارسال شد", "تحویل شد" });
                args.PutStringArray("Listjobdistcode", new[] { "5", "6" });
                Open(app, dialog, "DialogPopUpJobDist", args);

                // The description is typed before the row is picked because picking alone, with no
                // confirm tap, dismisses the dialog with code + "-" + description, here "6-ok".
                // The same pick stores the row's name in ConfigHolder.JobDistName.
                app.Driver.Type("txtActionDesPopUpJobDist", "ok");
                app.Driver.Select("lstPopUpJobDist", 1);

                Assert.Equal("6-ok", reply);
                Assert.Equal("تحویل شد", ConfigHolder.JobDistName);
            }
        }

        [Fact]
        public void ShowImage_LoadsTheServerPicture_AndSavesIt()
        {
            using (ServicesApp app = new ServicesApp())
            {
                // A 40×30 PNG is placed at the URL before Start so the dialog has a real picture
                // to fetch. Its width later identifies it.
                MemoryStream png = new MemoryStream();
                Bitmap.CreateBitmap(40, 30, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, png);
                app.Server.Files["/UploadedFiles/NX1/MX000009.jpg"] = png.ToArray();
                app.Start();
                Bundle args = new Bundle();
                args.PutString("MxCode", "MX000009");
                args.PutString("PictureMsgUrl", "/UploadedFiles/NX1/MX000009.jpg");
                Open(app, new DialogShowImage(), "DialogShowImage", args);

                FFImageLoading.Views.ImageViewAsync image = app.Driver.Find<FFImageLoading.Views.ImageViewAsync>("imgShowImage");
                // The image view loads asynchronously, so WaitFor polls until a BitmapDrawable is
                // in place. A width of 40 shows that the server's bitmap, and not some other
                // bitmap, was shown.
                Assert.True(app.Driver.WaitFor(() => image.Drawable is BitmapDrawable));
                Assert.Equal(40, ((BitmapDrawable)image.Drawable).Bitmap.Width);

                // the device's download folder
                string download = Path.Combine(app.Storage, "sdcard", "download");
                // The folder is created first, and the saved file is expected there as MxCode plus
                // ".png", even though the URL ends in ".jpg".
                Directory.CreateDirectory(download);
                app.Driver.Tap("btnSaveShowImage");
                Assert.True(File.Exists(Path.Combine(download, "MX000009.png")));
            }
        }
    }
}
