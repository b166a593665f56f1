// Stand-in for the galratro REST server (BASE_ADDRESS + /api/active.php?action=health4/<action>), the carrier SIM
// platform (CMP_BASE_ADDERSS + /cmp_rest_ds/<action>) and the widget API (WIDGET_API + wellness_api/<action>).
// It listens on 127.0.0.1 on a free port and answers from the data held in its GalratroStore.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalratroServer
{
    public class GalratroServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private Task _loop;

        public GalratroStore Store { get; private set; }

        /// <summary>
        /// e.g. http://127.0.0.1:40123 (no trailing slash), the value for BASE_ADDRESS and CMP_BASE_ADDERSS.
        /// </summary>
        public string BaseAddress { get; private set; }

        /// <summary>
        /// The value for WIDGET_API, which the core joins with "wellness_api/".
        /// </summary>
        public string WidgetAddress { get { return BaseAddress + "/"; } }

        public GalratroServer(GalratroStore store = null)
        {
            Store = store ?? new GalratroStore();
        }

        public GalratroServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseAddress = "http://127.0.0.1:" + port;
            Store.BaseAddress = BaseAddress;
            _listener.Prefixes.Add(BaseAddress + "/");
            _listener.Start();
            _loop = Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => answer(context));
                }
            });
            return this;
        }

        private void answer(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var path = context.Request.Url.AbsolutePath;
            // a picture the data holds (an article's img) or a diary photo the app uploaded, as its bytes
            var picture = path.StartsWith("/pictures/") ? Store.Picture(path.Substring("/pictures/".Length))
                : path.StartsWith("/photos/") ? Store.Photo(path.Substring("/photos/".Length)) : null;
            if (picture != null)
            {
                context.Response.ContentType = "image/png";
                context.Response.ContentLength64 = picture.Length;
                context.Response.OutputStream.Write(picture, 0, picture.Length);
                context.Response.Close();
                return;
            }
            JToken reply;
            try
            {
                if (path.EndsWith("/api/active.php"))
                {
                    var action = (context.Request.QueryString["action"] ?? "").Replace("health4/", "");
                    reply = Store.Api(action, readParameters(context.Request, body));
                }
                else if (path.Contains("/cmp_rest_ds/"))
                {
                    reply = Store.Cmp(path.Substring(path.LastIndexOf('/') + 1), context.Request.QueryString);
                }
                else if (path.Contains("/wellness_api/"))
                {
                    reply = Store.Widget(path.Substring(path.LastIndexOf('/') + 1), JObject.Parse(body));
                }
                else
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                reply = new JObject { ["err_code"] = "500", ["detail"] = ex.Message };
            }
            var bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Form posts give their fields; the JSON posts (syncData, uploadHealthPhoto) give their top-level members.
        /// </summary>
        private static JObject readParameters(HttpListenerRequest request, string body)
        {
            if (body.TrimStart().StartsWith("{"))
            {
                return JObject.Parse(body);
            }
            var form = HttpUtility.ParseQueryString(body);
            var parameters = new JObject();
            foreach (string key in form.AllKeys)
            {
                if (key != null) parameters[key] = form[key];
            }
            return parameters;
        }

        public void Dispose()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
            _listener.Close();
        }
    }
}
