using System;
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;
using System.Data;
using Android.App;
using System.Xml;
using Android.Renderscripts;
using Javax.Net.Ssl;
using static Android.Icu.Text.CaseMap;

namespace Sense
{
    // ClassDbField stands twice: the fuller copy in ClassDbField.cs is the one built, this one stays out.
#if false
    public class ClassDbField
    {
        private string name;
        private ValidationType type;
        private int length;
        private int before;
        private int after;
        private int flags;
        private string strval;
        private long? lval;
        private DateTime? dtval;

        public ClassDbField(string Name, ValidationType Type, int Length, int Flags)
        {
            name = Name;
            type = Type;
            length = Length;
            flags = Flags;
            strval = null;
            lval = null;
        }

        public ClassDbField(string Name, ValidationType Type, int Before, int After, int Flags)
        {
            name = Name;
            type = Type;
            before = Before;
            after = After;
            flags = Flags;
            strval = null;
            lval = null;
        }

        public ClassDbField(string Name, ValidationType Type, int Flags)
        {
            name = Name;
            type = Type;
            flags = Flags;
            strval = null;
            lval = null;
        }

        #region Properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public ValidationType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        public int Before
        {
            get
            {
                return before;
            }
            set
            {
                before = value;
            }
        }

        public int After
        {
            get
            {
                return after;
            }
            set
            {
                after = value;
            }
        }

        public int Flags
        {
            get
            {
                return flags;
            }
            set
            {
                flags = value;
            }
        }

        public string strVal
        {
            get
            {
                return strval;
            }
            set
            {
                strval = value;
            }
        }

        public long? lVal
        {
            get
            {
                return lval;
            }
            set
            {
                lval = value;
            }
        }

        public DateTime? dtVal
        {
            get
            {
                return dtval;
            }
            set
            {
                dtval = value;
            }
        }

        #endregion

        public string GetNoSpacesValue()
        {
            int x;
            // strval must not be null here; SaveDsNoUpdate checks for null before calling.
            string value = strval.ToString().TrimEnd();
            string svalue = "";
            // Flag bit 0x10 removes every space; trailing whitespace is trimmed in either case.
            bool nospaces = (flags & 0x10) != 0;
            if (nospaces)
            {
                for (x = 0; x < value.Length; x++)
                {
                    if (value[x] != ' ')
                        svalue += value[x];
                }
            }
            else
            {
                svalue += value;
            }

            return svalue;
        }

       
    }
#endif

    public class ClassDbDataset
    {
        // TableSchema
        private string tablename;
        private int fieldcount;
        private ClassDbField[] fields;
        private int index;

        // Commands
        private SqliteCommand insertCommand;
        private SqliteCommand updateCommand;
        private SqliteCommand deleteCommand;

        // Adapter & Builder
        private SqliteDataAdapter adapter;
        private SqliteCommandBuilder builder;

        private bool eof;
        private bool bof;
        private int recordcount;
        private long? identity;

        // Constructor
        public ClassDbDataset()
        {

        }

        // Properties
        public string TableName
        {
            get
            {
                return tablename;
            }
            set
            {
                tablename = value;
            }
        }

        public ClassDbField[] Fields
        {
            get
            {
                return fields;
            }
            set
            {
                fields = value;
                fieldcount = fields.Length;
            }
        }

        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                // RecordCount itself is accepted as a value, which places the cursor on Eof, the
                // position where the next save appends a new row.
                if (value >= 0 && value <= RecordCount)
                    index = value;
            }
        }

        // Private Methods
        private void FillTable()
        {
            // clear first
            if (GlobalsDb.mydataset.Tables[TableName] != null)
                GlobalsDb.mydataset.Tables[TableName].Clear();

            try
            {
                // Fill Table
                adapter.Fill(GlobalsDb.mydataset, TableName);
            }
            catch (Exception exc)
            {
                MessageBoxAttention.Show("FillTable: Table " + TableName + " error!\n" + exc.Message, "Error");
            }
        }

        private void TryOpen()
        {
            try
            {
                // After a reopen the code waits 500 ms, then 3 s more if the connection is still
                // closed; the second attempt waits 10 s. Both waits block the calling thread.
                if (GlobalsDb.conn.State == ConnectionState.Closed)
                {
                    GlobalsDb.theApp.WriteLog("TryOpen: Table " + TableName + " error! Warte auf Datenbankzugriff...");
                    GlobalsDb.conn.Open();
                    System.Threading.Thread.Sleep(500);
                    if (GlobalsDb.conn.State == ConnectionState.Closed)
                    {
                        System.Threading.Thread.Sleep(3000);
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalsDb.theApp.WriteLog("TryOpen: Table " + TableName + " error! " + exc.Message);

                try
                {
                    if (GlobalsDb.conn.State == ConnectionState.Closed)
                    {
                        GlobalsDb.theApp.WriteLog("TryOpen: Table " + TableName + " error! Warte auf Datenbankzugriff...");
                        GlobalsDb.conn.Open();
                        System.Threading.Thread.Sleep(10000);
                        if (GlobalsDb.conn.State == ConnectionState.Closed)
                        {
                            System.Threading.Thread.Sleep(3000);
                        }
                    }
                }
                catch (Exception f)
                {
                    MessageBoxAttention.Show("TryOpen: Table " + TableName + " error!\n" + f.Message, "Error");
                    GlobalsDb.theApp.WriteLog("TryOpen: Table " + TableName + " error! " + f.Message);
                }

            }
        }

        public bool TableExists()
        {
            bool ok = false;

            try
            {
                using (SqliteCommand cmd = GlobalsDb.conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM " + TableName;
                    ok = true;
                    try
                    {
                        // Any failure of the SELECT, and not only a missing table, is taken to
                        // mean the table does not exist.
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        ok = false;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBoxAttention.Show("TableExists: Table " + TableName + " error!\n" + exc.Message, "Error");
                GlobalsDb.theApp.WriteLog("TableExists: Table " + TableName + " error! " + exc.Message);
            }
            return ok;
        }

        private bool TestTable()
        {
            try
            {
                // Create Table
                if (!TableExists())
                {
                    string query = "CREATE TABLE " + TableName + " (";
                    for (int i = 0; i < fieldcount; i++)
                    {
                        if (i > 0) query += ", ";
                        query += Fields[i].Name;
                        if (Fields[i].Type == ValidationType.Text)
                            query += " NVARCHAR(" + Fields[i].Length.ToString() + ")";
                        if (Fields[i].Type == ValidationType.Numeric)
                        {
                            // Before plus After under 8 gives INT, otherwise BIGINT; for example,
                            // 5 plus 2 gives INT and 6 plus 2 gives BIGINT.
                            if (Fields[i].Before + Fields[i].After < 8)
                                query += " INT";
                            else
                                query += " BIGINT";
                        }
                        if (Fields[i].Type == ValidationType.DateTime)
                            query += " DATETIME";
                    }
                    // Every table gets an identity_id INTEGER PRIMARY KEY, which SQLite uses as
                    // the rowid alias; update, delete and the default sort all depend on it.
                    query += ", identity_id INTEGER PRIMARY KEY)";

                    using (SqliteCommand command = GlobalsDb.conn.CreateCommand())
                    {
                        command.CommandText = query;
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBoxAttention.Show("Test: Table " + TableName + " error!\n" + exc.Message, "Error");
                GlobalsDb.theApp.WriteLog("Test: Table " + TableName + " error! " + exc.Message);
                return false;
            }

            return true;
        }

        // Public Methods
        public void Reset(string condition)
        {
            if (!TestTable())
                return;

            string query = "SELECT * FROM " + TableName;
            if (condition != null)
                query += " WHERE " + condition;

            // sort by index flag
            bool first = false;
            for (int i = 0; i < fieldcount; i++)
            {
                // Flag bit 1 marks a sort field; marked fields are appended to ORDER BY in array
                // order.
                if ((Fields[i].Flags & (int)FieldsFlags.f_index) != 0)
                {
                    // first one
                    if (first)
                        query += ", ";
                    else
                        query += " ORDER BY ";
                    query += Fields[i].Name;
                    first = true;
                }
            }

            // not found? default sorting is identity
            if (!first)
                query += " ORDER BY identity_id";

            // Adapter and Builder
            Release();

            adapter = new SqliteDataAdapter(query, GlobalsDb.conn);
            SetCommands();
            builder = new SqliteCommandBuilder(adapter);

            try
            {
                // Fill Table
                FillTable();
            }
            catch (Exception exc)
            {
                MessageBoxAttention.Show("Reset: Table " + TableName + " error!\n" + exc.Message, "Error");
                GlobalsDb.theApp.WriteLog("Reset: Table " + TableName + " error! " + exc.Message);
                return;
            }

            // Table Empty?
            if (RecordCount == 0)
            {
                index = -1;
                return;
            }

            index = 0;
        }

        private void SetCommands()
        {
            // Commands
            insertCommand = new SqliteCommand(GlobalsDb.conn);
            updateCommand = new SqliteCommand(GlobalsDb.conn);
            deleteCommand = new SqliteCommand(GlobalsDb.conn);

            string insertFieldNames = "";
            string insertParamNames = "";
            string updateFieldParamPairs = "";
            bool insertBeforeFirst = false;
            for (int i = 0; i < fieldcount; i++)
            {
                if (insertBeforeFirst)
                {
                    insertFieldNames += ", ";
                    insertParamNames += ", ";
                    updateFieldParamPairs += ", ";
                }

                insertFieldNames += Fields[i].Name;
                insertParamNames += "@" + Fields[i].Name;
                updateFieldParamPairs += Fields[i].Name + " = @" + Fields[i].Name;
                insertBeforeFirst = true;

                DbType type;
                int length;
                if (Fields[i].Type == ValidationType.Text)
                {
                    type = DbType.String;
                    length = Fields[i].Length;
                }
                else if (Fields[i].Type == ValidationType.DateTime)
                {
                    // DateTime fields are bound as DateTime.
                    type = DbType.DateTime;
                    length = 8;
                }
                else
                {
                    // Numeric fields are bound as Int64 with length 8.
                    type = DbType.Int64;
                    length = 8;
                }
                insertCommand.Parameters.Add("@" + Fields[i].Name, type, length, Fields[i].Name);
                updateCommand.Parameters.Add("@" + Fields[i].Name, type, length, Fields[i].Name);
            }

            // identify field is not modified in dataset or dataview
            insertCommand.Parameters.Add("@identity_id", DbType.Int64, 0, "identity_id");
            insertCommand.CommandText = "INSERT INTO " + TableName + " (" + insertFieldNames + ", identity_id) VALUES (" + insertParamNames + ", @identity_id)";
            adapter.InsertCommand = insertCommand;

            updateCommand.Parameters.Add("@identity_id", DbType.Int64, 0, "identity_id");
            updateCommand.CommandText = "UPDATE " + TableName + " SET " + updateFieldParamPairs + " WHERE identity_id = @identity_id";
            adapter.UpdateCommand = updateCommand;


            deleteCommand.Parameters.Add("@identity_id", DbType.Int64, 0, "identity_id");
            deleteCommand.CommandText = "DELETE FROM " + TableName + " WHERE identity_id = @identity_id";
            adapter.DeleteCommand = deleteCommand;
        }

        public void ExecSql(string command)
        {
            if (!TestTable())
                return;

            // dirty hack :-)
            Release();

            // Adapter and Builder
            adapter = new SqliteDataAdapter(command, GlobalsDb.conn);
            SetCommands();
            builder = new SqliteCommandBuilder(adapter);

            try
            {
                // Fill Table                
                FillTable();
            }
            catch (Exception exc)
            {
                MessageBoxAttention.Show("ExecSql: Table " + TableName + " error!\n" + exc.Message, "Error");
                GlobalsDb.theApp.WriteLog("ExecSql: Table " + TableName + " error! " + exc.Message);
                return;
            }

            // Table Empty?
            if (RecordCount == 0)
            {
                index = -1;
                return;
            }

            index = 0;
        }

        public void ClearTable(string condition)
        {
            string query = "DELETE FROM " + TableName;
            if (condition != null)
                query += " WHERE " + condition;

            using (SqliteCommand command = GlobalsDb.conn.CreateCommand())
            {
                command.CommandText = query;
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                }
            }
            index = -1;
        }

        public void DeleteTable()
        {
            string query = "DROP TABLE " + TableName;

            using (SqliteCommand command = GlobalsDb.conn.CreateCommand())
            {
                command.CommandText = query;
                try
                {
                    command.ExecuteNonQuery();
                    GlobalsDb.mydataset.Tables.Remove(TableName);
                }
                catch(Exception exc)
                {
                }
            }
        }

        public void Update()
        {
            Update(false);
        }

        public void Insert()
        {
            using (SqliteTransaction transaction = GlobalsDb.conn.BeginTransaction())
            {
                // alle loadops
                insertCommand.Transaction = transaction;

                // Loop over the DataTable and insert the rows into the database            
                foreach (DataRow row in GlobalsDb.mydataset.Tables[TableName].Rows)
                {
                    for (int f = 0; f < Fields.Length; f++)
                        insertCommand.Parameters["@" + Fields[f].Name].Value = row[Fields[f].Name];
                    insertCommand.ExecuteNonQuery();
                }

                // Commit the transaction
                transaction.Commit();
            }
            // Reset reloads the table so the in-memory rows pick up the ids assigned by the
            // inserts.
            Reset(null);
        }

        public void Update(bool last)
        {
            try
            {
                adapter.Update(GlobalsDb.mydataset, TableName);

                if (last)
                {
                    // get my inserted identity_id (oder von updatecommand?)
                    if (GlobalsDb.mydataset.Tables[TableName].Rows[index]["identity_id"] == System.DBNull.Value)
                    {
                        SqliteCommand command = new SqliteCommand("SELECT last_insert_rowid()", GlobalsDb.conn);
                        command.CommandType = CommandType.Text;
                        // Convert.ToInt32 narrows the 64-bit rowid, so ids above Int32.MaxValue
                        // would throw here.
                        Int32 newIdentity = Convert.ToInt32(command.ExecuteScalar());
                        GlobalsDb.mydataset.Tables[TableName].Rows[index]["identity_id"] = newIdentity;
                    }
                }
                else
                {
                    // After an ordinary update the table is reloaded so that ids, ordering and
                    // deletions match the database.
                    FillTable();
                }
            }
            catch (Exception exc)
            {
                MessageBoxAttention.Show("Update: Table " + TableName + " error!\n" + exc.Message, "Error");
                GlobalsDb.theApp.WriteLog("Update: Table " + TableName + " error! " + exc.Message);
            }

        }

        // Properties
        public bool Eof
        {
            get
            {
                if (index == -1)
                    eof = true;
                else
                    eof = index > RecordCount - 1;
                return eof;
            }
        }

        public bool Bof
        {
            get
            {
                // Bof holds at index 0 and at -1, so MovePrev never moves the index below 0.
                bof = index < 1;
                return bof;
            }
        }

        public void SaveDsNoUpdate()
        {
            TryOpen();

            try
            {
                DataRow dr;
                // On Eof a new row is built and then added; otherwise the current row is changed
                // in place. Values reach the database only when Update runs.
                if (Eof)
                    dr = GlobalsDb.mydataset.Tables[TableName].NewRow();
                else
                    dr = GlobalsDb.mydataset.Tables[TableName].Rows[index];

                for (int f = 0; f < fieldcount; f++)
                {
                    if (Fields[f].Type == ValidationType.Text)
                    {
                        if (Fields[f].strVal == null)
                            dr[Fields[f].Name] = DBNull.Value;
                        else
                            dr[Fields[f].Name] = Fields[f].GetNoSpacesValue();
                    }
                    if (Fields[f].Type == ValidationType.Numeric)
                    {
                        if (!Fields[f].lVal.HasValue)
                            dr[Fields[f].Name] = DBNull.Value;
                        else
                            dr[Fields[f].Name] = Fields[f].lVal;
                    }
                    if (Fields[f].Type == ValidationType.DateTime)
                    {
                        if (!Fields[f].dtVal.HasValue)
                            dr[Fields[f].Name] = DBNull.Value;
                        else
                           dr[Fields[f].Name] = Fields[f].dtVal;
                    }
                }

                // add row
                if (Eof)
                {
                    // On an empty table the index is set to 0 so that the row being added becomes
                    // the current one.
                    if (RecordCount == 0)
                        index =0;
                    GlobalsDb.mydataset.Tables[TableName].Rows.Add(dr);
                }
            }
            catch (Exception exc)
            {
                GlobalsDb.theApp.WriteLog("SaveDsNoUpdate: Table " + TableName + " error! " + exc.Message);
            }

        }

        public void InsertDs()
        {
            if (Eof)
            {
                SaveDs();
                return;
            }

            // must add new row at specified index

            string oldquery = adapter.SelectCommand.CommandText;
            int savindex = index;
            // Identity is read before the table is renamed, because Reset(null) clears the
            // in-memory rows and the current index would no longer point at the same record.
            long? ident = Identity;

            ExecuteNonQuery("ALTER TABLE " + TableName + " RENAME TO TempInsert");
            Reset(null);

            ExecuteNonQuery("SET IDENTITY_INSERT " + TableName + " ON");

            string fields = "";
            for (int g = 0; g < fieldcount; g++)
            {
                if (g > 0) fields += ", ";
                fields += Fields[g].Name;
            }
            fields += ", (identity_id + 1) AS identity_id";

            // The rename to TempInsert followed by Reset(null) makes TestTable recreate an empty
            // table under the old name, so rows are copied back from TempInsert into it.
            bool copied = ExecuteNonQuery("INSERT INTO " + TableName + " SELECT * FROM TempInsert WHERE identity_id <= " + ident.ToString());
            // Rows at or after the saved identity are copied with identity_id shifted up by one,
            // which leaves the saved position's id to be reused for the row saved next.
            copied = ExecuteNonQuery("INSERT INTO " + TableName + " SELECT " + fields + " FROM TempInsert WHERE identity_id >= " + ident.ToString()) && copied;
            ExecuteNonQuery("SET IDENTITY_INSERT " + TableName + " OFF");
            if (copied)
                ExecuteNonQuery("DROP TABLE TempInsert");
            // A failed copy puts the old table back under its name, so no row is lost.
            else if (ExecuteNonQuery("DROP TABLE " + TableName))
                ExecuteNonQuery("ALTER TABLE TempInsert RENAME TO " + TableName);
            Reset(null);

            // identity neu setzen
            MoveLast();
            ExecuteNonQuery("ALTER TABLE " + TableName + " ALTER COLUMN identity_id IDENTITY (" + (Identity + 1) + ", 1)");

            Release();

            // open the one on before
            adapter = new SqliteDataAdapter(oldquery, GlobalsDb.conn);
            SetCommands();
            builder = new SqliteCommandBuilder(adapter);

            FillTable();
            // The index is restored only after FillTable has reloaded the rows through the
            // original query.
            index = savindex;
        }

        public void SaveDs()
        {
            // The eof field is sampled before SaveDsNoUpdate, which reads Eof and refreshes it;
            // Update(true) then treats the save as an insert of a new last row.
            bool eofBeforeSave = eof;
            SaveDsNoUpdate();
            Update(eofBeforeSave);
        }

        public void DeleteDs()
        {
            if (!Eof)
            {
                // The table is reloaded before the delete so that the index addresses the row as
                // it is currently stored.
                FillTable();
                GlobalsDb.mydataset.Tables[TableName].Rows[index].Delete();
                Update(false);
            }
            else
            {
                MessageBoxAttention.Show("Delete on Eof!!!", "Error");
            }
        }

        public void Read()
        {
            try
            {
                if (!Eof)
                {
                    DataRow dr = GlobalsDb.mydataset.Tables[TableName].Rows[index];
                    for (int f = 0; f < fieldcount; f++)
                    {
                        if (Fields[f].Type == ValidationType.Text)
                        {
                            if (dr[Fields[f].Name] == DBNull.Value)
                                Fields[f].strVal = null;
                            else
                                Fields[f].strVal = dr[Fields[f].Name].ToString();
                        }
                        if (Fields[f].Type == ValidationType.Numeric)
                        {
                            if (dr[Fields[f].Name] == DBNull.Value)
                                Fields[f].lVal = null;
                            else
                                Fields[f].lVal = Int64.Parse(dr[Fields[f].Name].ToString());
                        }
                        if (Fields[f].Type == ValidationType.DateTime)
                        {
                            if (dr[Fields[f].Name] == DBNull.Value)
                                Fields[f].dtVal = null;
                            else
                                Fields[f].dtVal = DateTime.Parse(dr[Fields[f].Name].ToString());
                        }
                    }
                }
                else
                {
                    MessageBoxAttention.Show("Read on Eof!!!", "Error");
                }
            }
            catch
            {
            }
        }

        public void ClearFields()
        {
            for (int f = 0; f < fieldcount; f++)
            {
                if (Fields[f].Type == ValidationType.Text)
                {
                    Fields[f].strVal = null;
                }
                if (Fields[f].Type == ValidationType.Numeric)
                {
                    Fields[f].lVal = null;
                }
                if (Fields[f].Type == ValidationType.DateTime)
                {
                    Fields[f].dtVal = null;
                }
            }
        }

        public ClassDbField Field(string name)
        {
            for (int f = 0; f < fieldcount; f++)
            {
                if (Fields[f].Name == name)
                {
                    return Fields[f];
                }
            }
            MessageBoxAttention.Show("Invalid FieldName!", "Error");

            return null;
        }

        public ClassDbField Load(string name)
        {
            if (!Eof)
            {
                DataRow dr = GlobalsDb.mydataset.Tables[TableName].Rows[index];
                for (int f = 0; f < fieldcount; f++)
                {
                    if (Fields[f].Name == name)
                    {
                        ClassDbField field;

                        if (Fields[f].Type == ValidationType.Text)
                        {
                            field = new ClassDbField(Fields[f].Name, Fields[f].Type, Fields[f].Length, Fields[f].Flags);
                            if (dr[Fields[f].Name] == DBNull.Value)
                                field.strVal = null;
                            else
                                field.strVal = dr[Fields[f].Name].ToString();
                            return field;
                        }
                        if (Fields[f].Type == ValidationType.Numeric)
                        {
                            field = new ClassDbField(Fields[f].Name, Fields[f].Type, Fields[f].Before, Fields[f].After, Fields[f].Flags);
                            if (dr[Fields[f].Name] == DBNull.Value)
                                field.lVal = null;
                            else
                                field.lVal = Int64.Parse(dr[Fields[f].Name].ToString());
                            return field;
                        }
                        if (Fields[f].Type == ValidationType.DateTime)
                        {
                            field = new ClassDbField(Fields[f].Name, Fields[f].Type, Fields[f].Flags);
                            if (dr[Fields[f].Name] == DBNull.Value)
                                field.dtVal = null;
                            else
                                field.dtVal = DateTime.Parse(dr[Fields[f].Name].ToString());
                            return field;
                        }
                    }
                }
                MessageBoxAttention.Show("Invalid FieldName!", "Error");
            }
            else
            {
                MessageBoxAttention.Show("Load on Eof!!!", "Error");

            }
            return null;
        }

        public int RecordCount
        {
            get
            {
                if (GlobalsDb.mydataset.Tables[TableName] != null)
                    recordcount = GlobalsDb.mydataset.Tables[TableName].Rows.Count;
                else
                    recordcount = 0;

                return recordcount;
            }
        }

        public void MoveNext()
        {
            if (!Eof)
                index++;
        }

        public void MoveLast()
        {
            // On an empty table this sets the index to -1, which is the Eof state.
            index = RecordCount - 1;
        }

        public void MovePrev()
        {
            if (!Bof)
                index--;
        }

        public void MoveFirst()
        {
            index = 0;
        }

        public long? Identity
        {
            get
            {
                long ident;
                try
                {
                    // If there is no current row or its id is null, the exception is swallowed and
                    // null is returned.
                    ident = Int64.Parse(GlobalsDb.mydataset.Tables[TableName].Rows[index]["identity_id"].ToString());
                    identity = ident;
                    return identity;
                }
                catch
                {
                }
                return null;
            }
        }

        public void WriteXml(string strFile)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            using (XmlWriter writer = XmlWriter.Create(strFile, settings))
            {
                GlobalsDb.mydataset.Tables[TableName].WriteXml(writer, true);
                writer.Close();
            }
        }

        public void Release()
        {
            if (builder != null)
                builder.Dispose();
            if (adapter != null)
                adapter.Dispose();

            // clear table
            if (GlobalsDb.mydataset.Tables[TableName] != null)
                GlobalsDb.mydataset.Tables[TableName].Clear();
        }
        public bool ExecuteNonQuery(string sqlCommand)
        {
            using (SqliteCommand command = GlobalsDb.conn.CreateCommand())
            {
                command.CommandText = sqlCommand;
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
