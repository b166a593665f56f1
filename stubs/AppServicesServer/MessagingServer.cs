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
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using StandInServers;

namespace AppServicesServer
{
    public class MessagingServer : LocalHttpServer<MessagingServer>
    {
        private int lastMxCode;

        public List<JsonObject> Messages { get; } = new List<JsonObject>();
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        protected override byte[] Answer(string verb, string path, System.Collections.Specialized.NameValueCollection query, byte[] body, out int status)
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
    }
}
