using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Webkit;
using AndroidHost;
using MarkAttendanceServer;
using StandInServers;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MarkAttendance.Tests
{
    // The app started through the Android host, with its server and SMTP stand-ins on 127.0.0.1 and
    // its storage (device folders and the app's SQLite file) in a fresh folder.
    public sealed class AttendanceApp : IDisposable
    {
        public readonly string Storage = Path.Combine(Path.GetTempPath(), "markattendance-tests", Guid.NewGuid().ToString("N"));
        public readonly AttendanceBackend Server = new AttendanceBackend();
        public readonly SmtpSink Smtp = new SmtpSink();
        public readonly AppDriver Driver;

        public AttendanceApp()
        {
            Directory.CreateDirectory(Storage);
            // the app keeps its SQLite file in LocalApplicationData: point it into this run's storage
            Directory.CreateDirectory(Path.Combine(Storage, "appdata"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Storage, "appdata"));
            // a device whose culture reads dates month first (the page stores them day first)
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Smtp.Start();
            Server.MailSender.Port = Smtp.Port;
            Server.Users.Add(new ServerUser { srno = 7, EmpCode = "E7", EmpName = "Ann Rao", Designation = "Clerk", Empmailid = "ann@example.com", Password = "secret", UserStatus = "Active", emp_stat = "1", OrginasationID = 3, PhotoFile = "E7.jpg", MobileNo = "9000000000" });
            Server.Start();
            Mark_Attendance.WebClient.BaseAddress = Server.BaseAddress;
            Plugin.Geolocator.GeolocatorImplementation gps = (Plugin.Geolocator.GeolocatorImplementation)Plugin.Geolocator.CrossGeolocator.Current;
            gps.DeviceFix = null;
            lock (Android.Locations.Geocoder.KnownPlaces) Android.Locations.Geocoder.KnownPlaces.Clear();
            Driver = AppDriver.Start(typeof(Mark_Attendance.MainActivity).Assembly, Storage);
        }

        public WebView Page => (WebView)Driver.Current.ContentRoot.Children.Single();

        // The page's alert(message), then waits for the page call the C# side answers with.
        public string Send(string message, string answer)
        {
            int before = Page.JavaScriptCalls.Count(c => c.StartsWith(answer + "("));
            Driver.Alert(message);
            Xunit.Assert.True(Driver.WaitFor(() => Page.JavaScriptCalls.Count(c => c.StartsWith(answer + "(")) > before), "no " + answer + " call after " + message);
            return Page.JavaScriptCalls.Last(c => c.StartsWith(answer + "("));
        }

        public void SignIn()
        {
            Xunit.Assert.Equal("ValidatedSignIn('True');", Send("ValidatingSignIn,ann@example.com,secret", "ValidatedSignIn"));
        }

        public static string Today => DateTime.Now.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);

        public string CheckIn(string remarks, string day = null)
        {
            day = day ?? Today;
            string t = day + " 09:00:00";
            return Send("SaveAttendanceData,{\"StaffCode=7&OrginasationID=3&AttendDate=" + day + "&Intime=" + t + "&StartTime=" + t + "&EndTime=" + t
                + "&LocationRemarksIn=" + remarks + "&AddressIn=MG Road&LongIn=77.59&LatIn=12.97&UnqiueId=1-" + Guid.NewGuid().ToString("N") + "\"}", "SaveAttendanceDataTab1");
        }

        public string CheckOut(string remarks)
        {
            string t = Today + " 18:00:00";
            return Send("SaveAttendanceData,{\"StaffCode=7&OrginasationID=3&AttendDate=" + Today + "&OutTime=" + t + "&EndTime=" + t
                + "&LocationRemarksOut=" + remarks + "&AddressOut=MG Road&LongOut=77.59&LatOut=12.97\"}", "SaveAttendanceDataTab1");
        }

        public void Dispose()
        {
            Server.Dispose();
            Smtp.Dispose();
            try { Directory.Delete(Storage, true); } catch (Exception) { }
        }
    }

    // A web site that answers every request with its error page (status 500, no div_DisplayData), each once Released is set.
    public sealed class ErrorPageServer : LocalHttpServer<ErrorPageServer>
    {
        public readonly ManualResetEventSlim Released = new ManualResetEventSlim(true);

        protected override byte[] Answer(string verb, string path, NameValueCollection query, byte[] body, out int status)
        {
            Released.Wait(10000);
            status = 500;
            return Encoding.UTF8.GetBytes("<html><body><h1>Server Error in '/' Application.</h1></body></html>");
        }
    }
}
