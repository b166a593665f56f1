/*
 * The spare-request screen is tested end to end from the main menu: the stored part names offered
 * as suggestions, back and Up navigation, and filing a request. Filing is checked against the fake
 * server's message log, the local database and toasts. FillRequest is the shared path: it fills
 * all four fields, taps Make and then the confirmation's positive button. Changes to the stored
 * company or to the server are made before Start, so the app runs with them from its first screen.
 * The last test uses the database alone to check how received messages are paged.
 */
using System.Linq;
using Android.Widget;
using AppServices.Activities;
using AppServices.Model;
using Xunit;

namespace AppServices.Tests
{
    public class SpareRequestTests
    {
        /// <summary>
        /// The job number becomes the "P&lt;job&gt;-7-" prefix of the message body and also appears
        /// in the success toast, which is how later tests wait for the send. Tapping "positive"
        /// answers the confirmation dialog that Make opens; without it nothing is sent.
        /// </summary>
        static void FillRequest(ServicesApp app, string jobNo)
        {
            app.Driver.Type("txtNumberSpareRequest", jobNo);
            app.Driver.Type("txtWareNameSpareRequest", "Bolt M8");
            app.Driver.Type("txtEstimatPriceSpareRequest", "1500");
            app.Driver.Type("txtDesSpareRequest", "urgent");
            app.Driver.Tap("btnMakeSpareRequest");
            app.Driver.Tap("positive");
        }

        [Fact]
        public void MainMenu_OpensTheSpareRequestScreen_WithTheStoredPartNames()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                Assert.Contains("Pars Service", app.Driver.Show());
                app.Driver.Tap("imgMenuSpareRequest");

                Assert.IsType<ListSpareRequestActivity>(app.Driver.Current);
                IListAdapter names = app.Driver.Find<AutoCompleteTextView>("txtWareNameSpareRequest").Adapter;
                // The first suggestion is "Bolt M8", a part name already stored in the database
                // before anything was typed.
                Assert.Equal("Bolt M8", names.GetItem(0).ToString());

                // back leads to one main menu, and back from it leaves the app
                app.Driver.Back();
                Assert.IsType<MainMenuActivity>(app.Driver.Current);
                app.Driver.Back();
                Assert.True(app.Driver.IsClosed);
            }
        }

        [Fact]
        public void UpOnTheSpareRequestScreen_OpensTheMainMenu()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                app.Driver.Tap("imgMenuSpareRequest");
                // "home" is the action-bar Up item. It must land on the main menu, showing the
                // same title as at start.
                app.Driver.Menu("home");

                Assert.IsType<MainMenuActivity>(app.Driver.Current);
                Assert.Contains("Pars Service", app.Driver.Show());
            }
        }

        [Fact]
        public void FileRequest_IsSentToTheServerAndStored()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                app.Driver.Tap("imgMenuSpareRequest");
                FillRequest(app, "123");

                // Sending runs in the background, so the test waits for the toast with the job
                // number before it reads the server log.
                Assert.True(app.Driver.WaitFor(() => app.Driver.Toasts.Any(t => t.Contains("123"))));
                var sent = Assert.Single(app.Server.Messages);
                Assert.StartsWith("P123-7-", (string)sent["MessageBody"]);
                Assert.Contains("Bolt M8", (string)sent["MessageBody"]);
                // The price 1500 goes into the body with an Arabic comma as the thousands
                // separator, "1،500". The body is passed as the failure message so a mismatch
                // shows the actual text.
                Assert.True(((string)sent["MessageBody"]).Contains("1،500"), (string)sent["MessageBody"]);
                // The stored copy is found by the MxCode the server received. Failed is false and
                // ToCode is NX1, so the sent message and the stored one are the same record.
                AppSnMessages stored = app.Db.GetMessagesByMxCode((string)sent["MxCode"]);
                Assert.False(stored.Failed);
                Assert.Equal("NX1", stored.ToCode);
            }
        }

        [Fact]
        public void FileRequest_WithThePhotoTheCompanyRequires_UploadsTheCamerasPicture()
        {
            using (ServicesApp app = new ServicesApp())
            {
                // Turning off PickPicOptional makes NX1 require a photo, and it is saved before
                // Start so the screen runs with that rule.
                AppSnCompanies company = app.Db.GetCompanyByNxCode("NX1");
                company.PickPicOptional = false;
                app.Db.UpdateComapny(company);
                app.Start();
                app.Driver.Tap("imgMenuSpareRequest");
                // The picture is taken before the form is filled so that the photo requirement is
                // met when Make is tapped.
                app.Driver.Tap("btnTakePictureSpareRequest");
                FillRequest(app, "125");

                // the toast comes once the picture is uploaded and its address stored
                Assert.True(app.Driver.WaitFor(() => app.Driver.Toasts.Any(t => t.Contains("125")), 20000), app.Driver.Show());
                // The upload lands at /UploadedFiles/NX1/<MxCode>.jpg, and that same path is
                // stored as the message's PictureMsgUrl.
                string picture = "/UploadedFiles/NX1/" + (string)Assert.Single(app.Server.Messages)["MxCode"] + ".jpg";
                Assert.True(app.Server.Files.ContainsKey(picture));
                Assert.Equal(picture, app.Db.GetMessagesByMxCode((string)app.Server.Messages[0]["MxCode"]).PictureMsgUrl);
            }
        }

        [Fact]
        public void FileRequest_WithAnEmptyField_IsRefusedWithTheScreensMessage()
        {
            using (ServicesApp app = new ServicesApp())
            {
                app.Start();
                app.Driver.Tap("imgMenuSpareRequest");
                app.Driver.Type("txtWareNameSpareRequest", "Bolt M8");
                // Only the part name is filled, so the job number is the first missing field. The
                // check stops there: no confirmation opens and nothing is sent.
                app.Driver.Tap("btnMakeSpareRequest");

                Assert.Contains("شماره پذیرش را وارد نمایید.", app.Driver.Toasts);
                Assert.Null(app.Driver.Dialog);
                Assert.Empty(app.Server.Messages);
            }
        }

        [Fact]
        public void FileRequest_WithNoStoredCompany_AsksForThePhoto()
        {
            using (ServicesApp app = new ServicesApp())
            {
                // With no stored company the screen behaves as if a photo were required. It
                // refuses a request that has no picture before any confirmation opens.
                app.Db.DeleteCompany(app.Db.GetCompanyByNxCode("NX1"));
                app.Start();
                app.Driver.Tap("imgMenuSpareRequest");
                app.Driver.Type("txtNumberSpareRequest", "126");
                app.Driver.Type("txtWareNameSpareRequest", "Bolt M8");
                app.Driver.Tap("btnMakeSpareRequest");

                Assert.Contains("عکس از قطعه ثبت نشده است.", app.Driver.Toasts);
                Assert.Null(app.Driver.Dialog);
                Assert.Empty(app.Server.Messages);
            }
        }

        [Fact]
        public void FileRequest_WithTheServerDown_IsStoredAsFailed()
        {
            using (ServicesApp app = new ServicesApp())
            {
                // Disposing the fake server before Start makes every send fail. The request must
                // then be kept as unsent for SN1, and the 20-second WaitFor covers the failed
                // attempt.
                app.Server.Dispose();
                app.Start();
                app.Driver.Tap("imgMenuSpareRequest");
                FillRequest(app, "124");

                Assert.True(app.Driver.WaitFor(() => app.Db.GetUnSendMessages("SN1").Count == 1, 20000));
                Assert.StartsWith("P124-7-", app.Db.GetUnSendMessages("SN1")[0].MessageBody);
            }
        }

        [Fact]
        public void Messages_PageFromSqlite_FiftyAtATime()
        {
            using (ServicesApp app = new ServicesApp())
            {
                // Sixty messages MX0000–MX0059 are inserted, each one minute later than the last,
                // so HostRegDateTime orders them the same way as their codes.
                for (int i = 0; i < 60; i++)
                {
                    app.Db.InsertMessages(new AppSnMessages { MxCode = "MX" + i.ToString("D4"), FromCode = "NX1", ToCode = "SN1", S_RegDate = "1403/01/01", RegTime = "10:00:00", MessageBody = "m" + i, HostRegDateTime = new System.DateTime(2024, 1, 1).AddMinutes(i) });
                }

                // A null cursor asks for the newest page, capped at 50 of the 60 messages.
                var first = app.Db.GetPreviousReceiveMessages("NX1", "SN1", null);
                // The cursor MX0010 asks for the messages older than it: the ten messages MX0009
                // down to MX0000, newest first, as the expected sequence 9 - i for i = 0..9 spells
                // out.
                var older = app.Db.GetPreviousReceiveMessages("NX1", "SN1", "MX0010");

                Assert.Equal(50, first.Count);
                Assert.Equal(Enumerable.Range(0, 10).Select(i => "MX" + (9 - i).ToString("D4")), older.Select(m => m.MxCode));
            }
        }
    }
}
