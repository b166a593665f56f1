// Stand-in for the MarkAttendance web server: MarkAttendanceBackend.aspx?MethodName=... on 127.0.0.1,
// answering in the page form the app cuts out (div_DisplayData">[...]</div>) from the users, attendance rows
// and mail sender details it stores.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Text.Json;

namespace MarkAttendanceServer
{
    public class AttendanceBackend : IDisposable
    {
        private HttpListener listener;
        private readonly object gate = new object();

        public List<ServerUser> Users { get; } = new List<ServerUser>();
        public List<Dictionary<string, string>> Attendance { get; } = new List<Dictionary<string, string>>();
        public MailSenderDetails MailSender { get; } = new MailSenderDetails();
        public int Port { get; private set; }
        public string BaseAddress => "http://127.0.0.1:" + Port + "/";

        public AttendanceBackend Start(int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            listener = new HttpListener();
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void Serve()
        {
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string page = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString, body);
                    byte[] bytes = Encoding.UTF8.GetBytes(page);
                    ctx.Response.StatusCode = page == null ? 404 : 200;
                    ctx.Response.ContentType = "text/html; charset=utf-8";
                    if (page != null)
                    {
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                    try { ctx.Response.Abort(); } catch (Exception) { }
                }
            }
        }

        private string Answer(string path, NameValueCollection query, string body)
        {
            if (!path.EndsWith("/MarkAttendanceBackend.aspx", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string method = (query["MethodName"] ?? "").ToLowerInvariant();
            lock (gate)
            {
                switch (method)
                {
                    case "markattendanceuser":
                        ServerUser user = Users.FirstOrDefault(u => string.Equals(u.Empmailid, query["Empmailid"], StringComparison.OrdinalIgnoreCase) && u.Password == query["Password"]);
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
            }
            return Page("");
        }

        private static string Page(string data)
        {
            return "<html><body><form method=\"post\" action=\"MarkAttendanceBackend.aspx\"><div id=\"div_DisplayData\">" + data + "</div></form></body></html>";
        }

        public void Dispose()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null)
            {
                try { l.Stop(); l.Close(); } catch (Exception) { }
            }
        }
    }
}
