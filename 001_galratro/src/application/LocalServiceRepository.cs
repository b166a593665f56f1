/*
 * Stores app data in SQLite files under a document folder, using sqlite-net. A system database
 * holds device-wide account records, initial data and logs, and the constructor creates its
 * tables. A per-account database holds measurements, diaries, photos, devices, config values,
 * messages and cached measurements of other users. Its path depends on _account, which only
 * initAccountDb sets, so initAccountDb must run before any per-account read or write. Each method
 * opens and closes its own connection. Writers that share a database use the updateObjLock and
 * configObjLock objects to serialize their work within this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;
using SQLite;
using Newtonsoft.Json;

namespace galratro.application
{
    /// <summary>
    /// 負責本地端持久性的實作類別
    /// </summary>
    public class LocalServiceRepository
    {

        public const string LAST_UPDATE_DATE = "LastUpdateDate";

        /// <summary>
        /// 本地存放db的檔案位置
        /// </summary>
        private string _documentFolder;
        /// <summary>
        /// 目前存在平板的帳號
        /// </summary>
        private string _account;

        //reference http://blog.xamarin.com/solving-sqlite-lockingcontention-in-your-ios-app/
        private object updateObjLock = new Object();

        /// <summary>
        /// 建構子.
        /// 需要本地端的檔案目錄存放位置
        /// </summary>
        /// <param name="documentFolder"></param>
        public LocalServiceRepository(string documentFolder)
        {
            // Storing the folder first matters because initSytemDb builds its path from it.
            _documentFolder = documentFolder;
            initSytemDb();
        }

        /// <summary>
        /// db名稱為檔名 帳號ㄧ樣
        /// </summary>
        /// <returns></returns>
        private string getDbPath()
        {

            // For example, folder "/docs" with account "abc" gives "/docs/health_abc.db".
            return _documentFolder + String.Format("/health_{0}.db", _account);
        }

        /// <summary>
        /// db名稱固定 與使用者帳號無關 管理裝置上面所有的帳號
        /// </summary>
        /// <returns></returns>
        private string getSystemDbPath()
        {

            return _documentFolder + "/system_db.db";
        }

        //系統用db 存放 帳號與user id
        private void initSytemDb()
        {
            // CreateTable creates each table if it is missing, so running this on every
            // construction is harmless.
            using (SQLiteConnection sqlCon = new SQLiteConnection(getSystemDbPath()))
            {

                sqlCon.CreateTable<AppAccountRecord>();
                sqlCon.CreateTable<InitialData>();
                sqlCon.CreateTable<AppLog>();
            }
        }

        /// <summary>
        /// 設定
        /// </summary>
        /// <param name="value"></param>
        public void setValueBySystem(object value)
        {
            // InsertOrReplace overwrites the row with the same primary key instead of adding a
            // duplicate.
            using (SQLiteConnection sqlCon = new SQLiteConnection(getSystemDbPath(), SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.SharedCache, true))
            {

                sqlCon.InsertOrReplace(value);

            }
        }

        /// <summary>
        /// 取得該裝置的所有帳號
        /// </summary>
        /// <returns></returns>
        public IList<AppAccountRecord> getAccountRecords()
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getSystemDbPath()))
            {

                // Returns every account record on the device.
                TableQuery<AppAccountRecord> query = sqlCon.Table<AppAccountRecord>();
                if (query != null)
                {
                    return query.ToList();
                }
                return null;
            }

        }

        /// <summary>
        /// 登入過就沒有再登出的話，列出清單時要選InUse=1
        /// 登出時要處理
        /// </summary>
        public void clearLoginState()
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getSystemDbPath()))
            {

                // Marks every account record as not in use, with no filter.
                sqlCon.Execute("update AppAccountRecord  set IsUse=0");

            }
        }

        /// <summary>
        /// 初始化帳號資料庫
        /// </summary>
        /// <param name="account"></param>
        public void initAccountDb(string account)
        {
            //量測的table統一加isSync index 以及date_time (LDiary & HealthPhoto 不需要時間順序的索引) ，方便同步處理。
            string[] tableArray = {
				"BloodPressure" , "BloodSugar" , "Pulse" 
				, "Step" , "BodyFat" , "BodyTemperature"
                , "BMI" , "Spo2", "Weight" , "OffFat"
                , "BMR" , "MuscleRatio" , "LDiaryData"
                ,"HealthPhoto"
			};

            // Sets the account for all later getDbPath calls.
            _account = account;


            // This path is built the same way as getDbPath, so the file created here is the one
            // later methods open.
            using (SQLiteConnection sqlCon = new SQLiteConnection(_documentFolder + String.Format("/health_{0}.db", account), true))
            {

                sqlCon.CreateTable<UserData>();

                sqlCon.CreateTable<BloodPressure>();
                sqlCon.CreateTable<BloodSugar>();

                sqlCon.CreateTable<Pulse>();

                sqlCon.CreateTable<Step>();

                sqlCon.CreateTable<BodyFat>();

                sqlCon.CreateTable<BodyTemperature>();

                sqlCon.CreateTable<BMI>();

                sqlCon.CreateTable<OffFat>();

                sqlCon.CreateTable<BMR>();

                sqlCon.CreateTable<MuscleRatio>();

                sqlCon.CreateTable<Spo2>();

                sqlCon.CreateTable<Weight>();

                  sqlCon.CreateTable<OverviewData>();

                sqlCon.CreateTable<LDiaryData>();

                sqlCon.CreateTable<SysConfig>();

                //20150922 for 升級8.1至8.2
                sqlCon.DropTable<HealthMessage>();

                sqlCon.CreateTable<HealthMessage>();
                sqlCon.CreateTable<Device>();
                sqlCon.CreateTable<HealthPhoto>();
                sqlCon.CreateTable<MeasureValueCache>();
                // Every listed table gets a non-unique isSync index. All but LDiaryData and
                // HealthPhoto also get a date_time index.
                foreach (string table in tableArray)
                {
                    if (table == "LDiaryData" || table == "HealthPhoto")
                        sqlCon.CreateIndex(table, "isSync", false);
                    else
                    {
                        sqlCon.CreateIndex(table, "isSync", false);
                        sqlCon.CreateIndex(table, "date_time", false);
                    }
                }
            }

        }

        public InitialData getInitial()
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getSystemDbPath()))
            {
                // Returns the first InitialData row, or null when the table is empty.
                var data = sqlCon.Query<InitialData>("SELECT * FROM InitialData");
                if (data != null && data.Count() > 0)
                {
                    return data.ToList().First();
                }
                return null;
            }
        }

        /// <summary>
        /// 設定
        /// </summary>
        /// <param name="value"></param>
        public void setValue(object value)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                //set busytimeout，reference http://blog.xamarin.com/solving-sqlite-lockingcontention-in-your-ios-app/
                sqlCon.BusyTimeout = TimeSpan.FromSeconds(1);
                sqlCon.InsertOrReplace(value);

            }
        }

        /// <summary>
        /// 依序設定
        /// </summary>
        /// <param name="values"></param>
        public void insertValues(IList<Object> values)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {

                // InsertAll runs inside one transaction, so either every value is inserted or none
                // is.
                sqlCon.InsertAll(values, true);

            }
        }

        /// <summary>
        /// 依序設定
        /// </summary>
        /// <param name="values"></param>
        public void updateValues(IList<Object> values)
        {
            // An empty list returns at once.
            if ((values != null) && (values.Count == 0)) return;

            foreach (var value in values)
            {
                //update_time 會把原本的參數蓋過去
                if (value is MeasureValue)
                {
                    MeasureValue mv = (value as MeasureValue);
                    // Every MeasureValue gets a fresh UTC update_time, replacing the caller's
                    // value. An empty isSync becomes "false", so getUnsyncedMeasureValues will
                    // pick the row up.
                    mv.update_time = DateTime.Now.ToUniversalTime();
                    if (string.IsNullOrEmpty(mv.isSync))
                        mv.isSync = "false";
                }
            }

            //reference http://blog.xamarin.com/solving-sqlite-lockingcontention-in-your-ios-app/
            lock (updateObjLock)
            {
                // A FullMutex connection with a 20-second busy timeout waits out other writers.
                // The transaction commits the whole batch as one unit.
                using (SQLiteConnectionWithLock conn = new SQLiteConnectionWithLock(new SQLiteConnectionString(getDbPath(), SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, true)))
                {
                    //set busytimeout - reference http://blog.xamarin.com/solving-sqlite-lockingcontention-in-your-ios-app/
                    conn.BusyTimeout = TimeSpan.FromSeconds(20);
                    conn.RunInTransaction(() =>
                   {

                       foreach (var value in values)
                       {

                           conn.InsertOrReplace(value);
                       }
                   });
                }
            }
        }

        /// <summary>
        /// 更新已連線的裝置列表
        /// (裝置檢查是否有新增的列舉，置換List值)
        /// </summary>
        /// <param name="devices"></param>
        public void updateLocalConnectedDevices(IList<Device> devices)
        {
            using (SQLiteConnection conn = new SQLiteConnection(getDbPath()))
            {
                // Deleting and inserting inside one transaction replaces the device list as a
                // whole, so readers never see it half-written.
                conn.RunInTransaction(() =>
                {
                    //刪除所有的裝置列表
                    conn.DeleteAll<Device>();
                    //insert新的裝置
                    conn.InsertAll(devices, true);
                });
            }
        }

        /// <summary>
        /// 取得本地端已經有的已連線列表
        /// </summary>
        /// <returns></returns>
        public IList<Device> getLocalConnectedDevices()
        {
            using (SQLiteConnection con = new SQLiteConnection(getDbPath()))
            {
                // Returns every stored device row.
                TableQuery<Device> device = con.Table<Device>();
                if (device != null)
                {
                    return device.ToList();
                }
                return null;
            }
        }

        /// <summary>
        /// 取得該裝置現在儲存的帳號狀態 初始化時
        /// </summary>
        /// <returns></returns>
        public IList<UserData> getUserData()
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {

                // Returns every UserData row in the account database.
                TableQuery<UserData> query = sqlCon.Table<UserData>();
                if (query != null)
                {
                    return query.ToList();
                }
                return null;
            }

        }

        /// <summary>
        /// 從本地設定檔讀出某個設定檔
        /// </summary>
        /// <param name="name">設定檔名稱</param>
        /// <returns></returns>
        public string getConfigValue(string name)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {

                // Returns the Value of the first SysConfig whose Name matches, or null if there is
                // none.
                var query = sqlCon.Table<SysConfig>().FirstOrDefault(o => o.Name == name);
                return query == null ? null : query.Value;

            }
        }

        //reference http://blog.xamarin.com/solving-sqlite-lockingcontention-in-your-ios-app/
        private object configObjLock = new Object();

        //20150728
        /// <summary>
        /// 設定一個本地設定檔
        /// </summary>
        /// <param name="name">項目</param>
        /// <param name="value">值</param>
        public void setConfigValue(string name, string value)
        {
            //reference http://blog.xamarin.com/solving-sqlite-lockingcontention-in-your-ios-app/
            lock (configObjLock)
            {
                // Writes are serialized by configObjLock. InsertOrReplace overwrites an existing
                // row with the same primary key.
                using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath(), SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.SharedCache, true))
                {
                    SysConfig v = new SysConfig() { Name = name, Value = value };
                    sqlCon.InsertOrReplace(v);

                }
            }
        }

        public IList<T> getMeasureValues<T>(DateTime start, DateTime end)
        {

            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {

                // The table name comes from T's mapping, so one query serves every measurement
                // type. BETWEEN includes both ends, and rows come back newest first.
                TableMapping table = sqlCon.GetMapping<T>();

                List<object> query = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE date_time BETWEEN @SDATE AND @EDATE order by date_time desc", start, end);
                return (query != null) ? new List<T>(query.Cast<T>()) : null;
            }

        }

        public IList<T> getMeasureValues<T>(string guid)
        {

            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                TableMapping table = sqlCon.GetMapping<T>();
                // Returns the rows of T whose guid matches.
                List<object> query = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE guid = @GUID", guid);
                return (query != null) ? new List<T>(query.Cast<T>()) : null;
            }

        }


        public IList<T> getAllMeasureValues<T>()
        {

            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {

                TableMapping table = sqlCon.GetMapping<T>();
                // Returns every row of T's table.
                List<object> query = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " ");
                return (query != null) ? new List<T>(query.Cast<T>()) : null;
            }

        }

        /// <summary>
        /// 取得未同步的量測資料
        /// </summary>
        /// <returns></returns>
        public IList<T> getUnsyncedMeasureValues<T>()
        {

            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {

                TableMapping table = sqlCon.GetMapping<T>();
                // isSync is kept as the text 'false', not a boolean. Any id containing "LOCAL-" is
                // cleared to "" on the returned objects only, and nothing is written back. For
                // example, "LOCAL-g1" becomes "".
                List<object> query = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE isSync ='false'");
                List<T> returnValues = (query != null) ? new List<T>(query.Cast<T>()) : null;

                if (returnValues != null)
                {
                    foreach (var item in returnValues)
                    {

                        if (item is MeasureValue)
                        {

                            MeasureValue mv = item as MeasureValue;

                            if (mv.id.Contains("LOCAL-"))
                            {
                                mv.id = "";
                            }
                        }

                    }
                }


                return returnValues;
            }

        }

        //20150909
        /// <summary>
        /// 取得日期區間內以本機id(LOCAL-)儲存的量測紀錄
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IList<T> getUnsyncedMeasureValuesByIdEqualsLocal<T>(DateTime start, DateTime end)
        {

            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                TableMapping table = sqlCon.GetMapping<T>();
                //20151012 為了解決雲端delete新增一筆，局端同步時 遇到新增一筆被刪除會蓋過刪除一筆的問題
                sqlCon.BusyTimeout = TimeSpan.FromSeconds(3);
                // Matches ids that contain "LOCAL-" within the date range, newest first. Their ids
                // are then cleared to "" in memory, as in getUnsyncedMeasureValues.
                List<object> query = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE Id like '%LOCAL-%' and date_time BETWEEN @SDATE AND @EDATE order by date_time desc", start, end);
                List<T> returnValues = (query != null) ? new List<T>(query.Cast<T>()) : null;


                if (returnValues != null)
                {

                    foreach (var i in returnValues)
                    {
                        MeasureValue mv = i as MeasureValue;

                        if (mv.id.Contains("LOCAL-"))
                        {
                            mv.id = "";
                        }
                    }
                }


                return returnValues;
            }

        }


        /// <summary>
        /// 刪除舊有相同guid的資料
        /// </summary>
        /// <param name="values"></param>
        public void delOldMeasureValues(IList<Object> values)
        {

            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {

                // Each item is treated as a MeasureValue.
                foreach (var item in values)
                {
                    MeasureValue mv = (item as MeasureValue);

                    // An item with no id is given "LOCAL-" plus its guid on the caller's object.
                    // For example, guid "g1" becomes id "LOCAL-g1". Delete then removes the row
                    // matching the item's primary key.
                    if (string.IsNullOrEmpty(mv.id))
                    {
                        //本機端資料因為沒有id 所以同步不過去，則使用本機guid用作自定的id寫到雲端
                        mv.id = String.Format("LOCAL-{0}", mv.guid);
                    }

                    //刪除舊有相同guid的資料

                    sqlCon.Delete(item);

                }
            }
        }

        public void delExpiredValues()
        {
            //20150725 For 過期資料刪除
            string[] DB_ACCOUNT_TABLENAME_ARRAY = {
				"BloodPressure" , "BloodSugar" , "Pulse"
				, "Step" , "BodyFat" , "BodyTemperature"
                , "BMI" , "OffFat"
                , "BMR" , "MuscleRatio" ,"LDiaryData"  
			};
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                // Deletes rows in the listed tables that are synced and whose date_time is more
                // than three months before the current UTC time. Tables not in the list, such as
                // Weight and Spo2, keep all their rows.
                foreach (string db_table in DB_ACCOUNT_TABLENAME_ARRAY)
                {
                    sqlCon.Execute(string.Format("DELETE  FROM {0}  WHERE date_time<@datetime and isSync='true' ", db_table), DateTime.Now.AddMonths(-3).ToUniversalTime());
                }
                // HealthMessage rows older than three months are deleted whether synced or not.
                sqlCon.Execute(string.Format("DELETE  FROM {0}  WHERE date_time<@datetime ", "HealthMessage"), DateTime.Now.AddMonths(-3).ToUniversalTime());
            }
        }

        //20150922 for 升級8.1至8.2
        public IList<HealthMessage> getMessageList(string id)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                // Prefix match on local_id: id "abc" matches "abc" and "abc12".
                var messages = sqlCon.Query<HealthMessage>(string.Format("SELECT * FROM {0}  WHERE local_id like ? ", "HealthMessage"), id + "%");
                return (messages != null) ? messages : null;
            }
        }

        /// <summary>
        /// 取得個人總覽資料
        /// </summary>
        /// <param name="hid">使用者hid</param>
        /// <returns></returns>
        public OverviewData getOverviewData(string hid)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                // Returns the first overview row for the hid, or null.
                var q = sqlCon.Table<OverviewData>().Where(o => o.hid == hid);
                return (q != null) ? q.FirstOrDefault() : null;
            }
        }

        public LDiaryData getHealthDiaryById(string diary_id)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                TableMapping table = sqlCon.GetMapping<LDiaryData>();
                List<object> queryResult = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE diary_id=@diaryId", diary_id);
                // Returns the first diary with the given diary_id, or null when none matches.
                return ((queryResult != null) && (queryResult.Count != 0)) ? new List<LDiaryData>(queryResult.Cast<LDiaryData>()).ToArray()[0] : null;
            }
        }

        public IList<LDiaryData> getHealthDiary(User owner, int numberPerPage)
        {
            // The page size is fixed at 10, and the numberPerPage argument is used as the page
            // number. Page 3 skips 20 rows and returns rows 21 to 30.
            int NUMBER_PER_PAGE = 10;

            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                TableMapping table = sqlCon.GetMapping<LDiaryData>();

                // Only diaries of the owner's hid with state "default" are returned, newest first.
                var diaryQueryResult = (from diary in sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE hid=@hid AND state=@state ORDER BY date_time DESC", owner.Hid, "default") select diary);

                var diaryParsedDataSet = diaryQueryResult.Skip(NUMBER_PER_PAGE * (numberPerPage - 1)).Take(NUMBER_PER_PAGE);

                return (diaryParsedDataSet != null) ? new List<LDiaryData>(diaryParsedDataSet.Cast<LDiaryData>()) : null;
            }
        }

        public IList<HealthPhoto> getHealthPhotos()
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                TableMapping table = sqlCon.GetMapping<HealthPhoto>();
                // Returns only photos whose isSync is 'false'.
                List<object> queryResult = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE isSync ='false'");
                return (queryResult != null) ? new List<HealthPhoto>(queryResult.Cast<HealthPhoto>()) : null;
            }
        }

        public IList<LikeType> getLikeEmotions(string diary_id)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                TableMapping table = sqlCon.GetMapping<LikeType>();
                List<object> queryResult = sqlCon.Query(table, "SELECT * FROM " + table.TableName + " WHERE diary_id=@diaryId", diary_id);
                // Returns null rather than an empty list when the diary has no entries.
                return ((queryResult != null) && (queryResult.Count() != 0)) ? new List<LikeType>(queryResult.Cast<LikeType>()) : null;
            }
        }

        /// <summary>
        /// 寫入量測資料 (已存在相同id則覆蓋)
        /// </summary>
        public void setMeasureValues<T>(IList<T> values)
        {
            // A null or empty list does nothing.
            if (values == null || values.Count == 0) return;

            // Uses the same lock as updateValues. The 20-second busy timeout and single
            // transaction match that method.
            lock (updateObjLock)
            {
                using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
                {
                    sqlCon.BusyTimeout = TimeSpan.FromSeconds(20);
                    sqlCon.RunInTransaction(() =>
                    {
                        foreach (var value in values)
                        {
                            sqlCon.InsertOrReplace(value);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 存放其他使用者(非本機帳號)的量測資料
        /// </summary>
        public void setMeasureValueCache(string ownerGuid, MeasureValue value)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                // The key joins owner, type and id with slashes. For example, owner "u1", type "A"
                // and id "7" give "u1/A/7". The full value is stored as JSON.
                sqlCon.InsertOrReplace(new MeasureValueCache()
                {
                    key = String.Format("{0}/{1}/{2}", ownerGuid, value.type, value.id),
                    owner_guid = ownerGuid,
                    type = value.type,
                    date_time = value.date_time,
                    json = JsonConvert.SerializeObject(value)
                });
            }
        }

        /// <summary>
        /// 取得某使用者日期區間內的量測資料暫存
        /// </summary>
        public IList<T> getMeasureValueCaches<T>(string userGuid, DateTime start, DateTime end)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                // A throwaway T is created only to read its type, so T must be a MeasureValue with
                // a parameterless constructor.
                var type = ((MeasureValue)Activator.CreateInstance(typeof(T))).type;
                var caches = sqlCon.Query<MeasureValueCache>("SELECT * FROM MeasureValueCache WHERE owner_guid = ? AND type = ? AND date_time BETWEEN ? AND ? order by date_time desc", userGuid, type, start, end);
                JsonSerializerSettings jss = new JsonSerializerSettings();
                // Each cached JSON value is rebuilt as T through
                // RemoteServiceRepository.MeasureValueJsonConvert.
                jss.Converters.Add(new RemoteServiceRepository.MeasureValueJsonConvert());
                return caches.Select(c => JsonConvert.DeserializeObject<T>(c.json, jss)).ToList();
            }
        }

        /// <summary>
        /// 刪除某使用者的量測資料暫存
        /// </summary>
        public void deleteData(string guid)
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                // Removes every cached measurement of one owner.
                sqlCon.Execute("DELETE FROM MeasureValueCache WHERE owner_guid = ?", guid);
            }
        }

        /// <summary>
        /// 刪除三個月前的量測資料暫存 (與 delExpiredValues 相同的保存期間)
        /// </summary>
        public void cleanDataBase()
        {
            using (SQLiteConnection sqlCon = new SQLiteConnection(getDbPath()))
            {
                // Removes cache entries more than three months older than the current UTC time,
                // for all owners.
                sqlCon.Execute("DELETE FROM MeasureValueCache WHERE date_time < ?", DateTime.Now.AddMonths(-3).ToUniversalTime());
            }
        }
    }
}
