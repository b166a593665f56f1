/*
 * Keeps the signed-in account of AppCore: registration, login, activation, profile and password
 * changes, family relations, per-account local records and start-up login checks, plus static
 * helpers for epoch milliseconds, date and number formatting, query strings, logging and localized
 * text. Most account operations run on a Task.Factory.StartNew worker and report through the
 * Success and Fail helpers, so handler callbacks arrive on a background thread. The methods share
 * CurrentUser, Token, the cached AppAccounts list, RelatedUsers, isShowTutorials and the _initial
 * configuration. A successful sign-in chains updateCurrentUser, changeLocalAccountDb,
 * initTutorials and updateLocalUserData in that order, because each step reads CurrentUser as the
 * one before it left it. RelatedUsers must be created by initAccount, and _initial must be loaded
 * by init, before the members that read them are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using galratro.domain;
using System.Globalization;
using System.Dynamic;
using Newtonsoft.Json;
using SQLite;

namespace galratro.application
{
    public abstract partial class AppCore
    {
        protected IFileHelper FileHelper { get; set; }

        protected IEncryptHelper Encrypt { get; set; }

        protected IZipHelper Zip { get; set; }

        /// <summary>
        /// Used by registry and registryFB to turn the caller's avatar object into a base64 string
        /// before it is sent.
        /// </summary>
        protected IImageHelper ImageHelper { get; set; }

        protected INetworkHelper Network { get; set; }


        /// <summary>
        /// Calls the handler only when both the handler and its Success delegate are non-null, so
        /// background operations may be started with a null handler.
        /// </summary>
        private void Success<T>(AppResultHandler<T> handler, T result)
        {
            if (handler != null && handler.Success != null)
            {
                handler.Success(result);
            }
        }

        private void Success(AppResultHandler handler, object result)
        {
            if (handler != null && handler.Success != null)
            {
                handler.Success(result);
            }
        }

        /// <summary>
        /// The message is logged before the null checks, so a failure is written to the log even
        /// when no handler or Fail delegate is attached.
        /// </summary>
        private void Fail<T>(AppResultHandler<T> handler, Exception ex)
        {
            
            log(ex.Message);
            if (handler != null && handler.Fail != null)
            {
                handler.Fail(ex);
            }
        }

        private void Fail(AppResultHandler handler, Exception ex)
        {
            
            log(ex.Message);
            if (handler != null && handler.Fail != null)
            {
                handler.Fail(ex);
            }
        }

        /// <summary>
        /// Records the activity in _backgroundActivities in state INITIAL and raises
        /// EnterBackgroundActivity with its message. It is returned as object, and callers hand
        /// that same object back to exitActivity.
        /// </summary>
        private object enterActivity(string message)
        {
            BackgroundActivity activity = new BackgroundActivity()
            {
                uid = new Guid().ToString(),
                message = message,
                state = "INITIAL",
                stamp = default(DateTime)
            };
            _backgroundActivities.Add(activity);
            if (EnterBackgroundActivity != null)
            {
                EnterBackgroundActivity(this, activity.message);
            }
            return activity;
        }

        /// <summary>
        /// Anything that is not a BackgroundActivity is ignored. A matching one is removed from the
        /// list, and ExitBackgroundActivity is raised with empty arguments.
        /// </summary>
        private void exitActivity(object activity)
        {
            if (activity is BackgroundActivity)
            {
                BackgroundActivity _activity = (BackgroundActivity)activity;
                _backgroundActivities.Remove(_activity);
                if (ExitBackgroundActivity != null)
                {
                    ExitBackgroundActivity(this, EventArgs.Empty);
                }
            }
        }

        public IDictionary<string, bool> isShowTutorials { get; set; }

        /// <summary>
        /// The setter saves the value under BT_NOTIFY through boolConfig before caching it. The
        /// getter reads only the cached field, which is why changeLocalAccountDb reloads it after
        /// switching account databases.
        /// </summary>
        public bool IsBTStartNotNotify
        {
            get { return _IsBTStartNotNotify; }
            set { boolConfig(BT_NOTIFY, value); _IsBTStartNotNotify = value; }
        }

        /// <summary>
        /// Converts to milliseconds since the Unix epoch in UTC. Local values are converted to UTC
        /// first, and Unspecified values throw. For example, one second past the epoch in UTC gives
        /// 1000.
        /// </summary>
        public static double datetimeToDB(DateTime datetime)
        {
            // Parsing a string ending in Z gives a local-kind value, so ToUniversalTime makes the
            // epoch a UTC DateTime that can be subtracted from a UTC input.
            DateTime from = DateTime.Parse("1970-01-01 00:00:00Z").ToUniversalTime();
            if (datetime.Kind == DateTimeKind.Unspecified)
                throw new Exception("DateTimeKind.Unspecified is not allow.");
            else if (datetime.Kind == DateTimeKind.Local)
                return datetime.ToUniversalTime().Subtract(from).TotalMilliseconds;
            else
                return datetime.Subtract(from).TotalMilliseconds;
        }

        /// <summary>
        /// Inverse of datetimeToDB. The result is the local-time reading of the instant that many
        /// milliseconds after the UTC epoch, so 1000 gives the epoch plus one second shown in local
        /// time.
        /// </summary>
        public static DateTime datetimeFromDB(double milliseconds)
        {
            DateTime from = DateTime.Parse("1970-01-01 00:00:00Z");
            return from.AddMilliseconds(milliseconds).ToLocalTime();
        }
        /// <summary>
        /// 將日期字串解析成 DateTime 物件, 並依 DateTimeKind 預處理時區的問題
        /// </summary>
        /// <param name="datetime">依 ISO8601 格式的日期時間字串</param>
        /// <returns>將輸出的 DateTime 物件, 都會進入本地時區</returns>
        public static DateTime datetime(string datetime)
        {
            // DateTime.Parse already yields a Local value when the string carries Z or an offset.
            // A string without one comes back Unspecified, and ToLocalTime then treats it as UTC.
            DateTime dt = DateTime.Parse(datetime);
            return dt.Kind == DateTimeKind.Local ? dt : dt.ToLocalTime();
        }
        /// <summary>
        /// 依指定格式輸出日期時間字串, 依 DateTimeKind 預處理時區問題
        /// </summary>
        public static string format(DateTime datetime, string format)
        {
            // Utc and Unspecified values are moved to local time before formatting, and
            // Unspecified is treated as UTC, as in datetime(string).
            return datetime.Kind == DateTimeKind.Local ? datetime.ToString(format) : datetime.ToLocalTime().ToString(format);
        }
        /// <summary>
        /// 依指定格式輸出數值的的字串
        /// </summary>
        public static string format(double value, string format)
        {
            if (double.IsNaN(value))  // 未量測
            {
                return "未量測";
            }
            // Only an empty format is replaced; with "0.#", 3.14 gives "3.1" and 5.0 gives "5".
            if (format == "")
            {
                format = "0.#";
            }
            return value.ToString(format);
        }
        /// <summary>
        /// The whole string is unescaped before splitting, every '?' is removed, and it is then
        /// split on '&amp;' and '='. For example, "?x=1&amp;y=%32" gives x=1 and y=2. Parts without
        /// '=' are dropped, "a=b=c" keeps only "b", and a repeated key throws from Dictionary.Add.
        /// Because unescaping comes first, an encoded '&amp;' or '=' inside a value also acts as a
        /// separator.
        /// </summary>
        public static IDictionary<string, string> parseQueryPart(string query)
        {
            string[] parts = Uri.UnescapeDataString(query).Replace("?", "").Split(new char[] { '&' });
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var part in parts)
            {
                string[] keyValue = part.Split(new char[] { '=' });
                if (keyValue.Length > 1)
                {
                    result.Add(keyValue[0], keyValue[1]);
                }
            }
            return result;
        }
        /// <summary>
        /// Pairs are sorted by key with the default string comparer and joined without escaping, so
        /// {b:2, a:1} gives "a=1&amp;b=2".
        /// </summary>
        public static string generateQueryPartString(IDictionary<string, string> src)
        {
            return string.Join("&", src
               .OrderBy((pair) => pair.Key)
               .Select((pair) =>
               {
                   return string.Format("{0}={1}", pair.Key, pair.Value);
               }));
        }
        /// <summary>
        /// Under zh-TW the year is shown in the ROC era, Year minus 1911 with a leading space and
        /// prefix, so 2000 gives " 民國89". Other cultures get the plain year digits.
        /// </summary>
        public static string dateYearFormat(DateTime date)
        {
            string s = "";
            if (CultureInfo.CurrentCulture.Name == "zh-TW")
                s = string.Format(" 民國{0}", date.Year - 1911);
            else
                s = date.Year.ToString().Trim();
            return s;
        }
        /// <summary>
        /// Raises the event with this object as sender only when it has subscribers.
        /// </summary>
        protected void on(EventHandler handler, EventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }
        protected void on(EventHandler handler)
        {
            on(handler, EventArgs.Empty);
        }

        public void log(String message)
        {
            log(message, string.Empty, string.Empty);
        }

        
        /// <summary>
        /// All log overloads store an AppLog through writeLog, stamped with DateTime.Now. This one
        /// uses type "system"; the two-argument overload takes a caller-given type and leaves
        /// action and referenceInfo unset.
        /// </summary>
        public void log(String message, String action, String referenceInfo)
        {
            writeLog(new AppLog { message = message, date = DateTime.Now, type = "system", action = action, referenceInfo = referenceInfo });
        }

        public void log(String message, String type)
        {
            writeLog(new AppLog { message = message, date = DateTime.Now, type = type });
        }

        /// <summary>
        /// Both branches look the key up in zhLocalize. A key that is missing is returned as it
        /// stands, so untranslated text shows the raw key.
        /// </summary>
        public virtual String lang(String key)
        {
            if (Language == "zh-tw")
            {
                if (!zhLocalize.ContainsKey(key))
                {
                    return key;
                }
                else
                {
                    return zhLocalize[key];
                }
            }
            else
            {
                if (!zhLocalize.ContainsKey(key))
                {
                    return key;
                }
                else
                {
                    return zhLocalize[key];
                }
            }
        }

        /// <summary>
        /// These URL properties read _initial without a null check, so init must have loaded it
        /// first. VersionURL appends Version to the configured base.
        /// </summary>
        public string PrivacyPolicyURL { get { return _initial.privacy_policy; } }

        public string TermsOfServiceURL { get { return _initial.terms_of_service; } }

        public string AboutUsURL { get { return _initial.about_us; } }

        public string AnnouncementURL { get { return _initial.system; } }

        public string VersionURL { get { return _initial.version + Version; } }

        public string MisfitURL { get { return _initial.misfit; } }

        public string PurchaseURL { get { return _initial.buy; } }

        /// <summary>
        /// The cache is reloaded from the local store whenever it is null or empty. logout sets it
        /// to null to force a reload. Records written later by changeLocalAccountDb appear here
        /// only after such a reload.
        /// </summary>
        public IList<AppAccountRecord> AppAccounts
        {
            get
            {
                if (_appAccounts == null || _appAccounts.Count == 0)
                {
                    _appAccounts = localService.getAccountRecords();
                }
                return _appAccounts;
            }
        }

        public LoginState AppLoginState { get; private set; }

        public event EventHandler LoginChecked;

        /// <summary>
        /// When a Login is passed, only the state is recomputed from the existing CurrentUser.
        /// Otherwise the token comes from the first in-use account record, falling back to the
        /// Token property, and it is checked against the server.
        /// </summary>
        public void startup(Login login = null)
        {
            if (login != null)
            {
                AppLoginState = checkCurrentUserState();
            }
            else
            {
                //取使用的AccountRecord，一般而言只會有一個
                var activeRecord = AppAccounts.Where(p => p.IsUse && !string.IsNullOrEmpty(p.Account)).FirstOrDefault();
                string _token = string.Empty;
                if (activeRecord != null)
                {
                    _token = activeRecord.Token;
                }
                else
                {
                    _token = Token;
                }

                // No token is available, so the user is treated as logged
                // out and LoginChecked is not raised.
                if (string.IsNullOrEmpty(_token))
                {
                    AppLoginState = LoginState.LogOut;
                    return;
                }
                else
                {
                    try
                    {
                        // Online path: the profile is fetched for the token and turned into
                        // CurrentUser. The account database is opened only for the
                        // PurposeNotAvailable and LoginSuccessful states.
                        var _user = service.getProfile(_token);
                        
                        User entity = User.fromDictionary(_user);
                        entity.Token = _token;
                        CurrentUser = entity;
                        AppLoginState = checkCurrentUserState();
                        if (AppLoginState == LoginState.PurposeNotAvailable || AppLoginState == LoginState.LoginSuccessful)
                        {
                            localService.initAccountDb(entity.Account);
                        }
                    }
                    catch (AppException)
                    {
                        // An AppException is treated as being offline: the account and cached
                        // UserData whose token matches are loaded from the local store. First
                        // throws when none match, and that exception leaves startup uncaught.
                        string account = AppAccounts.Where(p => p.Token == _token).First().Account;
                        localService.initAccountDb(account);

                        UserData userdata = localService.getUserData().Where(p => p.token == _token).First();
                        CurrentUser = User.fromUserData(userdata);
                        AppLoginState = checkCurrentUserState();
                    }

                    // CurrentUser is kept only for PurposeNotAvailable or ActivationFail; for
                    // every other state, including LoginSuccessful, it is set back to null.
                    if (AppLoginState != LoginState.PurposeNotAvailable && AppLoginState != LoginState.ActivationFail)
                    {
                        CurrentUser = null;
                    }
                }
            }
            
           
            // LoginChecked is raised on every path except the early return for a missing token.
            on(LoginChecked);
        }

        private void writeLog(AppLog data)
        {
            localService.setValueBySystem(data);
        }

        /// <summary>
        /// With a Login, the state starts at NotLoginYet and becomes ActivationFail when
        /// reset_password or state equals "0"; this branch never yields LoginSuccessful. Without
        /// one, the state is derived from CurrentUser. LoginChecked is raised either way.
        /// </summary>
        public void checkstate(Login login = null)
        {
            AppLoginState = LoginState.NotLoginYet;
            if (login != null)
            {
                if (login.reset_password != null)
                {
                    if (login.reset_password == "0")
                    {
                        AppLoginState = LoginState.ActivationFail;
                    }
                }
                if (login.state != null)
                {
                    if (login.state == "0")
                    {
                        AppLoginState = LoginState.ActivationFail;
                    }
                }
            }
            else
            {
                AppLoginState = checkCurrentUserState();
            }
            on(LoginChecked);
        }

        /// <summary>
        /// The computed state is discarded, and AppLoginState is not updated here.
        /// </summary>
        public void CheckCurrentUserState()
        {
            checkCurrentUserState();
        }

        /// <summary>
        /// A null CurrentUser yields the initial LoginSuccessful. Otherwise the profile's "active"
        /// value decides the state: "0" gives ActivationFail and "1" leads to the purpose checks.
        /// Anything else gives LogOut.
        /// </summary>
        private LoginState checkCurrentUserState()
        {
            LoginState state = LoginState.LoginSuccessful;

            if (CurrentUser != null)
            {
                switch (CurrentUser.Profile["active"])
                {
                    case "0":
                        state = LoginState.ActivationFail;
                        break;
                    case "1":
                        if (!CurrentUser.hasPurpose())
                        {
                            state = LoginState.PurposeNotAvailable;
                            break;
                        }
                        // Family users skip the target-disease check; any other purpose also needs
                        // a target disease, or the state is PurposeNotAvailable.
                        if (CurrentUser.purpose != UserPurpose.Family)
                        {
                            if (!CurrentUser.hasTargetdisease())
                            {
                                state = LoginState.PurposeNotAvailable;
                                break;
                            }
                        }
                        //Profile檢查結果，要登入的帳號已被成功啟用
                        state = LoginState.LoginSuccessful;
                        break;
                    default:
                        state = LoginState.LogOut;
                        break;
                }
            }
            return state;
        }

        /// <summary>
        /// dateTime is subtracted from the current UTC time, so it is expected in UTC. The largest
        /// unit reached wins: seven or more days gives a month/day label, otherwise truncated days,
        /// hours or minutes. For example, 90 minutes gives hours 1.5 and the text "1" plus
        /// HOUR_AGO. Spans under a minute, including future times, give "0" minutes.
        /// </summary>
        public string getHowLongString(DateTime dateTime)
        {
            TimeSpan span = (DateTime.Now.ToUniversalTime() - dateTime);

            double weeks = span.TotalDays / 7.0;
            double days = span.TotalDays;
            double hours = span.TotalHours;
            double minutes = span.TotalMinutes;

            if (weeks >= 1)
            {
                return dateTime.ToString("MM" + lang("MONTH") + "dd" + lang("DAY"));
            }
            else if (days >= 1)
            {
                return ((int)days).ToString() + lang("DAY_AGO");
            }
            else if (hours >= 1)
            {
                return ((int)hours).ToString() + lang("HOUR_AGO");
            }
            else if (minutes >= 1)
            {
                return ((int)minutes).ToString() + lang("MINUTE_AGO");
            }
            else
            {
                return 0.ToString() + lang("MINUTE_AGO");
            }
        }

        /// <summary>
        /// Gives RelatedUsers an empty list. userWithHID, hasRelatedUser and logout use that list
        /// without a null check.
        /// </summary>
        private void initAccount()
        {
            RelatedUsers = new List<User>();
        }

        public User CurrentUser { get; private set; }

        /// <summary>
        /// Hids are matched case-insensitively, the current user first and then RelatedUsers. The
        /// result is null when nothing matches.
        /// </summary>
        public User userWithHID(string hid)
        {
            if (CurrentUser != null && CurrentUser.Hid.Equals(hid, StringComparison.OrdinalIgnoreCase))
            {
                return CurrentUser;
            }
            return RelatedUsers.Where(u => u.Hid.Equals(hid, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        public IList<User> RelatedUsers { get; private set; }

        /// <summary>
        /// True only when the hid resolves to an entry of RelatedUsers that is not the current
        /// user; an unmatched hid gives false.
        /// </summary>
        public bool hasRelatedUser(string hid)
        {
            var user = userWithHID(hid);
            return (user != CurrentUser) && (RelatedUsers.Contains(user));
        }

        /// <summary>
        /// The avatar is encoded, the password is passed twice to service.registry, and the
        /// returned token drives the sign-in chain. Any failure clears CurrentUser before Fail.
        /// </summary>
        public void registry(string account, string password, string nickname, object avatar, AppResultHandler handler)
        {
            Task.Factory.StartNew(() =>
                    {
                        string _token = string.Empty;

                        try
                        {
                            string _avatar = avatar == null ? "" : ImageHelper.base64encode(avatar);
                            _token = service.registry(account, password, password, nickname, _avatar).t;
                            updateCurrentUser(_token);
                            changeLocalAccountDb();
                            initTutorials();
                            updateLocalUserData();
                            Success(handler, null);
                        }
                        catch (Exception ex)
                        {
                            CurrentUser = null;
                            Fail(handler, ex);
                        }
                    });
        }

        /// <summary>
        /// Unlike registry, this starts from the token of the existing CurrentUser, such as one set
        /// by loginFB. Without a CurrentUser the resulting exception reaches Fail.
        /// </summary>
        public void registryFB(string account, string password, string nickname, object avatar, AppResultHandler handler)
        {
            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    string _avatar = avatar == null ? "" : ImageHelper.base64encode(avatar);
                    _token = CurrentUser.Token;
                    _token = service.registryFB(_token, account, password, nickname, _avatar).t;
                    updateCurrentUser(_token);
                    changeLocalAccountDb();
                    initTutorials();
                    updateLocalUserData();
                    Success(handler, null);
                }
                catch (Exception ex)
                {
                    CurrentUser = null;
                    Fail(handler, ex);
                }
            });
        }

        /// <summary>
        /// The login check runs synchronously and calls handler.Fail directly, bypassing the
        /// logging in the Fail helper, so a handler must be supplied here.
        /// </summary>
        public void resendActiveKey(AppResultHandler handler)
        {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    _token = CurrentUser.Token;
                    service.resendActiveKey(_token);
                    Success(handler, null);
                }
                catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });

        }

        public void validateAccount(string activeKey, AppResultHandler handler)
        {
            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    // Uses the stored Token rather than CurrentUser.Token, so activation works
                    // from the token saved at registration or login.
                    _token = Token;
                    service.validateAccount(_token, activeKey);
                    updateCurrentUser(_token);
                    changeLocalAccountDb();
                    initTutorials();
                    updateLocalUserData();
                    Success(handler, null);
                }
                catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }

        /// <summary>
        /// Creates or refreshes CurrentUser from the server profile and records the token. On an
        /// AppException it rebuilds CurrentUser from the local account record and UserData matching
        /// the token, and Token is not updated on that path. Any other exception is swallowed,
        /// leaving CurrentUser as it was, and the caller carries on.
        /// </summary>
        private void updateCurrentUser(string token)
        {
            try
            {
                var rawdata = service.getProfile(token);

                if (CurrentUser == null)
                {
                    User entity = User.fromDictionary(rawdata);
                    entity.Token = token;
                    CurrentUser = entity;
                }
                else
                {
                    CurrentUser.Token = token;
                    CurrentUser.Profile = rawdata;
                }
                Token = token;
            }
            catch(Exception ex)
            {
                if (ex is AppException)
                {
                    string account = localService.getAccountRecords().Where(p => p.Token == token).First().Account;
                    localService.initAccountDb(account);

                    UserData userdata = localService.getUserData().Where(p => p.token == token).First();
                    CurrentUser = User.fromUserData(userdata);
                }
            }
        }

        /// <summary>
        /// Saves a UserData snapshot of CurrentUser, which must already be set.
        /// </summary>
        private void updateLocalUserData()
        {
            localService.setValue(User.toUserData(CurrentUser));
        }

        /// <summary>
        /// Platform, DeviceId and DeviceToken are sent with the credentials. The handler receives
        /// the server's login result rather than the User object.
        /// </summary>
        public void login(string account, string password, AppResultHandler handler)
        {


            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    var login = service.login(account, password, Platform, DeviceId, DeviceToken);
                    _token = login.t;
                    resetCurrentUser(_token);
                    Success(handler, login);
                }
                catch (Exception ex)
                {
                    CurrentUser = null;
                    Fail(handler, ex);
                }
            });
        }

        /// <summary>
        /// Full sign-in order: profile, account database and record, tutorial flags, saved user
        /// data, device preparation, related users, then removal of expired values. initTutorials
        /// runs only after changeLocalAccountDb has opened the account database.
        /// </summary>
        private void resetCurrentUser(string token)
        {
            updateCurrentUser(token);
            changeLocalAccountDb();
            initTutorials();
            updateLocalUserData();
            prepareDevice();
            _syncRelatedUsers();
            localService.delExpiredValues();
        }

        /// <summary>
        /// Rebuilds the dictionary from scratch on each call, so it holds just these five keys,
        /// each read through boolConfig.
        /// </summary>
        public void initTutorials()
        {
            isShowTutorials = new Dictionary<string, bool>();
            foreach (string key in new string[]{TUTORIAL_DIARY, 
                TUTORIAL_MEASUREVALUE_BLOODPRESSURE, 
                TUTORIAL_MEASUREVALUE_BLOODSUGAR,
                TUTORIAL_HOME_CURRENTUSER,
                TUTORIAL_HOME_FAMILY})
            {
                isShowTutorials.Add(key, this.boolConfig(key));
                Task.Delay(500);
            }

        }

        /// <summary>
        /// Needs a non-null CurrentUser. It opens that account's database, reloads the BT_NOTIFY
        /// flag, and either updates the matching account record or adds one with IsUse set. Records
        /// of other accounts are left as they are.
        /// </summary>
        private void changeLocalAccountDb()
        {
            localService.initAccountDb(CurrentUser.Account);
            IsBTStartNotNotify = boolConfigNullIsTrue(BT_NOTIFY);
            
            // Reads straight from the store, not from the AppAccounts cache.
            IList<AppAccountRecord> _accounts = localService.getAccountRecords();
            if (_accounts.Where(p => p.Account == CurrentUser.Account).Count() > 0)
            {
                var _current = _accounts.Where(p => p.Account == CurrentUser.Account).First();
                _current.Token = CurrentUser.Token;
                _current.IsUse = true;
                localService.setValueBySystem(_current);
            }
            else
            {
                localService.setValueBySystem(new AppAccountRecord
                {
                    Account = CurrentUser.Account,
                    Token = CurrentUser.Token,
                    IsUse = true
                });
            }

            Token = CurrentUser.Token;
        }

        /// <summary>
        /// The matching record is flagged and every other record cleared, and all are saved. An
        /// account that matches nothing therefore clears every flag.
        /// </summary>
        public void setRemembeAccount(string account)
        {
            foreach (var record in localService.getAccountRecords())
            {
                if (record.Account.Equals(account))
                {
                    record.IsRemember = true;
                }
                else
                {
                    record.IsRemember = false;
                }
                localService.setValueBySystem(record);
            }
        }

        /// <summary>
        /// Returns the account of the last flagged record, or an empty string when none is flagged.
        /// </summary>
        public string getRemembeAccount()
        {
            string remember = "";
            foreach (var record in localService.getAccountRecords())
            {
                if (record.IsRemember)
                {
                    remember = record.Account;
                }
            }
            return remember;
        }

        /// <summary>
        /// First throws when no record is in use. That exception, and any failure in
        /// resetCurrentUser or setDeviceToken, is discarded by the empty catch, leaving state as it
        /// was at that point.
        /// </summary>
        public void initUserState()
        {
            try
            {
                var activeUser = AppAccounts.Where(p => p.IsUse && !string.IsNullOrEmpty(p.Account)).First();
                string _token = string.Empty;
                if (activeUser != null)
                {
                    _token = activeUser.Token;
                }
                else
                {
                    _token = Token;
                }

                resetCurrentUser(_token);
                service.setDeviceToken(CurrentUser.Token, Platform, DeviceId, DeviceToken);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 取得本機的帳號資訊
        /// </summary>
        private void getAccountRecordToken(AppResultHandler handler)
        {
            try
            {
                // Runs synchronously. It reports the token of the first in-use record with an
                // account, or null when the store is empty. A non-empty store with no such record
                // makes First throw, which goes to Fail.
                var _localAccountRecords = localService.getAccountRecords();
                if (_localAccountRecords != null && _localAccountRecords.Count > 0)
                {
                    var _acount = _localAccountRecords.Where(p => p.IsUse && !string.IsNullOrEmpty(p.Account)).First();
                    Success(handler, _acount.Token);
                }
                else
                {
                    Success(handler, null);
                }
            }
            catch (Exception ex)
            {
                Fail(handler, ex);
            }
        }

        /// <summary>
        /// Sets CurrentUser from the profile only, skipping the account database, tutorials, saved
        /// user data and device steps. The handler receives the User.
        /// </summary>
        public void loginFB(string account, string password, AppResultHandler handler)
        {
            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    _token = service.loginFB(account, password).t;
                    Dictionary<string, string> profile = service.getProfile(_token);
                    User entity = User.fromDictionary(profile);

                    entity.Token = _token;
                    CurrentUser = entity;

                    Success(handler, CurrentUser);
                }
                catch (Exception ex)
                {
                    CurrentUser = null;
                    Fail(handler, ex);
                }
            });
        }

        /// <summary>
        /// Runs synchronously. The saved UserData has its token blanked, so the offline fallback in
        /// startup and updateCurrentUser no longer finds it by the old token. Login state, Token,
        /// the account cache and the related users are then cleared before the device is
        /// unprepared. Success receives null.
        /// </summary>
        public void logout(AppResultHandler handler)
        {
            UserData userdata = User.toUserData(CurrentUser);
            userdata.token = string.Empty;
            localService.setValue(userdata);
            localService.clearLoginState();
            Token = "";
            CurrentUser = null;
            _appAccounts = null;
            RelatedUsers.Clear();
            unprepareDevice();
            Success(handler, CurrentUser);
        }

        /// <summary>
        /// Needs no signed-in user; only the phone number is sent.
        /// </summary>
        public void forgetPassword(string phone_number, AppResultHandler handler)
        {
            Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            service.forgotPassword(phone_number);
                            Success(handler, null);
                        }
                        catch (Exception ex)
                        {
                            Fail(handler, ex);
                        }
                    });
        }

        /// <summary>
        /// There is no login pre-check here, so a null CurrentUser fails inside the task and is
        /// reported through Fail.
        /// </summary>
        public void changePassword(string oldPassword, string newPassword, AppResultHandler handler)
        {
            Task.Factory.StartNew(() =>
                    {
                        string _token = string.Empty;

                        try
                        {
                            _token = CurrentUser.Token;
                            service.resetPassword(_token, oldPassword, newPassword);
                            Success(handler, null);
                        }
                        catch (Exception ex)
                        {
                            Fail(handler, ex);
                        }
                    });
        }

        /// <summary>
        /// Tutorial flags are rebuilt synchronously before the request. A previous pending request
        /// is cancelled, but the token only stops a task that has not started yet, since the
        /// delegate never checks it.
        /// </summary>
        public void setProfile(IDictionary<string, object> profile, AppResultHandler handler)
        {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            initTutorials();

            if (_cancellationProfileTokenSource != null)
            {
                _cancellationProfileTokenSource.Cancel();
            }

            _cancellationProfileTokenSource = new CancellationTokenSource();
            Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            string _token = CurrentUser.Token;
                            // The cast requires a Dictionary<string, object>; any other
                            // IDictionary throws InvalidCastException, which reaches Fail.
                            service.setProfile(_token, (Dictionary<string, object>)profile);
                            updateCurrentUser(_token);
                            updateLocalUserData();
                            Success(handler, null);
                        }
                        catch(Exception ex)
                        {
                            // An AppException is handled as offline: the changes are merged into
                            // the local profile, saved, and reported as success.
                            if (ex is AppException)
                            {
                                updateCurrentUserProfile(profile);
                                updateLocalUserData();
                                Success(handler, null);
                            }
                            else
                            {
                                Fail(handler, ex);
                            }
                        }
                    }, _cancellationProfileTokenSource.Token);
        }

        /// <summary>
        /// Each value is stored as its ToString text, adding missing keys and overwriting existing
        /// ones, so {"height": 170} stores "170".
        /// </summary>
        private void updateCurrentUserProfile(IDictionary<string, object> profile)
        {
            if (CurrentUser != null)
            {
                foreach (var newItem in profile)
                {
                    if (!CurrentUser.Profile.ContainsKey(newItem.Key))
                    {
                        CurrentUser.Profile.Add(newItem.Key, newItem.Value.ToString());
                    }
                    else
                    {
                        CurrentUser.Profile[newItem.Key] = newItem.Value.ToString();
                    }
                }
            } 
        }

        public void setAvatar(String avatardata, AppResultHandler handler)
        {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
                    {
                        string _token = string.Empty;

                        try
                        {
                            _token = CurrentUser.Token;
                            // avatardata is sent as given, unlike registry, which encodes the
                            // avatar itself.
                            service.setAvatar(_token, avatardata);
                            updateCurrentUser(_token);
                            Success(handler, null);
                        }
                        catch (Exception ex)
                        {
                            Fail(handler, ex);
                        }
                    });
        }

        public void checkAccount(string account, AppResultHandler handler)
        {
            Task.Factory.StartNew(() =>
                    {
                        try
                        {

                            CheckAccount result = service.checkAccount(account);
                            Success(handler, result);
                        }
                        catch (Exception ex)
                        {
                            Fail(handler, ex);
                        }
                    });
        }

        /// <summary>
        /// These properties use ?. and return null until init has loaded _initial.
        /// </summary>
        public Dictionary<string, string> FamilyTitleList { get { return _initial?.family_appellationAry; } }

        public IList<BloodSugarBaseline> BloodSugarStandard { get { return _initial?.bg_stdandard; } }

        public IList<BloodPressureBaseline> BloodPresureStandard { get { return _initial?.bp_stdandard; } }

        /// <summary>
        /// Fetches the initial configuration, caches it in the local store and refills
        /// _availableDevices. The list is cleared before each fill, so repeated calls do not pile
        /// up entries.
        /// </summary>
        public void init(AppResultHandler handler)
        {
            Task.Factory.StartNew(() => 
            {
                try
                {

                    _initial = service.initial();
                    localService.setValueBySystem(Initial.toInitialData(_initial));
                    _availableDevices.Clear();
                    foreach(var item in _initial.devices)
                    {
                        _availableDevices.Add(item);
                    }
                    Success(handler, null);
                }
                catch(Exception ex)
                {
                    // On an AppException the configuration cached by an earlier successful run is
                    // restored. If that fails too, the second exception is the one reported.
                    if (ex is AppException)
                    {
                        try
                        {
                            InitialData data = localService.getInitial();
                            _initial = Initial.fromInitialData(data);
                            _availableDevices.Clear();
                            foreach (var item in _initial.devices)
                            {
                                _availableDevices.Add(item);
                            }
                            Success(handler, null);
                        }
                        catch (Exception exx)
                        {
                            Fail(handler, exx);
                        }
                    }
                    else
                    {
                        Fail(handler, ex);
                    }
                }
                
            });
        }

        public void updateProfile(IDictionary<string, object> profile, AppResultHandler handler)
        {
        }

        public void addRelation(string relationHid, string relation, AppResultHandler handler)
        {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    _token = CurrentUser.Token;
                    // The hid is lowercased here, while removeRelation passes its hid unchanged.
                    service.addRelation(_token, relationHid.ToLower(), relation);
                    _syncRelatedUsers();
                    Success(handler, null);
                }
                catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }

        /// <summary>
        /// Wraps the users' JSON array in an object under "data", so two users give {"data" :
        /// [{...},{...}]}.
        /// </summary>
        private string serializeRelation(IList<User> users)
        {
            return "{" + string.Format("\"data\" : {0}", JsonConvert.SerializeObject(users)) + "}";
        }

        public void sortRelation(IList<User> users, AppResultHandler handler)
        {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    _token = CurrentUser.Token;
                    string relation = serializeRelation(users);
                    // The list order as given is sent, and the related users are then re-synced
                    // from the server.
                    service.sortRelation(_token, relation);
                    _syncRelatedUsers();
                    Success(handler, null);
                }
                catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }

        public void removeRelation(string relationHid, AppResultHandler handler)
        {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                string _token = string.Empty;

                try
                {
                    _token = CurrentUser.Token;
                    service.deleteRelation(_token, relationHid);
                    _syncRelatedUsers();
                    Success(handler, null);
                }
                catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }

        public event EventHandler RelationDataUpdated;

        /// <summary>
        /// Raises RelationDataUpdated after the sync and before Success; the add, sort and remove
        /// methods do not raise it.
        /// </summary>
        public void reloadRelation(AppResultHandler handler)
        {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            _syncRelatedUsers();
                            on(RelationDataUpdated);
                            Success(handler, null);
                        }
                        catch (Exception ex)
                        {
                            Fail(handler, ex);
                        }
                    });
        }
        public event EventHandler AllUserHealthOverviewStatusUpdated;
    }
}
