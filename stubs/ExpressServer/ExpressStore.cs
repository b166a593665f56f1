// Stand-in for the data behind the Express Mobile API: what the local ExpressServer answers from.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ExpressServer
{
    /// <summary>
    /// Everything the stand-in server knows. Tests fill it; the server reads and changes it as the
    /// app calls the API. Objects are kept as JSON in the shape the API sends them.
    /// </summary>
    public class ExpressStore
    {
        public class Account
        {
            public string Username;
            public string Password;
            /// <summary>False while the user has not set up own credentials (an inquiring user); an account update sets it.</summary>
            public bool CredentialsUpdated = true;
            public JObject PersonalInformation = new JObject();
            public readonly Dictionary<int, int> TrackedJobs = new Dictionary<int, int>();
            public readonly Dictionary<int, int> TrackedOffices = new Dictionary<int, int>();
            public readonly List<int> AppliedJobs = new List<int>();
            public readonly List<DateTime> OfficeApplications = new List<DateTime>();
            /// <summary>Profile documents by endpoint path, e.g. "api/profile/availability".</summary>
            public readonly Dictionary<string, JToken> Profile = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
            public readonly List<JObject> MyJobs = new List<JObject>();
            public readonly List<JObject> Interviews = new List<JObject>();
            /// <summary>Time cards by key.</summary>
            public readonly Dictionary<string, JObject> TimeCards = new Dictionary<string, JObject>();
            /// <summary>Pay checks by year.</summary>
            public readonly Dictionary<int, List<JObject>> PayChecks = new Dictionary<int, List<JObject>>();
            public readonly List<int> W2Years = new List<int>();
            public readonly List<JObject> Notifications = new List<JObject>();
            public readonly List<JObject> SharedJobs = new List<JObject>();
        }

        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public readonly Dictionary<string, string> RefreshTokens = new Dictionary<string, string>();

        public readonly List<JObject> Jobs = new List<JObject>();
        public readonly List<JObject> Offices = new List<JObject>();
        /// <summary>Lookup lists by endpoint path, e.g. "api/lookup/countries".</summary>
        public readonly Dictionary<string, JToken> Lookups = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Pictures by name (PNG as base64), served at "/pictures/<name>", the address an office's Images give.</summary>
        public readonly Dictionary<string, string> Pictures = new Dictionary<string, string>();
        /// <summary>Places the geo endpoints find: name, place id and coordinates.</summary>
        public readonly List<JObject> Places = new List<JObject>();

        /// <summary>Settings (SettingType number → value).</summary>
        public readonly Dictionary<int, string> Settings = new Dictionary<int, string>();
        /// <summary>Feature settings (FeatureSettingType number → active).</summary>
        public readonly Dictionary<int, bool> FeatureSettings = new Dictionary<int, bool>();
        public JObject Maintenance = new JObject { ["IsMaintenanceOn"] = false };
        public JObject Sweepstake;
        /// <summary>The attestation the week summary asks the user to confirm: Id and Message (none when null).</summary>
        public JObject Attestation;
        /// <summary>Oldest app version still allowed and the newest one; compared with the caller's.</summary>
        public string MinimalVersion = "0.0";
        public string CurrentVersion = "0.0";
        public string AppStoreUrl = "https://play.example/store/apps/express";
        public int MaxDailyOfficeApplications = 3;

        /// <summary>Push registrations: device id, user (if signed in) and what was sent.</summary>
        public readonly List<JObject> PushRegistrations = new List<JObject>();

        /// <summary>Every request seen: method, path and the headers that matter.</summary>
        public readonly List<string> RequestLog = new List<string>();

        /// <summary>Called with each request line as it arrives (for tracing a run).</summary>
        public Action<string> OnRequest;
    }
}
