// Stand-in for the MarkAttendance web server: MarkAttendanceBackend.aspx?MethodName=... on 127.0.0.1,
// answering in the page form the app cuts out (div_DisplayData">[...]</div>) from the users, attendance rows
// and mail sender details it stores.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.Json;
using StandInServers;

namespace MarkAttendanceServer
{
    /// <summary>
    /// Answers only paths ending in /MarkAttendanceBackend.aspx (anything else gives 404 with no
    /// body) and picks the action from MethodName in any case. markattendanceuser matches Empmailid
    /// from the query, ignoring case, and Password from the form body, giving a one-user JSON array
    /// or nothing. insertattendance stores every other query pair as a row and answers "1".
    /// getdetailsforsendmail lists the mail sender fields. Each answer goes inside the
    /// div_DisplayData div.
    /// </summary>
    public class AttendanceBackend : LocalHttpServer<AttendanceBackend>
    {
        public List<ServerUser> Users { get; } = new List<ServerUser>();
        public List<Dictionary<string, string>> Attendance { get; } = new List<Dictionary<string, string>>();
        public MailSenderDetails MailSender { get; } = new MailSenderDetails();

        protected override string ContentType => "text/html; charset=utf-8";

        protected override byte[] Answer(string verb, string path, NameValueCollection query, byte[] body, out int status)
        {
            status = 404;
            if (!path.EndsWith("/MarkAttendanceBackend.aspx", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            status = 200;
            string method = (query["MethodName"] ?? "").ToLowerInvariant();
            switch (method)
            {
                case "markattendanceuser":
                    string password = System.Web.HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body))["Password"];
                    ServerUser user = Users.FirstOrDefault(u => string.Equals(u.Empmailid, query["Empmailid"], StringComparison.OrdinalIgnoreCase) && u.Password == password);
                    return Page(user == null ? "" : "[" + JsonSerializer.Serialize(user) + "]");
                case "insertattendance":
                    Dictionary<string, string> row = new Dictionary<string, string>();
                    foreach (string key in query.AllKeys)
                    {
                        if (key != null && key != "MethodName")
                        {
                            row[key] = query[key];
                        }
                    }
                    Attendance.Add(row);
                    return Page("1");
                case "getdetailsforsendmail":
                    return Page("[Host," + MailSender.Host + ",MailId," + MailSender.MailId + ",Password," + MailSender.Password + ",Port," + MailSender.Port + "]");
            }
            return Page("");
        }

        private static byte[] Page(string data)
        {
            return Encoding.UTF8.GetBytes("<html><body><form method=\"post\" action=\"MarkAttendanceBackend.aspx\"><div id=\"div_DisplayData\">" + data + "</div></form></body></html>");
        }
    }
}
