using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.Locations;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xunit;

namespace MarkAttendance.Tests
{
    public class MarkAttendanceTests
    {
        [Fact]
        public void SignIn_WrongPasswordIsRefused_RightOneStoresTheUser()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                // Before any sign-in no user row is stored, so CheckUser answers False; a wrong
                // password against the server's E7/secret user is refused and stores nothing
                // either.
                Assert.Equal("UserExists('False');", app.Send("CheckUser", "UserExists"));
                Assert.Equal("ValidatedSignIn('False');", app.Send("ValidatingSignIn,ann@example.com,wrong", "ValidatedSignIn"));
                app.SignIn();
                Assert.Equal("UserExists('True');", app.Send("CheckUser", "UserExists"));
                // The stored row comes back in a fixed order: code, name, mail, designation,
                // photo, mobile, srno, organisation id, and a last flag that stays 'False' while
                // no entry of today is open.
                Assert.Equal("GetAllVariables('E7','Ann Rao','ann@example.com','Clerk','E7.jpg','9000000000','7','3','False');", app.Send("AllVariables", "GetAllVariables"));
            }
        }

        [Fact]
        public void StoringRows_ReportsARowThatWasNotStored()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                app.SignIn();
                Mark_Attendance.SQLiteDB<Mark_Attendance.UserModel> users = new Mark_Attendance.SQLiteDB<Mark_Attendance.UserModel>();
                // srno is the key: a second row with the same srno is refused by the database
                Assert.False(users.CreateAndSingleInsert("{\"srno\":7,\"EmpName\":\"Bob Roy\"}"));
                // Both rows carry srno 7, which SignIn already stored, so the batch reports that
                // not every row was stored.
                Assert.False(users.CreateAndBulkInsert("[{\"srno\":7,\"EmpName\":\"Ann Rao\"},{\"srno\":7,\"EmpName\":\"Bob Roy\"}]"));
            }
        }

        [Fact]
        public void CheckGps_WithoutGpsAsksToTurnOnLocation_WithAPositionSendsItAndTheAddress()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                // AttendanceApp clears DeviceFix, so with no position the app shows the location
                // prompt and leaves the page without a GPSStatus call.
                app.Driver.Alert("checkgps");
                Assert.Contains("Please Turn On location", app.Driver.Show());
                Assert.DoesNotContain(app.Page.JavaScriptCalls, c => c.StartsWith("GPSStatus("));

                ((GeolocatorImplementation)CrossGeolocator.Current).DeviceFix = new Position(12.97, 77.59);
                // a position with no address known for it still reaches the page
                Assert.Equal("GPSStatus('True','12.97','77.59','');", app.Send("checkgps", "GPSStatus"));
                // A known place next to the fix lets the reverse lookup find it, and its first
                // address line becomes the fourth GPSStatus argument.
                Address place = new Address(new Java.Util.Locale("en", "IN")) { Latitude = 12.9701, Longitude = 77.5901 };
                place.SetAddressLine(0, "MG Road, Bengaluru");
                lock (Geocoder.KnownPlaces) Geocoder.KnownPlaces.Add(place);
                Assert.Equal("GPSStatus('True','12.97','77.59','MG Road, Bengaluru');", app.Send("checkgps", "GPSStatus"));
            }
        }

        [Fact]
        public void CheckInThenCheckOut_OpensAndClosesTodaysEntry()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                app.SignIn();
                // A stored check-in turns the last GetAllVariables flag to 'True', marking today's
                // entry open; the check-out below turns it back to 'False'.
                Assert.Equal("SaveAttendanceDataTab1('True');", app.CheckIn("Office"));
                Assert.EndsWith(",'True');", app.Send("AllVariables", "GetAllVariables"));
                // a second check-in while today's entry is open is not saved
                Assert.Equal("SaveAttendanceDataTab1('False');", app.CheckIn("Office"));

                Assert.Equal("SaveAttendanceDataTab1('True');", app.CheckOut("Home"));
                Assert.EndsWith(",'False');", app.Send("AllVariables", "GetAllVariables"));
            }
        }

        [Fact]
        public void ExportData_SendsEachRowOnce()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                app.SignIn();
                app.CheckIn("Office");
                app.CheckOut("Home");
                // Exporting twice must still leave one row on the server: a row already sent is
                // not sent again.
                app.Send("ExportData,Home", "GotoHome");
                app.Send("ExportData,Home", "GotoHome");

                Assert.Single(app.Server.Attendance);
                Assert.Equal("7", app.Server.Attendance[0]["StaffCode"]);
                Assert.Equal("Office", app.Server.Attendance[0]["LocationRemarksIn"]);
                Assert.Equal("Home", app.Server.Attendance[0]["LocationRemarksOut"]);
                // The page sends dd-MM-yyyy and the server receives yyyy-MM-dd, e.g. Today
                // "05-03-2026" gives Substring(6) "2026", Substring(3, 2) "03" and Substring(0, 2)
                // "05", so "2026-03-05" is expected.
                Assert.Equal(AttendanceApp.Today.Substring(6) + "-" + AttendanceApp.Today.Substring(3, 2) + "-" + AttendanceApp.Today.Substring(0, 2), app.Server.Attendance[0]["AttendDate"]);
            }
        }

        [Fact]
        public void Remarks_AreStoredAndExportedAsTyped()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                app.SignIn();
                // The remarks go into a form-style value unescaped, so '+' and '\' must still
                // arrive at the server exactly as typed.
                Assert.Equal("SaveAttendanceDataTab1('True');", app.CheckIn("Gate 3+4"));
                Assert.Equal("SaveAttendanceDataTab1('True');", app.CheckOut("North\\South"));
                app.Send("ExportData,Home", "GotoHome");

                Assert.Equal("Gate 3+4", Assert.Single(app.Server.Attendance)["LocationRemarksIn"]);
                Assert.Equal("North\\South", app.Server.Attendance[0]["LocationRemarksOut"]);
            }
        }

        [Fact]
        public void ServerErrorPage_SignInFailsWithoutHoldingThePage_ExportKeepsTheRow_NoMailIsSent()
        {
            using (AttendanceApp app = new AttendanceApp())
            using (ErrorPageServer down = new ErrorPageServer().Start())
            {
                // All app calls now go to the error page, and Reset holds every answer until Set,
                // so the sign-in stays pending.
                Mark_Attendance.WebClient.BaseAddress = down.BaseAddress;
                down.Released.Reset();
                // Alert is used instead of Send because no answer arrives while the server is
                // held.
                app.Driver.Alert("ValidatingSignIn,ann@example.com,secret");
                // while the answer is on its way the page still takes its alerts, under the Please wait dialog
                Assert.Equal("UserExists('False');", app.Send("CheckUser", "UserExists"));
                Assert.DoesNotContain(app.Page.JavaScriptCalls, c => c.StartsWith("ValidatedSignIn("));
                // A non-null Dialog is the Please wait dialog still shown for the pending sign-in.
                Assert.NotNull(app.Driver.Dialog);
                down.Released.Set();
                // Once released, the 500 page makes the sign-in answer False and the dialog must
                // close.
                Assert.True(app.Driver.WaitFor(() => app.Page.JavaScriptCalls.Any(c => c.StartsWith("ValidatedSignIn("))));
                Assert.Equal("ValidatedSignIn('False');", app.Page.JavaScriptCalls.Last(c => c.StartsWith("ValidatedSignIn(")));
                Assert.Null(app.Driver.Dialog);

                // The working server is needed to sign in and open and close an entry, before the
                // export is pointed at the failing one.
                Mark_Attendance.WebClient.BaseAddress = app.Server.BaseAddress;
                app.SignIn();
                app.CheckIn("Office");
                app.CheckOut("Home");
                Mark_Attendance.WebClient.BaseAddress = down.BaseAddress;
                app.Send("ExportData,Home", "GotoHome");
                // The mail report also fails against the error page, answers False and leaves no
                // dialog open.
                Assert.Equal("SendmailStatus('False');", app.Send("SendMailAttendance,7,12,2026,December,boss@example.com,E7,Ann Rao", "SendmailStatus"));
                Assert.Null(app.Driver.Dialog);

                Mark_Attendance.WebClient.BaseAddress = app.Server.BaseAddress;
                // With the server back, the row kept by the failed export is sent exactly once.
                app.Send("ExportData,Home", "GotoHome");
                Assert.Equal("Home", Assert.Single(app.Server.Attendance)["LocationRemarksOut"]);
                Assert.Empty(app.Smtp.Mails);
            }
        }

        [Fact]
        public void ExportData_PassesOverAnEarlierDayLeftOpen_AndSendsTheClosedEntry()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                app.SignIn();
                // yesterday's check-in was never checked out
                app.CheckIn("Office", System.DateTime.Now.AddDays(-1).ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture));
                app.CheckIn("Office");
                app.CheckOut("Home");
                // Only today's closed entry reaches the server; yesterday's entry, left open, is
                // passed over.
                app.Send("ExportData,Home", "GotoHome");

                Assert.Equal("Home", Assert.Single(app.Server.Attendance)["LocationRemarksOut"]);
            }
        }

        [Fact]
        public void DownloadAttendance_WritesTheMonthlyPdf()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                app.SignIn();
                // a day after the 12th, which a month-first culture cannot read
                app.CheckIn("Office", "13-12-2026");
                // Month 12 of 2026 is asked for; the PDF is named by employee code, month name and
                // year and lands in the storage's sdcard/Download folder.
                app.Driver.Alert("DownloadAttendance,7,12,2026,December,ann@example.com,E7,Ann Rao");

                string pdf = Path.Combine(app.Storage, "sdcard", "Download", "Attendance_E7_December_2026.pdf");
                // The toast that names the written path shows when the file is done.
                Assert.True(app.Driver.WaitFor(() => app.Driver.Toasts.Any(t => t.Contains(pdf))));
                Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
            }
        }

        [Fact]
        public void SendMailAttendance_MailsTheReport_OrReportsTheFailure()
        {
            using (AttendanceApp app = new AttendanceApp())
            {
                app.SignIn();
                app.CheckIn("Office", "13-12-2026");
                string message = "SendMailAttendance,7,12,2026,December,boss@example.com,E7,Ann Rao";

                Assert.Equal("SendmailStatus('True');", app.Send(message, "SendmailStatus"));
                // One mail reaches the sink, addressed to the receiver given in the message, and
                // its data names the monthly PDF.
                Assert.Equal("boss@example.com", Assert.Single(app.Smtp.Mails).To.Single());
                Assert.Contains("Attendance_E7_December_2026.pdf", app.Smtp.Mails[0].Data);

                // Disposing the sink stops it listening, so the same request must now fail and
                // report False.
                app.Smtp.Dispose();
                Assert.Equal("SendmailStatus('False');", app.Send(message, "SendmailStatus"));
            }
        }

        [Fact]
        public void Logout_EndsTheApp()
        {
            // the app ends its process, so it runs in a host process of its own
            string host = Path.Combine(Path.GetDirectoryName(typeof(AndroidHost.AppDriver).Assembly.Location), "AndroidHost.dll");
            // A fresh folder serves the child host as both device storage and the SQLite data
            // folder.
            string storage = Path.Combine(Path.GetTempPath(), "markattendance-tests", "logout-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(storage);
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(host) };
            start.ArgumentList.Add(host);
            // The host takes the app's name as its argument.
            start.ArgumentList.Add("Mark_Attendance");
            start.Environment["ANDROID_STORAGE_ROOT"] = storage;
            start.Environment["XDG_DATA_HOME"] = storage;
            using (Process p = Process.Start(start))
            {
                // Commands go to the host over standard input; the host must exit with 0 within 30
                // s, and the output after the last "> " prompt must no longer show MainActivity.
                p.StandardInput.WriteLine("alert Logout");
                p.StandardInput.WriteLine("show");
                Assert.True(p.WaitForExit(30000));
                Assert.Equal(0, p.ExitCode);
                Assert.DoesNotContain("Mark_Attendance.MainActivity", p.StandardOutput.ReadToEnd().Split("> ").Last());
            }
        }
    }
}
