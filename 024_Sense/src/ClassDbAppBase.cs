/*
 * Opens and closes the app's SQLite connection, which it keeps in GlobalsDb.conn for the dataset
 * code to share, and derives a device ID and license keys from that ID. InitApp must run first: it
 * registers the app in GlobalsDb.theApp, which GetSerialNumber needs, reads the serial number, and
 * only then opens the database. The static SQL helpers and the key methods all rely on this state
 * being set. Each key method hashes an input string with MD5, turns the hash into a Guid and
 * passes its uppercase hex text to ProductKeyGenerator.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Android.Content.PM;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Java.Interop;
using Mono.Data.Sqlite;
using Android.Content;

namespace Sense
{
    public class ClassDbAppBase : ClassAppBase
    {
        #region Vars

        // Database Connection
        protected string dbsource = @".\SQLExpress";
        protected string dbname = "";
        /// <summary>
        /// Public so a caller can set its own path before InitApp; it holds the path without the
        /// ".db3" extension.
        /// </summary>
        public string dbfile = "";
        protected string dbuser = "sa";
        protected string dbpassword = "<db-password>";

        private bool dbbsf;
        private string dbversion;
        private bool dbok;
        public long lDaysLeft = 0;

        /// <summary>
        /// Filled by GetSerialNumber and used as the base of GetLicenseKey.
        /// </summary>
        public static string SerialNumber;
        /// <summary>
        /// Set only for device IDs of the shapes checked in GetSerialNumber; otherwise it stays
        /// null or keeps its earlier value.
        /// </summary>
        public static string MySerialNumber;

        #endregion

        #region Startup

        public async Task<bool> InitApp()
        {
            base.InitApp();

            // This must come before GetSerialNumber, which reads GlobalsDb.theApp.ContentResolver.
            GlobalsDb.theApp = this;

            SerialNumber = GetSerialNumber();

            if (dbfile == "")
                dbfile = Path.Combine("/storage/sdcard0", "Ixrira/" + AppName);

            // For example, a dbfile of "/data/App" gives "Data Source = /data/App.db3".
            string conn = "Data Source = " + dbfile + ".db3";

            try
            {
                if (!File.Exists(dbfile + ".db3"))
                    SqliteConnection.CreateFile(dbfile + ".db3");

                GlobalsDb.conn = new SqliteConnection(conn);
                GlobalsDb.conn.Open();
            }
            catch (Exception e)
            {
                // On failure the shared connection is left null, so any later use of
                // GlobalsDb.conn must wait for a successful InitApp.
                if (GlobalsDb.conn != null)
                    GlobalsDb.conn.Close();
                GlobalsDb.conn = null;

                await ShowMessageOk(e.Message);

                return false;
            }
            // DbOk becomes true only on this path.
            DbOk = true;
            return true;
        }

        public override void ExitApp()
        {
            base.ExitApp();

            if (GlobalsDb.conn != null)
            {
                GlobalsDb.conn.Close();
                GlobalsDb.conn.Dispose();
            }
        }

        #endregion

        #region Databall Dataset

        public void OpenConnection()
        {
            if (GlobalsDb.conn != null)
                GlobalsDb.conn.Open();
        }

        public void CloseConnection()
        {
            if (GlobalsDb.conn != null)
            {
                // Every DataTable in the shared dataset is dropped here, so after reopening each
                // dataset reads a RecordCount of 0 until it runs Reset again.
                GlobalsDb.mydataset.Tables.Clear();
                GlobalsDb.conn.Close();
            }
        }

        public void Backup(string strPath)
        {
        }

        public void Restore(string strPath)
        {
        }

        #endregion

        #region Static Publics

        /// <summary>
        /// Returns false on any SQL failure, such as a column that already exists, and swallows the
        /// exception.
        /// </summary>
        public static bool AddColumn(string strTable, string strField, string strType)
        {
            using (SqliteCommand cmd = GlobalsDb.conn.CreateCommand())
            {
                cmd.CommandText = "ALTER TABLE " + strTable + " ADD COLUMN " + strField + " " + strType;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool ExecuteSqlCommand(string strCmd)
        {
            using (SqliteCommand cmd = GlobalsDb.conn.CreateCommand())
            {
                cmd.CommandText = strCmd;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Properties

        public bool DbBsf
        {
            get
            {
                return dbbsf;
            }
            set
            {
                dbbsf = value;
            }
        }

        public string DbVersion
        {
            get
            {
                return dbversion;
            }
            set
            {
                dbversion = value;
            }
        }

        public bool DbOk
        {
            get
            {
                return dbok;
            }
            set
            {
                dbok = value;
            }
        }

        #endregion

        public static string GetLicenseKey()
        {
            string input = null;
            // The input is built as the serial, the app name and the major version, with single
            // spaces between. For example, "ABC Sense 2". GetCallingAssembly takes the version
            // from the assembly that called this method.
            input = SerialNumber + " " + ClassAppBase.AppName + " " + System.Reflection.Assembly.GetCallingAssembly().GetName().Version.Major.ToString();

            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.Default.GetBytes(input));
            Guid id = new Guid(hash);
            input = id.ToString("N").ToUpper();
            input = ProductKeyGenerator.GetSerialKeyAlphaNumeric(SNKeyLength.SN32, input.Replace("-", string.Empty));
            return input;
        }

        /// <summary>
        /// Same as the overload above, but the version text is supplied, so keys for other versions
        /// can be computed.
        /// </summary>
        public static string GetLicenseKey(string version)
        {
            string input = null;
            input = SerialNumber + " " + ClassAppBase.AppName + " " + version;

            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.Default.GetBytes(input));
            Guid id = new Guid(hash);
            input = id.ToString("N").ToUpper();
            input = ProductKeyGenerator.GetSerialKeyAlphaNumeric(SNKeyLength.SN32, input.Replace("-", string.Empty));
            return input;
        }

        public static string GetLicenseKeyAlgiz()
        {
            if (MySerialNumber == null)
                return null;

            string input = null;

            string value = MySerialNumber;
            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.Default.GetBytes(value));
            Guid id = new Guid(hash);
            // The first hash is formatted in the default Guid style, with hyphens, before it goes
            // into the second hash. The final hash uses the "N" style.
            value = id.ToString().ToUpper();

            input = value + " " + ClassAppBase.AppName + " " + System.Reflection.Assembly.GetCallingAssembly().GetName().Version.Major.ToString();

            hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.Default.GetBytes(input));
            id = new Guid(hash);
            input = id.ToString("N").ToUpper();
            input = ProductKeyGenerator.GetSerialKeyAlphaNumeric(SNKeyLength.SN32, input.Replace("-", string.Empty));
            return input;
        }

        public static string GetSerialNumber()
        {
            string macAddress = "";

            try
            {
                Java.Lang.Class c = Java.Lang.Class.ForName("android.os.SystemProperties");

                // SUb: NX504J, NX501J / T66-068558000
                // Pri: 62VGJ250EBC, NX5A105492

                Java.Lang.Reflect.Method get = c.GetMethod("get", Java.Lang.Class.FromType(typeof(Java.Lang.String)));

                // The four system properties are read in order through reflection. Build.Serial is
                // tried next, and the Android ID is used when the result is still empty or
                // "unknown". Any exception gives null.
                macAddress = (string)get.Invoke(c, "gsm.sn1");
                if (macAddress.Equals(""))
                    macAddress = (string)get.Invoke(c, "ril.serialnumber");
                if (macAddress.Equals(""))
                    macAddress = (string)get.Invoke(c, "ro.serialno");
                if (macAddress.Equals(""))
                    macAddress = (string)get.Invoke(c, "sys.serialnumber");
                if (macAddress.Equals(""))
                    macAddress = Android.OS.Build.Serial;

                if (macAddress.ToLower() == "unknown" || macAddress == "")
                    macAddress = Android.Provider.Settings.Secure.GetString(GlobalsDb.theApp.ContentResolver, Android.Provider.Settings.Secure.AndroidId);

                if (macAddress.Equals(""))
                    macAddress = null;
            }
            catch (Exception e)
            {
                macAddress = null;
            }

            if (macAddress != null)
            {
                // The raw ID is kept in MySerialNumber only if it starts with 'T' and has 11 or 13
                // characters, or if it has 11 characters and starts with "NX".
                if (macAddress[0] == 'T')
                {
                    if (macAddress.Length == 11 || macAddress.Length == 13)
                        MySerialNumber = macAddress;
                }

                if (macAddress.Length == 11 && macAddress.StartsWith("NX"))
                    MySerialNumber = macAddress;
            }

            // Only the uppercase, hyphenated Guid made from the MD5 of the ID is returned, never
            // the raw ID.
            byte[] hash = MD5.Create().ComputeHash(Encoding.Default.GetBytes(macAddress));
            Guid identifier = new Guid(hash);
            macAddress = identifier.ToString().ToUpper();

            return macAddress;
        }
    }

}
