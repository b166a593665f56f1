// Stand-in for the AppServices messaging REST server on 127.0.0.1: takes the messages, picture uploads and
// deletes that ApiRepository sends, keeps them, and serves the uploaded pictures at /UploadedFiles/<ToCode>/<MxCode>.jpg.
//   GET    api/Ping                                  -> 200 "OK"
//   POST   api/Messages          (message JSON)      -> {"MxCode":"MX…","HostRegDateTime":"…"}
//   POST   api/Upload?fileName=&mxCode=&nxCode=      -> 200 when stored (body = picture bytes)
//   DELETE api/Messages/<MxCode>                     -> 200 when a stored message was removed, else 404
//   GET    UploadedFiles/<ToCode>/<file>             -> the stored bytes
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace AppServicesServer
{
    public class MessagingServer : IDisposable
    {
        private HttpListener listener;
        private readonly object gate = new object();
        private int lastMxCode;

        public List<JsonObject> Messages { get; } = new List<JsonObject>();
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        public int Port { get; private set; }
        public string BaseAddress => "http://127.0.0.1:" + Port + "/";

        public MessagingServer Start(int port = 0)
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
                    MemoryStream body = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(body);
                    int status;
                    byte[] answer;
                    lock (gate)
                    {
                        answer = Answer(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, ctx.Request.QueryString, body.ToArray(), out status);
                    }
                    ctx.Response.StatusCode = status;
                    if (answer != null)
                    {
                        ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    }
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                    try { ctx.Response.Abort(); } catch (Exception) { }
                }
            }
        }

        private byte[] Answer(string verb, string path, System.Collections.Specialized.NameValueCollection query, byte[] body, out int status)
        {
            status = 200;
            if (verb == "GET" && path.Equals("/api/Ping", StringComparison.OrdinalIgnoreCase))
            {
                return Encoding.UTF8.GetBytes("OK");
            }
            if (verb == "POST" && path.Equals("/api/Messages", StringComparison.OrdinalIgnoreCase))
            {
                JsonObject message = JsonNode.Parse(Encoding.UTF8.GetString(body)) as JsonObject;
                if (message == null || string.IsNullOrEmpty((string)message["FromCode"]) || string.IsNullOrEmpty((string)message["ToCode"]))
                {
                    status = 400;
                    return null;
                }
                string mxCode = "MX" + (++lastMxCode).ToString("D6");
                DateTime regDate = DateTime.Now;
                message["MxCode"] = mxCode;
                message["HostRegDateTime"] = regDate;
                Messages.Add(message);
                return Encoding.UTF8.GetBytes(new JsonObject { ["MxCode"] = mxCode, ["HostRegDateTime"] = regDate }.ToJsonString());
            }
            if (verb == "POST" && path.Equals("/api/Upload", StringComparison.OrdinalIgnoreCase))
            {
                string mxCode = query["mxCode"];
                if (body.Length == 0 || string.IsNullOrEmpty(query["fileName"]) || !Messages.Any(m => (string)m["MxCode"] == mxCode))
                {
                    status = 400;
                    return null;
                }
                Files["/UploadedFiles/" + query["nxCode"] + "/" + Path.GetFileName(query["fileName"])] = body;
                return Encoding.UTF8.GetBytes("OK");
            }
            if (verb == "DELETE" && path.StartsWith("/api/Messages/", StringComparison.OrdinalIgnoreCase))
            {
                string mxCode = path.Substring("/api/Messages/".Length);
                status = Messages.RemoveAll(m => (string)m["MxCode"] == mxCode) > 0 ? 200 : 404;
                return null;
            }
            if (verb == "GET" && Files.TryGetValue(path, out byte[] file))
            {
                return file;
            }
            status = 404;
            return null;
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
