/*
 * Turns JavaScript alert() calls from the hosted page into commands. The message text picks a
 * branch: sign-in, uploading finished attendance rows, saving a check-in or check-out, building a
 * report table for a PDF or a mail, looking up the user, and reading a GPS position.
 * Comma-separated commands are matched by substring and bare ones by equality, and the first match
 * in the if-chain wins. Slow branches show a progress dialog, start a thread, and send the outcome
 * back on the UI thread by loading a javascript: call of a page function. Every branch works
 * through local SQLite rows, and the report branches read stored times with the shared day-first
 * StoredDates format.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Net.Http;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using System.Text;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Android.Locations;

namespace Mark_Attendance
{
    internal class MyWebChromeClient : WebChromeClient
    {
        // The page stores times as dd-MM-yyyy HH:mm:ss: the reports read them day first, whatever the device's culture.
        private static readonly System.Globalization.DateTimeFormatInfo StoredDates = new System.Globalization.DateTimeFormatInfo { ShortDatePattern = "dd-MM-yyyy" };

        /// <summary>
        /// Returning true means no alert dialog is shown. Each handled branch must then call
        /// result.Confirm(), sooner or later, so that the page's alert call can finish. Messages
        /// that match no branch fall through to the base handler at the end.
        /// </summary>
        public override bool OnJsAlert(WebView view, string url, string message, JsResult result)
        {
            Intent current = new Intent(view.Context, typeof(MainActivity));
            // Matching is by IndexOf, so any message that contains this word lands here. The
            // expected layout is "ValidatingSignIn,<mail>,<password>".
            if (message.IndexOf("ValidatingSignIn") >= 0)
            {
                Common C = new Common();
                // The dialog is shown here on the UI thread. It is hidden and dismissed only
                // inside the RunOnUiThread callback once the network work ends.
                ProgressDialog ProgressBar = C.ShowProgressBar(view.Context, "Please wait");
                ProgressBar.Show();
                // The HTTP call runs on its own thread so it does not block the UI thread.
                new Thread(new ThreadStart(() =>
                {
                    string[] Arguments = message.Split(",");
                    bool datauploaded = false;
                    //2.Do a http post and get that data into local variable

                    WebClient WC = new WebClient();
                    // The mail goes in the query string and the password in the POST body. Both
                    // are escaped so that '&' or '=' inside them cannot break the parameters.
                    string retData = WC.PostDataToRestService("MarkAttendanceBackend.aspx?MethodName=markattendanceuser&Empmailid=" + Uri.EscapeDataString(Arguments[1]), Encoding.UTF8.GetBytes("Password=" + Uri.EscapeDataString(Arguments[2])));
                    // Cuts the reply from the div_DisplayData marker onward and strips the marker
                    // with its '[', every ']', and the closing tags, leaving the object text.
                    // Math.Max turns a missing marker (-1) into 0 so Substring does not throw. For
                    // example, `div_DisplayData">[{"EmpCode":"7"}]</div></form></body></html>`
                    // becomes `{"EmpCode":"7"}`.
                    string response = retData.Substring(Math.Max(retData.IndexOf("div_DisplayData"), 0)).Replace("div_DisplayData\">[", "").Replace("]", "").Replace("</div>", "").Replace("</form>", "").Replace("</body>", "").Replace("</html>", "").Trim();
                    // The stripped text is handed to CreateAndSingleInsert as the user row, the
                    // same call the save branch uses for its serialized model.
                    SQLiteDB<UserModel> sq = new SQLiteDB<UserModel>();
                    // an error page without the data signs no one in
                    datauploaded = retData.IndexOf("div_DisplayData") >= 0 && sq.CreateAndSingleInsert(response);
                    ((MainActivity)view.Context).RunOnUiThread(() =>
                    {
                        // send alert to js with true or false
                        view.LoadUrl("javascript:ValidatedSignIn('" + datauploaded.ToString() + "');");
                        ProgressBar.Hide();
                        ProgressBar.Dismiss();
                    });
                })).Start();
                // Confirmed at once, before the thread finishes. The page's alert returns now, and
                // ValidatedSignIn arrives later as a separate call.
                result.Confirm();
                return true;
            }
            else if (message.IndexOf("ExportData") >= 0)
            {
                Common C = new Common();
                ProgressDialog ProgressBar = C.ShowProgressBar(view.Context, "Please wait, export data");
                ProgressBar.Show();
                new Thread(new ThreadStart(() =>
                {
                    // GetList may return null, which the check below treats as nothing to send.
                    SQLiteDB<DailyAttendanceModel> sq = new SQLiteDB<DailyAttendanceModel>();
                    List<DailyAttendanceModel> allread = sq.GetList();
                    string retData = string.Empty;
                    if (allread != null)
                    {
                        foreach (DailyAttendanceModel attendance in allread)
                        {
                            // an entry not checked out has no OutTime and is not sent; rows go once they are checked out
                            if (attendance.Tag == "0" && attendance.OutTime != null)
                            {
                                // Tag is set before serializing so that both the body and the
                                // query string carry Tag=1. The stored row changes only through
                                // UpdateTag after a reply with the marker.
                                attendance.Tag = "1";

                                string json = JsonConvert.SerializeObject(attendance);
                                //Replaceing Json sreialization additional charcaters which those not required
                                string normaldata = json.Substring(1, json.Length - 2).Replace(",", "&").Replace(":", "=").Replace("\"", "");
                                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(normaldata);
                                //http post data and get response in to retDate variable
                                string[] dateParts = attendance.AttendDate.Split("-");
                                // AttendDate is stored day-month-year. The three parts are
                                // reversed into year-month-day for the server.
                                string AttendanceDateOther = dateParts[2] + "-" + dateParts[1] + "-" + dateParts[0];
                                // Each time field holds AttendDate as text, so Replace swaps in
                                // the reordered date. A value like dd-MM-yyyy HH:mm:ss becomes
                                // yyyy-MM-dd HH:mm:ss. Every value except StaffCode is
                                // URL-encoded.
                                string loginAPIUrl = "MarkAttendanceBackend.aspx?MethodName=insertattendance&StaffCode=" + attendance.StaffCode.ToString() + "&AttendDate=" + WebUtility.UrlEncode(AttendanceDateOther) + "&OrginasationID=" + WebUtility.UrlEncode(attendance.OrginasationID) + "&Intime=" + WebUtility.UrlEncode(attendance.Intime.Replace(attendance.AttendDate, AttendanceDateOther)) + "&OutTime=" + WebUtility.UrlEncode(attendance.OutTime.Replace(attendance.AttendDate, AttendanceDateOther)) + "&StartTime=" + WebUtility.UrlEncode(attendance.StartTime.Replace(attendance.AttendDate, AttendanceDateOther)) + "&EndTime=" + WebUtility.UrlEncode(attendance.EndTime.Replace(attendance.AttendDate, AttendanceDateOther)) + "&LocationRemarksIn=" + WebUtility.UrlEncode(attendance.LocationRemarksIn) + "&LocationRemarksOut=" + WebUtility.UrlEncode(attendance.LocationRemarksOut) + "&AddressIn=" + WebUtility.UrlEncode(attendance.AddressIn) + "&AddressOut=" + WebUtility.UrlEncode(attendance.AddressOut) + "&LongIn=" + WebUtility.UrlEncode(attendance.LongIn) + "&LongOut=" + WebUtility.UrlEncode(attendance.LongOut) + "&LatIn=" + WebUtility.UrlEncode(attendance.LatIn) + "&LatOut=" + WebUtility.UrlEncode(attendance.LatOut) + "&Tag=" + WebUtility.UrlEncode(attendance.Tag) + "&UnqiueId=" + WebUtility.UrlEncode(attendance.UnqiueId);
                                WebClient WC = new WebClient();
                                retData = WC.PostDataToRestService(loginAPIUrl, bytes);
                                // Only a reply that contains the div_DisplayData marker counts as
                                // accepted.
                                if (retData.IndexOf("div_DisplayData") < 0)
                                {
                                    // an error page: the row is not marked sent and goes with the next export
                                    continue;
                                }
                                // Persists Tag "1" only after an accepted post, so a row that
                                // fails keeps Tag "0" and is tried again on the next export.
                                sq.UpdateTag(attendance);
                                string response = retData.Substring(retData.IndexOf("div_DisplayData")).Replace("div_DisplayData\">", "").Replace("</div>", "").Replace("</form>", "").Replace("</body>", "").Replace("</html>", "").Trim();
                            }
                        }
                    }

                    ((MainActivity)view.Context).RunOnUiThread(() =>
                    {
                        // Arguments[1] names what happens after the upload. "SignOut" ends the
                        // app, "Home" calls GotoHome on the page, and any other value only
                        // confirms.
                        string[] Arguments = message.Split(",");
                        if (Arguments[1] == "SignOut")
                        {
                            //close all the window and exit the program
                            ((MainActivity)view.Context).FinishAffinity();
                            // FinishAffinity closes this task's activities, then Exit ends the
                            // process. The Confirm and dialog lines below are not reached on this
                            // path.
                            System.Environment.Exit(0);
                        }
                        else if (Arguments[1] == "Home")
                        {
                            view.LoadUrl("javascript:GotoHome();");
                        }
                        // This branch confirms only after the upload loop. The page's alert
                        // therefore stays open for the whole export, unlike the other threaded
                        // branches.
                        result.Confirm();
                        ProgressBar.Hide();
                        ProgressBar.Dismiss();
                    });
                })).Start();               
                // Returns while the thread keeps running. Confirm happens later, on the UI thread.
                return true;
            }
            else if (message == "Logout")
            {
                //close the window and exit the program
                System.Environment.Exit(0);
                result.Confirm();
                return true;
            }
            else if (message == "AllVariables")
            {
                // Get returns the stored user, or null when no one has signed in. In that case the
                // page gets no GetAllVariables call, only the Confirm.
                SQLiteDB<UserModel> SQL = new SQLiteDB<UserModel>();
                UserModel user = SQL.Get();
                if (user != null)
                {

                    string empode = user.EmpCode.Trim();
                    string empname = user.EmpName.Trim();
                    string empmailid = user.Empmailid.Trim();
                    string designation = user.Designation.Trim();
                    string photofile = user.PhotoFile.Trim();
                    string mobileno = user.MobileNo.Trim();
                    // srno is turned into text here and parsed back to an int for the lookup
                    // below.
                    string SRNO = user.srno.ToString().Trim();
                    string OrginasationID = user.OrginasationID.ToString().Trim();
                    SQLiteDB<DailyAttendanceModel> SQL1 = new SQLiteDB<DailyAttendanceModel>();
                    // Day and month are padded to two digits to match the stored text, so day 7
                    // becomes "07" and month 12 stays "12". The lookup keys on srno and today's
                    // date.
                    DailyAttendanceModel data = SQL1.GetDailyAttendanceByAttendDate(Convert.ToInt32(SRNO), DateTime.Now.Day.ToString().Length == 1 ? "0" + DateTime.Now.Day.ToString() : DateTime.Now.Day.ToString(), DateTime.Now.Month.ToString().Length == 1 ? "0" + DateTime.Now.Month.ToString() : DateTime.Now.Month.ToString(), DateTime.Now.Year.ToString());
                    // Entry tells the page whether a row already exists for today.
                    bool Entry = false;
                    if (data != null)
                    {
                        Entry = true;
                    }
                    else
                    {
                        Entry = false;
                    }
                    // Every text value goes through JsString so that a quote or backslash in it
                    // cannot end the single-quoted JavaScript literal. Entry is sent as "True" or
                    // "False".
                    view.LoadUrl("javascript:GetAllVariables('" + JsString(empode) + "','" + JsString(empname) + "','" + JsString(empmailid) + "','" + JsString(designation) + "','" + JsString(photofile) + "','" + JsString(mobileno) + "','" + JsString(SRNO) + "','" + JsString(OrginasationID) + "','" + Entry.ToString() + "');");
                }
                result.Confirm();
                return true;
            }
            else if (message == "CheckUser")
            {
                SQLiteDB<UserModel> SQL = new SQLiteDB<UserModel>();
                UserModel user = SQL.Get();
                bool exists = false;
                if (user != null)
                {
                    exists = true;
                }
                // The page receives "True" or "False" depending on whether a stored user row
                // exists.
                view.LoadUrl("javascript:UserExists('" + exists.ToString() + "');");
                result.Confirm();
                return true;
            }
            else if (message.IndexOf("SaveAttendanceData") >= 0)
            {
                Common C = new Common();
                ProgressDialog ProgressBar = C.ShowProgressBar(view.Context, "Please wait");
                ProgressBar.Show();
                // The thread only posts the work back to the UI thread, so the database calls run
                // on the UI thread while the dialog is up.
                new Thread(new ThreadStart(() =>
                {
                    ((MainActivity)view.Context).RunOnUiThread(() =>
                    {
                        // Removes the command prefix, leaving the `{"...&..."}` payload.
                        string data = message.Replace("SaveAttendanceData,", string.Empty).Trim();
                        bool success = false;
                        SQLiteDB<DailyAttendanceModel> SQL = new SQLiteDB<DailyAttendanceModel>();
                        // the page sends {"Name=value&Name=value"}: each pair splits at its first '=', and the serializer writes the JSON
                        Dictionary<string, string> fields = new Dictionary<string, string>();
                        // Substring(2, Length - 4) drops the leading `{"` and the trailing `"}`.
                        // For example, `{"StaffCode=12&Intime=10:05"}` becomes
                        // StaffCode=12&Intime=10:05.
                        foreach (string field in data.Substring(2, data.Length - 4).Split("&"))
                        {
                            // The name comes from the part before the first '=' and the value is
                            // everything after it, so Remark=a=b gives "a=b". A repeated name
                            // keeps its last value.
                            fields[field.Split("=")[0]] = field.Substring(field.IndexOf("=") + 1);
                        }
                        // Round-tripping through JSON maps the dictionary keys onto the model's
                        // properties by name. Keys with no matching property are dropped under
                        // Newtonsoft's default settings.
                        DailyAttendanceModel postedEntry = JsonConvert.DeserializeObject<DailyAttendanceModel>(JsonConvert.SerializeObject(fields));
                        // The lookup for today's row is keyed on StaffCode from the posted data.
                        DailyAttendanceModel openEntry = SQL.GetDailyAttendanceByAttendDate(Convert.ToInt32(postedEntry.StaffCode), DateTime.Now.Day.ToString().Length == 1 ? "0" + DateTime.Now.Day.ToString() : DateTime.Now.Day.ToString(), DateTime.Now.Month.ToString().Length == 1 ? "0" + DateTime.Now.Month.ToString() : DateTime.Now.Month.ToString(), DateTime.Now.Year.ToString());
                        // With no row for today the post is a check-in and a new row is written.
                        // Otherwise it updates the row found.
                        if (openEntry == null)
                        {
                            //Take Start time from Database and apply it to LocalVariable
                            DailyAttendanceModel firstEntry = SQL.GetStartTimeByAttendDate(Convert.ToInt32(postedEntry.StaffCode), DateTime.Now.Day.ToString().Length == 1 ? "0" + DateTime.Now.Day.ToString() : DateTime.Now.Day.ToString(), DateTime.Now.Month.ToString().Length == 1 ? "0" + DateTime.Now.Month.ToString() : DateTime.Now.Month.ToString(), DateTime.Now.Year.ToString());

                            // Only the check-in fields are copied. OutTime stays null, which keeps
                            // the row out of the export loop until an update sets it.
                            DailyAttendanceModel dailyatt = new DailyAttendanceModel();
                            dailyatt.OrginasationID = postedEntry.OrginasationID;
                            dailyatt.StaffCode = postedEntry.StaffCode;
                            dailyatt.AttendDate = postedEntry.AttendDate;
                            dailyatt.Intime = postedEntry.Intime;
                            // If an earlier entry for today exists, its StartTime is kept, so the
                            // day's start is the first one saved.
                            if (firstEntry == null)
                            {
                                //Save first attempt
                                dailyatt.StartTime = postedEntry.StartTime;
                            }
                            else
                            {
                                //save as query from Database
                                dailyatt.StartTime = firstEntry.StartTime;
                            }
                            dailyatt.EndTime = postedEntry.EndTime;
                            dailyatt.LocationRemarksIn = postedEntry.LocationRemarksIn;
                            dailyatt.AddressIn = postedEntry.AddressIn;
                            dailyatt.LongIn = postedEntry.LongIn;
                            dailyatt.LatIn = postedEntry.LatIn;
                            dailyatt.UnqiueId = postedEntry.UnqiueId;
                            // Tag "0" marks the row as not yet uploaded; the export loop picks
                            // such rows once OutTime is set.
                            dailyatt.Tag = "0";
                            string data1 = JsonConvert.SerializeObject(dailyatt);
                            success = SQL.CreateAndSingleInsert(data1);
                        }
                        else
                        {
                            // The posted entry takes the stored row's UnqiueId before
                            // UpdateAttendance, so the update carries the stored row's id and not
                            // the page's.
                            postedEntry.UnqiueId = openEntry.UnqiueId;
                            success = SQL.UpdateAttendance(postedEntry);
                        }
                        // The page gets "True" or "False" from the insert or the update.
                        view.LoadUrl("javascript:SaveAttendanceDataTab1('" + success.ToString() + "');");
                        result.Confirm();
                        ProgressBar.Hide();
                        ProgressBar.Dismiss();
                    });
                })).Start();
                return true;                
            }
            else if (message.IndexOf("DownloadAttendance") >= 0)
            {
                Common C = new Common();
                ProgressDialog ProgressBar = C.ShowProgressBar(view.Context, "Please wait");
                ProgressBar.Show();
                new Thread(new ThreadStart(() =>
                {
                    ((MainActivity)view.Context).RunOnUiThread(() =>
                    {
                        // Arguments[1] is parsed as an int and, with [2] and [3], selects the
                        // rows. [6], [3] and [4] are passed on to GeneratePDF.
                        string[] Arguments = message.Split(",");
                        bool success = false;
                        SQLiteDB<DailyAttendanceModel> SQL = new SQLiteDB<DailyAttendanceModel>();
                        List<DisplayDataModel> olist = SQL.GetDailyAttendanceByMonthAndYear(Convert.ToInt32(Arguments[1]), Arguments[2], Arguments[3]);
                        
                        // Header row of the report table; each stored row below adds one <tr>
                        // under it.
                        string html = "<table border='1'><tr bgColor='#ceeff0' color='black'><th>Attend Date</th><th>Name</th><th>Designation</th><th>In time</th><th>In Time Location,Remarks</th><th>OutTime</th><th>Out Time Location,Remarks</th></tr>";
                        if (olist != null)
                        {
                            foreach (DisplayDataModel d in olist)
                            {
                                // Times are parsed with StoredDates so the day comes first, and
                                // only HH:mm:ss is shown. Convert.ToDateTime returns
                                // DateTime.MinValue for a null string, which prints 00:00:00.
                                html = html + "<tr><td>" + d.AttendDate + "</td><td>" + d.EmpName + "</td><td>" + d.Designation + "</td><td>" + Convert.ToDateTime(d.Intime, StoredDates).ToString("HH:mm:ss") + "</td><td>" + d.LocationRemarksIn + "</td><td>" + Convert.ToDateTime(d.OutTime, StoredDates).ToString("HH:mm:ss") + "</td><td>" + d.LocationRemarksOut + "</td></tr>";
                            }
                        }
                        html = html + "</table>";
                        MainActivity ma = ((MainActivity)view.Context);
                        // GeneratePDF is called on the UI thread, inside the RunOnUiThread
                        // callback.
                        ma.GeneratePDF(Arguments[6], html, Arguments[3], Arguments[4]);

                        ProgressBar.Hide();
                        ProgressBar.Dismiss();
                    });
                })).Start();
                // Confirmed as soon as the thread starts, before the PDF is built.
                result.Confirm();
                return true;
            }
            else if (message.IndexOf("SendMailAttendance") >= 0)
            {
                Common C = new Common();
                ProgressDialog ProgressBar = C.ShowProgressBar(view.Context, "Please wait");
                ProgressBar.Show();
                new Thread(new ThreadStart(() =>
                {
                    // Here everything up to the status call runs on the background thread.
                    // Arguments [1] to [7] feed the query, the PDF and Sendmail.
                    string[] Arguments = message.Split(",");
                    bool success = false;
                    SQLiteDB<DailyAttendanceModel> SQL = new SQLiteDB<DailyAttendanceModel>();
                    List<DisplayDataModel> olist = SQL.GetDailyAttendanceByMonthAndYear(Convert.ToInt32(Arguments[1]), Arguments[2], Arguments[3]);

                    string html = "<table border='1'><tr><th>Attend Date</th><th>Name</th><th>Designation</th><th>In time</th><th>In Time Location,Remarks</th><th>OutTime</th><th>Out Time Location,Remarks</th></tr>";
                    if (olist != null)
                    {
                        foreach (DisplayDataModel d in olist)
                        {
                            html = html + "<tr><td>" + d.AttendDate + "</td><td>" + d.EmpName + "</td><td>" + d.Designation + "</td><td>" + Convert.ToDateTime(d.Intime, StoredDates).ToString("HH:mm:ss") + "</td><td>" + d.LocationRemarksIn + "</td><td>" + Convert.ToDateTime(d.OutTime, StoredDates).ToString("HH:mm:ss") + "</td><td>" + d.LocationRemarksOut + "</td></tr>";
                        }
                    }
                    html = html + "</table>";
                    MainActivity ma = ((MainActivity)view.Context);
                    // The returned path is passed to Sendmail as retpath.
                    string retpath = ma.GeneratePDFForAttachment(Arguments[6], html, Arguments[3], Arguments[4]);

                    //get senders mail ids
                    WebClient WC = new WebClient();
                    // The sender details are fetched by GET and stripped with the same marker and
                    // bracket steps used at sign-in.
                    string retData = WC.GetDataFromRestService("MarkAttendanceBackend.aspx?MethodName=getdetailsforsendmail");
                    string response = retData.Substring(Math.Max(retData.IndexOf("div_DisplayData"), 0)).Replace("div_DisplayData\">[", "").Replace("]", "").Replace("</div>", "").Replace("</form>", "").Replace("</body>", "").Replace("</html>", "").Trim();
                    // The stripped text is split at commas, and Sendmail uses pieces 1, 3, 5 and
                    // 7. Piece 7 must parse as an int.
                    string[] mailsenderDetials = response.Split(",");


                    // an error page without the sender's details sends no mail
                    success = retData.IndexOf("div_DisplayData") >= 0 && ma.Sendmail(mailsenderDetials[1], Convert.ToInt32(mailsenderDetials[7]), mailsenderDetials[3], mailsenderDetials[5], Arguments[5], Arguments[3], Arguments[4], retpath, Arguments[7]);

                    ((MainActivity)view.Context).RunOnUiThread(() =>
                    {
                        // The page gets "True" only when the marker was present and Sendmail
                        // returned true.
                        view.LoadUrl("javascript:SendmailStatus('" + success.ToString() + "');");


                        ProgressBar.Hide();
                        ProgressBar.Dismiss();
                    });
                })).Start();
                // Confirmed right after the thread starts; the mail status arrives later through
                // SendmailStatus.
                result.Confirm();
                return true;           
            }
            else if (message.IndexOf("checkgps") >= 0)
            {
                // With location off, the user sees the alert and the page gets no GPSStatus call.
                bool chk = ((MainActivity)view.Context).isGpsAvailable();
                string msg = "Please Turn On location";
                if (chk == false)
                {
                    Common C = new Common();
                    C.AlertWithOK(msg, view.Context);
                }
                else
                {
                    var locator = CrossGeolocator.Current;
                    // The geolocator is asked for 50 metres of accuracy.
                    locator.DesiredAccuracy = 50;
                    // Gives up after 5000 ms, which ends the task without a result.
                    var fix = locator.GetPositionAsync(TimeSpan.FromMilliseconds(5000));
                    var position = fix.GetAwaiter();
                    // The continuation is registered through the awaiter, so OnJsAlert returns
                    // without waiting for the fix.
                    position.OnCompleted(() =>
                    {
                        // A timed-out, cancelled or faulted request is reported as 'False' with
                        // empty values.
                        if (!fix.IsCompletedSuccessfully)
                        {
                            // no fix within the timeout: the page is told there is no position
                            view.LoadUrl("javascript:GPSStatus('False','','','');");
                            return;
                        }
                        var latitude = position.GetResult().Latitude.ToString();
                        var longitude = position.GetResult().Longitude.ToString();
                        // The using block releases the Geocoder after the lookup. At most one
                        // address is requested.
                        using (Geocoder geocoder = new Geocoder(Application.Context))
                        {
                            var addresses = geocoder.GetFromLocation(position.GetResult().Latitude, position.GetResult().Longitude, 1);
                            // no address found: the position goes without one
                            var address = string.Empty;
                            // With no result, the address stays empty and the position is still
                            // sent.
                            if (addresses.Count > 0)
                            {
                                address = addresses[0].GetAddressLine(0).ToString();
                            }
                            // chk is true on this path, so the page receives 'True' with the three
                            // escaped values.
                            view.LoadUrl("javascript:GPSStatus('" + chk.ToString() + "','" + JsString(latitude) + "','" + JsString(longitude) + "','" + JsString(address) + "');");
                        }
                       
                    });
                }
                // Confirmed before the position arrives; GPSStatus is called later from the
                // continuation.
                result.Confirm();
                return true;
            }

            return base.OnJsAlert(view, url, message, result);
        }

        /// <summary>
        /// Escapes text for a single-quoted JavaScript literal. Null becomes empty, which the page
        /// receives as ''.
        /// </summary>
        private static string JsString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                // Letters and digits of any script, plus space and . , - @ _, pass through
                // unchanged.
                if (char.IsLetterOrDigit(ch) || ch == ' ' || ch == '.' || ch == ',' || ch == '-' || ch == '@' || ch == '_')
                {
                    sb.Append(ch);
                }
                else
                {
                    sb.Append("\\u").Append(((int)ch).ToString("x4"));
                }
            }
            return sb.ToString();
        }
    }
}
