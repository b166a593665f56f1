/*
 * Keeps the app's local data in one SQLite file in the user's personal folder, opened through
 * sqlite-net, and gives callers read, insert, update and delete helpers for each of the fourteen
 * model tables. The constructor opens the connection and creates the tables, and every other
 * method then reuses that one connection. Most lookups filter on NxCode together with a CnCode,
 * MxCode or name. Getters that use SingleOrDefault expect at most one matching row. Messages also
 * get conversation paging by MxCode and bulk deletes that search text inside MessageBody.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppServices.Model;
using SQLite;

namespace AppServices.Repository
{
    /// <summary>
    /// An instance owns a single connection, and every method calls it synchronously, so each call
    /// blocks its caller until the query finishes.
    /// </summary>
    public class DbRepository
    {
        /// <summary>
        /// The connection every method uses; it is assigned only in the constructor and kept for
        /// the life of the instance.
        /// </summary>
        SQLiteConnection db;
        /// <summary>
        /// Filled with the personal folder path during construction, before the database path is
        /// built from it.
        /// </summary>
        private string dbPath = "";
        /// <summary>
        /// File name joined to the folder to make the database path; a different name points the
        /// app at a different file with none of the existing rows.
        /// </summary>
        private string dbName = "AppServicesDb";

        public DbRepository()
        {
            try
            {
                // SpecialFolder.Personal resolves to the user's personal or documents folder; the
                // database file sits directly in it.
                dbPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string path =  System.IO.Path.Combine(dbPath, dbName);

                // The second argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime
                // properties are written as tick counts.
                db = new SQLiteConnection(path, true);
                // CreateTable creates a missing table and adds columns for new model properties,
                // so calling it on every start keeps existing rows; CreateFlags.None adds no
                // implicit key or index beyond the model's attributes.
                db.CreateTable<AppSnIds>(CreateFlags.None);
                db.CreateTable<AppSnMessages>(CreateFlags.None);
                db.CreateTable<AppSnCompanies>(CreateFlags.None);
                db.CreateTable<AppSnConfig>(CreateFlags.None);
                db.CreateTable<AppSnIdsCompanies>(CreateFlags.None);
                db.CreateTable<AppLastLocationUser>(CreateFlags.None);
                db.CreateTable<AppSnMessagesStatus>(CreateFlags.None);
                db.CreateTable<AppLocationUses>(CreateFlags.None);
                db.CreateTable<AppInvoice>(CreateFlags.None);
                db.CreateTable<AppJobDistCode>(CreateFlags.None);
                db.CreateTable<AppReceiptGood>(CreateFlags.None);
                db.CreateTable<AppWare>(CreateFlags.None);
                db.CreateTable<AppParaDiag>(CreateFlags.None);
                db.CreateTable<AppProduct>(CreateFlags.None);
            }
            catch (SQLiteException)
            {
                
            }
        }

        #region AppSnIds Functions

        /// <summary>
        /// Treats AppSnIds as a one-row table: SingleOrDefault gives null when it is empty and
        /// throws InvalidOperationException when it holds two or more rows.
        /// </summary>
        public AppSnIds GetUser()
        {
            return db.Table<AppSnIds>().SingleOrDefault();
        }

        /// <summary>
        /// Null when no row has this SnCode; throws if the code is on more than one row.
        /// </summary>
        public AppSnIds GetUserBySnCode(string sncode)
        {
            return db.Table<AppSnIds>().SingleOrDefault(c => c.SnCode == sncode);
        }

        /// <summary>
        /// Insert, Update and Delete pass the object straight to sqlite-net; Update and Delete find
        /// the row by the model's primary key.
        /// </summary>
        public void InsertUser(AppSnIds user)
        {
            db.Insert(user);
        }

        public void UpdateUser(AppSnIds user)
        {
            db.Update(user);
        }

        public void DeleteUser(AppSnIds user)
        {
            db.Delete(user);
        }

        public int GetUserCount()
        {
            // Count is sent to SQLite as a COUNT query, so no rows are loaded.
            return db.Table<AppSnIds>().Count();
        }

        #endregion

        #region AppSnCompanies Functions

        public List<AppSnCompanies> GetAllCompany()
        {
            // Loads every company row into memory.
            return db.Table<AppSnCompanies>().ToList();
        }

        public AppSnCompanies GetCompanyByNxCode(string nxcode)
        {
            // Null when no company has this NxCode; throws if several do.
            return db.Table<AppSnCompanies>().SingleOrDefault(c => c.NxCode == nxcode);
        }
        public AppSnCompanies GetCompanyByUserName(string userName)
        {
            // Both sides are lowercased, so a stored "Admin" matches "admin"; more than one match
            // throws.
            return db.Table<AppSnCompanies>().SingleOrDefault(c => c.UserName.ToLower() == userName.ToLower());
        }
        public void InsertCompany(AppSnCompanies company)
        {
            db.Insert(company);
        }

        public void UpdateComapny(AppSnCompanies company)
        {
            db.Update(company);
        }

        public void DeleteCompany(AppSnCompanies company)
        {
            db.Delete(company);
        }

        public int GetCompanyCount()
        {
            return db.Table<AppSnCompanies>().Count();
        }

        #endregion

        #region AppSnConfigs Functions

        /// <summary>
        /// Same single-row rule as GetUser: null when empty, an exception with two or more rows.
        /// </summary>
        public AppSnConfig GetConfig()
        {
            return db.Table<AppSnConfig>().SingleOrDefault();
        }

        public AppSnConfig GetConfigById(int id)
        {
            // Looks up by Sql_Snc_Id; the filter is sent to SQLite.
            return db.Table<AppSnConfig>().SingleOrDefault(c => c.Sql_Snc_Id == id);
        }

        public void InsertConfig(AppSnConfig config)
        {
            db.Insert(config);
        }

        public void UpdateConfig(AppSnConfig config)
        {
            db.Update(config);
        }

        public void DeleteConfig(AppSnConfig config)
        {
            db.Delete(config);
        }

        public int GetConfigCount()
        {
            return db.Table<AppSnConfig>().Count();
        }
        #endregion

        #region AppSnMessages Functions

        public AppSnMessages GetMessagesByMxCode(string mxcode)
        {
            // Where followed by SingleOrDefault: null for an unknown MxCode, an exception when the
            // MxCode is on several rows.
            return db.Table<AppSnMessages>().Where(c => c.MxCode == mxcode).SingleOrDefault();
        }
        public AppSnMessages GetLastMessagesByNxCode(string nxcode)
        {
            // Takes the last of the messages sent from nxcode; the query has no ORDER BY, so
            // "last" follows whatever order SQLite returns the rows in.
            return db.Table<AppSnMessages>().Where(c => c.FromCode == nxcode).LastOrDefault();
        }
        public List<AppSnMessages> GetAllMessagesByMxCode(string fromcode, string tocode)
        {
            // Matches both directions of the conversation, so A→B and B→A messages come back
            // together; Take limits the result to 50 rows.
            var values = db.Table<AppSnMessages>().Where(c => (c.FromCode == fromcode && c.ToCode == tocode) || (c.FromCode == tocode && c.ToCode == fromcode)).Take(50);
            
            // Sorted by HostRegDateTime, newest first.
            return values.OrderByDescending(o => o.HostRegDateTime).ToList();
        }
        /// <summary>
        /// Pages backwards through a conversation. Pass the MxCode of the oldest message already
        /// shown to get up to 50 rows whose MxCode compares lower; pass null or empty to get the
        /// first page, as in GetAllMessagesByMxCode.
        /// </summary>
        public List<AppSnMessages>GetPreviousMessagesByMxCode(string fromcode,string tocode,string mxcode)
        {
            if (!string.IsNullOrEmpty(mxcode))
            {
                // The six parameters fill the placeholders in order: from, to and mxcode for the
                // first direction, then to, from and mxcode for the reverse. MxCode < ? uses
                // SQLite's comparison for the column's stored type.
                return db.Query<AppSnMessages>("SELECT * FROM AppSnMessages Where (FromCode= ? AND  ToCode= ? AND  MxCode < ?) OR (FromCode= ? AND  ToCode= ? AND  MxCode < ?) ORDER BY HostRegDateTime DESC LIMIT 50", fromcode, tocode, mxcode, tocode, fromcode, mxcode);
            }
            else
            {
                // Without a starting MxCode, falls back to the same both-direction, 50-row,
                // newest-first query used for the first page.
                var values = db.Table<AppSnMessages>().Where(c => (c.FromCode == fromcode && c.ToCode == tocode) || (c.FromCode == tocode && c.ToCode == fromcode)).Take(50);
                return values.OrderByDescending(o => o.HostRegDateTime).ToList();
            }
        }
        public List<AppSnMessages> GetAllReceiveMessages(string fromcode, string tocode)
        {
            // Only one direction, fromcode to tocode, so replies going the other way are not
            // included.
            var values = db.Table<AppSnMessages>().Where(c => c.FromCode == fromcode && c.ToCode == tocode).Take(50);

            return values.OrderByDescending(o => o.HostRegDateTime).ToList();
        }
        /// <summary>
        /// One-direction version of GetPreviousMessagesByMxCode: with an MxCode it returns up to 50
        /// older fromcode→tocode rows, and without one it returns the first page.
        /// </summary>
        public List<AppSnMessages> GetPreviousReceiveMessages(string fromcode, string tocode, string mxcode)
        {
            if (!string.IsNullOrEmpty(mxcode))
            {
                return db.Query<AppSnMessages>("SELECT * FROM AppSnMessages Where (FromCode= ? AND  ToCode= ? AND  MxCode < ?) ORDER BY HostRegDateTime DESC LIMIT 50", fromcode, tocode, mxcode);
            }
            else
            {
                var values = db.Table<AppSnMessages>().Where(c => c.FromCode == fromcode && c.ToCode == tocode).Take(50);
                return values.OrderByDescending(o => o.HostRegDateTime).ToList();
            }
        }
        public List<AppSnMessages> GetUnSendMessages(string fromcode)
        {
            // Messages from this sender with Observed false and Failed true; the list is not
            // capped.
            var values = db.Table<AppSnMessages>().Where(c => c.FromCode == fromcode && c.Observed == false && c.Failed == true).ToList();

            return values;
        }
        /// <summary>
        /// Deletes messages received by nxCode whose body starts with "P" and contains jobdistcode,
        /// with Observed true and Failed false. It returns the distinct digit codes taken from
        /// those bodies, in the order first seen.
        /// </summary>
        public List<string> DeleteMessagesByJobDistCode(string jobdistcode, string nxCode)
        {
            var cnCodes = new List<string>();
            var values = new List<AppSnMessages>();
            // Contains is a substring test, so a short jobdistcode also matches bodies holding
            // longer codes that include it.
            values = db.Table<AppSnMessages>().Where(c => c.ToCode == nxCode && c.MessageBody.StartsWith("P") && c.MessageBody.Contains(jobdistcode) && c.Observed == true && c.Failed == false).ToList();
            
            foreach (var item in values)
            {
                var cncode = string.Empty;
                // Takes the first run of consecutive digits in the body. For a body "P-4711/x", it
                // skips "P-", keeps "4711" and stops at "/". Char.IsDigit also accepts non-ASCII
                // decimal digits.
                cncode = new string(item.MessageBody.SkipWhile(c => !Char.IsDigit(c)).TakeWhile(c => Char.IsDigit(c)).ToArray());
                // Skips empty results (a body with no digits) and codes already collected, so the
                // returned list has no duplicates.
                if (!string.IsNullOrEmpty(cncode) && !cnCodes.Any(x => x == cncode))
                {
                    cnCodes.Add(cncode);
                }

                if (values != null)
                {
                    // Each matched message is deleted whether or not a code was found in it.
                    DeleteMessages(item);
                }
            }

            return cnCodes;
        }
        /// <summary>
        /// Same match as DeleteMessagesByJobDistCode (received by nxCode, body starts with "P",
        /// Observed and not Failed), but keyed on cnCode and returns nothing.
        /// </summary>
        public void DeleteMessagesByCnCode(string cnCode, string nxCode)
        {
            var values = new List<AppSnMessages>();
            // Substring match: cnCode "12" also matches a body containing "123".
            values = db.Table<AppSnMessages>().Where(c => (c.ToCode == nxCode && c.MessageBody.StartsWith("P")) && c.MessageBody.Contains(cnCode) && c.Observed == true && c.Failed == false).ToList();
            
            foreach (var item in values)
            {
                if (item != null)
                {
                    DeleteMessages(item);
                }
            }


        }

        /// <summary>
        /// Unlike the methods above, this targets messages sent from nxCode whose body contains
        /// both reserveKey and cnCode; the body can start with anything.
        /// </summary>
        public void DeleteMessagesByCnCodeWithReserveKey(string cnCode, string reserveKey, string nxCode)
        {
            var values = new List<AppSnMessages>();
            values = db.Table<AppSnMessages>().Where(c => (c.FromCode == nxCode && c.MessageBody.Contains(reserveKey) && c.MessageBody.Contains(cnCode)) && c.Observed == true && c.Failed == false).ToList();
            foreach (var item in values)
            {
                if (item != null)
                {
                    DeleteMessages(item);
                }
            }
        }

        /// <summary>
        /// Deletes received messages whose body starts with signatureKey and contains cnCode. Only
        /// rows whose PictureMsgUrl differs from an empty string are included, and they must also
        /// be Observed and not Failed.
        /// </summary>
        public void DeleteMessagesSignature(string cnCode, string signatureKey, string nxCode)
        {
            var values = new List<AppSnMessages>();
            values = db.Table<AppSnMessages>().Where(c => ((c.ToCode == nxCode && c.MessageBody.StartsWith(signatureKey) && c.MessageBody.Contains(cnCode))) && c.PictureMsgUrl != "" && c.Observed == true && c.Failed == false).ToList();
            foreach (var item in values)
            {
                if (item != null)
                {
                    DeleteMessages(item);
                }
            }


        }

        /// <summary>
        /// Single-row message writes; the bulk deletes above call DeleteMessages once per matched
        /// row.
        /// </summary>
        public void InsertMessages(AppSnMessages message)
        {
            db.Insert(message);
        }

        public void UpdateMessages(AppSnMessages message)
        {
            db.Update(message);
        }
        
        public void DeleteMessages(AppSnMessages message)
        {
            db.Delete(message);
        }

        public void DeleteAllMessages()
        {
            // DeleteAll removes every row in the table, whatever its codes or flags.
            db.DeleteAll<AppSnMessages>();
        }
        public int GetMessagesCount()
        {
            return db.Table<AppSnMessages>().Count();
        }

        #endregion

        #region AppSnIdsCompanies Functions

        public List<AppSnIdsCompanies> GetAllIdsCompany()
        {
            // Loads every AppSnIdsCompanies row.
            return db.Table<AppSnIdsCompanies>().ToList();
        }

        public AppSnIdsCompanies GetIdsCompanyByNxCode(string nxcode)
        {
            // Null when no row has this NxCode; throws if several do.
            return db.Table<AppSnIdsCompanies>().SingleOrDefault(c => c.NxCode == nxcode);
        }

        public void InsertIdsCompany(AppSnIdsCompanies company)
        {
            db.Insert(company);
        }

        public void UpdateIdsComapny(AppSnIdsCompanies company)
        {
            db.Update(company);
        }

        public void DeleteIdsCompany(AppSnIdsCompanies company)
        {
            db.Delete(company);
        }

        public int GetIdsCompanyCount()
        {
            return db.Table<AppSnIdsCompanies>().Count();
        }

        public void DeleteAllCompanies()
        {
            // Clears the whole AppSnIdsCompanies table; AppSnCompanies is not touched.
            db.DeleteAll<AppSnIdsCompanies>();
        }
        #endregion


        #region AppLastLocationUser Functions

        public AppLastLocationUser GetLocation()
        {
            // Single-row table: null when empty, throws with two or more rows.
            return db.Table<AppLastLocationUser>().SingleOrDefault();

        }
        
        public void InsertLocation(AppLastLocationUser location)
        {
            // Insert, Update and Delete pass the location through to sqlite-net; Update and Delete
            // match on its primary key.
            db.Insert(location);
        }

        public void UpdateLocation(AppLastLocationUser location)
        {
            db.Update(location);
        }

        public void DeleteLocation(AppLastLocationUser location)
        {
            db.Delete(location);
        }

        public int GetLocationCount()
        {
            return db.Table<AppLastLocationUser>().Count();
        }

        public void DeleteAllLocationUser()
        {
            // Removes every stored last-location row.
            db.DeleteAll<AppLastLocationUser>();
        }
        #endregion

        #region AppLocationUses Functions

        public AppLocationUses GetLocationUses()
        {
            // Single-row getter: it throws once the table holds more than one row.
            return db.Table<AppLocationUses>().SingleOrDefault();

        }
        public List<AppLocationUses> GetAllUnSendLocationUses()
        {
            // Only rows whose SendLocation flag is false.
            return db.Table<AppLocationUses>().Where(c => c.SendLocation == false).ToList();

        }
        public void InsertLocationUses(AppLocationUses location)
        {
            db.Insert(location);
        }

        public void UpdateLocationUses(AppLocationUses location)
        {
            db.Update(location);
        }

        public void DeleteLocationUses(AppLocationUses location)
        {
            // A null argument is ignored instead of being passed to Delete.
            if (location != null)
            {
                db.Delete(location);
            }
            
        }

        public int GetLocationUSesCount()
        {
            return db.Table<AppLocationUses>().Count();
        }

        public void DeleteAllAppLocationUses()
        {
            // Removes every AppLocationUses row, sent or not.
            db.DeleteAll<AppLocationUses>();
        }
        #endregion


        #region AppSnMessagesStatus Functions

        public AppSnMessagesStatus GetMessagesStatus()
        {
            // Single-row getter: it throws once the table holds more than one row.
            return db.Table<AppSnMessagesStatus>().SingleOrDefault();

        }
        /// <summary>
        /// Pass-through writes; Update and Delete match on the model's primary key.
        /// </summary>
        public void InsertMessagesStatus(AppSnMessagesStatus status)
        {
            db.Insert(status);
        }

        public void UpdateMessagesStatus(AppSnMessagesStatus status)
        {
            db.Update(status);
        }

        public void DeleteMessagesStatus(AppSnMessagesStatus status)
        {
            db.Delete(status);
        }

        public int GetMessagesStatusCount()
        {
            return db.Table<AppSnMessagesStatus>().Count();
        }

        public List<AppSnMessagesStatus> GetAllMessagesStatusByNxCode(string nxcode)
        {
            // Every status row for this NxCode.
            return db.Table<AppSnMessagesStatus>().Where(c => c.NxCode == nxcode).ToList();
        }
        public List<AppSnMessagesStatus> GetAllMessagesStatusByJobDistName(string nxcode, string jobdistname)
        {
            // Filters MessageStatus against the jobdistname argument, so callers pass the status
            // value to match here.
            return db.Table<AppSnMessagesStatus>().Where(c => c.NxCode == nxcode && c.MessageStatus== jobdistname).ToList();
        }
        public AppSnMessagesStatus GetMessagesStatusByCnCode(string cncode, string nxcode)
        {
            // Pair lookup on CnCode and NxCode; null if absent, an exception if the pair occurs
            // twice.
            return db.Table<AppSnMessagesStatus>().SingleOrDefault(c => c.CnCode == cncode && c.NxCode == nxcode);

        }
        public AppSnMessagesStatus GetMessagesStatusByMxCode(string mxcode)
        {
            // Null for an unknown MxCode; throws if it occurs twice.
            return db.Table<AppSnMessagesStatus>().SingleOrDefault(c => c.MxCode == mxcode);

        }
        /// <summary>
        /// Deletes every status row for this CnCode and NxCode pair. Any exception ends the loop
        /// and is discarded, so rows deleted before it stay deleted and the rest remain.
        /// </summary>
        public void DeleteMessagesStatusByCnCode(string cncode, string nxcode)
        {
            try
            {
                var values = new List<AppSnMessagesStatus>();
                values = db.Table<AppSnMessagesStatus>().Where(c => c.NxCode == nxcode && c.CnCode == cncode).ToList();
                foreach (var item in values)
                {
                    if (item != null)
                    {
                        DeleteMessagesStatus(item);
                    }
                }

                }
            catch (Exception)
            {
            }
        }

        public void DeleteAllMessagesStatus()
        {
            // Removes every status row for all codes.
            db.DeleteAll<AppSnMessagesStatus>();
        }
        #endregion

        #region AppInvoice Functions
        /// <summary>
        /// Single-row getter: null when empty, throws with two or more invoices.
        /// </summary>
        public AppInvoice GetAppInvoice()
        {
            return db.Table<AppInvoice>().SingleOrDefault();

        }
        /// <summary>
        /// Pass-through writes; Update and Delete match on the model's primary key.
        /// </summary>
        public void InsertAppInvoice(AppInvoice invoice)
        {
            db.Insert(invoice);
        }

        public void UpdateAppInvoice(AppInvoice invoice)
        {
            db.Update(invoice);
        }

        public void DeleteAppInvoice(AppInvoice invoice)
        {
            db.Delete(invoice);
        }

        public int GetAppInvoiceCount()
        {
            return db.Table<AppInvoice>().Count();
        }
        /// <summary>
        /// Returns either the paid or the unpaid invoices for nxcode, depending on the flag; it
        /// never returns both.
        /// </summary>
        public List<AppInvoice> GetAllAppInvoiceByNxCode(string nxcode,bool ispiad)
        {
            return db.Table<AppInvoice>().Where(c => c.NxCode == nxcode && c.IsPaid == ispiad).ToList();
        }

        public AppInvoice GetAppInvoiceByCnCode(string cncode, string nxcode)
        {
            // Null when the pair is missing; throws if it occurs more than once.
            return db.Table<AppInvoice>().SingleOrDefault(c => c.CnCode == cncode && c.NxCode == nxcode);

        }
        public AppInvoice GetAppInvoiceByMxCode(string mxcode)
        {
            // Null for an unknown MxCode; throws if it occurs twice.
            return db.Table<AppInvoice>().SingleOrDefault(c => c.MxCode == mxcode);

        }
        /// <summary>
        /// Removes every invoice for the pair. An exception stops the loop silently and leaves the
        /// rows after it in place.
        /// </summary>
        public void DeleteAppInvoiceByCnCode(string cncode, string nxcode)
        {
            try
            {
                var values = new List<AppInvoice>();
                values = db.Table<AppInvoice>().Where(c => c.NxCode == nxcode && c.CnCode == cncode).ToList();
                foreach (var item in values)
                {
                    if (item != null)
                    {
                        DeleteAppInvoice(item);
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        public void DeleteAllAppInvoice()
        {
            // Removes every invoice for every NxCode.
            db.DeleteAll<AppInvoice>();
        }
        #endregion

        #region App Job Distribution Code
        /// <summary>
        /// Pass-through writes; Update and Delete match on the model's primary key.
        /// </summary>
        public void InsertAppJobDist(AppJobDistCode jobDistCode)
        {
            db.Insert(jobDistCode);
        }

        public void UpdateAppJobDist(AppJobDistCode jobDistCode)
        {
            db.Update(jobDistCode);
        }

        public void DeleteAppJobDist(AppJobDistCode jobDistCode)
        {
            db.Delete(jobDistCode);
        }

        public int GetAppJobDistCount()
        {
            return db.Table<AppJobDistCode>().Count();
        }
        public List<AppJobDistCode> GetAllAppJobDistByNxCode(string nxcode)
        {
            // Every job distribution code stored for this NxCode.
            return db.Table<AppJobDistCode>().Where(c => c.NxCode == nxcode).ToList();
        }

        public AppJobDistCode GeAppJobDistByJobCode(string nxcode,string jobdistcode)
        {
            // Exact lookup on both codes; null when missing, throws if the pair occurs twice.
            return db.Table<AppJobDistCode>().SingleOrDefault(c => c.NxCode == nxcode && c.JobDistCode == jobdistcode);

        }
        public void DeleteAllAppJobDistCode()
        {
            // Removes every job distribution code row.
            db.DeleteAll<AppJobDistCode>();
        }
        #endregion
        #region AppReceiptGood Functions
        public AppReceiptGood GetAppReceiptGood()
        {
            // Single-row getter: null when empty, throws with two or more rows.
            return db.Table<AppReceiptGood>().SingleOrDefault();

        }
        /// <summary>
        /// Pass-through writes; Update and Delete match on the model's primary key.
        /// </summary>
        public void InsertAppReceiptGood(AppReceiptGood invoice)
        {
            db.Insert(invoice);
        }

        public void UpdateAppReceiptGood(AppReceiptGood invoice)
        {
            db.Update(invoice);
        }

        public void DeleteAppReceiptGood(AppReceiptGood invoice)
        {
            db.Delete(invoice);
        }

        public int GetAppReceiptGoodCount()
        {
            return db.Table<AppReceiptGood>().Count();
        }
        public List<AppReceiptGood> GetAllAppReceiptGoodByNxCode(string nxcode)
        {
            // Every receipt row for this NxCode.
            return db.Table<AppReceiptGood>().Where(c => c.NxCode == nxcode).ToList();
        }

        public AppReceiptGood GetAppReceiptGoodByCnCode(string cncode, string nxcode)
        {
            // Null when the pair is missing; throws if it occurs more than once.
            return db.Table<AppReceiptGood>().SingleOrDefault(c => c.CnCode == cncode && c.NxCode == nxcode);

        }
        public AppReceiptGood GetAppReceiptGoodByMxCode(string mxcode)
        {
            // Null for an unknown MxCode; throws if it occurs twice.
            return db.Table<AppReceiptGood>().SingleOrDefault(c => c.MxCode == mxcode);

        }
        /// <summary>
        /// Removes every receipt row for the pair; an exception stops the loop silently, like the
        /// invoice version.
        /// </summary>
        public void DeleteAppReceiptGoodByCnCode(string cncode, string nxcode)
        {
            try
            {
                var values = new List<AppReceiptGood>();
                values = db.Table<AppReceiptGood>().Where(c => c.NxCode == nxcode && c.CnCode == cncode).ToList();
                foreach (var item in values)
                {
                    if (item != null)
                    {
                        DeleteAppReceiptGood(item);
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        public void DeleteAllAppReceiptGood()
        {
            // Removes every receipt row.
            db.DeleteAll<AppReceiptGood>();
        }
        #endregion

        #region AppWare
        public AppWare GetAppWare()
        {
            // Single-row getter: null when empty, throws with two or more rows.
            return db.Table<AppWare>().SingleOrDefault();

        }
        /// <summary>
        /// Pass-through writes; Update and Delete match on the model's primary key.
        /// </summary>
        public void InsertAppWare(AppWare ware)
        {
            db.Insert(ware);
        }

        public void UpdateAppWare(AppWare ware)
        {
            db.Update(ware);
        }

        public void DeleteAppWare(AppWare ware)
        {
            db.Delete(ware);
        }

        public int GetAppWareCount()
        {
            return db.Table<AppWare>().Count();
        }
        /// <summary>
        /// Returns only the SpName of each row for nxcode, so callers get a list of names, not the
        /// rows themselves.
        /// </summary>
        public List<string> GetAllAppWareByNxCode(string nxcode)
        {
            var values = db.Table<AppWare>().Where(c => c.NxCode == nxcode).ToList();
            return values.Select(x => x.SpName).ToList();
        }

        public AppWare GetAppWareBySpName(string spname,string nxcode)
        {
            // Partial match: returns the first row whose SpName contains spname. Unlike
            // SingleOrDefault, several matches do not throw, and which one comes first depends on
            // row order.
            return db.Table<AppWare>().FirstOrDefault(c => c.NxCode == nxcode && c.SpName.Contains(spname));

        }

        public void DeleteAllAppWare()
        {
            // Removes every AppWare row.
            db.DeleteAll<AppWare>();
        }
        #endregion

        #region AppParaDiag
        public AppParaDiag GetAppParaDiag()
        {
            // Single-row getter: null when empty, throws with two or more rows.
            return db.Table<AppParaDiag>().SingleOrDefault();

        }
        public void InsertAppParaDiag(AppParaDiag diag)
        {
            db.Insert(diag);
        }

        public void UpdateAppParaDiag(AppParaDiag diag)
        {
            db.Update(diag);
        }

        public void DeleteAppParaDiag(AppParaDiag diag)
        {
            db.Delete(diag);
        }

        public int GetAppParaDiagCount()
        {
            return db.Table<AppParaDiag>().Count();
        }
        /// <summary>
        /// Returns just the ParaDiagDes text of each row for nxcode.
        /// </summary>
        public List<string> GetAllAppParaDiagNxCode(string nxcode)
        {
            var values = db.Table<AppParaDiag>().Where(c => c.NxCode == nxcode).ToList();
            return values.Select(x => x.ParaDiagDes).ToList();
        }

        public AppParaDiag GetAppParaDiagBySpName(string diag, string nxcode)
        {
            // First row whose ParaDiagDes contains diag; several matches do not throw.
            return db.Table<AppParaDiag>().FirstOrDefault(c => c.NxCode == nxcode && c.ParaDiagDes.Contains(diag));

        }

        public void DeleteAllAppParaDiag()
        {
            // Removes every AppParaDiag row.
            db.DeleteAll<AppParaDiag>();
        }
        #endregion

        #region AppProduct
        public AppProduct GetAppProduct()
        {
            // Single-row getter: null when empty, throws with two or more rows.
            return db.Table<AppProduct>().SingleOrDefault();

        }
        public void InsertAppProduct(AppProduct product)
        {
            db.Insert(product);
        }

        public void UpdateAppProduct(AppProduct product)
        {
            db.Update(product);
        }

        public void DeleteAppProduct(AppProduct product)
        {
            db.Delete(product);
        }

        public int GetAppProductCount()
        {
            return db.Table<AppProduct>().Count();
        }
        /// <summary>
        /// Returns just the ProductName of each row for nxcode.
        /// </summary>
        public List<string> GetAllAppProductNxCode(string nxcode)
        {
            var values = db.Table<AppProduct>().Where(c => c.NxCode == nxcode).ToList();
            return values.Select(x => x.ProductName).ToList();
        }

        public AppProduct GetAppProductBySpName(string product, string nxcode)
        {
            // First row whose ProductName contains product; a short search text can match several
            // products, and only the first is returned.
            return db.Table<AppProduct>().FirstOrDefault(c => c.NxCode == nxcode && c.ProductName.Contains(product));

        }

        public void DeleteAllAppProduct()
        {
            // Removes every AppProduct row, for every NxCode.
            db.DeleteAll<AppProduct>();
        }
        #endregion

    }
}
