/*
 * Stores and reads records in a single SQLite file, MarkAttendance.db, in the local application
 * data folder, using the sqlite-net library. The generic methods act on the table mapped from T,
 * while the attendance, user and tag methods always query the DailyAttendanceModel and UserModel
 * tables, whatever T is. Every method opens its own connection inside a using block, so
 * connections are never shared between calls; the only shared state is the folder path. SQLite
 * errors are caught and returned as false, null, an empty list or the unassigned data field
 * instead of being thrown. The JSON insert methods call Create first, so the table exists before
 * rows arrive.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Mark_Attendance
{
    public class SQLiteDB<T> where T : new()
    {
        /// <summary>
        /// Nothing in this class assigns this field, so returning it gives default of T.
        /// </summary>
        private T data;
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);


        /// <summary>
        /// Returns true both when the table is new and when it already existed, since the
        /// CreateTable result is not checked.
        /// </summary>
        public bool Create()
        {
            try
            {
                using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    SQLite.CreateTableResult result = db.CreateTable<T>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return false;
            }
        }


        /// <summary>
        /// sqlite-net maps Model's properties to columns; a constraint violation such as a
        /// duplicate primary key surfaces as SQLiteException and gives false.
        /// </summary>
        public bool Insert(T Model)
        {
            try
            {
                using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    db.Insert(Model);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            { return false; }
        }

        /// <summary>
        /// Removes the table for T together with every row in it.
        /// </summary>
        public bool Drop()
        {
            try
            {
                using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    db.DropTable<T>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            { return false; }
        }

        //DataBulkInsert
        public bool CreateAndBulkInsert(String str)
        {
            try
            {
                // Create's result is ignored; if the table still does not exist, the first Insert
                // fails and the method returns false.
                Create();
                // A JSON literal null deserializes to a null list, and reading its Count then
                // throws, which the general catch turns into false.
                List<T> deserializedmsg = JsonConvert.DeserializeObject<List<T>>(str);
                // Existing rows are cleared only when the JSON holds at least one item, so an
                // empty array leaves the old data in place.
                if (deserializedmsg.Count > 0)
                {
                    RemoveAll();
                }
                // Each item opens its own connection, and the loop stops at the first failed
                // insert, leaving earlier items saved and the old rows already removed.
                foreach (var item in deserializedmsg)
                {
                    if (!Insert(item))
                        return false;
                }
                return true;
            }
            catch (SQLite.SQLiteException ex)
            {
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool CreateAndSingleInsert(String str)
        {
            try
            {
                Create();
                // Malformed JSON throws from the deserializer and ends in the general catch below.
                T deserializedmsg = JsonConvert.DeserializeObject<T>(str);
                return Insert(deserializedmsg);
            }
            catch (SQLite.SQLiteException ex)
            {
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// sqlite-net deletes by the primary key of Model, so only that key has to match.
        /// </summary>
        public bool Remove(T Model)
        {
            try
            {
                using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    db.Delete(Model);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            { return false; }
        }

        public bool RemoveAll()
        {
            try
            {
                using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    db.DeleteAll<T>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            { return false; }
        }


        /// <summary>
        /// Returns an empty list, not null, when the query fails.
        /// </summary>
        public List<T> GetList()
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Table<T>().ToList<T>();
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return new List<T>();
            }
        }

        /// <summary>
        /// Gives the first row in table order, or default of T when the table is empty.
        /// </summary>
        public T Get()
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Table<T>().FirstOrDefault();
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return data;
            }
        }

        public bool UpdateAttendance(DailyAttendanceModel DailyAttendanceModel)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    int rows = 0;
                    // The update runs only when LocationRemarksOut has text; otherwise rows stays
                    // 0 and the method returns false.
                    if (!string.IsNullOrEmpty(DailyAttendanceModel.LocationRemarksOut))
                    {
                        rows = conn.Execute("UPDATE DailyAttendanceModel set OutTime=?, EndTime=?,  LocationRemarksOut=? , AddressOut=? , LongOut=?, LatOut=? Where UnqiueId=?", DailyAttendanceModel.OutTime, DailyAttendanceModel.EndTime, DailyAttendanceModel.LocationRemarksOut, DailyAttendanceModel.AddressOut, DailyAttendanceModel.LongOut, DailyAttendanceModel.LatOut, DailyAttendanceModel.UnqiueId);
                    }
                    // True only if some row matched UnqiueId.
                    return rows > 0;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Finds the newest row, by highest prid, for this staff member on that day that has no
        /// OutTime yet. The pattern is % + Date + - + Month + - + Year + %, so it matches
        /// AttendDate text containing Date-Month-Year anywhere.
        /// </summary>
        public DailyAttendanceModel GetDailyAttendanceByAttendDate(int StaffCode, string Date, string Month, string Year)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Query<DailyAttendanceModel>("SELECT * FROM DailyAttendanceModel Where StaffCode=? and Outtime is NULL and AttendDate LIKE ?  order by prid desc", StaffCode, "%" + Date + "-" + Month + "-" + Year + "%").FirstOrDefault();
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the lowest prid for the day and selects only four columns, so the other properties
        /// of the result keep their default values.
        /// </summary>
        public DailyAttendanceModel GetStartTimeByAttendDate(int StaffCode, string Date, string Month, string Year)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Query<DailyAttendanceModel>("SELECT StartTime,StaffCode,AttendDate,Intime FROM DailyAttendanceModel Where StaffCode=? and AttendDate LIKE ?  order by prid asc LIMIT 1", StaffCode, "%" + Date + "-" + Month + "-" + Year + "%").FirstOrDefault();
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Joins each attendance row to its user through srno. DISTINCT drops rows identical in
        /// every selected column, and the Month-Year pattern matches anywhere in AttendDate. Gives
        /// null, not an empty list, on error.
        /// </summary>
        public List<DisplayDataModel> GetDailyAttendanceByMonthAndYear(int StaffCode, string Month, string Year)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Query<DisplayDataModel>("SELECT distinct a.AttendDate,b.EmpName,b.Designation,a.Intime,a.OutTime,a.LocationRemarksIn,a.LocationRemarksOut FROM DailyAttendanceModel a inner join UserModel b on a.StaffCode=b.srno Where a.StaffCode=? and a.AttendDate LIKE ?", StaffCode, "%" + Month + "-" + Year + "%").ToList();
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The email is matched case-insensitively by upper-casing both sides, while the password
        /// must match exactly. A null Empmailid throws from ToUpper, and that exception is not
        /// caught here.
        /// </summary>
        public UserModel SelectUser(string Empmailid, string Password)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Query<UserModel>("SELECT * FROM UserModel Where UPPER(Empmailid)=? and password=?", Empmailid.ToUpper(), Password).FirstOrDefault();
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The table comes from type rather than from T, and its columns are mapped onto T by name.
        /// EnterBy is compared case-insensitively.
        /// </summary>
        public List<T> TotalData(string EnterBy, string type)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Query<T>("SELECT * FROM " + QuoteName(type) + " Where UPPER(EnterBy)=?", EnterBy.ToUpper());
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return null;
            }
        }

        public T TotalDataNotList(string EnterBy, string type)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    return conn.Query<T>("SELECT * FROM " + QuoteName(type) + " Where UPPER(EnterBy)=?", EnterBy.ToUpper()).FirstOrDefault();
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return data;
            }
        }

        /// <summary>
        /// The UPDATE runs through Query and its result is discarded, so this returns true even
        /// when no row has that prid.
        /// </summary>
        public bool UpdateTag(DailyAttendanceModel DailyAttendanceModel)
        {
            try
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "MarkAttendance.db"), true))
                {
                    conn.Query<DailyAttendanceModel>("UPDATE DailyAttendanceModel set Tag=1 Where prid=?", DailyAttendanceModel.prid);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps the name in double quotes and doubles any quote inside, so Model becomes "Model"
        /// and a"b becomes "a""b", keeping the text one identifier in the SQL.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}
