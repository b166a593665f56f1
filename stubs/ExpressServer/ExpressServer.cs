// Stand-in for the Express Mobile API server: a small HTTP server on 127.0.0.1 that answers the
// endpoints the Express core calls, and the pictures its data holds, from the data kept in its ExpressStore.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ExpressServer
{
    public class ExpressServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();

        /// <summary>The data; each request is served under a lock on it, so read it under that lock while the app may write.</summary>
        public ExpressStore Store { get; }

        /// <summary>Address to give the app, e.g. http://127.0.0.1:50123 (no trailing slash).</summary>
        public string BaseAddress { get; }

        public ExpressServer(ExpressStore store = null, int port = 0)
        {
            Store = store ?? new ExpressStore();
            port = port == 0 ? FreePort() : port;
            BaseAddress = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(BaseAddress + "/");
        }

        public ExpressServer Start()
        {
            _listener.Start();
            Task.Run(Loop);
            return this;
        }

        public void Dispose()
        {
            _stop.Cancel();
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private async Task Loop()
        {
            while (!_stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                var path = request.Url.AbsolutePath.Trim('/');
                var query = ParseQuery(request.Url.Query);
                var token = (request.Headers["Authorization"] ?? string.Empty).Replace("Bearer", string.Empty).Trim();
                Reply reply;
                JToken json;
                lock (Store)
                {
                    var line = $"{request.HttpMethod} {path}{request.Url.Query} DeviceId={request.Headers["DeviceId"]} Auth={(token.Length > 0 ? "yes" : "no")} {body}";
                    Store.RequestLog.Add(line);
                    Store.OnRequest?.Invoke(line);
                    Store.Tokens.TryGetValue(token, out var username);
                    ExpressStore.Account account = null;
                    if (username != null)
                    {
                        Store.Accounts.TryGetValue(username, out account);
                    }

                    var call = new Call(request.HttpMethod.ToUpperInvariant(), path, query,
                        string.IsNullOrWhiteSpace(body) ? null : JToken.Parse(body), account) { DeviceId = request.Headers["DeviceId"], HasToken = token.Length > 0 };
                    reply = Route(call);
                    // the stored data is copied while the lock is held: another request may change it
                    json = WithPictureAddresses(reply.Json);
                }

                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                var bytes = reply.Bytes ?? Encoding.UTF8.GetBytes(json?.ToString(Formatting.None) ?? string.Empty);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                var bytes = Encoding.UTF8.GetBytes(e.Message);
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>A copy of the answer with the data's own pictures ("/pictures/<name>") at this server's address.</summary>
        private JToken WithPictureAddresses(JToken json)
        {
            var copy = json?.DeepClone();
            foreach (var value in (copy as JContainer)?.Descendants().OfType<JValue>().Where(v => (v.Value as string)?.StartsWith("/pictures/") == true).ToList() ?? new List<JValue>())
            {
                value.Value = BaseAddress + value.Value;
            }

            return copy;
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                var name = Uri.UnescapeDataString(parts[0]);
                if (name.StartsWith("parameters.", StringComparison.OrdinalIgnoreCase))
                {
                    name = name.Substring("parameters.".Length);
                }

                result[name] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : string.Empty;
            }

            return result;
        }

        private class Call
        {
            public Call(string method, string path, Dictionary<string, string> query, JToken body, ExpressStore.Account account)
            {
                Method = method; Path = path; Query = query; Body = body; Account = account;
                Segments = path.Split('/');
            }

            public string Method { get; }
            public string Path { get; }
            public string[] Segments { get; }
            public Dictionary<string, string> Query { get; }
            public JToken Body { get; }
            public ExpressStore.Account Account { get; }
            public string DeviceId { get; set; }
            public bool HasToken { get; set; }

            public string Q(string name) => Query.TryGetValue(name, out var v) ? v : null;
            public string B(string name) => (Body as JObject)?.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value?.ToString();
            public IEnumerable<int> Ints(string name)
            {
                var token = (Body as JObject)?.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value;
                if (token is JArray array)
                {
                    return array.Select(t => (int)t).ToList();
                }

                var text = Q(name);
                return text == null ? new List<int>() : text.Trim('[', ']').Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            }
        }

        private class Reply
        {
            public int Status = 200;
            public JToken Json;
            public byte[] Bytes;
            public string ContentType = "application/json";
        }

        private static Reply Ok(JToken json) => new Reply { Json = json ?? JValue.CreateNull() };
        private static Reply Error(int status, string code, string message) =>
            new Reply { Status = status, Json = new JObject { ["Code"] = code, ["Message"] = message } };
        private static readonly Reply Unauthorized = Error(401, "Unauthorized", "A valid bearer token is required.");
        private static readonly Reply NotFound = Error(404, "NotFound", "Nothing is stored under this address.");

        private Reply Route(Call c)
        {
            var p = c.Path.ToLowerInvariant();

            // a picture the data holds (an office's Images), as its bytes
            if (p.StartsWith("pictures/"))
            {
                return Store.Pictures.TryGetValue(c.Path.Substring("pictures/".Length), out var picture)
                    ? new Reply { Bytes = Convert.FromBase64String(picture), ContentType = "image/png" } : NotFound;
            }

            // Calls that need no signed-in user.
            switch (p)
            {
                case "api/authentication/authenticateexpress": return SignIn(c);
                case "api/authentication/refreshexpresstoken": return Refresh(c);
                case "api/accountexplicit":
                case "api/accountexplicit2": return CreateAccount(c);
                case "api/settings": return Ok(new JObject { ["Settings"] = new JArray(Store.Settings.Select(s => new JObject { ["Key"] = s.Key, ["Value"] = s.Value })) });
                case "api/settings/feature": return Ok(new JObject { ["FeatureSettings"] = new JArray(Store.FeatureSettings.Select(s => new JObject { ["FeatureType"] = s.Key, ["IsActive"] = s.Value })) });
                case "api/settings/maintenance": return Ok(Store.Maintenance);
                case "api/settings/sweepstake": return Store.Sweepstake == null ? NotFound : Ok(Store.Sweepstake);
                case "api/appversion": return AppVersion(c);
                case "api/jobs/search": return SearchJobs(c);
                case "api/jobs": return GetJob(c);
                case "api/offices": return Ok(new JArray(Store.Offices));
                case "api/offices/main": return Store.Offices.Count == 0 ? NotFound : Ok(Store.Offices[0]);
                case "api/offices/search": return SearchOffices(c);
                case "api/autocomplete/keywords":
                case "api/autocomplete/skills": return Ok(new JArray(Matching(c.Q("Query") ?? c.Q("Text") ?? string.Empty)));
                case "api/suggestions": return Ok(new JObject { ["Matches"] = new JArray(Matching(c.Q("Text") ?? c.Q("Query") ?? string.Empty)), ["AdjustedMatches"] = new JArray() });
                case "api/geo/autocomplete": return Ok(new JArray(Places(c.Q("Input") ?? c.Q("Query") ?? string.Empty).Select(pl => new JObject { ["Description"] = pl["Description"], ["PlaceId"] = pl["PlaceId"] })));
                case "api/geo/location": return GeoLocation(c);
                case "api/notifications/register":
                    // Devices register for push messages before and after signing in.
                    Store.PushRegistrations.Add(new JObject { ["DeviceId"] = c.DeviceId, ["User"] = c.Account?.Username, ["Registration"] = c.Body });
                    return Ok(new JObject());
            }

            if (p.StartsWith("api/lookup/"))
            {
                return Store.Lookups.TryGetValue(p, out var lookup) ? Ok(lookup) : Ok(new JObject());
            }

            if (p.StartsWith("api/offices/") && int.TryParse(c.Segments.Last(), out var officeId) && c.Segments.Length == 3)
            {
                var office = Store.Offices.FirstOrDefault(o => (int)o["SiteCtlNum"] == officeId);
                return office == null ? NotFound : Ok(office);
            }

            if (p.StartsWith("api/jobs/office/"))
            {
                var siteCtlNum = int.Parse(c.Segments.Last());
                return Ok(new JArray(Store.Jobs.Where(j => (int?)j["Office"]?["SiteCtlNum"] == siteCtlNum)));
            }

            // Everything below belongs to a signed-in user.
            var a = c.Account;
            if (a == null)
            {
                // The app polls a device's watchlist and notifications before anyone signs in (no token): an anonymous device has none.
                if (c.Method == "GET" && !c.HasToken && (p == "api/trackedjobs" || p == "api/notifications")) return Ok(new JArray());
                return Unauthorized;
            }

            switch (p)
            {
                case "api/authentication/logout":
                    foreach (var t in Store.Tokens.Where(t => t.Value == a.Username).Select(t => t.Key).ToList()) Store.Tokens.Remove(t);
                    return Ok(new JObject());
                case "api/account/update":
                case "api/account/update2": return ChangePassword(c);
                case "api/jobs/apply":
                    var firstTime = a.AppliedJobs.Count == 0;
                    foreach (var id in c.Ints("JobIds"))
                    {
                        if (!a.AppliedJobs.Contains(id)) a.AppliedJobs.Add(id);
                        a.TrackedJobs[id] = (a.TrackedJobs.TryGetValue(id, out var s) ? s : 0) | 4;
                    }
                    return Ok(new JObject { ["AppliedFirstTime"] = firstTime });
                case "api/offices/apply":
                    var applied = c.Ints("SiteCtlNums").ToList();
                    if (applied.Count == 0 && int.TryParse(c.B("SiteCtlNum"), out var one)) applied.Add(one);
                    if (OfficeAppliesLeft(a) < applied.Count) return Error(409, "DailyLimit", "The daily limit of office applications is reached.");
                    foreach (var id in applied)
                    {
                        a.OfficeApplications.Add(DateTime.Now);
                        a.TrackedOffices[id] = (a.TrackedOffices.TryGetValue(id, out var s) ? s : 0) | 2;
                    }
                    return Ok(new JObject());
                case "api/offices/apply/today": return Ok(new JObject { ["DailyLimit"] = Store.MaxDailyOfficeApplications, ["AppliesLeft"] = OfficeAppliesLeft(a) });
                case "api/trackedjobs": return Ok(new JArray(TrackedJobs(a, c.Q("Status"))));
                case "api/trackedjobs/save": foreach (var id in c.Ints("JobIds")) a.TrackedJobs[id] = (a.TrackedJobs.TryGetValue(id, out var s) ? s : 0) | 1; return Ok(new JObject());
                case "api/trackedjobs/view": foreach (var id in c.Ints("JobIds")) a.TrackedJobs[id] = (a.TrackedJobs.TryGetValue(id, out var s) ? s : 0) | 2; return Ok(new JObject());
                case "api/trackedjobs/remove": foreach (var id in c.Ints("JobIds")) a.TrackedJobs[id] = (a.TrackedJobs.TryGetValue(id, out var s) ? s : 0) & ~1; return Ok(new JObject());
                case "api/trackedoffices": return Ok(new JArray(TrackedOffices(a, c.Q("Status"))));
                case "api/trackedoffices/save": foreach (var id in c.Ints("SiteCtlnums")) a.TrackedOffices[id] = (a.TrackedOffices.TryGetValue(id, out var s) ? s : 0) | 1; return Ok(new JObject());
                case "api/trackedoffices/remove": foreach (var id in c.Ints("SiteCtlnums")) a.TrackedOffices[id] = (a.TrackedOffices.TryGetValue(id, out var s) ? s : 0) & ~1; return Ok(new JObject());
                case "api/myjobs": return Ok(new JArray(a.MyJobs.Where(j => c.Q("MyJobtype") == null || string.Equals((string)j["Type"], c.Q("MyJobtype"), StringComparison.OrdinalIgnoreCase) || j["Type"]?.ToString() == TypeNumber(c.Q("MyJobtype")))));
                case "api/interviews": return Ok(new JArray(a.Interviews));
                case "api/profile/updated-credentials-info": return Ok(new JObject { ["CredentialsUpdated"] = a.CredentialsUpdated });
                case "api/timecard": return c.Method == "GET" ? GetTimeCard(a, c) : SaveTimeCard(a, c);
                case "api/timesheet/week/summary":
                    {
                        var key = c.Q("Key");
                        if (key == null || !a.TimeCards.TryGetValue(key, out var card)) return NotFound;
                        // One summary line per day of the card, from its events (TimeCardEventType 1 paid, 2 unpaid break):
                        // worked hours are the paid time less the unpaid breaks.
                        var days = (card["Days"] as JArray ?? new JArray()).OfType<JObject>().Select(d => new JObject
                        {
                            ["ShiftStart"] = d["ShiftStart"],
                            ["ShiftEnd"] = d["ShiftEnd"],
                            ["HoursWorked"] = WorkedHours(d),
                            ["Breaks"] = EventHours(d, 2)
                        });
                        return Ok(new JObject { ["Days"] = new JArray(days), ["AttestationId"] = Store.Attestation?["Id"] ?? 0, ["Message"] = Store.Attestation?["Message"] });
                    }
                case "api/timesheet/week/submit":
                    {
                        var key = c.B("Key");
                        if (key == null || !a.TimeCards.TryGetValue(key, out var card)) return NotFound;
                        if (card["SubmittedAt"] != null && card["SubmittedAt"].Type != JTokenType.Null)
                        {
                            return Error(406, "AlreadySubmitted", "This week was already submitted.");
                        }

                        card["SubmittedAt"] = DateTime.Now;
                        card["AttestationId"] = c.Body["AttestationId"];
                        // the week is no longer the assignment's unsubmitted time sheet
                        foreach (var sheet in a.MyJobs.SelectMany(j => j["UnsubmittedTimesheets"] as JArray ?? new JArray()).Where(t => (string)t["Key"] == key).ToList()) sheet.Remove();
                        foreach (var day in (card["Days"] as JArray ?? new JArray()).OfType<JObject>().Where(d => d["Events"] is JArray e && e.Count > 0))
                        {
                            day["Status"] = 2;
                            day["SubmitDate"] = DateTime.Now;
                        }

                        return Ok(new JObject());
                    }
                case "api/timesheets/unsubmitted": return Ok(new JValue(a.MyJobs.Any(j => j["UnsubmittedTimesheets"] is JArray sheets && sheets.Count > 0)));
                case "api/statements/years": return Ok(new JObject { ["Years"] = new JArray(a.PayChecks.Keys.OrderByDescending(y => y)), ["MaxW2Year"] = a.W2Years.Count == 0 ? 0 : a.W2Years.Max() });
                case "api/statements/yearchecks": return Ok(new JArray(a.PayChecks.TryGetValue(int.Parse(c.Q("Year") ?? "0"), out var checks) ? checks : new List<JObject>()));
                case "api/statements/pdf": return StatementPdf(a, c);
                case "api/w2/pdf": return W2Pdf(a, c);
                case "api/notifications":
                    if (c.Method == "GET") return Ok(new JArray(a.Notifications));
                    return Ok(new JObject());
                case "api/notification/feedback":
                    var rated = a.Notifications.FirstOrDefault(n => (int)n["MessageId"] == (int)c.Body["Id"]);
                    if (rated == null) return NotFound;
                    rated["PayloadValue"] = new JObject { ["Liked"] = c.Body["Liked"], ["FeedbackMessage"] = c.Body["FeedbackMessage"] }.ToString(Formatting.None);
                    return Ok(new JObject());
                case "api/activity/sharejobs": a.SharedJobs.Add(c.Body as JObject ?? new JObject()); return Ok(new JObject());
                case "api/activity/activeusers": return Ok(new JValue(Store.Tokens.Values.Distinct().Count()));
                case "api/profile/sections": return Ok(Sections(a));
                case "api/profile/personalinformation":
                    if (c.Method != "GET" && c.Body is JObject info) a.PersonalInformation.Merge(info);
                    return Ok(a.PersonalInformation);
            }

            if ((p.StartsWith("api/notifications/") || p.StartsWith("api/notification/")) && int.TryParse(c.Segments.Last(), out var messageId))
            {
                var notification = a.Notifications.FirstOrDefault(n => (int)n["MessageId"] == messageId);
                if (notification == null) return NotFound;
                if (c.Method == "DELETE") { a.Notifications.Remove(notification); return Ok(new JObject()); }
                if (c.Method == "POST") notification["Status"] = 2;
                return Ok(notification);
            }

            if (p.StartsWith("api/myjobs/"))
            {
                var job = a.MyJobs.FirstOrDefault(j => string.Equals((string)j["Key"], c.Segments.Last(), StringComparison.OrdinalIgnoreCase));
                // ThisShiftDuration: whole minutes of today's worked span less its breaks, as the week summary counts them
                var today = job != null && a.TimeCards.TryGetValue((string)job["Key"], out var card) ? (card["Days"] as JArray)?.OfType<JObject>().FirstOrDefault(d => ((DateTime?)d["ShiftStart"])?.Date == DateTime.Today) : null;
                return job == null ? NotFound : Ok(new JObject(job) { ["ThisShiftDuration"] = today == null ? 0 : (int)Math.Round(WorkedHours(today) * 60, 6) });
            }

            if (p.StartsWith("api/interviews/"))
            {
                var interview = a.Interviews.FirstOrDefault(j => string.Equals((string)j["Key"], c.Segments.Last(), StringComparison.OrdinalIgnoreCase));
                return interview == null ? NotFound : Ok(interview);
            }

            if (p.StartsWith("api/profile/") || p.StartsWith("api/timesheet") || p.StartsWith("api/activit") || p.StartsWith("api/videos/") || p.StartsWith("api/calendar/") || p.StartsWith("api/versioning/"))
            {
                return Document(a, c, p);
            }

            return NotFound;
        }

        /// <summary>Addresses that write one item of a list kept under another address.</summary>
        private static readonly Dictionary<string, string> ListOf = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["api/profile/reference"] = "api/profile/references",
            ["api/profile/workhistory"] = "api/profile/workhistories",
            ["api/profile/skill"] = "api/profile/skills",
            ["api/profile/educationhistoryitem"] = "api/profile/educationhistoryitem",
        };

        /// <summary>Addresses that answer with a list.</summary>
        private static readonly HashSet<string> Lists = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "api/profile/references", "api/profile/workhistories", "api/profile/skills", "api/profile/educationhistoryitem", "api/profile/datesavailable"
        };

        /// <summary>
        /// Endpoints that keep one document per user: a write stores the body, a read returns the
        /// last one stored. Lists (references, work history, skills, education) grow by one item per
        /// write, and their "…/{id}" forms read, replace or delete that item.
        /// </summary>
        private Reply Document(ExpressStore.Account a, Call c, string p)
        {
            var last = c.Segments.Last();
            var isItem = c.Segments.Length > 3 && last.All(char.IsDigit);
            var key = isItem ? string.Join("/", c.Segments.Take(c.Segments.Length - 1)).ToLowerInvariant() : p;
            if (ListOf.TryGetValue(key, out var listKey))
            {
                key = listKey;
            }

            if (p == "api/profile/skill/remove")
            {
                var names = (c.Body as JArray)?.Select(s => s.Type == JTokenType.Object ? (string)s["Description"] : s.ToString()).ToList() ?? new List<string> { c.B("Description") };
                if (a.Profile.TryGetValue("api/profile/skills", out var skills))
                {
                    foreach (var skill in skills.Where(s => names.Contains((string)s["Description"])).ToList()) skill.Remove();
                }

                return Ok(new JObject());
            }

            // the dates available are written whole, as the list under "AvailabilityDates"
            if (p == "api/profile/datesavailable" && c.Method == "PUT")
            {
                return Ok(a.Profile[p] = c.Body?["AvailabilityDates"]?.DeepClone() ?? new JArray());
            }

            var isList = Lists.Contains(key);
            // an education item's "…/{n}" is its level (ItemType), as the app's update and remove address it; the body names its Id
            var by = key == "api/profile/educationhistoryitem" ? "ItemType" : "Id";
            a.Profile.TryGetValue(key, out var stored);
            if (isList && stored == null)
            {
                stored = a.Profile[key] = new JArray();
            }

            if (c.Method == "GET")
            {
                if (isList && isItem)
                {
                    return Ok(((JArray)stored).FirstOrDefault(i => i[by]?.ToString() == last));
                }

                // an unset primary language is the one of the country chosen at sign-up (French for 70, as the app maps it back)
                return Ok(stored ?? (p.EndsWith("primarylanguage") ? (JToken)new JValue((int?)a.PersonalInformation["CountryCode"] == 70 ? 2 : 1) : new JObject()));
            }

            if (c.Method == "DELETE")
            {
                if (isList)
                {
                    foreach (var item in ((JArray)stored).Where(i => i[by]?.ToString() == last && (by == "Id" || i["Id"]?.ToString() == c.Body?["Id"]?.ToString())).ToList()) item.Remove();
                    return Ok(stored);
                }

                a.Profile.Remove(key);
                return Ok(new JObject());
            }

            var body = c.Body?.DeepClone() ?? new JObject();
            if (isList)
            {
                var items = (JArray)stored;
                foreach (var one in body is JArray many ? many.OfType<JObject>().ToList() : new List<JObject> { (JObject)body })
                {
                    if (isItem) one[by] = int.Parse(last);
                    if (one["Id"] == null || one["Id"].Type == JTokenType.Null || (int?)one["Id"] == 0)
                    {
                        one["Id"] = items.Count == 0 ? 1 : items.Max(i => (int?)i["Id"] ?? 0) + 1;
                    }

                    var same = items.FirstOrDefault(i => i["Id"]?.ToString() == one["Id"].ToString());
                    if (same != null) same.Replace(one); else items.Add(one);
                    body = one;
                }

                return Ok(body);
            }

            a.Profile[key] = body;
            return Ok(body);
        }

        private Reply SignIn(Call c)
        {
            var username = c.B("UserName") ?? string.Empty;
            if (!Store.Accounts.TryGetValue(username, out var account) || account.Password != c.B("Password"))
            {
                return Error(401, "InvalidCredentials", "The username or password is not correct.");
            }

            return Ok(NewTokens(account.Username));
        }

        private Reply Refresh(Call c)
        {
            var refresh = c.B("RefreshToken") ?? string.Empty;
            if (!Store.RefreshTokens.TryGetValue(refresh, out var username))
            {
                return Error(401, "InvalidRefreshToken", "The refresh token is not known.");
            }

            Store.RefreshTokens.Remove(refresh);
            return Ok(NewTokens(username));
        }

        private JObject NewTokens(string username)
        {
            var token = Guid.NewGuid().ToString("N");
            var refresh = Guid.NewGuid().ToString("N");
            Store.Tokens[token] = username;
            Store.RefreshTokens[refresh] = username;
            return new JObject { ["Token"] = token, ["RefreshToken"] = refresh };
        }

        private Reply CreateAccount(Call c)
        {
            var username = c.B("Username");
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrEmpty(c.B("Password")))
            {
                return Error(400, "InvalidAccount", "A username and a password are required.");
            }

            if (Store.Accounts.ContainsKey(username))
            {
                return Error(409, "UsernameTaken", "The username is already taken.");
            }

            var account = new ExpressStore.Account { Username = username, Password = c.B("Password") };
            account.PersonalInformation = new JObject
            {
                ["FirstName"] = c.B("FirstName"),
                ["LastName"] = c.B("LastName"),
                ["Email"] = c.B("Email"),
                ["CellPhone"] = c.B("Phone"),
                ["CountryCode"] = int.TryParse(c.B("CountryCode"), out var country) ? country : 0
            };
            Store.Accounts[username] = account;
            return Ok(NewTokens(username));
        }

        private Reply ChangePassword(Call c)
        {
            if (c.Account.Password != c.B("Password"))
            {
                return Error(401, "InvalidPassword", "The current password is not correct.");
            }

            if (string.IsNullOrEmpty(c.B("NewPassword")))
            {
                return Error(400, "InvalidPassword", "The new password is empty.");
            }

            c.Account.Password = c.B("NewPassword");
            c.Account.CredentialsUpdated = true;
            return Ok(NewTokens(c.Account.Username));
        }

        private Reply AppVersion(Call c)
        {
            var version = Version.TryParse(c.Q("CurrentAppVersion") ?? string.Empty, out var v) ? v : new Version(0, 0);
            // AppVersion numbers (017): 1 up to date, 2 update recommended, 3 update required.
            var state = version < Version.Parse(Store.MinimalVersion) ? 3 : version < Version.Parse(Store.CurrentVersion) ? 2 : 1;
            return Ok(new JObject { ["AppVersion"] = state, ["AppStoreUrl"] = Store.AppStoreUrl });
        }

        private Reply SearchJobs(Call c)
        {
            var body = c.Body as JObject ?? new JObject();
            var keywords = (body["Keywords"] as JArray)?.Select(k => ((string)k["Value"] ?? string.Empty).ToLowerInvariant()).Where(k => k.Length > 0).ToList() ?? new List<string>();
            var center = body["Coordinates"] as JObject;
            var distance = body["Distance"] as JObject;
            var radius = (double?)distance?["Value"] ?? 0;
            var miles = ((int?)distance?["Unit"] ?? 1) != 2;
            center = center ?? PlaceCoordinates((string)body["Address"]);
            if (center == null)
            {
                return Ok(new JObject { ["Address"] = body["Address"], ["AmbiguousAddress"] = true, ["Jobs"] = new JArray() });
            }

            var jobs = Store.Jobs.Where(j =>
                    (keywords.Count == 0 || keywords.All(k => (((string)j["Title"] ?? string.Empty) + " " + ((string)j["ShortDescription"] ?? string.Empty)).ToLowerInvariant().Contains(k)))
                    && (center == null || radius <= 0 || Distance(center, j["Coordinates"] as JObject, miles) <= radius))
                .Select(j => WithStatus(c.Account, j))
                .ToList();
            return Ok(new JObject
            {
                ["Coordinates"] = center,
                ["Distance"] = distance,
                ["Address"] = body["Address"],
                ["Jobs"] = new JArray(jobs)
            });
        }

        private Reply GetJob(Call c)
        {
            var id = int.TryParse(c.B("Id") ?? c.Q("Id"), out var i) ? i : 0;
            var job = Store.Jobs.FirstOrDefault(j => (int)j["Id"] == id);
            return job == null ? NotFound : Ok(WithStatus(c.Account, job));
        }

        private Reply SearchOffices(Call c)
        {
            var body = c.Body as JObject ?? new JObject();
            var center = body["Coordinates"] as JObject;
            var distance = body["Distance"] as JObject;
            var radius = (double?)distance?["Value"] ?? 0;
            var miles = ((int?)distance?["Unit"] ?? 1) != 2;
            center = center ?? PlaceCoordinates((string)body["Address"]);
            var offices = Store.Offices.Where(o => center == null || radius <= 0 || Distance(center, o["Coordinates"] as JObject, miles) <= radius).ToList();
            return Ok(new JObject { ["Coordinates"] = center, ["Address"] = body["Address"], ["Offices"] = new JArray(offices) });
        }

        private Reply GeoLocation(Call c)
        {
            var placeId = c.Q("PlaceId");
            var place = Store.Places.FirstOrDefault(pl => (string)pl["PlaceId"] == placeId)
                        ?? Places(c.Q("Address") ?? c.Q("Input") ?? string.Empty).FirstOrDefault();
            return place == null ? NotFound : Ok(place);
        }

        /// <summary>The coordinates of the stored place the address names, or null.</summary>
        private JObject PlaceCoordinates(string address)
        {
            var place = string.IsNullOrWhiteSpace(address) ? null : Places(address).FirstOrDefault();
            return place == null ? null : new JObject { ["Latitude"] = place["Latitude"], ["Longitude"] = place["Longitude"] };
        }

        private IEnumerable<JObject> Places(string text)
            => Store.Places.Where(pl => ((string)pl["Description"] ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);

        private IEnumerable<string> Matching(string text)
            => Store.Jobs.Select(j => (string)j["Title"]).Where(t => t != null && t.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).Distinct();

        private JObject WithStatus(ExpressStore.Account account, JObject job)
        {
            var copy = (JObject)job.DeepClone();
            if (account != null && account.TrackedJobs.TryGetValue((int)job["Id"], out var status))
            {
                copy["TrackedJobStatus"] = status;
            }

            return copy;
        }

        /// <summary>A day's worked hours: its paid time less its unpaid breaks.</summary>
        private static decimal WorkedHours(JObject day) => EventHours(day, 1) - EventHours(day, 2);

        /// <summary>Hours of a day's finished events of one TimeCardEventType.</summary>
        private static decimal EventHours(JObject day, int type)
            => (day["Events"] as JArray ?? new JArray()).Where(e => (int?)e["EventType"] == type && e["EndTime"]?.Type == JTokenType.Date)
                .Sum(e => (decimal)((DateTime)e["EndTime"] - (DateTime)e["StartTime"]).TotalHours);

        private IEnumerable<JObject> TrackedJobs(ExpressStore.Account a, string status)
        {
            // the app's TrackedJobStatus names Saved also Tracked (Tracked = Saved), and sends that name for it
            var wanted = StatusFlags(status?.Replace("Tracked", "Saved"), new[] { "None", "Saved", "Viewed", "Applied", "InterviewBooked" });
            return a.TrackedJobs.Where(t => t.Value != 0 && (wanted == 0 || (t.Value & wanted) != 0))
                .Select(t => Store.Jobs.FirstOrDefault(j => (int)j["Id"] == t.Key))
                .Where(j => j != null)
                .Select(j => WithStatus(a, j));
        }

        private IEnumerable<JObject> TrackedOffices(ExpressStore.Account a, string status)
        {
            var wanted = StatusFlags(status, new[] { "None", "Saved", "Applied" });
            return a.TrackedOffices.Where(t => t.Value != 0 && (wanted == 0 || (t.Value & wanted) != 0))
                .Select(t => Store.Offices.FirstOrDefault(o => (int)o["SiteCtlNum"] == t.Key))
                .Where(o => o != null)
                .Select(o => { var copy = (JObject)o.DeepClone(); copy["TrackedOfficeStatus"] = a.TrackedOffices[(int)o["SiteCtlNum"]]; return copy; });
        }

        /// <summary>
        /// Status flags from a query value given as a number or as flag names ("Saved, Applied").
        /// </summary>
        private static int StatusFlags(string status, string[] names)
        {
            if (string.IsNullOrEmpty(status)) return 0;
            if (int.TryParse(status, out var number)) return number;
            var flags = 0;
            foreach (var part in status.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = Array.FindIndex(names, n => string.Equals(n, part, StringComparison.OrdinalIgnoreCase));
                if (index > 0) flags |= 1 << (index - 1);
            }

            return flags;
        }

        private static string TypeNumber(string type)
            => string.Equals(type, "Active", StringComparison.OrdinalIgnoreCase) ? "1" : string.Equals(type, "Past", StringComparison.OrdinalIgnoreCase) ? "2" : type;

        private int OfficeAppliesLeft(ExpressStore.Account a)
            => Math.Max(0, Store.MaxDailyOfficeApplications - a.OfficeApplications.Count(d => d.Date == DateTime.Today));

        private Reply GetTimeCard(ExpressStore.Account a, Call c)
        {
            var key = c.Q("Key") ?? c.Q("AssignmentKey") ?? a.TimeCards.Keys.FirstOrDefault();
            if (key == null || !a.TimeCards.TryGetValue(key, out var card))
                return NotFound;
            // another week than the stored card's: the card saved for it, else that week's shifts of the assignment's schedule
            // (an assignment with no shift in that week has only its stored card)
            if (!DateTime.TryParse(c.Q("BeginningOfWeek"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var week)
                || WeekOf(card) == week.Date)
                return Ok(card);
            var other = a.TimeCards.TryGetValue(key + "@" + week.ToString("yyyy-MM-dd"), out var saved) ? saved : ScheduledWeek(a, key, week.Date);
            return Ok(other["Days"].Any() ? other : card);
        }

        /// <summary>The Monday of the week a time card is for (its first shift's, else its earliest possible day's).</summary>
        private static DateTime WeekOf(JObject card)
        {
            var day = ((DateTime?)card["Days"]?.FirstOrDefault()?["ShiftStart"] ?? (DateTime?)card["EarliestPossible"] ?? DateTime.Today).Date;
            return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
        }

        /// <summary>A week's time card with nothing logged: the assignment's WeekSchedule shifts on that week's days, within the assignment.</summary>
        private static JObject ScheduledWeek(ExpressStore.Account a, string key, DateTime monday)
        {
            var job = a.MyJobs.FirstOrDefault(j => (string)j["Key"] == key);
            var days = new JArray();
            foreach (var shift in (job?["WeekSchedule"] as JArray ?? new JArray()).OrderBy(d => ((int)d["Day"] + 6) % 7))
            {
                var start = (DateTime)shift["ShiftStart"];
                var date = monday.AddDays(((int)start.DayOfWeek + 6) % 7);
                if (date < ((DateTime?)job["AssignmentStart"])?.Date || date > ((DateTime?)job["AssignmentEnd"])?.Date)
                    continue;
                days.Add(new JObject { ["Status"] = 1, ["ShiftStart"] = date + start.TimeOfDay, ["ShiftEnd"] = date + start.TimeOfDay + ((DateTime)shift["ShiftEnd"] - start),
                    ["Hours"] = 0, ["Minutes"] = 0, ["Events"] = new JArray() });
            }
            return new JObject { ["Key"] = key, ["CarryOverHours"] = 0, ["EarliestPossible"] = monday, ["LastPossible"] = null, ["Days"] = days };
        }

        private Reply SaveTimeCard(ExpressStore.Account a, Call c)
        {
            var card = (JObject)(c.Body is JObject b && b["TimeCard"] is JObject inner ? inner : c.Body).DeepClone();
            var key = (string)card["Key"] ?? (string)(c.Body as JObject)?["Key"];
            if (key == null) return Error(400, "MissingKey", "A time card needs its key.");
            card["Key"] = key;
            if ((c.Body as JObject)?["Submit"]?.Type == JTokenType.Boolean && (bool)c.Body["Submit"])
            {
                card["SubmittedAt"] = DateTime.Now;
            }

            // a week other than the stored card's is kept beside it
            a.TimeCards[a.TimeCards.TryGetValue(key, out var stored) && WeekOf(stored) != WeekOf(card) ? key + "@" + WeekOf(card).ToString("yyyy-MM-dd") : key] = card;
            return Ok(card);
        }

        /// <summary>
        /// Which profile sections the user has filled, worked out from what is stored.
        /// </summary>
        private static JObject Sections(ExpressStore.Account a)
        {
            bool Has(string key) => a.Profile.TryGetValue(key, out var value) && (value is JArray list ? list.Count > 0 : value.HasValues);
            bool Filled(params string[] keys) => keys.Any(k => !string.IsNullOrEmpty((string)a.PersonalInformation[k]));
            var sections = new JObject
            {
                // personal information is complete with name, email or phone and the full address
                ["Profile"] = new[] { "FirstName", "LastName", "AddressLine1", "CityName", "StateName", "PostalCode" }.All(k => Filled(k)) && Filled("Email", "CellPhone"),
                ["Availibility"] = Has("api/profile/availability"),
                ["EducationTraining"] = Has("api/profile/educationhistoryitem") || Has("api/profile/educationhistory"),
                ["EmploymentHistory"] = Has("api/profile/workhistories"),
                ["References"] = Has("api/profile/references"),
                ["Skills"] = Has("api/profile/skills"),
                ["Agreement"] = Has("api/profile/agreements"),
                ["WelcomeVideoAvailable"] = false
            };
            var filled = sections.Properties().Count(p => p.Name != "WelcomeVideoAvailable" && (bool)p.Value);
            sections["Progress"] = Math.Round(filled * 100m / 7, 2);
            return sections;
        }

        private Reply StatementPdf(ExpressStore.Account a, Call c)
        {
            var year = int.Parse(c.Q("Year") ?? "0");
            var number = int.Parse(c.Q("CtlNum") ?? "0");
            var check = a.PayChecks.TryGetValue(year, out var checks) ? checks.FirstOrDefault(k => (int?)k["CheckCntlNo"] == number) : null;
            if (check == null) return NotFound;
            return Pdf($"Pay statement {check["CheckNo"]} of {check["CheckDate"]}: total {check["Total"]}", (string)check["PdfPassword"]);
        }

        private Reply W2Pdf(ExpressStore.Account a, Call c)
        {
            var year = int.Parse(c.Q("Year") ?? "0");
            if (!a.W2Years.Contains(year)) return NotFound;
            var total = a.PayChecks.TryGetValue(year, out var checks) ? checks.Sum(k => (decimal?)k["Total"] ?? 0) : 0;
            return Pdf($"W-2 {year} for {a.Username}: wages {total}");
        }

        /// <summary>
        /// A one-page PDF document that shows the given line of text, encrypted when the data gives it a password.
        /// </summary>
        private static Reply Pdf(string text, string password = null)
        {
            var escaped = text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var content = $"BT /F1 12 Tf 72 720 Td ({escaped}) Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(sb.Length);
                sb.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = sb.Length;
            sb.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets) sb.Append($"{offset:D10} 00000 n \n");
            sb.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            var bytes = Encoding.ASCII.GetBytes(sb.ToString());
            if (password != null)
            {
                var encrypted = new MemoryStream();
                // one password opens and rewrites it: the app stamps a decrypted copy, which needs the owner's password
                PdfEncryptor.Encrypt(new PdfReader(bytes), encrypted, Encoding.UTF8.GetBytes(password), Encoding.UTF8.GetBytes(password), PdfWriter.AllowPrinting, true);
                bytes = encrypted.ToArray();
            }

            return new Reply { Bytes = bytes, ContentType = "application/pdf" };
        }

        private static double Distance(JObject from, JObject to, bool miles)
        {
            if (from == null || to == null) return double.MaxValue;
            double lat1 = (double)from["Latitude"], lon1 = (double)from["Longitude"], lat2 = (double)to["Latitude"], lon2 = (double)to["Longitude"];
            var r = miles ? 3958.8 : 6371.0;
            var dLat = (lat2 - lat1) * Math.PI / 180;
            var dLon = (lon2 - lon1) * Math.PI / 180;
            var h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * r * Math.Asin(Math.Sqrt(h));
        }
    }
}
