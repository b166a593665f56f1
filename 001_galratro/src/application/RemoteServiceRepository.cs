/*
 * Turns calls to three remote HTTP services into typed C# methods: the main portal API, a CMP REST
 * service queried by GET, and a widget API that takes JSON posts. Most public methods build a form
 * of string fields and pass it to request<T>. That method posts the form to BASE_ADDRESS +
 * API_PREFIX + action, decodes the JSON into Response<T>, throws RemoteAccessException when
 * err_code is set, and otherwise lets the caller read data. Failures in the send step are not
 * thrown directly: post, WidgetPost and JsonRequest turn a bad status or an exception into a
 * serialized error envelope, and the decode-and-check step then reports it. Every sender writes
 * the shared _networkState and then calls checkNetWorkState, which invokes NetworkFail after any
 * failed attempt, so NetworkFail must be set before the first request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;
using System.Net.Http;
using Newtonsoft.Json;
using System.Text;
using Newtonsoft.Json.Linq;
using galratro.application.Domain;

namespace galratro.application
{
    /// <summary>
    /// An instance holds only the timeout and the last network state. The three addresses are
    /// static, so changing one affects every instance from its next request onward.
    /// </summary>
    public class RemoteServiceRepository
    {
		#region 基本設定

		// The three base addresses are settings: a run or test points them at its own server
		// (environment GALRATRO_BASE_ADDRESS, GALRATRO_CMP_BASE_ADDRESS, GALRATRO_WIDGET_API, or set
		// them before the first request).
		public static string BASE_ADDRESS = Environment.GetEnvironmentVariable("GALRATRO_BASE_ADDRESS") ?? "http://www.wellness-portal.example";
		public static string CMP_BASE_ADDERSS = Environment.GetEnvironmentVariable("GALRATRO_CMP_BASE_ADDRESS") ?? "http://cmpapi.carrier.example:14001";
		/// <summary>
		/// JsonRequest joins baseUrl + prefix + action with no separator of its own.
		/// CMP_BASE_ADDERSS therefore carries no trailing slash, and a call resolves to base +
		/// "/cmp_rest_ds/" + "cardInfoAndStatus".
		/// </summary>
		private const string CMP_PREFIX = "/cmp_rest_ds/";
        /// <summary>
        /// WIDGET_API ends with "/" and WIDGET_PREFIX has no leading slash, so the joined widget
        /// URL has exactly one slash between them.
        /// </summary>
        public static string WIDGET_API = Environment.GetEnvironmentVariable("GALRATRO_WIDGET_API") ?? "http://203.0.113.55:8080/";
        private const string WIDGET_PREFIX = "wellness_api/";
		/// <summary>
		/// The action is appended inside the query string after "action=health4/". For example,
		/// login posts to BASE_ADDRESS + "/api/active.php?action=health4/login".
		/// </summary>
		private const string API_PREFIX = "/api/active.php?action=health4/";

        /// <summary>
        /// IsDev01 is re-evaluated against the current BASE_ADDRESS on every read. It is true
        /// whenever the substring "dev01" appears anywhere in the address.
        /// </summary>
        public static bool IsDev01
        {
            get
            {
                return BASE_ADDRESS.Contains("dev01");
            }
        }
		private TimeSpan _requestTimeout;
		/// <summary>
		/// Starts false and is overwritten by every send to any of the three services, so it
		/// reflects only the most recent attempt, not the state of a particular service.
		/// </summary>
		private bool _networkState = false;

		/// <summary>
		/// NetworkFail is invoked synchronously on the calling thread after a failed send. This
		/// happens before the error envelope is decoded and thrown, so the handler runs first and
		/// the caller's exception follows.
		/// </summary>
		public Action NetworkFail;


		#endregion 基本設定

		/// <summary>
		/// Called at the end of every sender. It fires NetworkFail only when the attempt that just
		/// finished cleared _networkState, and does nothing after a successful response.
		/// </summary>
		private void checkNetWorkState()
		{
			if (!_networkState)
			{
				NetworkFail();
			}
		}

        public bool NetWorkState {
            get
            {
                return _networkState;
            }
        }

		/// <summary>
		/// Both tagged kinds end up in UTC before formatting with the universal sortable "u"
		/// pattern (yyyy-MM-dd HH:mm:ssZ). A Utc value is unchanged by ToUniversalTime; a Local
		/// value is shifted by the machine offset. An Unspecified value throws AppException before
		/// any request is built, so callers must pass values from Now, UtcNow or SpecifyKind.
		/// </summary>
		private string datetime(DateTime value)
		{
			if (value.Kind == DateTimeKind.Utc)
			{
				return value.ToUniversalTime().ToString("u");
			}
			else if (value.Kind == DateTimeKind.Local)
			{
				return value.ToUniversalTime().ToString("u");
			}
			throw new AppException("DateTimeKind.Unspecified is not allow.");
		}

		/// <summary>
		/// The timeout is copied into each new HttpClient when a request starts. A change applies
		/// to the next call and not to one already in flight.
		/// </summary>
		public TimeSpan RequestTimeout
		{
			get
			{
				return _requestTimeout;
			}
			set
			{
				_requestTimeout = value;
			}
		}
		public RemoteServiceRepository()
		{
			// Requests that get no answer within 30 seconds end in the exception branch of the
			// sender and come back as an error envelope with err_code "700".
			this._requestTimeout = TimeSpan.FromSeconds(30);
		}

		#region IRemoteServiceRepository 成員

		/// <summary>
		/// 登入
		/// </summary>
		public Login login(string account, string password, string platform, string phonId, string pushKey)
		{
			// The pattern here is shared by the typed calls that follow. request<T> throws on any
			// err_code, so .data is read only from a successful envelope; the value is whatever
			// the server put under "data".
			return this.request<Login>("login", new Dictionary<string, string> {
				{ "account", account },
				{ "password", password },
				{ "platform", platform },
				{ "phone_id", phonId },
				{ "push_key", pushKey }
			}).data;
		}
		public Login loginFB(string account, string password)
		{
			return this.request<Login>("loginFB", new Dictionary<string, string> {
				{ "account", account },
				{ "password", password }
			}).data;
		}
		/// <summary>
		/// 註冊
		/// </summary>
		public Registry registry(string account, string password, string confirmPassword, string nickname, string avatar)
		{
			return this.request<Registry>("registry", new Dictionary<string, string> {
				{ "account", account },
				{ "password", password },
				{ "confirm_password", confirmPassword },
				{ "nickname", nickname },
				{ "avatar", avatar }
			}).data;
		}
		public Registry registryFB(string token, string account, string password, string nickname, string avatar)
		{
			// The session token always travels under the short field name "t" in these forms.
			return this.request<Registry>("registryFB", new Dictionary<string, string> {
				{ "t", token },
				{ "account", account },
				{ "password", password },
				{ "nickname", nickname },
				{ "avatar", avatar }
			}).data;
		}
		public void resendActiveKey(string token)
		{
			// Calls that return void still go through request<T>, so a server err_code or a
			// transport failure still throws. Only the decoded data is discarded.
			this.request<object>("resendActiveKey", new Dictionary<string, string> {
				{ "t", token }
			});
		}
		public CheckAccount checkAccount(string account)
		{
			return this.request<CheckAccount>("checkAccount", new Dictionary<string, string> 
				{
					{ "account", account }
				}).data;
		}
		public void setProfile(string token, Dictionary<string, object> profile)
		{
			// "t" is added first, so a profile entry whose key is also "t" makes Dictionary.Add
			// throw ArgumentException before anything is sent.
			Dictionary<string, string> p = new Dictionary<string, string>();
			p.Add("t", token);
			foreach (KeyValuePair<string, object> i in profile)
			{
				// Null values are left out of the form entirely rather than sent as empty text.
				// Other values are turned into text by String.Format with the current culture; for
				// example, an int 3 becomes "3".
				if (i.Value != null) p.Add(i.Key, String.Format("{0}", i.Value));
			}
			this.request<object>("setProfile", p);
		}
		public void resetPassword(string token, string oldPassword, string newPassword)
		{
			this.request<object>("resetPassword", new Dictionary<string, string> {
				{ "t", token },
				{ "old_password", oldPassword },
				{ "new_password", newPassword }
			});
		}

		public void removeHealthCard(string token, string serial)
		{
			this.request<object>("removeHealthCard", new Dictionary<string, string> {
				{ "t", token },
				{ "serial", serial }
			});
		}

		public void addHealthCard(string token, string serial)
		{
			this.request<object>("addHealthCard", new Dictionary<string, string> {
				{ "t", token },
				{ "serial", serial }
			});
		}

        public void addHealthDiary(string token, string serial)
        {
            this.request<object>("addHealthDiary", new Dictionary<string, string> {
				{ "t", token },
				{ "serial", serial }
			});
        }

        public void setHealthDiaryMessage(string token, string diary_id, string message)
        {
            this.request<object>("setHealthDiaryMessage", new Dictionary<string, string> {
				{ "t", token },
				{ "diary_id", diary_id },
				{ "message", message }
			});
        }

        public void addRelation(string token, string hid, string relation)
        {
            this.request<object>("addRelation", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "relation", relation }
			});
        }

        public void deleteHealthDiary(string token, string diaryId)
        {
            this.request<object>("deleteHealthDiary", new Dictionary<string, string> {
				{ "t", token },
				{ "diary_id", diaryId }
			});
        }

        public void deletePhoto(string token, string photoId)
        {
            this.request<object>("deletePhoto", new Dictionary<string, string> {
				{ "t", token },
				{ "photo_id", photoId }
			});
        }

        public void deleteRelation(string token, string hid)
        {
            this.request<object>("deleteRelation", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid }
			});
        }

        public void forgotPassword(string phoneNumber)
        {
            this.request<object>("forgotPassword", new Dictionary<string, string> {
				{ "phone_number", phoneNumber }
			});
        }

        public void setBodypoint(string token, string height, string weight)
        {
            this.request<object>("setBodypoint", new Dictionary<string, string> {
				{ "token", token },
				{ "height", height },
				{ "weight", weight }
			});
        }

        public void getWidget(string orgId)
        {
            this.request<object>("getWidget", new Dictionary<string, string> {
				{ "org_id", orgId }
			});
        }

        public IList<BloodSugar> getBG(string token, string hid, DateTime startDate, DateTime endDate)
		{
			// Both ends of the range pass through datetime, so an Unspecified DateTime fails here
			// with AppException and no request is made.
			return this.request<IList<BloodSugar>>("getBG", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<BMI> getBMI(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<BMI>>("getBMI", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<OffFat> getOffFat(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<OffFat>>("getOffFat", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<BMR> getBMR(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<BMR>>("getBMR", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<MuscleRatio> getMuscleRatio(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<MuscleRatio>>("getMuscleRatio", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<BloodPressure> getBP(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<BloodPressure>>("getBP", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<BodyFat> getBodyFat(string token, string hid, DateTime starDate, DateTime endDate)
		{
			return this.request<IList<BodyFat>>("getBodyFat", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(starDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}

		public HealthAnalysis getHealthAnalysis(string token, DateTime starDate, DateTime endDate, string hid)
		{
			return this.request<HealthAnalysis>("getHealthAnalysis", new Dictionary<string, string> {
				{ "t", token },
				{ "start_date", this.datetime(starDate) },
				{ "end_date", this.datetime(endDate) },
				{ "hid", hid }
			}).data;
		}
		public IList<HealthDiary> getHealthDiary(string token, string hid, string type, string numPerPage, string page)
		{
			return this.request<IList<HealthDiary>>("getHealthDiary", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "type", type },
				{ "num_per_page", numPerPage },
				{ "page", page }
			}).data;
		}

		public HealthDiary getHealthDiaryById(string token, string hid,string diary_id)
		{
			return this.request<HealthDiary>("getHealthDiaryById", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "diary_id", diary_id }
			}).data;
		}

		public IList<HealthDiary> getHealthJournal(string token)
		{
			return this.request<IList<HealthDiary>>("getHealthJournal", new Dictionary<string, string> {
				{ "t", token }
			}).data;
		}
		public Weather getWeatherInfo(string token, string lat, string lng)
		{
			return this.request<Weather>("getWeatherInfo", new Dictionary<string, string> {
				{ "t", token },
				{ "lat", lat },
				{ "lng", lng }
			}).data;
		}
		
		public void setHealthDiaryLike(string token, string hdId, string likeType, string delete)
		{
			Object o = this.request<Object>("healthDiaryLike", new Dictionary<string, string> {
				{ "t", token },
				{ "hd_id", hdId },
				{ "like_type", likeType },
				{ "delete", delete }
			}).data;
		}

		/// <summary>
		/// Takes an already serialized JSON body rather than form fields. The string overload of
		/// request sends it via JsonRequest as an application/json POST, and an error there
		/// surfaces as a plain Exception carrying detail.
		/// </summary>
		public IList<HealthPhoto> uploadHealthPhoto(string data)
		{
			return this.request<IList<HealthPhoto>>("uploadHealthPhoto", data).data;
		}
		public HealthOverview getHealthOverview(string token, string hid)
		{
			return this.request<HealthOverview>("getHealthOverview", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid }
			}).data;
		}
		public Dictionary<string, string> getProfile(string token)
		{
			// The profile comes back flattened into name-to-text pairs by requestDictionary rather
			// than as a typed object, so callers look fields up by the server's property names.
			return this.requestDictionary<object>("getProfile", new Dictionary<string, string> {
				{ "t", token }
			});
		}
		public IList<Pulse> getPulse(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<Pulse>>("getPulse", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<Step> getStep(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<Step>>("getStep", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}
		public IList<BodyTemperature> getTemperature(string token, string hid, DateTime startDate, DateTime endDate)
		{
			return this.request<IList<BodyTemperature>>("getTemperature", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "start_date", this.datetime(startDate) },
				{ "end_date", this.datetime(endDate) }
			}).data;
		}

		public IList<BodyTemperature> getTemperatureByCount(string token, string hid, string limit)
		{
			return this.request<IList<BodyTemperature>>("getTemperatureByCount", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "limit", limit }
			}).data;
		}

		/// <summary>
		/// Readings of one type for the owner in a date range; the action is picked by T as in
		/// AppCore._fetchHealthData.
		/// </summary>
		public IList<T> values<T>(string token, User owner, DateTime start, DateTime end)
		{
			// The dispatch compares exact types, so a subclass of a reading type matches nothing.
			// Each cast is valid because T is exactly the element type of the list returned. For
			// example, values<Step> calls getStep with owner.Hid and the same range.
			if (typeof(T) == typeof(BloodPressure)) return (IList<T>)getBP(token, owner.Hid, start, end);
			if (typeof(T) == typeof(BloodSugar)) return (IList<T>)getBG(token, owner.Hid, start, end);
			if (typeof(T) == typeof(Step)) return (IList<T>)getStep(token, owner.Hid, start, end);
			if (typeof(T) == typeof(BodyFat)) return (IList<T>)getBodyFat(token, owner.Hid, start, end);
			if (typeof(T) == typeof(BMI)) return (IList<T>)getBMI(token, owner.Hid, start, end);
			if (typeof(T) == typeof(Pulse)) return (IList<T>)getPulse(token, owner.Hid, start, end);
			if (typeof(T) == typeof(BodyTemperature)) return (IList<T>)getTemperature(token, owner.Hid, start, end);
			if (typeof(T) == typeof(OffFat)) return (IList<T>)getOffFat(token, owner.Hid, start, end);
			if (typeof(T) == typeof(BMR)) return (IList<T>)getBMR(token, owner.Hid, start, end);
			if (typeof(T) == typeof(MuscleRatio)) return (IList<T>)getMuscleRatio(token, owner.Hid, start, end);
			// A type outside the ten handled ones throws AppException without contacting the
			// server.
			throw new AppException(typeof(T).Name + " has no history on the server.");
		}

		public IList<HealthCard> listHealthCard(string token)
		{
			return this.request<IList<HealthCard>>("listHealthCard", new Dictionary<string, string> {
				{ "t", token }
			}).data;
		}
		public IList<User> listRelation(string token)
		{
			IList<IDictionary<string, string>> l = this.request<IList<IDictionary<string, string>>>("listRelation", new Dictionary<string, string> {
				{ "t", token }
			}).data;
			IList<User> r = new List<User>();
			// The server returns each relation as a flat string dictionary, and
			// User.fromDictionary builds the User objects in the order they arrive.
			foreach (IDictionary<string, string> i in l)
			{
				r.Add(User.fromDictionary(i));
			}
			return r;
		}
		public void setLatLng(string token, string phoneId, string lat, string lng)
		{
			this.request<object>("setLatLng", new Dictionary<string, string> {
				{ "t", token },
				{ "phone_id", phoneId },
				{ "lat", lat },
				{ "lng", lng }
			});
		}
		public void sortRelation(string token, string data)
		{
			this.request<object>("sortRelation", new Dictionary<string, string> {
				{ "t", token },
				{ "data", data }
			});
		}
		public void updateHealthDiary(string token,
			string diaryId,
			string date,
			string emotionId,
			string dietType,
			string dietComment,
			string dietPhoto1,
			string dietPhoto2,
			string dietPhoto3,
			string activityType,
			string activityComment,
			string activityTime,
			string a1c,
			string totalCholesterol,
			string checkComment,
			string checkPhoto1,
			string checkPhoto2,
			string checkPhoto3,
			string medicineCompliance,
			string medicineComment
		)
		{
			this.request<object>("updateHealthDiary", new Dictionary<string, string> {
				{ "t", token },
				{ "diary_id", diaryId },
				{ "date", date },
				{ "emotion_id", emotionId },
				{ "diet_type", dietType },
				{ "diet_comment", dietComment },
				{ "diet_photo1", dietPhoto1 },
				{ "diet_photo2", dietPhoto2 },
				{ "diet_photo3", dietPhoto3 },
				{ "activity_type", activityType },
				{ "activity_comment", activityComment },
				{ "activity_time", activityTime },

				{ "a1c", a1c },
				{ "total_cholesterol", totalCholesterol },
				{ "check_comment", checkComment },
				{ "check_photo1", checkPhoto1 },
				{ "check_photo2", checkPhoto2 },
				{ "check_photo3", checkPhoto3 },
				{ "medicine_compliance", medicineCompliance },
				{ "medicine_comment", medicineComment }
			});
		}
		public MSISDNData getMSISDN(string token, string deviceId)
		{
			return this.request<MSISDNData>("getMSISDN", new Dictionary<string, string> {
				{ "t", token },
				{ "device_id", deviceId }
			}).data;
		}
		public void validateAccount(string token, string activeKey)
		{
			this.request<object>("validateAccount", new Dictionary<string, string> {
				{ "t", token },
				{ "active_key", activeKey }
			});
		}
		public void setBGMeter(string token, string serial)
		{
			this.request<object>("setBGMeter", new Dictionary<string, string> {
				{ "t", token },
				{ "serial", serial }
			});
		}
		public void setBPMeter(string token, string serial)
		{
			this.request<object>("setBPMeter", new Dictionary<string, string> {
				{ "t", token },
				{ "serial", serial }
			});
		}
		public void removeBGMeter(string token, string serial)
		{
			this.request<object>("removeBGMeter", new Dictionary<string, string> {
				{ "t", token },
				{ "serial", serial }
			});
		}
		public void removeBPMeter(string token, string serial)
		{
			this.request<object>("removeBPMeter", new Dictionary<string, string> {
				{ "t", token },
				{ "serial", serial }
			});
		}
		public void setHeightWeight(string token, string height, string weight)
		{
			this.request<object>("setHeightWeight", new Dictionary<string, string> {
				{ "t", token },
				{ "height", height },
				{ "weight", weight }
			});
		}
		public void setTimeSlot(string token, string bg_id, string time_slot)
		{
			this.request<object>("setTimeSlot", new Dictionary<string, string> {
				{ "t", token },
				{ "bg_id", bg_id },
				{ "time_slot", time_slot }
			});
		}
		public Initial initial()
		{
			// initial posts an empty form, so it needs no token and can run before login.
			return this.request<Initial>("initial", new Dictionary<string, string> {
				
			}).data;
		}
		public IList<Article> getArticleList(string token, string type, string sub_type, string page)
		{
			return this.request<IList<Article>>("getArticleList", new Dictionary<string, string> {
				{ "t", token },
				{ "type", type },
				{ "sub_type", sub_type },
				{ "page", page }
			}).data;
		}

		/*
         * 取得飲食衛教文章內容
         */ 
		public Article getArticleContent(string token, string id, string article_origin) {
			return this.request<Article>("getArticleContent", new Dictionary<string, string> {
				{ "t", token },
				{ "id", id },
				{ "article_origin", article_origin }
			}).data;
		}

		public Dictionary<string, string>getArticleType(string token, string type)
		{
			return this.requestDictionary<object>("getArticleType", new Dictionary<string, string> {
				{ "t", token },
				{ "type", type }
			});
		}

        public HealthRecommendation getHealthRecommendation(string token, string hid, string test)
		{
			return this.request<HealthRecommendation>("getHealthRecommendation", new Dictionary<string, string>{
				{"t", token},
                {"hid", hid},
                {"test", test}
			}).data;
		}

		public IList<HealthMessage> getMessageList(string token, string hid, string page)
		{
			return this.request<IList<HealthMessage>>("getMessageList", new Dictionary<string, string> {
				{ "t", token },
				{ "hid", hid },
				{ "page", page }
			}).data;
		}
 
		public IList<Article> getFavoriteList(string token, string type)
		{
			return this.request<IList<Article>>("getFavoriteList", new Dictionary<string, string> {
				{ "t", token },
				{ "type", type }
			}).data;
		}

		public IList<Device> getUserEquipment(string token)
		{
			return this.request<IList<Device>>("getUserEquipment", new Dictionary<string, string> {
				{ "t", token }
			}).data;
		}


		public Device getEquipment(string token, string id)
		{
			return this.request<Device>("getEquipment", new Dictionary<string, string>{
				{"t", token},
				{"id", id}
			}).data;
		}

		internal Device getDeviceInfo(string token, string id)
		{
			return this.request<Device>("getDeviceInfo", new Dictionary<string, string>{
				{"t", token},
				{"id", id}
			}).data;
		}


		#region Widget

		public WebAPIBindingDevice getGarminOauthConfirmUrl(string token)
		{
			return this.request<WebAPIBindingDevice>("getGarminOauthConfirmUrl", new Dictionary<string, string>{
				{"t", token}
			}).data;
		}
        public WebAPIBindingDevice isGarminTokenExist(string token)
		{
			return this.request<WebAPIBindingDevice>("isGarminTokenExist", new Dictionary<string, string>{
				{"t", token}
			}).data;
		}
         public WebAPIBindingDevice getXiaomiConfirmUrl(string token)
		{
			return this.request<WebAPIBindingDevice>("getXiaomiConfirmUrl", new Dictionary<string, string>{
				{"t", token}
			}).data;
		}
        public WebAPIBindingDevice isXiaomiTokenExist(string token)
        {
            return this.request<WebAPIBindingDevice>("isXiaomiTokenExist", new Dictionary<string, string>{
				{"t", token}
			}).data;
        }

		#endregion






		public void removeFavorite(string token, string id, string article_origin)
		{
			this.request<object>("removeFavorite", new Dictionary<string, string> {
				{ "t", token },
				{ "id", id },
				{ "article_origin", article_origin}
			});
		}
		public void setFavorite(string token, string id, string article_origin)
		{
			this.request<object>("setFavorite", new Dictionary<string, string> {
				{ "t", token },
				{ "id", id },
				{ "article_origin", article_origin}
			});
		}
		public void setDevice(string token, string connect_code, string id, string extension = null)
		{
			var param = new Dictionary<string, string> {
				{ "t", token },
				{ "connect_code", connect_code },
				{ "id", id }
			};
			// The extension field is sent only when it has text. A null or empty extension leaves
			// the field absent rather than sending it blank.
			if (!string.IsNullOrEmpty(extension))
			{
				param.Add("extension", extension);
			}
			this.request<object>("setDevice", param);
		}
		public void removeDevice(string token, string connect_code, string id, string extension = null)
		{
			var param = new Dictionary<string, string> {
				{ "t", token },
				{ "connect_code", connect_code },
				{ "id", id }
			};
			// Follows the same rule as setDevice: the extension field appears in the form only
			// when it is non-empty.
			if (!string.IsNullOrEmpty(extension))
			{
				param.Add("extension", extension);
			}

			this.request<object>("removeDevice", param);
		}
		public void removeCloudSteps(string token, string id)
		{
			this.request<object>("removeCloudSteps", new Dictionary<string, string> {
				{ "t", token },
				{ "id", id }
			});
		}
		public void setMessageRead(string token, string id)
		{
			this.request<object>("setMessageRead", new Dictionary<string, string> {
				{ "t", token },
				{ "id", id }
			});
		}
		public void setStepGoal(string token, string step_goal)
		{
			this.request<object>("setStepGoal", new Dictionary<string, string> {
				{ "t", token },
				{ "step_goal", step_goal }
			});
		}
		public void setCustomSugar(string token, string sugar_ac, string sugar_pc)
		{
			this.request<object>("setCustomSugar", new Dictionary<string, string> {
				{ "t", token },
				{ "sugar_ac", sugar_ac },
				{ "sugar_pc", sugar_pc }
			});
		}
		public void setNotification(string token, string type, string state)
		{
			this.request<object>("setNotification", new Dictionary<string, string> {
				{ "t", token },
				{ "type", type },
				{ "state", state.ToLower() }
			});
		}


		public Notification getNotification(string token)
		{
			return this.request<Notification>("getNotification", new Dictionary<string, string> {
				{ "t", token }
			}).data;
		}
		public void shareArticle(string token, string articleId, string article_origin, string hid, string message)
		{
			this.request<object>("shareArticle", new Dictionary<string, string> {
				{ "t", token },
				{ "id", articleId },
				{ "hid", hid },
				{ "message", message },
				{ "article_origin", article_origin}
			});
		}
		public IList<HealthService> getHealthService(string token)
		{
			return this.request<IList<HealthService>>("getHealthService", new Dictionary<string, string> {
				{ "t", token }
			}).data;
		}
		public SyncData syncData(string data)
		{
			return this.request<SyncData>("syncData", data).data;
		}

		/*
         * 設定大頭貼
         */
		public void setAvatar(string token, string avatardata) {
			this.request<object>("setAvatar", new Dictionary<string, string> { 
                {"t", token},
                {"avatardata", avatardata}
            });
		}

		/*
         * 設定 device token
         */
		public void setDeviceToken(string token, string platform, string phone_id, string push_key) {
			this.request<object>("setDeviceToken", new Dictionary<string, string> { 
                {"t", token},
                {"platform",platform},
                {"phone_id",phone_id},
                {"push_key",push_key}
            });
		}
		#endregion

		#region CMP (Custom Mobile Portal)
		private string CMPGet(string appId, string ebId, string tansId, string token, string action, string param)
		{
			// The fixed credentials lead the query, and any extra parameters are appended after
			// "&". For example, param "msisdn=123" gives
			// "appid=A&ebid=B&transid=C&token=D&msisdn=123". A null or empty param adds nothing,
			// because concatenating null yields p unchanged.
			var p = "appid=" + appId + "&ebid=" + ebId + "&transid=" + tansId + "&token=" + token;
			if (!String.IsNullOrEmpty(param))
			{
				param = "&" + param;
			}
			return JsonRequest(HttpMethod.Get, CMP_BASE_ADDERSS, CMP_PREFIX, action, p + param);
		}

		public CardInfoAndStatus getCardInfoAndStatus(string appId, string ebId, string transId, string token, string msisdn)
		{
			// A null result list gives an empty CardInfoAndStatus object. An empty list falls
			// through to FirstOrDefault and returns null, so callers must handle both shapes.
			var list = CMPRequest<CardInfoAndStatus>(appId, ebId, transId, token, "cardInfoAndStatus", "msisdn=" + msisdn).result;
			if (list == null) return new CardInfoAndStatus();
			return list.FirstOrDefault();
		}
        public GprsUsageInfo getGprsUsageInfoSinglePre(string appId, string ebId, string transId, string token, string msisdn)
        {
            // Uses the same rule as getCardInfoAndStatus: a null list yields a fresh empty
            // GprsUsageInfo, and an empty list yields null.
            var list = CMPRequest<GprsUsageInfo>(appId, ebId, transId, token, "gprsUsageInfoSingle_pre", "msisdn=" + msisdn).result;
            if (list == null) return new GprsUsageInfo();
            return list.FirstOrDefault();
        }
		public List<EcCardLifeCyleStatistics> getEcCardLifeCyleStatistics(string appId, string ebId, string transId, string token)
		{
			// Unlike the single-item CMP calls, this returns result as is, which may be null when
			// the service sends no result.
			return CMPRequest<EcCardLifeCyleStatistics>(appId, ebId, transId, token, "ecCardLifeCyleStatistics", "").result;
		}

		public List<FloatWidget> getWidgetByOrgId(string orgId)
		{
			// This goes through WidgetRequest, which does no status check. A failed call comes
			// back as a WidgetResponse whose message holds the error text, and data may be null
			// instead of an exception being thrown.
			return WidgetRequest("getWidgetByOrgId", new Dictionary<string, string> {
				{ "org_id", orgId }
			}).data;
		}

        /// <summary>
        /// Registered in the decode settings of getJsonResponse and the string overload of request,
        /// so it handles every double field in those responses. The token is turned to text with +
        /// "" and parsed with the current culture: a number 12.5 or the text "12.5" gives 12.5,
        /// while null, "" or "N" gives NaN instead of a failure. Nullable doubles are not claimed
        /// by CanConvert and are left to the default handling.
        /// </summary>
        public class MeasureValueJsonConvert : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return (objectType == typeof(double));
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                double outint = 0;
                var isParse = double.TryParse(reader.Value+"",out outint);
                if (isParse)
                {
                    return outint;
                }
                else {
                    return double.NaN;
                }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // When this converter serializes, NaN is written as the text "N" and every other
                // value is written as a string. This mirrors the way ReadJson maps unparseable
                // text to NaN.
                writer.WriteValue(Double.IsNaN((double)value) ? "N" :value+"");
            }
        }

        public class PostJsonConverter : JsonConverter
        {
            /// <summary>
            /// The converter claims string, DateTime and double values, so each of those is written
            /// by WriteJson below instead of by the default serializer.
            /// </summary>
            public override bool CanConvert(Type objectType)
            {
                bool rtn = false;
                if (objectType == typeof(string))
                {
                    rtn = true;
                }
                if (objectType == typeof(DateTime))
                {
                    rtn = true;
                }
                if (objectType == typeof(double))
                {
                    rtn = true;
                }
                return rtn;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // The converter is only ever added to the settings WidgetPost uses to serialize
                // its body. It is never used for decoding, so reading is refused outright.
                throw new NotSupportedException("PostJsonConverter only writes values.");
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // The three checks are independent ifs, but a value can match only one of them. A
                // DateTime is written with the "u" pattern as it stands, a string unchanged, and a
                // double through AppCore.format with an empty second argument.
                if (value is DateTime)
                {
                    writer.WriteValue(((DateTime)value).ToString("u"));
                }
                if (value is string)
                { 
                    writer.WriteValue(value);
                }
                if (value is double)
                {
                    writer.WriteValue(AppCore.format((double)value, ""));
                }
            }
        }

		#endregion

		#region private

		private string post(string action, IEnumerable<KeyValuePair<string, string>> param)
		{
			// A new HttpClient is built for every call. It takes the current static address and
			// the instance timeout at that moment, so settings changed between calls take effect
			// immediately.
			HttpClient c = new HttpClient();
			c.BaseAddress = new Uri(BASE_ADDRESS);
			c.Timeout = _requestTimeout;
			HttpRequestMessage r = new HttpRequestMessage(HttpMethod.Post, BASE_ADDRESS + API_PREFIX + action);
			// The fields go out as application/x-www-form-urlencoded, which escapes each name and
			// value. Duplicate names would be sent twice, but the dictionaries used here cannot
			// hold duplicates.
			r.Content = new FormUrlEncodedContent(param);
			HttpResponseMessage t;
			String json = String.Empty;
			try
			{
				// The call blocks on .Result. A timeout or connection failure surfaces as an
				// exception wrapped in AggregateException, and the catch below reports that
				// wrapper's Message.
				t = c.SendAsync(r).Result;
				if (t.IsSuccessStatusCode)
				{
					json = t.Content.ReadAsStringAsync().Result; 
					// A success status only means the HTTP exchange worked. The body may still
					// carry a server err_code, which request<T> checks after decoding.
					_networkState = true;
					
				}
				else
				{
					String m = "An error occur while connecting to server.";
					galratro.domain.Response<Object> x = new Response<object>();
					x.message = m;
					// For a non-success status, err_code holds the status name; for example, a 404
					// gives "NotFound". The reason phrase is appended to both detail and
					// exception, and the envelope is serialized so the caller decodes it like a
					// server reply.
					x.err_code = t.StatusCode.ToString();
					x.detail = m + ". " + t.ReasonPhrase;
					x.exception = m + ". " + t.ReasonPhrase;
					_networkState = false;
					json = JsonConvert.SerializeObject(x);
				}
			}
			catch (Exception e)
			{
				json = JsonConvert.SerializeObject(new Response<object>
				{
					message = e.Message,
					err_code = "700",
					detail = e.Message,
					exception = e.StackTrace
				});
				_networkState = false;
			}
			checkNetWorkState();
			return json;
		}
		private string post(string action, string param)
		{
			// This overload sends the string as a JSON body via JsonRequest instead of form
			// encoding. It still targets the same portal address and prefix.
			return JsonRequest(HttpMethod.Post, BASE_ADDRESS, API_PREFIX, action, param);
		}

		private string WidgetPost(string action, IEnumerable<KeyValuePair<string, string>> param)
		{
			HttpClient c = new HttpClient();
			c.BaseAddress = new Uri(WIDGET_API);
			c.Timeout = _requestTimeout;
			HttpRequestMessage r = new HttpRequestMessage(HttpMethod.Post, WIDGET_API + WIDGET_PREFIX + action);
			JsonSerializerSettings jss = new JsonSerializerSettings();
			jss.Converters.Add(new PostJsonConverter());
			// The form dictionary is serialized through PostJsonConverter into a JSON object; for
			// example, {"org_id":"42"}. It is then posted as UTF-8 application/json.
			string p = JsonConvert.SerializeObject(param, jss);
			r.Content = new StringContent(p, Encoding.UTF8, "application/json");
			HttpResponseMessage t;
			String json = String.Empty;
			try
			{
				t = c.SendAsync(r).Result;
				if (t.IsSuccessStatusCode)
				{
					json = t.Content.ReadAsStringAsync().Result;
					_networkState = true;
					
				}
				else
				{
					String m = "An error occur while connecting to server.";
					// The widget error envelope carries only message on a bad status, and message
					// plus status "700" on an exception. Callers tell failure apart by these
					// fields, because nothing here throws.
					galratro.application.Domain.WidgetResponse x = new WidgetResponse();
					x.message = m;
					_networkState = false;
					json = JsonConvert.SerializeObject(x);
				}
			}
			catch (Exception e)
			{
				json = JsonConvert.SerializeObject(new galratro.application.Domain.WidgetResponse
				{
					message = e.Message,
					status = "700",
				});
				_networkState = false;
			}
			checkNetWorkState();
			return json;
		}

		private string JsonRequest(HttpMethod httpMethod, string baseUrl, string apiPrefix, string action, string param)
		{
			HttpClient c = new HttpClient();
			c.BaseAddress = new Uri(baseUrl);
			c.Timeout = _requestTimeout;
			c.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
			var url = baseUrl + apiPrefix + action;
			// For GET, param becomes the query string after "?". For POST, it becomes the JSON
			// body. Any other method sends neither, so param would be ignored.
			if (httpMethod == HttpMethod.Get) url = url + "?" + param;
			HttpRequestMessage r = new HttpRequestMessage(httpMethod, url);
			if (httpMethod == HttpMethod.Post)
				r.Content = new StringContent(param, System.Text.Encoding.UTF8, "application/json");

			HttpResponseMessage t;
			String json = String.Empty;
			try
			{
				t = c.SendAsync(r).Result;
				if (t.IsSuccessStatusCode)
				{
					// State is set before reading the body, so an exception while reading the
					// content falls into the catch below and clears it again.
					_networkState = true;
					json = t.Content.ReadAsStringAsync().Result;
				}
				else
				{
					String m = "An error occur while connecting to server.";
					galratro.domain.Response<Object> x = new Response<object>();
					x.message = m;
					x.err_code = t.StatusCode.ToString();
					x.detail = m + ". " + t.ReasonPhrase;
					x.exception = m + ". " + t.ReasonPhrase;
					_networkState = false;
					json = JsonConvert.SerializeObject(x);
				}
			}
			catch (Exception e)
			{
				var x = new Response<object>();
				x.message = e.Message;
				x.err_code = "700";
				x.detail = e.Message;
				x.exception = e.StackTrace;
				_networkState = false;
				json = JsonConvert.SerializeObject(x);
			}
			checkNetWorkState();
			return json;
		}

		private Response<T> request<T>(string action, string jsonData)
		{
			String json = post(action, jsonData);
			JsonSerializerSettings jss = new JsonSerializerSettings();
			jss.Converters.Add(new MeasureValueJsonConvert());
			jss.DateTimeZoneHandling = DateTimeZoneHandling.Local;
			// The string overload decodes with the same settings as getJsonResponse. On err_code,
			// however, it throws a plain Exception with detail as its message, not
			// RemoteAccessException, so catch blocks must expect both.
			Response<T> r = JsonConvert.DeserializeObject<Response<T>>(json,jss);
			if (r.err_code != null)
			{
				throw new Exception(r.detail);
			}
			return r;
		}

		private Response<T> request<T>(string action, IDictionary<string, string> param)
		{
			var json = post(action, param);
			Response<T> r = getJsonResponse<Response<T>>(json);
			// A non-null err_code covers both server-reported errors and the synthesized transport
			// envelopes from post. The whole decoded response is handed to RemoteAccessException
			// for the caller to inspect.
			if (r.err_code != null)
			{
				throw new RemoteAccessException<T>(r);
			}
			return r;
		}

		private CMPResponse<T> CMPRequest<T>(string appId, string ebId, string transId, string token, string action, string param)
		{
			CMPResponse<T> r = getJsonResponse<CMPResponse<T>>(CMPGet(appId, ebId, transId, token, action, param));
			// The CMP service signals success with status 0. Any other value raises
			// RemoteCMPAccessException carrying the decoded response.
			if (r.status != 0)
			{
				throw new RemoteCMPAccessException<T>(r);
			}
			return r;
		}

		private WidgetResponse WidgetRequest(string action, IDictionary<string, string> param)
		{
			return getJsonResponse<WidgetResponse>(WidgetPost("getWidgetByOrgId", param));
		}

		private T getJsonResponse<T>(string json)
		{
			// These are the shared decode settings. Doubles pass through MeasureValueJsonConvert,
			// and parsed dates are converted to local time, so DateTime fields in results arrive
			// with Kind Local.
			JsonSerializerSettings jss = new JsonSerializerSettings();
			jss.Converters.Add(new MeasureValueJsonConvert());
			jss.DateTimeZoneHandling = DateTimeZoneHandling.Local;
			return JsonConvert.DeserializeObject<T>(json,jss);
		}

		private Dictionary<string, string> requestDictionary<T>(string action, IDictionary<string, string> param)
		{
			Dictionary<string, string> l = new Dictionary<string, string>();
			var json = post(action, param);
			JObject o = JObject.Parse(json);
			// Each property of the "data" object is stored as text. A string value gives its raw
			// text, while a nested object or array gives its JSON text, which the caller must
			// parse again.
			foreach (JProperty p in o["data"])
			{
				l.Add(p.Name, p.Value.ToString());
			}
			// The second decode uses default settings, without MeasureValueJsonConvert. Its only
			// purpose is to read err_code, so that error replies throw RemoteAccessException just
			// as in request<T>.
			Response<T> r = JsonConvert.DeserializeObject<Response<T>>(json);
			if (r.err_code != null)
			{
				throw new RemoteAccessException<T>(r);
			}
			return l;
		}
		#endregion		
    }
}
