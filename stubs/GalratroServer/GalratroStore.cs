// Stand-in for the data behind the galratro REST server: accounts, activation, profile, relations, readings per
// type, diary, articles, device bindings, messages, settings, initial data, widgets and carrier SIM cards; it computes
// the weather of a position (the nearest stored station's) and serves the data's pictures and the uploaded diary photos.
// Everything lives in one JSON document (Data) that tests and runs may seed; every answer is read from it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalratroServer
{
    public class GalratroStore
    {
        private const int PAGE_SIZE = 10;
        private readonly object _lock = new object();
        private int _nextId = 1;

        /// <summary>
        /// Action of a reading history call and the key its readings are kept under.
        /// </summary>
        private static readonly Dictionary<string, string> ReadingActions = new Dictionary<string, string> {
            { "getBP", "bp" }, { "getBG", "bg" }, { "getPulse", "pulse" }, { "getStep", "step" },
            { "getBodyFat", "body_fat" }, { "getBMI", "bmi" }, { "getTemperature", "temperature" },
            { "getOffFat", "off_fat" }, { "getBMR", "bmr" }, { "getMuscleRatio", "muscle_ratio" }
        };

        /// <summary>
        /// Set of a syncData upload and the key its readings are kept under.
        /// </summary>
        private static readonly Dictionary<string, string> SyncSets = new Dictionary<string, string> {
            { "bp_set", "bp" }, { "bg_set", "bg" }, { "pulse_set", "pulse" }, { "bmi_set", "bmi" },
            { "body_fat_set", "body_fat" }, { "temperature_set", "temperature" }, { "step_set", "step" },
            { "spo2_set", "spo2" }, { "weight_set", "weight" }
        };

        /// <summary>
        /// Member of the overview and the key of the readings its latest value comes from.
        /// </summary>
        private static readonly Dictionary<string, string> OverviewMembers = new Dictionary<string, string> {
            { "bpdata", "bp" }, { "bgdata", "bg" }, { "pulsedata", "pulse" }, { "stepdata", "step" },
            { "temperaturedata", "temperature" }, { "bmidata", "bmi" }, { "body_fatdata", "body_fat" },
            { "weightdata", "weight" }, { "offfatdata", "off_fat" }, { "bmrdata", "bmr" }, { "muscleratiodata", "muscle_ratio" }
        };

        // the diary's emotions (HealthDiary): the first ten good, the next ten bad
        private static readonly string[] Emotions = { "HAPPY", "CHEERFUL", "SATISFIED", "EXCITED", "PROUD", "HAPPINESS", "COMFORTABLE", "CONFIDENCE", "HOPEFUL", "SURPRISED",
            "ANGRY", "TIRED", "PRESSURE", "SCARE", "SAD", "NERVOUS", "SORRY", "PUZZLED", "ANXIOUS", "DISGUSTED" };

        /// <summary>
        /// The app's blood sugar slots before and after a meal (BloodSugar.BEFORE_BREAKFAST …); any other is "other".
        /// </summary>
        private static readonly string[] AcSlots = { "AC_B", "AC_L", "AC_D", "BEFORE_METAL" }, PcSlots = { "PC_B", "PC_L", "PC_D", "AFTER_METAL" };

        public GalratroStore()
        {
            Data = new JObject();
        }

        public JObject Data { get; private set; }

        public string BaseAddress { get; set; }

        public void Load(string json)
        {
            lock (_lock)
            {
                Data = (JObject)parse(json);
            }
        }

        #region seeding and reading back (tests, runs)

        /// <summary>
        /// Puts a JSON value at a path of Data, e.g. Put("initial", "{...}") or Put("widgets.org1", "[...]").
        /// </summary>
        public void Put(string path, string json)
        {
            lock (_lock)
            {
                var parts = path.Split('.');
                node(parts.Take(parts.Length - 1))[parts.Last()] = parse(json);
            }
        }

        /// <summary>
        /// Appends a JSON value to the array at a path of Data.
        /// </summary>
        public void Add(string path, string json)
        {
            lock (_lock)
            {
                var parts = path.Split('.');
                list(node(parts.Take(parts.Length - 1)), parts.Last()).Add(parse(json));
            }
        }

        /// <summary>
        /// A copy of the JSON value at a path of Data, so that reading it races no request that changes Data.
        /// </summary>
        public JToken Get(string path)
        {
            lock (_lock)
            {
                return Data.SelectToken(path)?.DeepClone();
            }
        }

        public string HidOf(string account)
        {
            return (string)Get("accounts['" + account + "'].profile.hid");
        }

        public string ActiveKeyOf(string account)
        {
            return (string)Get("accounts['" + account + "'].active_key");
        }

        public string PasswordOf(string account)
        {
            return (string)Get("accounts['" + account + "'].password");
        }

        #endregion

        #region REST API (/api/active.php?action=health4/<action>)

        public JToken Api(string action, JObject p)
        {
            lock (_lock)
            {
                try
                {
                    return new JObject { ["data"] = answer(action, p) };
                }
                catch (ApiError e)
                {
                    return new JObject { ["err_code"] = e.Code, ["detail"] = e.Message, ["message"] = e.Message };
                }
            }
        }

        private JToken answer(string action, JObject p)
        {
            if (ReadingActions.ContainsKey(action))
            {
                var self = user(p);
                var hid = visibleHid(self, (string)p["hid"]);
                DateTime start = date((string)p["start_date"]), end = date((string)p["end_date"]);
                return new JArray(readings(hid, ReadingActions[action])
                    .Where(r => date((string)r["date_time"]) >= start && date((string)r["date_time"]) <= end)
                    .OrderByDescending(r => date((string)r["date_time"])));
            }
            switch (action)
            {
                case "initial":
                    return Data["initial"] ?? new JObject();
                case "checkAccount":
                    return new JObject { ["is_exist"] = accounts()[(string)p["account"]] != null };
                case "registry":
                case "registryFB":
                    return registry(p);
                case "login":
                case "loginFB":
                    return login(p);
                case "validateAccount":
                    {
                        var self = user(p);
                        if ((string)self["active_key"] != (string)p["active_key"])
                            throw new ApiError("402", "The activation key is wrong.");
                        self["profile"]["active"] = "1";
                        return null;
                    }
                case "resendActiveKey":
                    sms(user(p), "active_key");
                    return null;
                case "getProfile":
                    return user(p)["profile"];
                case "setProfile":
                    {
                        var profile = (JObject)user(p)["profile"];
                        foreach (var field in p.Properties().Where(f => f.Name != "t"))
                            profile[field.Name] = field.Value;
                        return null;
                    }
                case "setAvatar":
                    {
                        var self = user(p);
                        self["profile"]["avatardata"] = p["avatardata"];
                        self["profile"]["avatarurl"] = BaseAddress + "/avatar/" + (string)self["profile"]["hid"];
                        return null;
                    }
                case "setHeightWeight":
                case "setBodypoint":
                    {
                        var self = p["t"] != null ? user(p) : userByToken((string)p["token"]);
                        self["profile"]["height"] = p["height"];
                        self["profile"]["weight"] = p["weight"];
                        return null;
                    }
                case "setStepGoal":
                    user(p)["profile"]["step_goal"] = p["step_goal"];
                    return null;
                case "setCustomSugar":
                    {
                        var profile = user(p)["profile"];
                        profile["custom_sugar_ac"] = p["sugar_ac"];
                        profile["custom_sugar_pc"] = p["sugar_pc"];
                        return null;
                    }
                case "resetPassword":
                    {
                        var self = user(p);
                        if ((string)self["password"] != (string)p["old_password"])
                            throw new ApiError("403", "The old password is wrong.");
                        if (string.IsNullOrEmpty((string)p["new_password"]))
                            throw new ApiError("400", "The new password is empty.");
                        self["password"] = p["new_password"];
                        self["reset_password"] = "1";
                        return null;
                    }
                case "forgotPassword":
                    {
                        var account = (JObject)accounts()[(string)p["phone_number"] ?? ""];
                        if (account == null)
                            throw new ApiError("404", "No account has this phone number.");
                        sms(account, "password");
                        // The new password is a default one that must be changed at the next login.
                        account["reset_password"] = "0";
                        return null;
                    }
                case "setDeviceToken":
                    user(p)["device_token"] = new JObject { ["platform"] = p["platform"], ["phone_id"] = p["phone_id"], ["push_key"] = p["push_key"] };
                    return null;
                case "setLatLng":
                    user(p)["location"] = new JObject { ["phone_id"] = p["phone_id"], ["lat"] = p["lat"], ["lng"] = p["lng"] };
                    return null;

                case "listRelation":
                    return listRelation(user(p));
                case "addRelation":
                    {
                        var self = user(p);
                        var other = accountByHid((string)p["hid"]);
                        if (other == null || (string)other["profile"]["hid"] == hidOf(self))
                            throw new ApiError("404", "No user has this id.");
                        var relations = list(node(new[] { "relations" }), hidOf(self));
                        if (!relations.Any(r => (string)r["hid"] == (string)p["hid"]))
                            relations.Add(new JObject { ["hid"] = p["hid"], ["relation"] = p["relation"], ["sort"] = (relations.Count + 1).ToString() });
                        return null;
                    }
                case "deleteRelation":
                    {
                        var relations = list(node(new[] { "relations" }), hidOf(user(p)));
                        var found = relations.FirstOrDefault(r => (string)r["hid"] == (string)p["hid"]);
                        if (found == null)
                            throw new ApiError("404", "No relation with this id.");
                        found.Remove();
                        return null;
                    }
                case "sortRelation":
                    {
                        var relations = list(node(new[] { "relations" }), hidOf(user(p)));
                        var order = (JArray)parse((string)p["data"])["data"];
                        for (int i = 0; i < order.Count; i++)
                        {
                            var found = relations.FirstOrDefault(r => (string)r["hid"] == (string)order[i]["hid"]);
                            if (found != null) found["sort"] = (i + 1).ToString();
                        }
                        return null;
                    }

                case "getTemperatureByCount":
                    {
                        var hid = visibleHid(user(p), (string)p["hid"]);
                        return new JArray(readings(hid, "temperature").OrderByDescending(r => date((string)r["date_time"])).Take(int.Parse((string)p["limit"])));
                    }
                case "setTimeSlot":
                    {
                        var reading = readings(hidOf(user(p)), "bg").FirstOrDefault(r => (string)r["id"] == (string)p["bg_id"]);
                        if (reading == null)
                            throw new ApiError("404", "No blood sugar reading with this id.");
                        reading["timeSlot"] = p["time_slot"];
                        return null;
                    }
                case "syncData":
                    return syncData(p);
                case "getHealthOverview":
                    return overview(user(p), (string)p["hid"]);
                case "getHealthAnalysis":
                    return analysis(user(p), p);
                case "getHealthRecommendation":
                    return Data.SelectToken("recommendations['" + visibleHid(user(p), (string)p["hid"]) + "']");

                case "getMessageList":
                    {
                        var hid = visibleHid(user(p), (string)p["hid"]);
                        return page(list(node(new[] { "messages" }), hid), (string)p["page"]);
                    }
                case "setMessageRead":
                    {
                        var message = list(node(new[] { "messages" }), hidOf(user(p))).FirstOrDefault(m => (string)m["id"] == (string)p["id"]);
                        if (message == null)
                            throw new ApiError("404", "No message with this id.");
                        message["read"] = true;
                        return null;
                    }
                case "getNotification":
                    {
                        var self = user(p);
                        return self["notification"] ?? (self["notification"] = new JObject { ["mission"] = true, ["step"] = true, ["relation"] = true, ["care"] = true, ["warning"] = true, ["btstart"] = true });
                    }
                case "setNotification":
                    {
                        var self = user(p);
                        var notification = (JObject)answer("getNotification", p);
                        notification[(string)p["type"]] = (string)p["state"] == "true";
                        return null;
                    }
                case "getHealthService":
                    return list(node(new[] { "health_services" }), hidOf(user(p)));
                case "listHealthCard":
                    return list(node(new[] { "health_cards" }), hidOf(user(p)));
                case "addHealthCard":
                    list(node(new[] { "health_cards" }), hidOf(user(p))).Add(new JObject { ["serial"] = p["serial"] });
                    return null;
                case "removeHealthCard":
                    {
                        var card = list(node(new[] { "health_cards" }), hidOf(user(p))).FirstOrDefault(c => (string)c["serial"] == (string)p["serial"]);
                        if (card == null)
                            throw new ApiError("404", "No health card with this serial.");
                        card.Remove();
                        return null;
                    }

                case "getHealthDiary":
                    {
                        var hid = visibleHid(user(p), (string)p["hid"]);
                        var diaries = list(Data, "diaries").Where(d => (string)d["hid"] == hid && (string)d["state"] != "deleted")
                            .OrderByDescending(d => date((string)d["date_time"]));
                        int size = int.Parse((string)p["num_per_page"] ?? PAGE_SIZE.ToString());
                        int index = Math.Max(1, int.Parse((string)p["page"] ?? "1"));
                        return new JArray(diaries.Skip(size * (index - 1)).Take(size));
                    }
                case "getHealthDiaryById":
                    {
                        visibleHid(user(p), (string)p["hid"]);
                        return diary((string)p["diary_id"]);
                    }
                case "getHealthJournal":
                    {
                        var self = user(p);
                        var hids = listRelation(self).Select(r => (string)r["hid"]).Concat(new[] { hidOf(self) }).ToList();
                        return new JArray(list(Data, "diaries").Where(d => hids.Contains((string)d["hid"]) && (string)d["state"] != "deleted")
                            .OrderByDescending(d => date((string)d["date_time"])));
                    }
                case "updateHealthDiary":
                    return updateDiary(user(p), p);
                case "addHealthDiary":
                    list(node(new[] { "diary_serials" }), hidOf(user(p))).Add(p["serial"]);
                    return null;
                case "deleteHealthDiary":
                    {
                        var self = user(p);
                        var found = diary((string)p["diary_id"]);
                        if ((string)found["hid"] != hidOf(self))
                            throw new ApiError("403", "Only the writer may delete a diary.");
                        found["state"] = "deleted";
                        return null;
                    }
                case "healthDiaryLike":
                    return like(user(p), p);
                case "setHealthDiaryMessage":
                    {
                        var self = user(p);
                        var found = diary((string)p["diary_id"]);
                        list(found, "message").Add(new JObject { ["date_time"] = now(), ["from"] = self["profile"]["nickname"], ["fromAvatar"] = self["profile"]["avatarurl"], ["body"] = p["message"] });
                        return null;
                    }
                case "uploadHealthPhoto":
                    {
                        var self = user(p);
                        var stored = new JArray();
                        foreach (JObject photo in (JArray)p["data"] ?? new JArray())
                        {
                            photo["isSync"] = "true";
                            photo["hid"] = hidOf(self);
                            list(Data, "photos").Add(photo);
                            // the echo names the stored photo; its picture stays on the server
                            var echo = (JObject)photo.DeepClone();
                            echo.Remove("base64");
                            stored.Add(echo);
                        }
                        return stored;
                    }
                case "deletePhoto":
                    {
                        var photo = list(Data, "photos").FirstOrDefault(f => (string)f["id"] == (string)p["photo_id"] && (string)f["hid"] == hidOf(user(p)));
                        if (photo == null)
                            throw new ApiError("404", "No photo with this id.");
                        photo.Remove();
                        return null;
                    }
                case "getWeatherInfo":
                    user(p);
                    return weather(double.Parse((string)p["lat"], CultureInfo.InvariantCulture), double.Parse((string)p["lng"], CultureInfo.InvariantCulture));

                case "getArticleType":
                    user(p);
                    return Data.SelectToken("article_types['" + (string)p["type"] + "']") ?? new JObject();
                case "getArticleList":
                    {
                        var self = user(p);
                        var articles = list(Data, "articles").Where(a => (string)a["type"] == (string)p["type"]
                            && (string.IsNullOrEmpty((string)p["sub_type"]) || (string)a["sub_type"] == (string)p["sub_type"]));
                        return new JArray(page(new JArray(articles), (string)p["page"]).Select(a => withFavorite(self, a)));
                    }
                case "getArticleContent":
                    {
                        var self = user(p);
                        var found = article((string)p["id"], (string)p["article_origin"]);
                        found["views"] = (int?)found["views"] + 1 ?? 1;
                        return withFavorite(self, found);
                    }
                case "getFavoriteList":
                    {
                        var self = user(p);
                        var favorites = list(node(new[] { "favorites" }), hidOf(self)).Select(f => (string)f).ToList();
                        return new JArray(list(Data, "articles").Where(a => favorites.Contains(articleKey(a))
                            && (string.IsNullOrEmpty((string)p["type"]) || (string)a["type"] == (string)p["type"])).Select(a => withFavorite(self, a)));
                    }
                case "setFavorite":
                    {
                        var self = user(p);
                        var key = articleKey(article((string)p["id"], (string)p["article_origin"]));
                        var favorites = list(node(new[] { "favorites" }), hidOf(self));
                        if (!favorites.Any(f => (string)f == key)) favorites.Add(key);
                        return null;
                    }
                case "removeFavorite":
                    {
                        var key = (string)p["article_origin"] + "/" + (string)p["id"];
                        var found = list(node(new[] { "favorites" }), hidOf(user(p))).FirstOrDefault(f => (string)f == key);
                        if (found == null)
                            throw new ApiError("404", "The article is not a favourite.");
                        found.Remove();
                        return null;
                    }
                case "shareArticle":
                    {
                        var self = user(p);
                        // an article is one of its origin's: a share names both
                        if (string.IsNullOrEmpty((string)p["article_origin"]))
                            throw new ApiError("400", "No article origin.");
                        var found = article((string)p["id"], (string)p["article_origin"]);
                        foreach (var hid in ((string)p["hid"] ?? "").Split(',').Where(h => h.Length > 0))
                        {
                            visibleHid(self, hid);
                            list(node(new[] { "messages" }), hid).Add(new JObject {
                                ["id"] = (_nextId++).ToString(), ["date_time"] = now(), ["from"] = hidOf(self),
                                ["fromName"] = self["profile"]["nickname"], ["header"] = found["title"], ["to"] = hid,
                                ["body"] = p["message"], ["link"] = found["url"]
                            });
                        }
                        return null;
                    }

                case "getUserEquipment":
                    return list(node(new[] { "equipment" }), hidOf(user(p)));
                case "setDevice":
                    {
                        var equipment = list(node(new[] { "equipment" }), hidOf(user(p)));
                        var known = list(Data["initial"] as JObject ?? new JObject(), "devices").FirstOrDefault(d => (string)d["id"] == (string)p["id"]);
                        var device = known != null ? (JObject)known.DeepClone() : new JObject { ["id"] = p["id"] };
                        device["connect_code"] = p["connect_code"];
                        if (p["extension"] != null) device["extension"] = p["extension"];
                        var old = equipment.FirstOrDefault(d => (string)d["id"] == (string)p["id"]);
                        if (old != null) old.Remove();
                        equipment.Add(device);
                        return null;
                    }
                case "removeDevice":
                    {
                        var found = list(node(new[] { "equipment" }), hidOf(user(p))).FirstOrDefault(d => (string)d["id"] == (string)p["id"] && (string)d["connect_code"] == (string)p["connect_code"]);
                        if (found == null)
                            throw new ApiError("404", "The device is not bound.");
                        found.Remove();
                        return null;
                    }
                case "getEquipment":
                case "getDeviceInfo":
                    {
                        var self = user(p);
                        return list(node(new[] { "equipment" }), hidOf(self)).FirstOrDefault(d => (string)d["id"] == (string)p["id"])
                            ?? list(Data["initial"] as JObject ?? new JObject(), "devices").FirstOrDefault(d => (string)d["id"] == (string)p["id"]);
                    }
                case "removeCloudSteps":
                    {
                        var hid = hidOf(user(p));
                        var steps = readings(hid, "step");
                        foreach (var step in steps.Where(s => (string)s["model"] == (string)p["id"]).ToList()) step.Remove();
                        return null;
                    }
                case "setBGMeter":
                case "setBPMeter":
                    list(node(new[] { "meters", action == "setBGMeter" ? "bg" : "bp" }), hidOf(user(p))).Add(p["serial"]);
                    return null;
                case "removeBGMeter":
                case "removeBPMeter":
                    {
                        var found = list(node(new[] { "meters", action == "removeBGMeter" ? "bg" : "bp" }), hidOf(user(p))).FirstOrDefault(s => (string)s == (string)p["serial"]);
                        if (found == null)
                            throw new ApiError("404", "The meter is not bound.");
                        found.Remove();
                        return null;
                    }
                case "getGarminOauthConfirmUrl":
                case "getXiaomiConfirmUrl":
                    {
                        var self = user(p);
                        var vendor = action == "getGarminOauthConfirmUrl" ? "garmin" : "xiaomi";
                        return new JObject { ["url"] = BaseAddress + "/oauth/" + vendor + "?hid=" + hidOf(self), ["isExist"] = oauthBound(self, vendor) };
                    }
                case "isGarminTokenExist":
                case "isXiaomiTokenExist":
                    {
                        var self = user(p);
                        return new JObject { ["isExist"] = oauthBound(self, action == "isGarminTokenExist" ? "garmin" : "xiaomi") };
                    }
                case "getMSISDN":
                    {
                        user(p);
                        var msisdn = (string)Data.SelectToken("sims['" + (string)p["device_id"] + "']");
                        if (msisdn == null)
                            throw new ApiError("404", "No SIM card is known for this device.");
                        // the number's status is its card's lifecycle at the carrier (0 open … 3 in use … 6 other)
                        return new JObject { ["device_id"] = p["device_id"], ["MSISDN"] = msisdn, ["status"] = Data.SelectToken("cards['" + msisdn + "'].info.LIFECYCLE") ?? 6 };
                    }
                case "getWidget":
                    return Data.SelectToken("widgets['" + (string)p["org_id"] + "']");
            }
            throw new ApiError("404", "Unknown action " + action + ".");
        }

        private JToken registry(JObject p)
        {
            var account = (string)p["account"];
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty((string)p["password"]))
                throw new ApiError("400", "Account and password are required.");
            if ((string)p["password"] != (string)p["confirm_password"] && p["confirm_password"] != null)
                throw new ApiError("400", "The passwords differ.");
            if (accounts()[account] != null)
                throw new ApiError("409", "The account exists already.");
            var token = Guid.NewGuid().ToString("N");
            // a new member's id goes on past the ids of seeded members
            while (accountByHid("h" + _nextId) != null) _nextId++;
            accounts()[account] = new JObject
            {
                ["password"] = p["password"],
                ["token"] = token,
                ["reset_password"] = "1",
                ["profile"] = new JObject
                {
                    ["hid"] = "h" + (_nextId++),
                    ["account"] = account,
                    ["nickname"] = p["nickname"],
                    ["avatardata"] = p["avatar"],
                    ["active"] = "0",
                    // the fields a profile has before the wizard fills them
                    ["phone"] = account, ["avatarurl"] = "", ["gender"] = "", ["birthday"] = "",
                    ["height"] = null, ["weight"] = null, ["purpose"] = "", ["targetdisease"] = "",
                    ["a1c"] = "", ["sys"] = "", ["dia"] = ""
                }
            };
            sms((JObject)accounts()[account], "active_key");
            return new JObject { ["t"] = token };
        }

        /// <summary>
        /// Gives the account a new key and sends it to the account's phone, as the real server's SMS does: here one
        /// console line, "SMS to &lt;phone&gt;: &lt;key&gt;".
        /// </summary>
        private static void sms(JObject account, string field)
        {
            account[field] = newKey();
            Console.WriteLine("SMS to " + (string)account["profile"]["phone"] + ": " + (string)account[field]);
        }

        private JToken login(JObject p)
        {
            var account = (JObject)accounts()[(string)p["account"] ?? ""];
            if (account == null || (string)account["password"] != (string)p["password"])
                throw new ApiError("401", "The account or the password is wrong.");
            account["token"] = Guid.NewGuid().ToString("N");
            if (p["push_key"] != null)
                account["device_token"] = new JObject { ["platform"] = p["platform"], ["phone_id"] = p["phone_id"], ["push_key"] = p["push_key"] };
            return new JObject { ["t"] = account["token"], ["state"] = account["profile"]["active"], ["reset_password"] = account["reset_password"] };
        }

        private JArray listRelation(JObject self)
        {
            var result = new JArray();
            foreach (var relation in list(node(new[] { "relations" }), hidOf(self)).OrderBy(r => int.Parse((string)r["sort"] ?? "0")))
            {
                var other = accountByHid((string)relation["hid"]);
                var entry = new JObject();
                foreach (var field in ((JObject)other["profile"]).Properties().Where(f => f.Name != "avatardata"))
                    entry[field.Name] = field.Value.Type == JTokenType.Null ? "" : field.Value.ToString();
                entry["name"] = (string)other["profile"]["nickname"];
                // the app sends the title's key of initial.family_appellationAry and shows what comes back: the title
                entry["relation"] = (string)Data["initial"]?["family_appellationAry"]?[(string)relation["relation"]] ?? (string)relation["relation"];
                entry["sort"] = (string)relation["sort"];
                result.Add(entry);
            }
            return result;
        }

        private JToken syncData(JObject p)
        {
            var self = user(p);
            var hid = hidOf(self);
            var data = (JObject)p["data"] ?? new JObject();
            var result = new JObject { ["last_update_date"] = now() };
            foreach (var set in SyncSets)
            {
                var stored = new JArray();
                foreach (JObject reading in (data[set.Key] as JArray) ?? new JArray())
                {
                    var all = readings(hid, set.Value);
                    var old = all.FirstOrDefault(r => (string)r["guid"] == (string)reading["guid"]);
                    if (string.IsNullOrEmpty((string)reading["id"]))
                        reading["id"] = old != null ? old["id"] : (_nextId++).ToString();
                    reading["date_time"] = iso((string)reading["date_time"]);
                    reading["isSync"] = "true";
                    if (old != null) old.Remove();
                    all.Add(reading);
                    stored.Add(reading);
                }
                result[set.Key] = stored;
            }
            var diaries = new JArray();
            foreach (JObject item in (data["diary"] as JArray) ?? new JArray())
            {
                item["hid"] = hid;
                diaries.Add(storeDiary(item));
            }
            result["diary"] = diaries;
            return result;
        }

        private JToken updateDiary(JObject self, JObject p)
        {
            var item = new JObject
            {
                ["diary_id"] = p["diary_id"],
                ["hid"] = hidOf(self),
                ["date_time"] = p["date"],
                ["emotion_id"] = p["emotion_id"],
                ["diet"] = new JObject { ["type"] = p["diet_type"], ["comment"] = p["diet_comment"], ["photos"] = photos(p, "diet_photo") },
                ["activity"] = new JObject { ["type"] = p["activity_type"], ["comment"] = p["activity_comment"], ["time"] = p["activity_time"] },
                ["check"] = new JObject { ["a1c"] = p["a1c"], ["total_cholesterol"] = p["total_cholesterol"], ["comment"] = p["check_comment"], ["photos"] = photos(p, "check_photo") },
                ["medicine"] = new JObject { ["compliance"] = p["medicine_compliance"], ["comment"] = p["medicine_comment"] }
            };
            return storeDiary(item);
        }

        /// <summary>
        /// The report of the stored weather station (<c>weather</c>: lat, lng and its report) nearest the position, within
        /// 100 km; none there: null.
        /// </summary>
        private JToken weather(double lat, double lng)
        {
            Func<JToken, double> km = w => 111.2 * Math.Sqrt(Math.Pow((double)w["lat"] - lat, 2) + Math.Pow(((double)w["lng"] - lng) * Math.Cos(lat * Math.PI / 180), 2));
            var station = list(Data, "weather").Where(w => km(w) <= 100).OrderBy(km).FirstOrDefault();
            return station == null ? null : new JObject { ["weather_code"] = station["weather_code"], ["min_temp"] = station["min_temp"], ["max_temp"] = station["max_temp"], ["weather_info"] = station["weather_info"] };
        }

        private static JArray photos(JObject p, string prefix)
        {
            return new JArray(Enumerable.Range(1, 3).Select(i => (string)p[prefix + i]).Where(s => !string.IsNullOrEmpty(s)).Select(s => new JObject { ["url"] = s }));
        }

        /// <summary>
        /// A diary without an id is added with a new id; a known id is replaced, keeping its likes and messages.
        /// </summary>
        private JObject storeDiary(JObject item)
        {
            var diaries = list(Data, "diaries");
            var old = diaries.FirstOrDefault(d => (string)d["diary_id"] == (string)item["diary_id"]);
            item["like_emotions"] = old?["like_emotions"] ?? new JArray();
            item["message"] = old?["message"] ?? new JArray();
            if (old != null)
            {
                old.Remove();
            }
            else if (string.IsNullOrEmpty((string)item["diary_id"]))
            {
                item["diary_id"] = (_nextId++).ToString();
            }
            item["date_time"] = iso((string)item["date_time"]) ?? now();
            // a photo named by its file name (the app uploads it with uploadHealthPhoto) is answered with the address it is served at
            foreach (var url in item.SelectTokens("$..photos[*].url").OfType<JValue>().Where(u => ((string)u)?.Length > 0 && !((string)u).Contains("/")).ToList())
                url.Value = BaseAddress + "/photos/" + (string)url;
            item["state"] = "default";
            item["isSync"] = "true";
            diaries.Add(item);
            return item;
        }

        /// <summary>
        /// One like per user and diary: a new like type replaces the user's earlier one; delete "1" takes it back.
        /// </summary>
        private JToken like(JObject self, JObject p)
        {
            var found = diary((string)p["hd_id"]);
            var likes = list(found, "like_emotions");
            var hid = hidOf(self);
            foreach (var entry in likes.ToList())
            {
                var users = ((string)entry["like_users"]).Split(';').Where(u => u.Length > 0 && u != hid).ToList();
                entry["like_users"] = string.Join(";", users);
                entry["total"] = users.Count;
            }
            if ((string)p["delete"] != "1")
            {
                var type = (string)p["like_type"];
                var entry = likes.FirstOrDefault(l => (string)l["like_type"] == type);
                if (entry == null)
                {
                    entry = new JObject { ["diary_id"] = found["diary_id"], ["like_type"] = type, ["like_users"] = "", ["total"] = 0 };
                    likes.Add(entry);
                }
                var users = ((string)entry["like_users"]).Split(';').Where(u => u.Length > 0).Concat(new[] { hid }).ToList();
                entry["like_users"] = string.Join(";", users);
                entry["total"] = users.Count;
            }
            return null;
        }

        private JToken overview(JObject self, string hid)
        {
            hid = visibleHid(self, hid);
            var owner = accountByHid(hid);
            var result = new JObject { ["targetdisease"] = owner["profile"]["targetdisease"], ["avatarurl"] = owner["profile"]["avatarurl"] };
            foreach (var member in OverviewMembers)
            {
                result[member.Key] = readings(hid, member.Value).OrderByDescending(r => date((string)r["date_time"])).FirstOrDefault();
            }
            // The app shows the overview's off fat, BMR and muscle ratio from its BMI reading (HealthOverviewStatusViewModel;
            // a body scale measures them together), read by the BMI's own names: the BMI reading answered carries the
            // latest of each the store holds.
            if (result["bmidata"] is JObject bmi)
            {
                result["bmidata"] = bmi = (JObject)bmi.DeepClone();
                foreach (var (from, name) in new[] { ("offfatdata.offFat", "offFat"), ("bmrdata.bmr", "bmr"), ("muscleratiodata.muscle_ratio", "muscleRatio") })
                    if (bmi[name] == null && result.SelectToken(from) != null) bmi[name] = result.SelectToken(from);
            }
            return result;
        }

        /// <summary>
        /// Shares (in percent) of the blood sugar readings before meal, after meal and other that are low, normal
        /// or high, the blood pressure readings per grade, the average steps and the diaries' shares, in the asked
        /// range (its end day whole: the app sends that day's 00:00). Each reading is graded as the core grades the mean
        /// (AppCore.checkBPSYS, checkBPDIA, checkBG): by the standards of the initial data, the grade of the first
        /// line the value is below, else the last; with no standards, normal. A group with no entries is left out.
        /// </summary>
        private JToken analysis(JObject self, JObject p)
        {
            var hid = visibleHid(self, (string)p["hid"]);
            DateTime start = date((string)p["start_date"]), end = date((string)p["end_date"]).AddDays(1);
            Func<JToken, bool> within = x => date((string)x["date_time"]) >= start && date((string)x["date_time"]) < end;
            Func<string, List<JObject>> inRange = kind => readings(hid, kind).Cast<JObject>().Where(r => within(r)).ToList();
            var bgs = inRange("bg");
            var bps = inRange("bp");
            var steps = inRange("step");
            var diaries = list(Data, "diaries").Where(d => (string)d["hid"] == hid && (string)d["state"] != "deleted" && within(d)).ToList();
            var moods = diaries.Select(d => (string)d["emotion_id"]).Where(e => Emotions.Contains(e)).ToList();
            var foods = diaries.SelectMany(d => ((string)(d["diet"] as JObject)?["type"] ?? "").Split(';')).Where(f => f != "").ToList();
            var activities = diaries.Select(d => d["activity"]).Where(a => !string.IsNullOrEmpty((string)(a as JObject)?["type"])).ToList();
            var medicines = diaries.Select(d => d["medicine"]).Where(m => !string.IsNullOrEmpty((string)(m as JObject)?["compliance"])).ToList();
            Func<List<JToken>, double> minutes = a => a.Sum(x => num(x["time"]));
            Func<List<double>, string, string, string[], JObject> group = (v, standard, line, grades) =>
            {
                if (v.Count == 0) return null;
                var lines = (Data["initial"]?[standard] as JArray)?.Select(s => num(s[line])).ToList();
                Func<double, string> grade = x =>
                {
                    if (lines == null) return "normal";
                    var i = lines.TakeWhile(l => x >= l).Count();
                    return i == lines.Count ? grades.Last() : grades[i];
                };
                var result = new JObject { ["avg"] = Math.Round(v.Average(), 1) };
                foreach (var name in grades) result[name] = share(v, x => grade(x) == name);
                return result;
            };
            string[] bgGrades = { "low", "normal", "high" }, bpGrades = { "normal", "mild", "moderate", "severe" };
            Func<IEnumerable<JObject>, string, JObject> bg = (values, line) => group(values.Select(r => num(r["bg"])).ToList(), "bg_stdandard", line, bgGrades);
            Func<string, JObject> bp = field => group(bps.Select(r => num(r[field])).ToList(), "bp_stdandard", field + "_base_line", bpGrades);
            return new JObject
            {
                ["bg_ac"] = bg(bgs.Where(r => AcSlots.Contains((string)r["timeSlot"])), "ac_base_line"),
                ["bg_pc"] = bg(bgs.Where(r => PcSlots.Contains((string)r["timeSlot"])), "pc_base_line"),
                // the app grades the other readings' mean as before a meal ("PRN")
                ["bg_other"] = bg(bgs.Where(r => !AcSlots.Contains((string)r["timeSlot"]) && !PcSlots.Contains((string)r["timeSlot"])), "ac_base_line"),
                ["bp_sys"] = bp("sys"),
                ["bp_dia"] = bp("dia"),
                ["step_avg"] = steps.Count == 0 ? 0 : Math.Round(steps.Average(r => num(r["step"])), 0),
                // the range's diaries: the shares of good and bad moods (NaN: no mood), of each food type named, of
                // each activity level (with its minutes) and of each medicine compliance (with its count)
                ["emotion_forward"] = moods.Count == 0 ? double.NaN : share(moods, e => Array.IndexOf(Emotions, e) < 10),
                ["emotion_reverse"] = moods.Count == 0 ? double.NaN : share(moods, e => Array.IndexOf(Emotions, e) >= 10),
                ["diet"] = foods.Count == 0 ? null : new JArray(foods.Distinct().Select(f => new JObject { ["type"] = f, ["percent"] = share(foods, x => x == f) })),
                ["activity_mild"] = part(activities, "type", "ACTIVITY_MILD", "min", minutes),
                ["activity_moderate"] = part(activities, "type", "ACTIVITY_MODERATED", "min", minutes),
                ["activity_severe"] = part(activities, "type", "ACTIVITY_SEVERE", "min", minutes),
                ["medicine_on_time"] = part(medicines, "compliance", "ON_TIME", "count", m => m.Count),
                ["medicine_after_ware"] = part(medicines, "compliance", "AFTER_WARE", "count", m => m.Count),
                ["medicine_forget"] = part(medicines, "compliance", "FORGOT", "count", m => m.Count),
                ["medicine_adjust"] = part(medicines, "compliance", "ADJUST", "count", m => m.Count)
            };
        }

        /// <summary>The share of the entries whose field is this kind among all, and its figure; none of the kind: null.</summary>
        private static JObject part(List<JToken> entries, string field, string kind, string figure, Func<List<JToken>, double> value)
        {
            var those = entries.Where(e => (string)e[field] == kind).ToList();
            return those.Count == 0 ? null : new JObject { ["percent"] = share(entries, e => (string)e[field] == kind), [figure] = value(those) };
        }

        private static double share<T>(List<T> values, Func<T, bool> test)
        {
            return values.Count == 0 ? 0 : Math.Round(100.0 * values.Count(test) / values.Count, 1);
        }

        private static double num(JToken value)
        {
            double result;
            return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        #endregion

        #region carrier SIM platform (/cmp_rest_ds/<action>) and widgets (wellness_api/<action>)

        public JToken Cmp(string action, NameValueCollection q)
        {
            lock (_lock)
            {
                var reply = new JObject { ["appid"] = q["appid"], ["transid"] = q["transid"], ["ebid"] = q["ebid"], ["token"] = q["token"] };
                // The token is the SHA-256 (lower-case hex) of app id + the app's secret + transaction id, the secret
                // being the one the platform issued to the app (cmp_secrets.<appid>); any other token is refused as not
                // authenticated (status 7).
                var secret = (string)Data.SelectToken("cmp_secrets['" + q["appid"] + "']");
                if (secret == null || q["token"] != sha256(q["appid"] + secret + q["transid"]))
                {
                    reply["status"] = 7;
                    reply["message"] = "Authentication failed.";
                    return reply;
                }
                JToken found = null;
                switch (action)
                {
                    case "cardInfoAndStatus":
                        found = Data.SelectToken("cards['" + q["msisdn"] + "'].info");
                        break;
                    case "gprsUsageInfoSingle_pre":
                        found = Data.SelectToken("cards['" + q["msisdn"] + "'].gprs");
                        break;
                    case "ecCardLifeCyleStatistics":
                        found = Data["card_statistics"] as JArray;
                        break;
                }
                if (found == null)
                {
                    reply["status"] = 12;
                    reply["message"] = "No data for this card.";
                    return reply;
                }
                reply["status"] = 0;
                reply["result"] = found is JArray ? found : new JArray(found);
                return reply;
            }
        }

        public JToken Widget(string action, JObject body)
        {
            lock (_lock)
            {
                var widgets = action == "getWidgetByOrgId" ? Data.SelectToken("widgets['" + (string)body["org_id"] + "']") : null;
                return new JObject { ["status"] = widgets == null ? "404" : "0", ["message"] = widgets == null ? "No widgets." : "", ["data"] = widgets ?? new JArray() };
            }
        }

        #endregion

        #region helpers

        private JObject accounts()
        {
            return node(new[] { "accounts" });
        }

        private JObject user(JObject p)
        {
            return userByToken((string)p["t"]);
        }

        private JObject userByToken(string token)
        {
            var found = accounts().Properties().Select(a => (JObject)a.Value).FirstOrDefault(a => !string.IsNullOrEmpty(token) && (string)a["token"] == token);
            if (found == null)
                throw new ApiError("401", "The token is not valid.");
            return found;
        }

        private JObject accountByHid(string hid)
        {
            return accounts().Properties().Select(a => (JObject)a.Value).FirstOrDefault(a => string.Equals((string)a["profile"]["hid"], hid, StringComparison.OrdinalIgnoreCase));
        }

        private static string hidOf(JObject account)
        {
            return (string)account["profile"]["hid"];
        }

        /// <summary>
        /// A user sees their own data and that of their relations.
        /// </summary>
        private string visibleHid(JObject self, string hid)
        {
            if (string.IsNullOrEmpty(hid) || string.Equals(hid, hidOf(self), StringComparison.OrdinalIgnoreCase))
                return hidOf(self);
            var relation = list(node(new[] { "relations" }), hidOf(self)).FirstOrDefault(r => string.Equals((string)r["hid"], hid, StringComparison.OrdinalIgnoreCase));
            if (relation == null)
                throw new ApiError("403", "The user is not a relation.");
            return hidOf(accountByHid(hid));
        }

        private JArray readings(string hid, string kind)
        {
            return list(node(new[] { "readings", hid }), kind);
        }

        private JObject diary(string id)
        {
            var found = list(Data, "diaries").FirstOrDefault(d => (string)d["diary_id"] == id && (string)d["state"] != "deleted");
            if (found == null)
                throw new ApiError("404", "No diary with this id.");
            return (JObject)found;
        }

        private JObject article(string id, string origin)
        {
            var found = list(Data, "articles").FirstOrDefault(a => (string)a["id"] == id && (string.IsNullOrEmpty(origin) || (string)a["article_origin"] == origin));
            if (found == null)
                throw new ApiError("404", "No article with this id.");
            return (JObject)found;
        }

        private static string articleKey(JToken article)
        {
            return (string)article["article_origin"] + "/" + (string)article["id"];
        }

        /// <summary>The picture <c>pictures.&lt;name&gt;</c> of the data (base64), or null.</summary>
        public byte[] Picture(string name)
        {
            var data = (string)Data["pictures"]?[name];
            return data == null ? null : Convert.FromBase64String(data);
        }

        /// <summary>The photo uploaded (uploadHealthPhoto) under that file name, or null.</summary>
        public byte[] Photo(string filename)
        {
            lock (_lock)
            {
                var data = (string)(Data["photos"] as JArray)?.LastOrDefault(f => (string)f["filename"] == filename)?["base64"];
                return data == null ? null : Convert.FromBase64String(data);
            }
        }

        private JObject withFavorite(JObject self, JToken article)
        {
            var copy = (JObject)article.DeepClone();
            // a picture of the data's own ("/pictures/<name>") is served here
            if (((string)copy["img"])?.StartsWith("/") == true)
                copy["img"] = BaseAddress + copy["img"];
            copy["favorite"] = list(node(new[] { "favorites" }), hidOf(self)).Any(f => (string)f == articleKey(article));
            return copy;
        }

        private bool oauthBound(JObject self, string vendor)
        {
            return (bool?)Data.SelectToken("oauth['" + hidOf(self) + "']." + vendor) ?? false;
        }

        private static JArray page(JArray items, string page)
        {
            int index = Math.Max(1, int.Parse(string.IsNullOrEmpty(page) ? "1" : page));
            return new JArray(items.Skip(PAGE_SIZE * (index - 1)).Take(PAGE_SIZE));
        }

        private JObject node(IEnumerable<string> path)
        {
            JObject current = Data;
            foreach (var name in path)
            {
                if (!(current[name] is JObject)) current[name] = new JObject();
                current = (JObject)current[name];
            }
            return current;
        }

        private static JArray list(JObject parent, string name)
        {
            if (!(parent[name] is JArray)) parent[name] = new JArray();
            return (JArray)parent[name];
        }

        private static string sha256(string text)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
                return string.Concat(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private static string newKey()
        {
            return new Random().Next(100000, 999999).ToString();
        }

        private static string now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        }

        private static DateTime date(string value)
        {
            if (string.IsNullOrEmpty(value)) return DateTime.MinValue;
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        private static string iso(string value)
        {
            return string.IsNullOrEmpty(value) ? null : date(value).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        }

        private static JToken parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.ReadFrom(reader);
            }
        }

        #endregion
    }
}
