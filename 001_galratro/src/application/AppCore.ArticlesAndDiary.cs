/*
 * Gives the app core's device, article, settings, health diary and weather operations. Most public
 * operations check that a user is logged in, run the remote `service` call on a
 * `Task.Factory.StartNew` task, and report the outcome only through the caller's
 * `AppResultHandler`. The local list `_connectedLocalDevices` is loaded from `localService` and
 * the remote list `_connectedRemoteDevices` from `service`. `flowMergeConnectedDevices` then joins
 * both into `_connectedDevices`, and `_syncConnectedDeviceValues` walks that merged list. Sync
 * progress is kept per key through `timeConfig`, which reads and writes times in the same string
 * config store as the other typed config helpers. Diary edits are written locally as unsynced
 * first; `diaries` and `getHealthDiaryById` later merge remote copies with local ones.
 */
using galratro.domain;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Net.Http.Headers;
using System.Collections;
using System.Linq;

namespace galratro.application
{
	public abstract partial class AppCore
	{
		#region device

        #region CMP接口

    
        /// <summary>
        /// Reads `CurrentUser` inside the task without a login check first, so a missing user ends
        /// in `handler.Fail` through the catch. The result is delivered on the background task, not
        /// on the calling thread.
        /// </summary>
        public void getMSISDN(string deviceId, AppResultHandler handler)
        {
            Task.Factory.StartNew(() => {
                try {
                    var token = CurrentUser.Token;
                    
                    var result = service.getMSISDN(token, deviceId);
                    
                    handler.Success(result);
                }
                catch (Exception ex) {
                    handler.Fail(ex);
                }
            });
        }

        /// <summary>
        /// Builds a fresh CMP credential for each call. `transaction_id` is `CMP_APP_ID`, then the
        /// local time as yyyyMMddHHmmss, then `index` padded to eight digits (index 42 gives
        /// 00000042). Two calls in the same second with the same index therefore produce the same
        /// transaction id.
        /// </summary>
        public void getCardInfoAndStatus(int index, string msidn, AppResultHandler handler) {
			Task.Factory.StartNew(()=>{
				string token = string.Empty;
                // Fixed interface code that is sent unchanged with this request.
                string interface_code  = "000000000076";

				try{
                    //生成TOKEN串  
                    var transaction_id = CMP_APP_ID + DateTime.Now.ToString("yyyyMMddHHmmss") + index.ToString("00000000");
					// The token covers the app id, the secret text and the transaction id, so it
					// must be computed after `transaction_id` and is valid only for that id.
					token = CaculateCMPToken(CMP_APP_ID + "YOUR_CMP_APP_SECRET" + transaction_id);
                    
                    var result = service.getCardInfoAndStatus(CMP_APP_ID, interface_code, transaction_id,token,msidn);

					handler.Success(result);
				}
				catch(Exception ex){
					// Goes through the class's `Fail` helper rather than calling `handler.Fail`
					// directly as `getMSISDN` does.
					Fail(handler,ex);
                }
			});
            
		}

		/// <summary>
		/// Uses the same transaction-id and token scheme as `getCardInfoAndStatus`; only the
		/// interface code and the service call differ.
		/// </summary>
		public void getGprsUsageInfoSinglePre(int index, string msidn, AppResultHandler handler) {
			Task.Factory.StartNew(()=>{
				string token = string.Empty;
                string interface_code  = "000000000077";

				try{
                    //生成TOKEN串  
                    var transaction_id = CMP_APP_ID + DateTime.Now.ToString("yyyyMMddHHmmss") + index.ToString("00000000");
					token = CaculateCMPToken(CMP_APP_ID + "YOUR_CMP_APP_SECRET" + transaction_id);
                    
                    var result = service.getGprsUsageInfoSinglePre(CMP_APP_ID, interface_code, transaction_id,token,msidn);

					handler.Success(result);
				}
				catch(Exception ex){
					Fail(handler,ex);                        
                }
			});
            
		}

       
        /// <summary>
        /// Uses the same credential scheme but sends no MSISDN, so the query is not tied to one
        /// card.
        /// </summary>
        public void getEcCardLifeCyleStatistics(int index,  AppResultHandler handler) {
			Task.Factory.StartNew(()=>{
				string token = string.Empty;
                string interface_code  = "000000000203";

				try{
                    //生成TOKEN串  
                    var transaction_id = CMP_APP_ID + DateTime.Now.ToString("yyyyMMddHHmmss") + index.ToString("00000000");
					token = CaculateCMPToken(CMP_APP_ID + "YOUR_CMP_APP_SECRET" + transaction_id);
                    
                    var result = service.getEcCardLifeCyleStatistics(CMP_APP_ID, interface_code, transaction_id,token);

					handler.Success(result);
				}
				catch(Exception ex){
					Fail(handler,ex);                        
                }
			});
            
		}

        #endregion

        #region omron blood pressure state manager


        /// <summary>
        /// Joins the two values as query-style pairs, e.g. serialId A1 and userId 7 give
        /// "serialId=A1&amp;userId=7". The values are inserted without escaping, so an &amp; or =
        /// inside them changes how the string splits.
        /// </summary>
        public static string generateOmronConnectionString(string serialId, string userId)
        {
            return string.Format("serialId={0}&userId={1}", serialId, userId);
        }
        public bool getStepDeviceStartState()
        {
            
            // Compares the enum values as integers: any source numbered above `none` counts as
            // started, and `none` itself gives false.
            return (int)CurrentUser.StepCounterSource > (int)StepDeviceSource.none;
            
        }




        #endregion

        #region sync
        /// <summary>
        /// 同步从蓝牙设置中传递出来的设备量测值
        /// </summary>
        private void _syncConnectedDeviceValues()
        {
            // Builds a handler for every device, but only the `SOFT_COUNTER` device starts a
            // query; other devices are passed over.
            foreach (var device in _connectedDevices)
            {

                // On success this handler stores the values with duplicates filtered out, records
                // the sync time, refreshes `StepByToday` and then starts `syncData`.
                var localHandler = new AppResultHandler<IEnumerable<MeasureValue>>()
                {
                    Success = (result) =>
                    {
                        try
                        {
                            // `OfType` drops nulls and anything that is not a `MeasureValue`
                            // before the duplicate filter runs.
                            var vals = result.OfType<MeasureValue>().ToList();

                            var lmeasureValues = filterDuplicateMeasureDtat(vals.ToList<object>());
                            localService.updateValues(lmeasureValues);
                            // Stamps "GalraTroStepCounter" with the current time before `syncData`
                            // runs, so later reads of that key see this run.
                            timeConfig("GalraTroStepCounter", DateTime.Now);

                            //同步今日
                            foreach (var oitem in lmeasureValues)
                            {
                                if (oitem is Step)
                                {
                                    var vitem = oitem as Step;
                                    // A step's guid is compared with today's date as yyyy-MM-dd.
                                    // If several steps match, the last one in the list becomes
                                    // `StepByToday`.
                                    if (((Step)oitem).guid == DateTime.Now.ToString(@"yyyy-MM-dd"))
                                        StepByToday = vitem;
                                }
                            }
                            // Passes no handler, so the caller is not told when the follow-up sync
                            // ends.
                            syncData(null);
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged and not rethrown, so whatever invoked this
                            // callback never sees them.
                            log(ex.Message, "_syncConnectedDeviceValues", ex.StackTrace);
                        }
                    },
                    Fail = (ex) =>
                    {
                        log(ex.Message, "_syncConnectedDeviceValues", ex.StackTrace);
                    }
                };

                // 虛擬裝置
               
                if (device.id == DeviceIdentifier.SOFT_COUNTER)
                {
                    log("Sync GalraTroStepCounter");
                    var helper = newSoftwareStepMeterHelper();
                    DateTime startDateTime = timeConfig("GalraTroStepCounter");

                        // The time read from config just above is replaced here. The query always
                        // runs from local midnight six days back up to now, which covers seven
                        // calendar days including today.
                        DateTime endDateTime = DateTime.Now;
                        DateTime time = DateTime.Today;
                        time = time.AddDays(-6);
                        // `DateTime.Today` already has Local kind, so `ToLocalTime` leaves this
                        // value unchanged.
                        startDateTime = time.ToLocalTime();

                    // A new helper is created for each sync and is released right after
                    // `queryValues` returns.
                    helper.initialize(null);
                    helper.queryValues(startDateTime, endDateTime, localHandler);
                    helper.release();

                }
            }
        }

        /// <summary>
        /// BLE概念：BLE分三種，監看(Watch列表，而非手機藍牙已配對裝置，)、廣播、配對 。 
        /// 監看中的裝置發送出『廣播』，這個概念像是優惠訊息。
        /// 過去：我產出一個BLE ，只要經過我的地盤我一定看到。
        /// 現在：在藍牙裝置列表中如果沒有它，我就看不到。
        /// </summary>
        private void _syncConnectedBLEDevice(object sender, Device device)
        {
            // Signals `WillSyncData` before any time window is worked out or the device is
            // touched.
            on(this.WillSyncData);
            // The last-sync time is keyed by `connect_code`; devices with a null code all share
            // the "" key.
            var key = device.connect_code ?? "";
            var startDateTime = timeConfig(key);
            // Looks back at most three months. A device last synced a year ago, or never synced
            // (`timeConfig` then returns the 1970 epoch), starts three months before now.
            if (startDateTime < DateTime.Now.AddMonths(-3))
            {   //每次最多处理3個月
                startDateTime = DateTime.Now.AddMonths(-3);
            }
            DateTime endDateTime = DateTime.Now;

           
            _blehelper.initialize(device);
            // The query end is padded by ten hours. The stored sync time is the unpadded
            // `endDateTime`, though.
            _blehelper.queryValues(startDateTime, endDateTime.AddHours(10), new AppResultHandler<IEnumerable<MeasureValue>>()
            {
                Success = (result) =>
                {
                    var valuelist = new List<MeasureValue>();

                    try
                    {

                        // Takes the single newest reading by `date_time`; an empty result gives
                        // null and nothing is stored.
                        var lastValueMeasure = result.ToList().OrderByDescending(p => p.date_time).FirstOrDefault();
                        // A blood pressure or pulse reading pulls in every value sharing its guid,
                        // so the pair is stored together. Any other type stores only that newest
                        // reading, and older values in the window are not kept.
                        if ((lastValueMeasure is BloodPressure) || (lastValueMeasure is Pulse))
                        {
                            //拿到血压或心率后表示这两个量测值是成对的(Sakar BLE傳來心率值會大於血壓值所以特別過濾出Pulse、BloodPress)
                            valuelist = result.ToList().Where(p => p.guid == lastValueMeasure.guid).ToList();
                        }
                        else if (lastValueMeasure != null)
                        {
                            valuelist.Add(lastValueMeasure);
                        }
                        // Groups by runtime type so that each `updateValues` call receives values
                        // of a single type.
                        foreach (var measureGroup in valuelist.GroupBy(v => v.GetType()))
                        {
                            if (measureGroup.Count() != 0)
                            {
                                localService.updateValues(measureGroup.ToList<object>());
                            }
                        }
                        // The sync time moves forward only when storing succeeded; after an
                        // exception the next run starts again from the old time.
                        timeConfig(key, endDateTime);
                    }
                    catch (Exception ex)
                    {
                        log(ex.Message, "_syncConnectedBLEDevice", ex.StackTrace);
                    }

                    // 释放连接
                    _blehelper.release();
                    // Reports whatever `valuelist` holds: empty when nothing was selected, or the
                    // selected values even if storing them threw.
                    SyncDeviceSuccess(valuelist);


                },
                Fail = (ex) =>
                {
                    log(ex.Message, "_syncConnectedBLEDevice", ex.StackTrace);
                    // 释放连接
                    _blehelper.release();
                    // Leaves the stored sync time unchanged, so the same window is queried again
                    // next time.
                    SyncDeviceFail(ex);
                }
            });
        }


        #endregion

        #region connected devices flow

        private  void flowMergeConnectedDevices()
        {
            // Holding the write lock across the clear and both adds keeps readers that take the
            // lock from seeing a half-built list. Remote devices come first, then local ones, and
            // duplicates are kept.
            _deviceListLock.EnterWriteLock();
            _connectedDevices.Clear();
            foreach (var item in _connectedRemoteDevices)
                _connectedDevices.Add(item);
            foreach (var item in _connectedLocalDevices)
                _connectedDevices.Add(item);
            _deviceListLock.ExitWriteLock();
        }

        private  void flowRetriveRemoteConnectedDevices()
        {
            // With no user there is no token, so the remote list is left as it is.
            if (CurrentUser == null)
            {
                log("skipped when no current user.", "flowRetriveRemoteConnectedDevices", "CurrentUser = null.");
                return;
            }


            IList<Device> l = null;
            try
            {
                
                
                l = service.getUserEquipment(this.CurrentUser.Token);
                // The list is cleared only after the service call returns, so a failed call keeps
                // the previous remote devices.
                _connectedRemoteDevices.Clear();
                _connectedRemoteDevices.AddRange(l);
            }
            catch (Exception ex)
            {
                log(ex.Message, "retriveRemoteConnectedDevices", ex.StackTrace);
            }
        }

        private void flowSyncWatchList()
        {
            // Only helpers that support a watch list get one. It is a new list holding just the
            // local devices that use `P_FORA_BLE`.
            if (_blehelper is ISupportWatchList)
            {
                // 把數據庫存取的項目轉到記憶體中
                ((ISupportWatchList)_blehelper).WatchList = _connectedLocalDevices.Where(d => d.protocol == Protocol.P_FORA_BLE).ToList();
            }


        }
        private void flowRetriveLocalConnectedDevices()
        {
            try
            {
                // Fetching before clearing means a failed read leaves the earlier in-memory list
                // intact.
                var l = localService.getLocalConnectedDevices();
                _connectedLocalDevices.Clear();
                _connectedLocalDevices.AddRange(l);

                // Refreshes the watch list straight after loading so the BLE helper matches the
                // local devices just read.
                flowSyncWatchList();
            }

            catch (Exception ex)
            {
                log(ex.Message, "retriveLocalConnectedDevices", ex.StackTrace);
            }
        }

        private void flowStoreLocalConnectedDevices()
        {
            try
            {
                // Writes the whole in-memory local list back to the store.
                localService.updateLocalConnectedDevices(_connectedLocalDevices);
            }
            catch (Exception ex)
            {
                log(ex.Message, "retriveLocalConnectedDevices", ex.StackTrace);
            }
        }
        #endregion

        #endregion

        #region share

		public void categories(string parent, AppResultHandler handler){
			// This check runs on the caller's thread, so this failure is reported synchronously;
			// all later outcomes arrive from the background task.
			if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token)) {
				handler.Fail(new Exception("Current user hasn't login yet."));
				return;
			}

			Task.Factory.StartNew(() => {
                try {
                    var token = CurrentUser.Token;

                    var result = service.getArticleType(token, parent);
                    // Reports through the class's `Success` helper, while the other article
                    // methods call `handler.Success` directly.
                    Success(handler,result);
                }
                catch (Exception ex) {
                    handler.Fail(ex);
                }
            });
					
		}
        /// <summary>
        /// `pageIndex` is sent as text.
        /// </summary>
        public void articles(string parent,string category, int pageIndex, CancellationToken cancelToken, AppResultHandler handler)
        {
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;

                    var result = service.getArticleList(token, parent, category, pageIndex.ToString());
                    handler.Success(result);
                }
                catch (Exception ex)
                {
                    handler.Fail(ex);
                }
            },cancelToken);
        }


       
        /// <summary>
        /// 前端会决定那些内容可用那些不可以。。需要的基本信息后端会提供.
        /// </summary>
        public void article(string articleId, string article_origin ,AppResultHandler handler){
            // Same login guard as the other article calls; `article_origin` is passed through to
            // the service as given.
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;

                    var result = service.getArticleContent(token, articleId,article_origin);
                    handler.Success(result);
                }
                catch (Exception ex)
                {
                    handler.Fail(ex);
                }
            });

        }

		/// <summary>
		/// Success carries no payload because the service call returns nothing.
		/// </summary>
		public void like(string articleId, string article_origin, AppResultHandler handler){
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;
                    
                    service.setFavorite(token, articleId, article_origin);
                    
                    handler.Success(null);
                }
                catch (Exception ex)
                {
                    handler.Fail(ex);
                }
            });
		}
		public void unlike(string articleId, string article_origin, AppResultHandler handler){
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;
                    
                    // Mirror of `like`: the same arguments are sent to `removeFavorite`.
                    service.removeFavorite(token, articleId, article_origin);
                    
                    handler.Success(null);
                }
                catch (Exception ex)
                {
                    handler.Fail(ex);
                }
            });
		}

		public void favorites(string parent, AppResultHandler handler){
			if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;
                    
                    // `parent` limits the favorites to that parent, as it does for `categories`.
                    var result = service.getFavoriteList(token, parent);
                    
                    handler.Success(result);
                }
                catch (Exception ex)
                {
                    handler.Fail(ex);
                }
            });
		}

        public void share(string articleId, string article_origin, List<User> dest, string message, AppResultHandler handler)
        {
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Builds a comma-separated list of Hids: Hids 3 and 8 give "3,8,", and the
                    // `Substring` below trims the final comma to give "3,8". An empty list makes
                    // the `Substring` length -1, which throws `ArgumentOutOfRangeException`, and
                    // that ends in `handler.Fail`.
                    string hids = "";
                    foreach (var u in dest)
                    {
                        hids += u.Hid + ",";
                    }

                    var token = CurrentUser.Token;

                    service.shareArticle(token, articleId,article_origin, hids.Substring(0, hids.Length - 1), message);

                    handler.Success(null);
                }
                catch (Exception ex)
                {
                    handler.Fail(ex);
                }
            });
        }

        #endregion

        #region config

        public DateTime timeConfig(string key)
        {
            double second;
            // The stored text is the number written by `datetimeToDB`. A missing or unparsable
            // value falls back to the Unix epoch in local time, which callers treat as never
            // synced.
            if (double.TryParse(localService.getConfigValue(key), out second))
                return datetimeFromDB(second);
            else
                return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
        }
        public DateTime timeConfig(string key, DateTime value)
        {
            // Saves the time as the text of its database number; returning `value` lets callers
            // assign and store in one step.
            localService.setConfigValue(key, datetimeToDB(value).ToString());
            return value;
        }

        public string stringConfig(string key)
        { 
            // A missing key is first seeded with "" and then read again, so the key exists
            // afterwards.
            if(localService.getConfigValue(key) == null)
                stringConfig(key, "");
            return localService.getConfigValue(key);
        }
        public string stringConfig(string key, string value)
        {
            localService.setConfigValue(key, value);
            return value;
        }

        public double doubleConfig(string key)
        {

            // A missing key is seeded with 0. A stored value that is not a number makes
            // `double.Parse` throw `FormatException`.
            if (localService.getConfigValue(key) == null)
                doubleConfig(key, 0);
            return double.Parse(localService.getConfigValue(key));
        }
        public double doubleConfig(string key, double value)
        {
            localService.setConfigValue(key, value.ToString());
            return value;
        }

        public bool boolConfig(string key)
        {
            // A missing key is seeded with "False". `bool.Parse` accepts "True" or "False" in any
            // case; any other stored text throws.
            if (localService.getConfigValue(key) == null)
                boolConfig(key, false);
            return bool.Parse(localService.getConfigValue(key));
        }
           
        public bool boolConfigNullIsTrue(string key)
        {
            // Same as `boolConfig`, but a missing key is seeded as true through the shared setter.
            if (localService.getConfigValue(key) == null)
                boolConfig(key, true);
            return bool.Parse(localService.getConfigValue(key));
        }

        public bool boolConfig(string key, bool value)
        {
            localService.setConfigValue(key, value.ToString());
            return value;
        }

        #endregion

        #region 健康日記
        /// <param name="diary">updateDiary时的diary_id是临时ID: 本地创建一个Guid</param>
        public void updateDiary(HealthDiary diary, User owner, AppResultHandler handler)
        {
            try
            {
                // Marking the diary unsynced and stamping a UTC update time lets the later merges
                // tell this local edit apart from the remote copy.
                diary.isSync = "false";
                diary.update_time = DateTime.Now.ToUniversalTime();
                //BP等特殊日记不再修改时改变其类别，其它可以
                if (diary.state == null)
                    diary.state = "default";

                // Runs synchronously on the caller's thread and stores the diary under the given
                // owner.
                localService.setValue(HealthDiary.toDiaryData(owner, diary));
                // The linked measurement is touched only when the reference carries a guid.
                if (diary.reference != null && !string.IsNullOrEmpty(diary.reference.guid)) {
                    updateMeasureValue(diary);
                }
                saveHealthPhoto(diary, handler);
                syncData(handler);

            }
            catch (Exception ex)
            {
                // Catches local store errors as well as errors thrown by the photo or sync step.
                handler.Fail(ex);
            }
        }

        public void deleteDiary(HealthDiary diary, AppResultHandler handler)
        {
            try
            {
                // A soft delete: the row stays with state "deleted" and is marked unsynced so that
                // the next sync carries the deletion. It is stored under `CurrentUser`, not under
                // a passed-in owner.
                diary.state = "deleted";
                diary.update_time = DateTime.Now.ToUniversalTime();
                diary.isSync = "false";

                localService.setValue(HealthDiary.toDiaryData(CurrentUser, diary));
                // With state now "deleted", `updateMeasureValue` clears the diary link on the
                // referenced measurement.
                if (diary.reference != null && !string.IsNullOrEmpty(diary.reference.guid)){
                    updateMeasureValue(diary);
                }
                syncData(handler);
            }
            catch (Exception ex)
            {
                handler.Fail(ex);
            }
        }

        /// <summary>
        /// `reference_kind` selects one of three measurement types. The matching record gets the
        /// diary id when the diary state is "default" and an empty id otherwise, and is marked
        /// unsynced. Example: deleting a diary that references BLOOD_SUGAR clears that reading's
        /// `diary_id`. Unknown kinds, or a guid with no stored record, write nothing.
        /// </summary>
        private void updateMeasureValue(HealthDiary diary)
        {

            MeasureValue item = null;
            if (diary.reference_kind == "BLOOD_PRESSURE")
            {
                var d = localService.getMeasureValues<BloodPressure>(diary.reference.guid).FirstOrDefault();
                if (d != null)
                {
                    d.diary_id = diary.state == "default" ? diary.diary_id : string.Empty;
                    d.isSync = "false";
                }
                item = d;
            }
            if (diary.reference_kind == "BLOOD_SUGAR")
            {
                var d = localService.getMeasureValues<BloodSugar>(diary.reference.guid).FirstOrDefault();
                if (d != null)
                {
                    d.diary_id = diary.state == "default" ? diary.diary_id : string.Empty;
                    d.isSync = "false";
                }
                item = d;
            }

            if (diary.reference_kind == "PULSE")
            {
                var d = localService.getMeasureValues<Pulse>(diary.reference.guid).FirstOrDefault();
                if (d != null)
                {
                    d.diary_id = diary.state == "default" ? diary.diary_id : string.Empty;
                    d.isSync = "false";
                }
                item = d;
            }
            if (item != null)
            {
                localService.setValue(item);
            }
        }
        public void diaries(User owner, string type, int page, AppResultHandler handler)
        {
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;

                    IList<HealthDiary> remote = new List<HealthDiary>();
                    IList<HealthDiary> local = new List<HealthDiary>();
                    IList<LDiaryData> weekDiaryDatas = new List<LDiaryData>();
                    // Loads the owner's local page first so that each remote diary can be matched
                    // against it by `diary_id`.
                    foreach(var l in localService.getHealthDiary(owner, page)){
                        local.Add(HealthDiary.fromDiaryData(l));
                    }

                    {
                        //首先取近本周本地的，然后是远程的，最后是从新设置isSync字段，本地离线的优先级更高。
                        foreach (var item in service.getHealthDiary(token, owner.Hid, type, PAGE_SIZE.ToString(), page.ToString())){
                            // Remote copies are marked synced because they come straight from the
                            // server.
                            item.isSync = "true";
                            // When a diary exists both locally and remotely, an unsynced local
                            // copy wins; otherwise the copy with the later date_time wins, and a
                            // tie goes to the remote copy.
                            var dup = local.Where(p => p.diary_id == item.diary_id).FirstOrDefault();
                            if(dup != null){

                            if( item.date_time < dup.date_time || dup.isSync == "false"){
                                remote.Add(dup);
                                
                            }else{
                                remote.Add(item);
                            }
                            }else{
                                // Remote diaries with no local match are added as they are. Local
                                // diaries missing from this remote page are not added to the
                                // result.
                                remote.Add(item);
                            }
                        }
                    }

                    // Newest first by `date_time`.
                    remote = remote.OrderByDescending(o => o.date_time).ToList();
                    //不管有没有下载成功都要存储本次取得的数据。
                    foreach (var item in remote){

                        var w = HealthDiary.toDiaryData(owner, item);
                        // Copies the merged sync flag, state and update time onto the stored row
                        // after the conversion.
                        w.isSync =  item.isSync;
                        w.state = item.state;
                        w.update_time = item.update_time;

                        weekDiaryDatas.Add(w);
                    }
                    // Stores every merged diary, including deleted ones, before the list is
                    // filtered for the caller.
                    localService.updateValues(weekDiaryDatas.Cast<object>().ToList());

                    // Deleted diaries are dropped only from the returned list.
                    remote = remote.Where(p=>p.state == "default").ToList();
                    // Types other than the four listed, including null, leave the list unfiltered.
                    switch (type)
                    {
                        case @"activity":
                            remote = remote.Where(p => p.activity != null).ToList(); break;
                        case @"diet":
                            remote = remote.Where(p => p.diet != null).ToList(); break;
                        case @"check":
                            remote = remote.Where(p => p.check != null).ToList(); break;
                        case @"medicine":
                            remote = remote.Where(p => p.medicine != null).ToList(); break;
                    }
                    Success(handler, remote); return;

                }
                catch (Exception ex)
                {
                    // Only an `AppException` falls back to the local page with the same type
                    // filter; any other error goes to `Fail`.
                    if (ex is AppException)
                    {
                        IList<HealthDiary> local = new List<HealthDiary>();
                        foreach (var l in localService.getHealthDiary(owner, page))
                        {
                            local.Add(HealthDiary.fromDiaryData(l));
                        }
                        switch (type)
                        {
                            case @"activity":
                                local = local.Where(p => p.activity != null).ToList(); break;
                            case @"diet":
                                local = local.Where(p => p.diet != null).ToList(); break;
                            case @"check":
                                local = local.Where(p => p.check != null).ToList(); break;
                            case @"medicine":
                                local = local.Where(p => p.medicine != null).ToList(); break;
                        }
                        Success(handler, local);
                    }
                    else
                    {
                        Fail(handler, ex);
                    }
                }


            });
        }
        public void getHealthDiaryById(string diary_id, User owner, AppResultHandler<HealthDiary> handler)
        {
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;
                    var remote = service.getHealthDiaryById(token, owner.Hid, diary_id);
                    var lddata = localService.getHealthDiaryById(diary_id); 
                    // The remote copy wins when it exists and either there is no local copy or the
                    // local copy is not newer; equal update times go to remote.
                    if (remote != null && (lddata == null || lddata.update_time <= remote.update_time))
                    {
						remote.hid = owner.Hid;
						if( remote.state != @"deleted"){
                            remote.state = remote.state??@"default";
                            // Marked "true" only when both update times are equal and the remote
                            // flag is set. It is "false" when the remote flag is null, when there
                            // is no local copy, or when the local copy is older. A remote diary in
                            // the "deleted" state skips this and keeps its own values.
                            remote.isSync = remote.isSync == null || lddata == null || lddata.update_time < remote.update_time?@"false":@"true";
						}
                    }
                    else
                    {
                        // Otherwise the local copy is returned, converted back into a
                        // `HealthDiary`.
                        remote = HealthDiary.fromDiaryData(lddata);
                    }
                    Success(handler, remote);
                }catch(Exception ex){
                    // An `AppException` falls back to the local copy alone.
                    if(ex is AppException)
                    {
                        HealthDiary d = HealthDiary.fromDiaryData(localService.getHealthDiaryById(diary_id));
                        Success(handler,d);
                    }else{
                        Fail(handler,ex);
                    }
                }
            });
        }
		#endregion

        #region 生活提醒


        public void getWeatherInfo(double lat, double lng, AppResultHandler handler)
        {
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var token = CurrentUser.Token;

                    // The coordinates are formatted with `ToString()` in the current culture
                    // before being sent.
                    var result = service.getWeatherInfo(token, lat.ToString(), lng.ToString());
                    
                    Success(handler, result);
                }
                catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }



        #endregion

    }
}
