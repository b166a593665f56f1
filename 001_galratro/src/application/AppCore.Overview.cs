/*
 * Builds a user's health overview and pushes local measurement data to a remote service. The
 * overview path fetches from the remote service, falls back to the locally cached overview when
 * the service or the local database throws, then overlays the newest local readings and device
 * placeholders before notifying the user object. Most of the other public methods wrap a remote
 * call in a background task: each first checks that CurrentUser exists and has a token, then
 * reports through an AppResultHandler. syncData collects every unsynced local record, posts them
 * as one JSON payload, deletes what was sent and stores what the server returns. State shared
 * across these methods includes CurrentUser, StepByToday, _connectedDevices and the
 * _syncDataIsWork flag.
 */
using System;
using System.Collections.Generic;
using galratro.domain;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;

namespace galratro.application
{
    /// <summary>
    /// Entry point of the logic layer. Provides common operations about user account and device data synchronization
    /// </summary>
    public abstract partial class AppCore
    {
        /// <summary>
        /// Awaits the overview fetch using the logged-in user's token, even when user is another
        /// profile, and only then raises the user's overview-updated notification. Being async
        /// void, callers cannot await it or observe its completion.
        /// </summary>
        public async void syncHomeViewPageOverview(User user)
        {
            await _syncOverviewByAwait(CurrentUser.Token, user);
            user.notifyOverviewUpdated();
        }
        /// <summary>
        /// 歷史記錄 合併
        /// </summary>
        public void syncOverview(User user)
        {
            // Cancels the token source kept from an earlier overview sync, if one was stored,
            // before scheduling a new one.
            if (_cancellationTokenSourceByOverview != null) {
                _cancellationTokenSourceByOverview.Cancel();
            }


            // The sync runs 1.5 seconds later on a task continuation, not on the caller's thread,
            // so this method returns at once and the caller gets no result.
            Task.Delay(1500)
            .ContinueWith(_ =>
            {
                
                // Login is rechecked after the delay because the user may have logged out while
                // waiting; in that case nothing is fetched and no notification is raised.
                if (CurrentUser == null || CurrentUser.Token == null)
                {
                   
                    return;
                }
                // The token is read after the delay, so a token refreshed during the wait is the
                // one that gets used.
                _syncOverview(CurrentUser.Token, user);  
            });
        }
        /// <summary>
        /// 存組列歷史
        /// </summary>
        /// <param name="user"></param>
        private void _syncOverview(string token, User user)
        {
            // On success the server's overview replaces user.Overview entirely, and newer local
            // readings are merged on top. On an AppException or SQLiteException the cached
            // overview is loaded instead and the same merge is applied. Any other exception type
            // is caught and ignored, leaving the previous overview in place.
            try
            {
                HealthOverview overview = service.getHealthOverview(token, user.Hid);
                //歷史記錄
                user.Overview = overview;

                // The avatar is replaced only when the server sends one, so an existing AvatarURL
                // survives a null value.
                if (user.Overview.avatarurl != null)
                {
                    user.AvatarURL = user.Overview.avatarurl;
                }

                
                //更新本機數據
                _updateLocalOverviewData(user);

                // Returning here also skips the notifyOverviewUpdated call at the end of the
                // method, because that call sits after the try block.
                if (this.CurrentUser == null)
                {
                    return;
                }

                // For the logged-in user, today's step value held in StepByToday overrides
                // whatever step data the server and the local merge produced. It is applied after
                // the merge, so it always wins.
                if (user.Hid == this.CurrentUser.Hid
                        && user.Overview != null
                        && StepByToday != null)
                {
                    user.Overview.stepdata = StepByToday;
                }

                // Persisting is deferred 1.5 seconds on a continuation. It converts user.Overview
                // as it stands when the continuation runs, so changes made during that window are
                // saved too.
                Task.Delay(1500).ContinueWith(_ =>
                {
                    //更新本機存在的組列數據
                    localService.setValue(HealthOverview.toOverviewData(user, user.Overview));
                });
            }
            catch (Exception e)
            {

                // Only these two exception types lead to the offline fallback; the step override
                // below repeats the success path so both paths give the same result.
                if (e is AppException || e is SQLite.SQLiteException)
                {
                    // When no cached overview exists for this Hid, user.Overview keeps whatever it
                    // held before the call.
                    OverviewData overviewData = localService.getOverviewData(user.Hid);
                    if (overviewData != null)
                    {
                        //離線數據
                        user.Overview = HealthOverview.fromOverviewData(overviewData);

                        if (user.Hid == this.CurrentUser.Hid
                        && user.Overview != null
                        && StepByToday != null)
                        {
                            user.Overview.stepdata = StepByToday;
                        }

                        //更新本機數據
                        _updateLocalOverviewData(user);
                    }

                    // The service-unavailable event is raised whether or not cached data was
                    // found.
                    on(RemoteServiceNotAvailable);
                }
            }
            // Reached after a successful fetch or after any caught exception, but not after the
            // early return above.
            user.notifyOverviewUpdated();
        }
        /// <summary>
        /// Does nothing unless user is the logged-in user. For each reading from
        /// getLocalNewMeasureValuesFrist, the matching overview field is replaced when it is empty
        /// or older. For example, a server blood sugar at 08:00 and a local one at 09:30 gives the
        /// local one. An equal timestamp keeps the existing value because the comparison is strict.
        /// </summary>
        private void _updateLocalOverviewData(User user)
        {

            if (CurrentUser == user)
            {
                // Each type check below is independent, so an item that matches more than one type
                // check updates every matching field.
                foreach (MeasureValue item in getLocalNewMeasureValuesFrist())
                {
                    if (item is BloodSugar)
                    {
                        if (user.Overview.bgdata == null || user.Overview.bgdata.date_time < item.date_time)
                            user.Overview.bgdata = item as BloodSugar;
                    }
                    if (item is BloodPressure)
                    {
                        if (user.Overview.bpdata == null || user.Overview.bpdata.date_time < item.date_time)
                            user.Overview.bpdata = item as BloodPressure;
                    }
                    if (item is BMI)
                    {
                        if (user.Overview.bmidata == null || user.Overview.bmidata.date_time < item.date_time)
                            user.Overview.bmidata = item as BMI;
                    }
                    if (item is Pulse)
                    {
                        if (user.Overview.pulsedata == null || user.Overview.pulsedata.date_time < item.date_time)
                            user.Overview.pulsedata = item as Pulse;
                    }
                    if (item is BodyTemperature)
                    {
                        if (user.Overview.temperaturedata == null || user.Overview.temperaturedata.date_time < item.date_time)
                            user.Overview.temperaturedata = item as BodyTemperature;
                    }
                    if (item is BodyFat)
                    {
                        if (user.Overview.body_fatdata == null || user.Overview.body_fatdata.date_time < item.date_time)
                            user.Overview.body_fatdata = item as BodyFat;
                    }
                    // Steps are compared by local calendar date with <=. A local step record from
                    // the same day therefore replaces the server's record even if the server's is
                    // later in that day.
                    if (item is Step)
                    {
                        //今天有數據
                        if (user.Overview.stepdata == null || user.Overview.stepdata.local_date_time.Date <= item.local_date_time.Date)
                            user.Overview.stepdata = item as Step;
                    }
                    if (item is Weight)
                    {
                        if (user.Overview.weightdata == null || user.Overview.weightdata.date_time < item.date_time)
                            user.Overview.weightdata = item as Weight;
                    }
                    // OffFat, BMR and MuscleRatio items are not stored records;
                    // getLocalNewMeasureValuesFrist builds them from BMI readings.
                    if (item is OffFat)
                    {
                        if (user.Overview.offfatdata == null || user.Overview.offfatdata.date_time < item.date_time)
                            user.Overview.offfatdata = item as OffFat;
                    }
                    if (item is BMR)
                    {
                        if (user.Overview.bmrdata == null || user.Overview.bmrdata.date_time < item.date_time)
                            user.Overview.bmrdata = item as BMR;
                    }
                    if (item is MuscleRatio)
                    {
                        if (user.Overview.muscleratiodata == null || user.Overview.muscleratiodata.date_time < item.date_time)
                            user.Overview.muscleratiodata = item as MuscleRatio;
                    }
                                     
                            
                }

                //判斷是否有 血壓無量測到數值（ 因為血壓沒有異動時 系統不會紀錄到即時數據當中 ）
                foreach (Device item in this._connectedDevices)
                {
                    // While this blood pressure monitor is connected and no reading came from the
                    // server or the local store, a placeholder with NaN values and the current UTC
                    // time is set, so the field is never left null.
                    if (item.id == DeviceIdentifier.OMRON_HEM_7280T && user.Overview.bpdata == null)
                    {                        
                        user.Overview.bpdata = new BloodPressure()
                        {
                            sys = Double.NaN,
                            dia = Double.NaN,
                            date_time = DateTime.Now.ToUniversalTime()
                        };
                    }

                    // The same placeholder rule applies to this body composition device, for body
                    // fat only.
                    if (item.id == DeviceIdentifier.OMRON_HBF_254C && user.Overview.body_fatdata == null)
                    {
                        user.Overview.body_fatdata = new BodyFat()
                        {
                            body_fat = Double.NaN,
                            date_time = DateTime.Now.ToUniversalTime()
                        };
                    }
                }
            }
        }
        /// <summary>
        /// The login check runs on the caller's thread and calls handler.Fail directly. The task
        /// then reads CurrentUser.Token again, so it uses whatever token is current when the task
        /// runs. The page index is sent as its decimal string.
        /// </summary>
        public void getMessageList(string hid, int pageIndex, AppResultHandler handler)
        {
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }
            // The work runs in a new task, so the handler is always invoked from that task and not
            // from the caller.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    string token = CurrentUser.Token;
                    IList<HealthMessage> result = service.getMessageList(token, hid, pageIndex.ToString());
                    this.Success(handler, result);
                }
                catch (Exception e)
                {
                    // An AppException from the service is reported as success with an empty list,
                    // so the UI shows no messages instead of an error.
                    if (e is AppException) {
                        try
                        {
                            // The inner try catches exceptions raised while delivering that empty
                            // result and routes them to Fail.
                            this.Success(handler, new List<HealthMessage>());
                        }
                        catch (Exception ex) {
                            this.Fail(handler, ex);
                        }                        
                    }else
                        this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// Marks one message read on the server and reports success with a null result; any
        /// exception goes to Fail.
        /// </summary>
        public void setMessageRead(string messageid, AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    service.setMessageRead(token, messageid);
                    this.Success(handler, null);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// Passes hid and test to the service unchanged and returns the recommendation object as
        /// the result.
        /// </summary>
        public void getHealthRecommendation(string hid, string test, AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    HealthRecommendation result = service.getHealthRecommendation(token, hid, test);
                    this.Success(handler, result);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// After the server accepts the goal, the current user is reloaded from the server and then
        /// saved locally. If either refresh throws, the handler gets Fail even though the goal was
        /// already stored remotely.
        /// </summary>
        public void setStepGoal(int step_goal, AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    service.setStepGoal(token, step_goal.ToString());
                    updateCurrentUser(token);
                    updateLocalUserData();
                    this.Success(handler, null);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// Height and weight are turned into strings with ToString, which uses the current
        /// culture's number format. The user is then refreshed and saved in the same way as in
        /// setStepGoal.
        /// </summary>
        public void setHeightWeight(double height, double weight, AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    service.setHeightWeight(token, height.ToString(), weight.ToString());
                    updateCurrentUser(token);
                    updateLocalUserData();
                    this.Success(handler, null);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// Sends the two blood sugar values as strings, then refreshes and saves the current user
        /// in the same order as the other setters.
        /// </summary>
        public void setCustomSugar(double sugar_ac, double sugar_pc, AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    service.setCustomSugar(token, sugar_ac.ToString(), sugar_pc.ToString());
                    updateCurrentUser(token);
                    updateLocalUserData();
                    this.Success(handler, null);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// Copies each server flag into local bool config, but the Bluetooth flag always comes from
        /// local config, with a missing value read as true. On an AppException, every flag is
        /// rebuilt from local config, so settings still show offline. Unlike the other methods,
        /// this one calls handler.Success and handler.Fail directly rather than through
        /// this.Success and this.Fail.
        /// </summary>
        public void getNotification(AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    Notification result = service.getNotification(token);
                    boolConfig(AppCore.CFG_NOTIFY_CASE_MANAGER_MESSAGE, result.care);
                    boolConfig(AppCore.CFG_NOTIFY_FAMILY_MESSAGE, result.relation);
                    boolConfig(AppCore.CFG_NOTIFY_STEP, result.step);
                    boolConfig(AppCore.CFG_NOTIFY_TASK, result.mission);
                    boolConfig(AppCore.CFG_NOTIFY_MEASUREVALUE, result.warning);
                    // The Bluetooth setting is also mirrored into _IsBTStartNotNotify on both
                    // paths.
                    result.btstart = boolConfigNullIsTrue(AppCore.BT_NOTIFY);
                    this._IsBTStartNotNotify = result.btstart;
                    handler.Success(result);
                }
                catch (Exception e)
                {
                    if (e is AppException) {
                        Notification result = new Notification();
                        result.care = boolConfig(AppCore.CFG_NOTIFY_CASE_MANAGER_MESSAGE);
                        result.relation = boolConfig(AppCore.CFG_NOTIFY_FAMILY_MESSAGE);
                        result.step = boolConfig(AppCore.CFG_NOTIFY_STEP);
                        result.mission = boolConfig(AppCore.CFG_NOTIFY_TASK);
                        result.warning = boolConfig(AppCore.CFG_NOTIFY_MEASUREVALUE);
                        result.btstart = boolConfigNullIsTrue(AppCore.BT_NOTIFY);
                        this._IsBTStartNotNotify = result.btstart;
                        handler.Success(result);
                    }else
                        handler.Fail(e);
                }
            });
        }
        /// <summary>
        /// The BT_NOTIFY type is stored only locally through IsBTStartNotNotify and never sent to
        /// the server. Every other type is sent to the server first, and local config changes only
        /// after that call succeeds.
        /// </summary>
        public void setNotification(string type, bool state, AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    if (type == AppCore.BT_NOTIFY)
                    {
                        IsBTStartNotNotify = state;
                    }
                    else
                    {
                        service.setNotification(token, type, state.ToString());
                        boolConfig(type, state);
                    }
                    this.Success(handler, null);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// Returns the service's list as is; any exception goes to Fail.
        /// </summary>
        public void getHealthService(AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    IList<HealthService> result = service.getHealthService(token);
                    this.Success(handler, result);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        /// <summary>
        /// Registers this device's platform, id and push key with the server for the logged-in
        /// user.
        /// </summary>
        public void setDeviceToken(string platform, string phone_id, string push_key, AppResultHandler handler)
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
                    string token = CurrentUser.Token;
                    service.setDeviceToken(token, platform, phone_id, push_key);
                    this.Success(handler, null);
                }
                catch (Exception e)
                {
                    this.Fail(handler, e);
                }
            });
        }
        
        public event EventHandler WillSyncData;
        /// <summary>
        /// _syncDataIsWork marks a sync in progress. A call that finds it set reports success at
        /// once without sending anything. The task clears the flag on each of its exit paths: no
        /// data, success and failure.
        /// </summary>
        public void syncData(AppResultHandler handler)
        {
            if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token))
            {
                handler?.Fail?.Invoke(new Exception("Current user hasn't login yet."));
                return;
            }

            if (_syncDataIsWork)
            {
                //若為進行中 算已經成功（ timmer 讀取一次 而已 ）
                handler?.Success?.Invoke(null);
                return;
            }

            // The lock covers setting the flag and starting the task; the task itself runs outside
            // the lock.
            lock (_syncDataLock)
            {
                _syncDataIsWork = true;

                Task.Factory.StartNew(() =>
                {

                    try
                    {
                        string token = CurrentUser.Token;
                        // count sums the unsynced records of every type. For example, 2 blood
                        // pressure rows plus 1 step row gives 3, so a request is sent; 0 returns
                        // success without any network call.
                        int count = 0;
                        SyncData data = new SyncData();
                        data.bg_set = localService.getUnsyncedMeasureValues<BloodSugar>();
                        count += data.bg_set.Count();
                        data.bp_set = localService.getUnsyncedMeasureValues<BloodPressure>();
                        count += data.bp_set.Count();
                        data.bmi_set = localService.getUnsyncedMeasureValues<BMI>();
                        count += data.bmi_set.Count();
                        data.pulse_set = localService.getUnsyncedMeasureValues<Pulse>();
                        count += data.pulse_set.Count();
                        data.step_set = localService.getUnsyncedMeasureValues<Step>();
                        count += data.step_set.Count();
                        data.temperature_set = localService.getUnsyncedMeasureValues<BodyTemperature>();
                        count += data.temperature_set.Count();
                        data.body_fat_set = localService.getUnsyncedMeasureValues<BodyFat>();
                        count += data.body_fat_set.Count();
                        data.spo2_set = localService.getUnsyncedMeasureValues<Spo2>();
                        count += data.spo2_set.Count();
                        data.weight_set = localService.getUnsyncedMeasureValues<Weight>();
                        count += data.weight_set.Count();

                        List<HealthDiary> diaries = new List<HealthDiary>();
                        foreach (LDiaryData item in localService.getUnsyncedMeasureValues<LDiaryData>())
                        {
                            diaries.Add(HealthDiary.fromDiaryData(item));
                        }
                        data.diary = diaries;
                        count += data.diary.Count();
                        // The last successful sync time is sent along, presumably so the server
                        // can return changes made since then.
                        data.last_update_date = timeConfig("LastUpdateDate");
                        if (count == 0)
                        {
                            handler?.Success?.Invoke(null);
                            _syncDataIsWork = false;
                            return;
                        }
                        // The payload wraps the token as t and the data as data, serialized with
                        // the repository's PostJsonConverter.
                        JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                        jsonSettings.Converters.Add(new RemoteServiceRepository.PostJsonConverter());
                        string json = JsonConvert.SerializeObject(new syncDataFormat { t = token, data = data }, jsonSettings);
                        SyncData result = service.syncData(json);
                        // Deletes exactly the rows that were collected and sent, and only after
                        // the server call has returned. Rows added locally after collection were
                        // not in data, so they stay unsynced for the next run.
                        localService.delOldMeasureValues(data.bg_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.bp_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.bmi_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.body_fat_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.pulse_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.step_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.temperature_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.spo2_set.Cast<object>().ToList());
                        localService.delOldMeasureValues(data.weight_set.Cast<object>().ToList());
                        // Writes the server's returned sets into the local store. Of the returned
                        // sets, only diary is checked for null before use.
                        localService.updateValues(result.bg_set.Cast<object>().ToList());
                        localService.updateValues(result.bp_set.Cast<object>().ToList());
                        localService.updateValues(result.bmi_set.Cast<object>().ToList());
                        localService.updateValues(result.body_fat_set.Cast<object>().ToList());
                        localService.updateValues(result.pulse_set.Cast<object>().ToList());
                        localService.updateValues(result.step_set.Cast<object>().ToList());
                        localService.updateValues(result.temperature_set.Cast<object>().ToList());
                        localService.updateValues(result.spo2_set.Cast<object>().ToList());
                        localService.updateValues(result.weight_set.Cast<object>().ToList());
                        List<LDiaryData> diary = new List<LDiaryData>();
                        if (result.diary != null)
                        {
                            foreach (HealthDiary item in result.diary)
                            {
                                // Returned diaries are stored under the logged-in user.
                                diary.Add(HealthDiary.toDiaryData(CurrentUser, item));
                            }
                        }
                        localService.updateValues(diary.Cast<object>().ToList());
                        // The timestamp is updated only after all local writes finish; a failure
                        // earlier keeps the old value, so the next sync asks for the same range
                        // again.
                        timeConfig("LastUpdateDate", DateTime.Now.ToUniversalTime());
                        handler?.Success?.Invoke(null);
                        _syncDataIsWork = false;
                    }
                    catch (Exception e)
                    {
                        // Marks the sync state as failed, reports the exception, then clears the
                        // in-progress flag.
                        _syncDataState = false;
                        handler?.Fail?.Invoke(e);
                        _syncDataIsWork = false;
                    }
                });
            }
        }
        public void syncDiary(User user)
        {

        }
        /// <summary>
        /// Reads local readings from one month ago to ten hours ahead, both converted to UTC. For
        /// example, at 12:00 local time the window ends at 22:00 local. For each type, the first
        /// element of its list is taken as that type's entry.
        /// </summary>
        private IList<MeasureValue> getLocalNewMeasureValuesFrist()
        {
            DateTime start = DateTime.Now.AddMonths(-1).ToUniversalTime(), end = DateTime.Now.AddHours(10).ToUniversalTime();


            var result = new List<MeasureValue>();
            //确保每种Device只取最新的一个
            var bgs = localService.getMeasureValues<BloodSugar>(start, end);

            var bps = localService.getMeasureValues<BloodPressure>(start, end);

            var steps = localService.getMeasureValues<Step>(start, end);

            var pulses = localService.getMeasureValues<Pulse>(start, end);

            var bmis = localService.getMeasureValues<BMI>(start, end);

            var temps = localService.getMeasureValues<BodyTemperature>(start, end);

            var bodyfats = localService.getMeasureValues<BodyFat>(start, end);

            var weights = localService.getMeasureValues<Weight>(start, end);

            if (bgs.Count > 0)
            {
                result.Add(bgs.First());
            }
            if (bps.Count > 0)
            {
                result.Add(bps.First());
            }
            if (steps.Count > 0)
            {
                // When a connected device of type "0" exists, the filter does not depend on each
                // step item. It keeps every step when that device's id equals
                // CurrentUser.StepCounterSource and drops them all otherwise.
                Device connectDevice = _connectedDevices.FirstOrDefault(o => o.type == "0");
                if (connectDevice != null)
                {
                    steps = steps.Where(o => connectDevice.id == CurrentUser.StepCounterSource).ToList();
                }
                if (steps.Count > 0)
                {
                    result.Add(steps.First());
                }
            }
            if (pulses.Count > 0)
            {
                result.Add(pulses.First());
            }
            if (bmis.Count > 0)
            {
                result.Add(bmis.First());
                // OffFat, BMR and MuscleRatio each come from the first BMI record with a positive
                // value for that field, which can be an older record than bmis.First(). For
                // example, if the first BMI has bmr 0 and the second has 1400, a BMR of 1400 is
                // added with the second record's time.
                IEnumerable<BMI> haveOffFat = bmis.Where(o => o.offFat > 0);
                IEnumerable<BMI> haveBmr = bmis.Where(o => o.bmr > 0);
                IEnumerable<BMI> haveMuscleRatio = bmis.Where(o => o.muscleRatio > 0);
                if (haveOffFat.Count() > 0)
                {
                    var offFatItem = haveOffFat.FirstOrDefault();
                    result.Add(new OffFat() { offFat = offFatItem.offFat, date_time = offFatItem.date_time });
                }
                if (haveBmr.Count() > 0)
                {
                    var bmrItem = haveBmr.FirstOrDefault();
                    result.Add(new BMR() { bmr = bmrItem.bmr, date_time = bmrItem.date_time });
                }
                if (haveMuscleRatio.Count() > 0)
                {
                    var muscleRatioItem = haveMuscleRatio.FirstOrDefault();
                    result.Add(new MuscleRatio() { muscle_ratio = muscleRatioItem.muscleRatio, date_time = muscleRatioItem.date_time });
                }
            }
            if (temps.Count > 0)
            {
                result.Add(temps.First());
            }
            if (bodyfats.Count > 0)
            {
                result.Add(bodyfats.First());
            }
            if (weights.Count > 0)
            {
                result.Add(weights.First());
            }

            // The list holds at most one entry for each of the eight queried types plus up to
            // three derived from BMI, so eleven at most; it is empty when no readings fall in the
            // window.
            return result;
        }

    }
}
