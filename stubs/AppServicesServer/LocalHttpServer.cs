// Stand-in servers' shared part (the AppServices and MarkAttendance server stand-ins; linked into both projects): an
// HTTP listener on 127.0.0.1 (a free port unless one is given) that hands each request, one at a time, to the server's Answer.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandInServers
{
    /// <summary>
    /// Start finds a free port by opening a TcpListener on port 0 and closing it again, then starts
    /// an HttpListener and a background thread that takes requests one at a time and calls Answer
    /// under a lock. If a request fails, its response is aborted. Dispose stops the listener, which
    /// ends that loop.
    /// </summary>
    public abstract class LocalHttpServer<TServer> : IDisposable where TServer : LocalHttpServer<TServer>
    {
        private HttpListener listener;
        private readonly object gate = new object();

        public int Port { get; private set; }
        public string BaseAddress => "http://127.0.0.1:" + Port + "/";

        // Content type of the answers (null: none).
        protected virtual string ContentType => null;

        // The answer's body (null: none) and status for one request.
        protected abstract byte[] Answer(string verb, string path, NameValueCollection query, byte[] body, out int status);

        public TServer Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return (TServer)this;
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
                    ctx.Response.ContentType = ContentType;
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
