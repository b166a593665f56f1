/*
 * Moves health measurements and related-user records between the remote service and the local
 * store, and grades single readings into condition enums that drive colors and messages. Network
 * work runs on background tasks and reports through the AppResultHandler's Success or Fail,
 * falling back to local data when the service path throws. The values<T> method shares one
 * cancellation source across calls, so a newer request cancels an older one still waiting out its
 * short delay. Incoming readings pass through per-type duplicate checks against recent local data
 * before being written and handed to syncData. Banded grading funnels through the generic
 * check<T>, which picks a condition by the first baseline a value falls below.
 */
using System;
using System.Collections.Generic;
using galratro.domain;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Linq;
using System.Threading;

namespace galratro.application
{
    public abstract partial class AppCore
    {
		/// <summary>
		/// Refreshes RelatedUsers from the service, ordered by numeric Sort with an empty Sort
		/// counting as 0, and caches each user locally; on an AppException it rebuilds the list
		/// from local user records instead, and any other exception is swallowed here.
		/// </summary>
		private void _syncRelatedUsers(){
			IList<User> relatedUsers = null;

			try{
				relatedUsers = service.listRelation(CurrentUser.Token);
				// int.Parse throws on a non-numeric Sort; that exception lands in the catch below,
				// where only AppException triggers the local fallback.
				relatedUsers = relatedUsers.OrderBy(p=>string.IsNullOrEmpty(p.Sort) ? 0 : int.Parse(p.Sort)).ToList();
				foreach(var relatedUser in relatedUsers){
					localService.setValue(User.toUserData(relatedUser));
				}
				// RelatedUsers is replaced only after every user has been written to local
				// storage.
				RelatedUsers = relatedUsers;
			}catch(Exception ex){
				// if not internet alow fllow on local
				if(ex is AppException){
					var localRelatedUser = new List<User>();
					// Only local records whose token is null or empty are taken as related users.
					foreach(var localUser in localService.getUserData().Where(p=>string.IsNullOrEmpty(p.token)).ToList()){
						localRelatedUser.Add(User.fromUserData(localUser));
					}
					relatedUsers = localRelatedUser.OrderBy(p=>string.IsNullOrEmpty(p.Sort) ? 0 : int.Parse(p.Sort)).ToList();
					RelatedUsers = relatedUsers;
				}
			}

			// Merge keyed on Hid: an entry in currentUsers with a matching Hid is updated through
			// sync, an unmatched user is appended, and afterwards every entry whose Hid is absent
			// from relatedUsers is collected in addNewUser and removed.
			var currentUsers = RelatedUsers;
			var addNewUser = new List<User>();

			foreach(var user in relatedUsers){
				if(currentUsers.Where(u=>u.Hid == user.Hid).Count() > 0){
					 currentUsers.Where(u=>u.Hid == user.Hid).First().sync(user);
				}else{
					currentUsers.Add(user);
				}
			}
			foreach(var user in currentUsers){
				if(relatedUsers.Where(u=>u.Hid == user.Hid).Count() == 0){
					addNewUser.Add(user);
				}
			}
			// Removal runs in its own loop because removing from currentUsers while enumerating it
			// would throw.
			foreach(var user in addNewUser){
				currentUsers.Remove(user);
			}
		}


        /// <summary>
        /// Fetches the widget for org_id on a background task; Success or Fail is invoked from
        /// within that task, not on the calling thread's stack.
        /// </summary>
        public void getWidget(string org_id, AppResultHandler handler)
        {
            Task.Factory.StartNew(() => {
                try{
                    var rs = service.getWidgetByOrgId(org_id);
                    handler.Success(rs);
                }catch(Exception ex){
                    handler.Fail(ex);
                }
            });
        }



        /// <summary>
        /// Loads values of type T for owner in the range start to end: after a 150 ms debounce it
        /// queries the service, optionally rebuilds the local store, and on a failure answers from
        /// local storage. It fails at once when no user token is present.
        /// </summary>
        public void values<T>(User owner,DateTime start,DateTime end,bool isSaveLocal,AppResultHandler handler)
        {
            if(CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token)){
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            // The token is captured here, so the delayed work uses the user who made the request
            // even if CurrentUser changes meanwhile.
            var token = CurrentUser.Token;

            //如果動作多次執行，則停止前次動作
            if(_cancellationTokenSource != null){
                // Cancelling only stops a continuation that has not started: two calls 100 ms
                // apart leave only the second query to run, but a query already past its delay
                // keeps running and still calls its own handler.
                _cancellationTokenSource.Cancel();
            }
            _cancellationTokenSource = new CancellationTokenSource();
            // The 150 ms delay is the window in which a newer call can cancel this one, since the
            // continuation is scheduled with this call's token.
            var delay = Task.Delay(150);
            var task = delay.ContinueWith((x) => { 
                try{
					var res = service.values<T>(token, owner, start, end);

                    // With isSaveLocal the owner's whole history, from the fixed start date in the
                    // code up to now, is fetched again; for a non-native owner the owner's stored
                    // data is deleted first and each value re-added one by one, while a native
                    // owner's values are written in bulk.
                    if(isSaveLocal){
                        try{
                            var allValues = service.values<T>(token, owner, new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local), DateTime.Now);
                            if(!owner.IsNative){
                                localService.deleteData(owner.Guid);
                                if(allValues.Count > 0){
                                    foreach(var val in allValues){
                                        setMeasureValueFromService(val);
                                    }
                                }
                            }else{
                                localService.setMeasureValues<T>(allValues);    
                            }
                        }catch(AppException appEx){
                            handler.Fail(appEx);
                            return;
                        }

                        // The requested range is written after the full refresh, so res is stored
                        // even when the history call returned nothing.
                        localService.setMeasureValues<T>(res);    
                    }
                    // Success receives only the requested range, not the full history.
                    handler.Success(res);
                }catch(Exception ex){
                    // Fallback path: a native owner gets the stored range directly, and for other
                    // owners only BloodPressure with an empty local result goes on to the cache
                    // lookup.
                    try
                    {
                        var res = localService.getMeasureValues<T>(start, end);
                        if(owner.IsNative)
                        {
                            handler.Success(localService.getMeasureValues<T>(start, end));
                            return;
                        }

                        // Example: non-native owner, T is BloodPressure, no local rows; if owner
                        // is the current user the empty result is returned, otherwise the selected
                        // related user's cache is tried, then the current user's cache relabelled
                        // for that related user.
                        if (typeof(T) == typeof(BloodPressure) && res.Count <= 0)
                        {
                            res = localService.getMeasureValues<T>(start, end);
                            // 如果查詢結果<=0, 則直接使用本機值，
                            if (typeof(T) == typeof(BloodPressure) && owner.Guid.Equals(CurrentUser.Guid) && res.Count <= 0)
                            {
                                handler.Success(localService.getMeasureValues<T>(start, end));
                                return;
                            }

                            // Cached values are read for the selected related user, or for the
                            // current user when none is selected.
                            string relatedUserGuid = CurrentRelatedUser != null ? CurrentRelatedUser.Guid : CurrentUser.Guid;

                            var valueCache = localService.getMeasureValueCaches<T>(relatedUserGuid, start, end);
                            // The cache is used when it has entries, or when a different related
                            // user is selected, in which case an empty cache falls back to the
                            // current user's cache.
                            if (valueCache.Count > 0 || !relatedUserGuid.Equals(CurrentUser.Guid))
                            {
                                if (valueCache.Count <= 0)
                                {
                                    var stepValueCache = localService.getMeasureValueCaches<T>(CurrentUser.Guid, start, end);
                                    if (stepValueCache.Count > 0)
                                    {
                                        // Each entry from the current user's cache is relabelled
                                        // with the related user's Guid through its Step models.id
                                        // before filtering.
                                        foreach (var val in stepValueCache)
                                        {
                                            (val as Step).models.id = relatedUserGuid;
                                        }
                                        res = AppValueFilter<T>(stepValueCache, start, end);
                                    }
                                }
                                else
                                {
                                    res = AppValueFilter<T>(valueCache, start, end);
                                }
                                // If neither cache has entries, res stays the empty local result;
                                // cleanDataBase runs in both cache branches.
                                localService.cleanDataBase();
                            }
                        }

                        // Other types for a non-native owner return the local range as it is, even
                        // when empty.
                        handler.Success(res);
                    }
                    catch(Exception localEx)
                    {
                        handler.Fail(localEx);
                    }
                }
            }, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// Returns the first local T stored under guid, or default(T) when there is none.
        /// </summary>
        public T getValueByGuid<T>(string guid){
            return localService.getMeasureValues<T>(guid).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first locally stored T regardless of guid, or default(T) when the store
        /// holds none.
        /// </summary>
        public T getAllValueByGuid<T>(){
            return localService.getAllMeasureValues<T>().FirstOrDefault();
        }        

        //避免測量資料重複
        public IList<object> filterDuplicateMeasureDtat(IList<object> datas){
            // Keeps each item that has no local match of the same type with equal time and key
            // fields; types without a branch here, such as Weight or Spo2, always pass, and each
            // kept item must be a MeasureValue or the cast throws.
            var filteredDatas = new List<MeasureValue>();
            foreach (var measure in datas){
                var isDuplicate = false;

                if(measure is BloodPressure){
                    isDuplicate = isDuplicateMeasureDtat(measure as BloodPressure);
                }
                if(measure is BloodSugar){
                    isDuplicate = isDuplicateMeasureDtat(measure as BloodSugar);
                }
                if(measure is Pulse){
                    isDuplicate = isDuplicateMeasureDtat(measure as Pulse);
                }
                if(measure is BMI){
                    isDuplicate = isDuplicateMeasureDtat(measure as BMI);
                }
                if(measure is BodyFat){
                    isDuplicate = isDuplicateMeasureDtat(measure as BodyFat);
                }
                if(measure is BodyTemperature){
                    isDuplicate = isDuplicateMeasureDtat(measure as BodyTemperature);
                }
               if(!isDuplicate){
                    filteredDatas.Add((MeasureValue)measure);
                }
            }
            return filteredDatas.ToList<object>();
        }


        /// <summary>
        /// Flags a duplicate when a local blood pressure stored between one day ago and ten hours
        /// ahead of now has the same date_time, dia and sys; the window follows the clock, so a
        /// reading dated two days back is never flagged.
        /// </summary>
        private bool isDuplicateMeasureDtat(BloodPressure value){
            var isDuplicate = false;
            var localDatas = localService.getMeasureValues<BloodPressure>(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(10));
            foreach(var localData in localDatas){
                if(value.date_time == localData.date_time){
                    if(value.dia.Equals(localData.dia)){
                        if(value.sys.Equals(localData.sys)){
                            isDuplicate = true;
                            break;
                        }
                    }
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// Same clock-based window, matching on date_time and pulse.
        /// </summary>
        private bool isDuplicateMeasureDtat(Pulse value){
            var isDuplicate = false;
            var localDatas = localService.getMeasureValues<Pulse>(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(10));
            foreach(var localData in localDatas){
                if(value.date_time == localData.date_time){
                    if(value.pulse.Equals(localData.pulse)){
                        isDuplicate = true;
                        break;
                    }
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// Same window; BMI records match on date_time and weight, not on bmi.
        /// </summary>
        private bool isDuplicateMeasureDtat(BMI value){
            var isDuplicate = false;
            var localDatas = localService.getMeasureValues<BMI>(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(10));
            foreach(var localData in localDatas){
                if(value.date_time == localData.date_time){
                    if(value.weight.Equals(localData.weight)){
                        isDuplicate = true;
                        break;
                    }
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// Same window, matching on date_time, bg and update_time, so a reading edited with a newer
        /// update_time counts as new.
        /// </summary>
        private bool isDuplicateMeasureDtat(BloodSugar value){
            var isDuplicate = false;
            var localDatas = localService.getMeasureValues<BloodSugar>(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(10));
            foreach(var localData in localDatas){
                if(value.date_time == localData.date_time){
                    if(value.bg.Equals(localData.bg)){
                        if(value.update_time.Equals(localData.update_time)){
                            isDuplicate = true;
                            break;
                        }
                    }
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// Same window, matching on date_time and body_fat.
        /// </summary>
        private bool isDuplicateMeasureDtat(BodyFat value){
            var isDuplicate = false;
            var localDatas = localService.getMeasureValues<BodyFat>(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(10));
            foreach(var localData in localDatas){
                if(value.date_time == localData.date_time){
                    if(value.body_fat.Equals(localData.body_fat)){
                        isDuplicate = true;
                        break;
                    }
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// Same window, matching on date_time and temperature.
        /// </summary>
        private bool isDuplicateMeasureDtat(BodyTemperature value){
            var isDuplicate = false;
            var localDatas = localService.getMeasureValues<BodyTemperature>(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(10));
            foreach(var localData in localDatas){
                if(value.date_time == localData.date_time){
                    if(value.temperature.Equals(localData.temperature)){
                        isDuplicate = true;
                        break;
                    }
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// For steps the guid is parsed as a date and the window runs from one day before that date
        /// up to it; a match needs the same guid and step count, and DateTime.Parse throws when
        /// guid is not a date string.
        /// </summary>
        private bool isDuplicateMeasureDtat(Step value){
            var isDuplicate = false;
            var startDate = DateTime.Parse(value.guid);    
            var localDatas = localService.getMeasureValues<Step>(startDate.AddDays(-1), startDate);
            foreach(var localData in localDatas){
                if(value.guid == localData.guid){
                    if(value.step.Equals(localData.step)){
                        isDuplicate = true;
                        break;
                    }
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// 更新量測值，一次更新多個值
        /// </summary>
        /// <param name="values">資料集合，每個值需要有 id 類型，如果類型不合會導致 Fail</param>
        /// <param name="handler">變數處理</param>
        public void updateValues(IList<object> values, AppResultHandler handler){
            // Filters, writes locally, then pushes through syncData; the caller hears Success,
            // with a null result, only after the sync succeeds, and an exception while filtering
            // or writing also goes to Fail.
            try{
                var filteredDatas = filterDuplicateMeasureDtat(values);
                localService.updateValues(filteredDatas);
                syncData(new AppResultHandler{ Success = (x) => { // success
                    Success(handler, null);
                }, Fail = (ax) => {
                    Fail(handler, ax);
                }});
            }catch(Exception ex){
                Fail(handler, ex);
            }
        }

        /// <summary>
        /// Rejects the call without a token; the token is read again inside the task, so it
        /// reflects CurrentUser at the moment the task runs.
        /// </summary>
        public void setTimeSlot(string bg_id,string time_slot, AppResultHandler handler){
            if(CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token)){
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }
            Task.Factory.StartNew(() => {
                try{
                    var _token = CurrentUser.Token;
                    service.setTimeSlot(_token, bg_id, time_slot);
                    Success(handler, null);
                }catch(Exception ex){
                    handler.Fail(ex);
                }
            });
        }

		/// <summary>
		/// 將 QRCode 訊息轉換成量值
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="handler">Handler.</param>
		public void setMeasureValueFromJson(string json, AppResultHandler handler){
			// Parses one QR-code reading into measurement objects that share one new guid, an id
			// of "LOCAL-" plus that guid and model "QRCode", stores them, starts a sync and
			// reports the objects.
			Task.Factory.StartNew(() => {
				try{
					var _guid = System.Guid.NewGuid().ToString();
					var _id = string.Format ("LOCAL-{0}",_guid);
					var _model = "QRCode";

					IList<MeasureValue> filteredDatas = new List<MeasureValue>();

					MeasureQRCode measureData = JsonConvert.DeserializeObject<MeasureQRCode>(json);
					var dateTime = DateTime.Now;
					// The date string must match "yyyyMMdd HHmmss" and is read as local time; each
					// value below stores it converted to UTC.
					DateTime.TryParseExact(measureData.date, "yyyyMMdd HHmmss", null, System.Globalization.DateTimeStyles.AssumeLocal, out dateTime);
					switch(measureData.cmdtype){
					case "IW": // weight
						filteredDatas.Add(new Weight{ model = _model, id = _id ,guid = _guid, weight = measureData.weight, 
							date_time = dateTime.ToUniversalTime(), isSync = "false", model_number = measureData.imei});
						break;

					case "IBP": // blood pressure
						// A blood pressure reading with a zero systolic, diastolic or heart value
						// adds nothing; a valid one yields a BloodPressure and a Pulse with the
						// same id and guid.
						if(measureData.systolic == 0 || measureData.diastolic == 0 || measureData.heart == 0)
							break;

						filteredDatas.Add(new BloodPressure{ model = _model, id = _id ,guid = _guid, sys = measureData.systolic, 
							dia = measureData.diastolic, 	date_time = dateTime.ToUniversalTime(), isSync = "false", model_number = measureData.imei});
						filteredDatas.Add(new Pulse{ model = _model, id = _id ,guid = _guid, pulse = measureData.heart,
							date_time = dateTime.ToUniversalTime(), isSync = "false", model_number = measureData.imei});
						break;

					case "IBG": // blood sugar
						filteredDatas.Add(new BloodSugar{ model = _model, id = _id ,guid = _guid, bg = measureData.bloodglucose,
							timeSlot = queryQRCodeTimeSlotFormat(measureData.slot), 
							date_time = dateTime.ToUniversalTime(), isSync = "false", model_number = measureData.imei});
						break;

					case "IT": // body tempurature
						filteredDatas.Add(new BodyTemperature{ model = _model, id = _id ,guid = _guid, temperature = measureData.temperature, 
							date_time = dateTime.ToUniversalTime(), isSync = "false", model_number = measureData.imei});
						break;

					case "ISO": // spo2
						filteredDatas.Add(new Spo2{model = _model, id = _id ,guid = _guid, spo2 = measureData.spo2, pr = measureData.pr,
							date_time = dateTime.ToUniversalTime(), isSync = "false", model_number = measureData.imei});
						break;
					}

					// An unknown cmdtype or a rejected reading leaves the list empty, and the
					// empty list is still written, synced and reported as success.
					localService.updateValues(filteredDatas.ToList<object>());
					// No handler is passed, so the sync's outcome is not reported through this
					// call's handler.
					syncData(null);
					handler.Success(filteredDatas);
			
				}catch(Exception ex){
					handler.Fail(ex);
				}
			});
		}

		/// <summary>
		/// Queries the type of the QR code time slot format.
		/// </summary>
		/// <returns>The QR code time slot format.</returns>
		/// <param name="value">Value.</param>
		private string queryQRCodeTimeSlotFormat(string value){
			// Maps slot codes "1" to "8" to the time slot names that checkBG switches on; any
			// other code, null included, becomes "PRN".
			var _timeSlot = "";
			switch(value){
			case "1":
				_timeSlot = "AC_B";
				break;
			case "2":
				_timeSlot = "PC_B";
				break;
			case "3":
				_timeSlot = "AC0";
				break;
			case "4":
				_timeSlot = "AC_L";
				break;
			case "5":
				_timeSlot = "PC_L";
				break;
			case "6":
				_timeSlot = "HS";
				break;
			case "7":
				_timeSlot = "AC_D";
				break;
			case "8":
				_timeSlot = "PC_D";
				break;
			default:
				_timeSlot = "PRN";
				break;
			}
			return _timeSlot;
		}

        #region check conditions

        /// <summary>
        /// Returns conditions[i] for the first i where value is strictly below baselines[i], else
        /// the last condition: with baselines {60, 100}, 59 gives index 0, 60 up to 99.9 index 1,
        /// and 100 the last entry. conditions must be long enough for every baseline index, and NaN
        /// is below nothing, so it maps to the last entry unless the caller screens it out.
        /// </summary>
        private T check<T>(double value, T[] conditions, double[] baselines)
        {
            for(var index = 0; index < baselines.Length; index++)
            {
                if (value < baselines[index])
                {
                    return conditions[index];
                }
            }
            return conditions.Last();
        }

        /// <summary>
        /// Takes whichever of the systolic and diastolic conditions has the larger underlying
        /// integer value.
        /// </summary>
        public BloodPressureCondition check(BloodPressure value){
            var sysCondition = checkSYS(value);
            var diaCondition = checkDIA(value);
            return (BloodPressureCondition)Math.Max((int)sysCondition, (int)diaCondition);
        }

        /// <summary>
        /// An unmeasured reading grades as Unknown without consulting the standard; the same holds
        /// for checkDIA.
        /// </summary>
        public BloodPressureCondition checkSYS(BloodPressure value){
            if(!value.IsUnmeasured){
                return checkBPSYS(value.sys);    
            }else{
                return BloodPressureCondition.Unknown;
            }
        }

        public BloodPressureCondition checkDIA(BloodPressure value){
            if(!value.IsUnmeasured){
                return checkBPDIA(value.dia);    
            }else{
                return BloodPressureCondition.Unknown;
            }
        }

        public BloodSugarCondition check(BloodSugar value, User user){
            return checkBG(value.bg, value.timeSlot, user);
        }

        public StepCondition check(Step value, User user){
            return checkStep(value.step, user);
        }

        public BodyFatCondition check(BodyFat value, User user){
            return checkBodyFat(value.body_fat, user);
        }

        public BMICondition check(BMI value){
            return checkBMI(value.bmi);
        }

        public OffFatCondition check(OffFat value){
            return checkOffFat(value.offFat);
        }

        public BMRCondition check(BMR value){
            return checkBMR(value.bmr);
        }

        public MuscleRatioCondition check(MuscleRatio value){
            return checkMuscleRatio(value.muscle_ratio);
        }

        public PulseCondition check(Pulse value){
            return checkPulse(value.pulse);
        }

        public BodyTemperatureCondition check(BodyTemperature value){
            return checkBodyTemperature(value.temperature);
        }

        public WeightCondition check(Weight value, User user){
            return checkWeight(value.weight, user);
        }

        /// <summary>
        /// With no BloodPresureStandard or a NaN value the result is Normal; otherwise each
        /// standard row contributes its sys_base_line as one band edge, in row order.
        /// </summary>
        public BloodPressureCondition checkBPSYS(double value)
        {
            if(BloodPresureStandard == null)
                return BloodPressureCondition.Normal;
            
            double[] baselines = BloodPresureStandard.Select(s => s.sys_base_line).ToArray();
            if (double.IsNaN(value))
                return BloodPressureCondition.Normal;
            return this.check<BloodPressureCondition>(value, BPCONDITIONS, baselines);
        }

        /// <summary>
        /// Same banding as checkBPSYS, built from each row's dia_base_line.
        /// </summary>
        public BloodPressureCondition checkBPDIA(double value)
        {
            if(BloodPresureStandard == null)
                return BloodPressureCondition.Normal;

            double[] baselines = BloodPresureStandard.Select(s => s.dia_base_line).ToArray();
            if (double.IsNaN(value) || BloodPresureStandard == null)
                return BloodPressureCondition.Normal;
            return this.check<BloodPressureCondition>(value, BPCONDITIONS, baselines);
        }

        /// <summary>
        /// Picks the ac or pc baseline column of BloodSugarStandard by time slot, with any slot
        /// outside the listed pc names using ac; a custom baseline on the user, when set and not
        /// NaN, is appended as one more edge and switches to BGCONDITIONS_CUSTOM. user must not be
        /// null, since its custom baseline is read.
        /// </summary>
        public BloodSugarCondition checkBG(double value, string timeSlot, User user)
        {
            IList<double> baselines = null;
            var conditions = BGCONDITIONS;
			var condition  = BloodSugarCondition.Normal;
			if(BloodSugarStandard == null)
				return condition;

            switch (timeSlot)
            {
                case "BEFORE_METAL":
                case "AC_B":
                case "AC_D":
                case "AC_L":
                    baselines = BloodSugarStandard.Select(v => v.ac_base_line).ToList();
                    if (user.CustomBloodSugarBaseline != null && !double.IsNaN(user.CustomBloodSugarBaseline.ac_base_line))
                    {
                        baselines.Add(user.CustomBloodSugarBaseline.ac_base_line);
                        conditions = BGCONDITIONS_CUSTOM;
                    }
                    condition = this.check<BloodSugarCondition>(value, conditions, baselines.ToArray());
                    break;
                case "AFTER_METAL":
                case "PC_B":
                case "PC_D":
                case "PC_L":
                    baselines = BloodSugarStandard.Select(v => v.pc_base_line).ToList();
                    if (user.CustomBloodSugarBaseline != null && !double.IsNaN(user.CustomBloodSugarBaseline.pc_base_line))
                    {
                        baselines.Add(user.CustomBloodSugarBaseline.pc_base_line);
                        conditions = BGCONDITIONS_CUSTOM;
                    }
                    condition = this.check<BloodSugarCondition>(value, conditions, baselines.ToArray());
                    break;
                case "AC0":
                case "PRN":
                default:
                    baselines = BloodSugarStandard.Select(v => v.ac_base_line).ToList();
                    if (user.CustomBloodSugarBaseline != null && !double.IsNaN(user.CustomBloodSugarBaseline.ac_base_line))
                    {
                        baselines.Add(user.CustomBloodSugarBaseline.ac_base_line);
                        conditions = BGCONDITIONS_CUSTOM;
                    }
                    condition = this.check<BloodSugarCondition>(value, conditions, baselines.ToArray());
                    break;
            }
            return condition;
        }

        /// <summary>
        /// Steps get a single edge, the user's StepBaseline or 8000 when it is NaN: 7999 takes the
        /// first condition, 8000 or more the last.
        /// </summary>
        public StepCondition checkStep(double value, User user)
        {
            if (double.IsNaN(value))
                return StepCondition.Normal;
            
            var stepBaseline = retriveStepBaseline(user);
            return this.check<StepCondition>(value, STEPCONDITIONS, stepBaseline);
        }

        /// <summary>
        /// Bands come from the user's age and gender; a gender other than Female or Male yields no
        /// bands and so Normal.
        /// </summary>
        public BodyFatCondition checkBodyFat(double value, User user)
        {
            if(double.IsNaN(value))
                return BodyFatCondition.Normal;
            
            var bodyFatBaseline = retriveBodyFatBaseline(user);
            if (bodyFatBaseline == null)
                return BodyFatCondition.Normal;
            return this.check<BodyFatCondition>(value, BODYFATCONDITIONS, bodyFatBaseline);
        }

        /// <summary>
        /// BMI, OffFat, BMR and muscle ratio are always graded Normal, whatever the value.
        /// </summary>
        public BMICondition checkBMI(double value)
        {
            return BMICondition.Normal;
        }

        public OffFatCondition checkOffFat(double value)
        {
            return OffFatCondition.Normal;
        }

        public BMRCondition checkBMR(double value)
        {
            return BMRCondition.Normal;
        }

        public MuscleRatioCondition checkMuscleRatio(double value)
        {
            return MuscleRatioCondition.Normal;
        }

        public PulseCondition checkPulse(double value)
        {
            // Fixed edges: below 60 takes the first condition, 60 up to just under 100 the second,
            // 100 and above the last.
            var defaultPulse = new double[] { 60, 100 };
            if (double.IsNaN(value))
                return PulseCondition.Normal;
            return this.check<PulseCondition>(value, PULSECONDITIONS, defaultPulse);
        }

        public BodyTemperatureCondition checkBodyTemperature(double value)
        {
            // Fixed edges: below 35.7 first, 35.7 up to just under 37.9 second, 37.9 and above
            // last.
            var defaultBT = new double[] { 35.7, 37.9 };
            if (double.IsNaN(value))
                return BodyTemperatureCondition.Normal;
            return this.check<BodyTemperatureCondition>(value, BODYTEMPCONDITIONS, defaultBT);
        }

        /// <summary>
        /// Grades weight by BMI using the profile height in centimetres; user.Profile must not be
        /// null. With 172 cm, 70 kg gives 70 / 29584 × 10000 ≈ 23.66, rounded to 23.7, which is
        /// below 24 and takes the second condition.
        /// </summary>
        public WeightCondition checkWeight(double value, User user)
        {
            // Used when the profile has no usable height entry.
            var height = (double)172;
            double parsedHeight;
            if (user.Profile.ContainsKey("height") && double.TryParse(user.Profile["height"], out parsedHeight) && parsedHeight > 0)
                height = parsedHeight;
            // Rounding to one decimal happens before banding, so 23.96 becomes 24.0 and lands in
            // the third band; 30.01 and above takes the last.
            var bmi = Math.Round(value / (height * height) * 10000, 1);
            var weightBaseline = new double[] { 18.5, 24, 30.01 };
            if (double.IsNaN(value))
                return WeightCondition.Normal;
            return this.check<WeightCondition>(bmi, WEIGHTCONDITIONS, weightBaseline);
        }





        /// <summary>
        /// Female edges are 17 and 25 under age 30, then 17 and 30; male edges are 14 and 20, then
        /// 14 and 25; any other gender returns null.
        /// </summary>
        private double[] retriveBodyFatBaseline(User owner)
        {
            //依年齡及性別所分類的標準值
            double[] baseline = null;

            int age = owner.Age;
            UserGender gender = owner.Gender;

            switch (gender )
            {
                case UserGender.Female:
                    if (age < 30)
                    {
                        baseline = new double[] { 17, 25 };
                    }
                    else
                    {
                        baseline = new double[] { 17, 30 };
                    }
                    break;
                case UserGender.Male:
                    if (age < 30)
                    {
                        baseline = new double[] { 14, 20 };
                    }
                    else
                    {
                        baseline = new double[] { 14, 25 };
                    }
                    break;
            }

            return baseline;
        }

        /// <summary>
        /// Returns a one-element array read by both checkStep and describeStep.
        /// </summary>
        private double[] retriveStepBaseline(User owner)
        {
            var defaultStep = double.IsNaN(owner.StepBaseline) ? 8000 : owner.StepBaseline;
            return new double[] { defaultStep };
        }

        #endregion

        #region user messages
        /// <summary>
        /// Picks the normal or fat message and formats it with the upper body-fat edge truncated to
        /// int, e.g. 25 for a man aged 35; a user with no bands gets 0.
        /// </summary>
        public string describeCondition(BodyFatCondition condition, User user)
        {
            string result = condition == BodyFatCondition.Normal ? lang("MSG_BODYFAT_NORMAL") : lang("MSG_BODYFAT_FAT");

            int bodyFatBaseline = (int)(retriveBodyFatBaseline(user) ?? new double[0]).LastOrDefault(); 

            return String.Format(result, bodyFatBaseline);
        }

        /// <summary>
        /// Formats STEP_GOAL with the same step target that checkStep grades against.
        /// </summary>
        public string describeStep(User user){
            double[] stepBaseline = retriveStepBaseline(user);
            return string.Format(lang("STEP_GOAL"), stepBaseline.Last());
        }

        #endregion
        #region colors
        /// <summary>
        /// Each color helper grades the value with its check method and passes the resulting
        /// condition to the color overload for that enum.
        /// </summary>
        public string colorSYS(BloodPressure value)
        {
            return this.color(this.checkSYS(value));
        }

        public string colorDIA(BloodPressure value)
        {
            return this.color(this.checkDIA(value));
        }

        public string color(BloodPressure value)
        {
            return this.color(this.check(value));
        }

        /// <summary>
        /// The forHome helpers do the same through the colorforHome overloads.
        /// </summary>
        public string colorSYSforHome(BloodPressure value)
        {
            return this.colorforHome(this.checkSYS(value));
        }

        public string colorDIAforHome(BloodPressure value)
        {
            return this.colorforHome(this.checkDIA(value));
        }

        public string colorforHome(BloodSugar value, User user)
        {
            return this.colorforHome(this.check(value, user));
        }

        // 心率 lineardient
        public string colorforHome(Pulse value)
        {
            return this.colorforHome(this.check(value));
        }

        /// <summary>
        /// checkBMI always returns Normal, so this always yields "#4dbc00".
        /// </summary>
        public string colorforHome(BMI value)
        {
            return this.colorforHome(this.check(value));
        }

        public string colorforHome(BodyFat value, User user){
            return this.colorforHome(this.check(value, user));
        }


        public string colorforHome(BodyTemperature value)
        {
            return this.colorforHome(this.check(value));
        }

        public string colorforHome(Weight value, User user)
        {
            return this.colorforHome(this.check(value, user));
        }

        /// <summary>
        /// Maps each pulse condition to a hex color; any value without a case returns "#FFFFFF".
        /// </summary>
        public string colorforHome(PulseCondition condition)
        {
            switch (condition)
            {
                case PulseCondition.Slow:
                    return "#108faa";
                case PulseCondition.Normal:
                    return "#4dbc00";
                case PulseCondition.Fast:
                    return "#f01d85";
                default:
                    return "#FFFFFF";
            }
        }

        public string colorforHome(BMICondition condition)
        {
            switch (condition)
            {
                case BMICondition.Slim:
                    return "#108faa";
                case BMICondition.Normal:
                    return "#4dbc00";
                case BMICondition.OverWeight:
                    return "#fe6622";
                case BMICondition.Fat:
                    return "#f01d85";
                default:
                    return "#FFFFFF";
            }
        }

        /// <summary>
        /// Only Normal and Fat have colors; any other value returns "#FFFFFF".
        /// </summary>
        public string colorforHome(BodyFatCondition condition)
        {
            switch (condition)
            {
                case BodyFatCondition.Normal:
                    return "#4dbc00";
                case BodyFatCondition.Fat:
                    return "#f01d85";
                default:
                    return "#FFFFFF";
            }
        }

        public string colorforHome(BodyTemperatureCondition condition)
        {
            switch (condition)
            {
                case BodyTemperatureCondition.Low:
                    return "#108faa";
                case BodyTemperatureCondition.Normal:
                    return "#4dbc00";
                case BodyTemperatureCondition.High:
                    return "#f01d85";
                default:
                    return "#FFFFFF";
            }
        }

        public string colorforHome(WeightCondition condition)
        {
            switch (condition)
            {
                case WeightCondition.Slim:
                    return "#108faa";
                case WeightCondition.Normal:
                    return "#4dbc00";
                case WeightCondition.OverWeight:
                    return "#fe6622";
                case WeightCondition.Fat:
                    return "#f01d85";
                default:
                    return "#FFFFFF";
            }
        }

        public string color(BloodSugar value, User user)
        {
            return this.color(this.check(value, user));
        }

        /// <summary>
        /// check(BMI) is always Normal, and likewise for OffFat and BMR below, so these always pass
        /// Normal to color.
        /// </summary>
        public string color(BMI value)
        {
            return this.color(this.check(value));
        }



        public string color(OffFat value)
        {
            return this.color(this.check(value));
        }

        public string color(BMR value)
        {
            return this.color(this.check(value));
        }
        #endregion
    }
}
