/*
 * Static helpers for two local database files: a SQLite file and an Access (Jet OLE DB) file.
 * Every helper opens its own connection through OpenConnection or OleDbOpenConn, runs one
 * statement or one batch of rows, and closes the connection, so callers never share a connection.
 * The SQLite write helpers do extra work when the statement text looks like a delete. They realign
 * the autoincrement counters of a fixed table list with each table's highest row id. A static
 * delete counter also triggers a WAL checkpoint now and then. Error handling differs by method:
 * readers return null, some writers swallow errors and others rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BrivaRen
{
     /// <summary>
     /// All members are static; both file paths are relative, so they resolve against the process
     /// working directory.
     /// </summary>
     class cnndb
    {
        /*for SQLite*/

        public static string LocalSQLiteDB = "db/sellalor.db";

        /// <summary>
        /// Counts deletes tracked since the last successful checkpoint; being static, it is shared
        /// by every caller in the process.
        /// </summary>
        private static int DeleteCounter = 0;
        /// <summary>
        /// The checkpoint runs once the counter goes above this value, that is on the 101st tracked
        /// delete rather than the 100th.
        /// </summary>
        private static int DeleteThreshold = 100;

        /// <summary>
        /// Opens a new connection on every call and hands ownership to the caller, who must close
        /// it. Any failure, such as a missing or locked file, returns null instead of throwing, so
        /// the caller only fails later when it uses the null connection.
        /// </summary>
        public static System.Data.SQLite.SQLiteConnection OpenConnection()
        {
            try
            {
                string connectionString = String.Format("Data Source=" + LocalSQLiteDB + ";Version=3;New=False;Compress=True;");
                System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection();
                conn.ConnectionString = connectionString;
                if (conn.State == ConnectionState.Open) conn.Close();
                conn.Open();
                return conn;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns null on any failure, including a statement that produces no result set, because
        /// Tables[0] then throws. So null means an error, while a table with zero rows means the
        /// query matched nothing.
        /// </summary>
        public static System.Data.DataTable GetSQLiteDataTable(string SQLString)
        {
            try
            {
                DataTable dt = new DataTable();
                System.Data.SQLite.SQLiteConnection conn = OpenConnection();
                System.Data.SQLite.SQLiteDataAdapter da = new System.Data.SQLite.SQLiteDataAdapter(SQLString, conn);
                System.Data.DataSet ds = new DataSet();
                ds.Clear();
                da.Fill(ds);
                // Only the first result set is returned; any further SELECTs in the batch are
                // filled into the DataSet and dropped.
                dt = ds.Tables[0];
                if (conn.State == ConnectionState.Open) conn.Close();
                return dt;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Same contract as GetSQLiteDataTable; each key is bound as "@" + key, as in
        /// SQLiteInsertUpdateDelete.
        /// </summary>
        public static System.Data.DataTable GetSQLiteDataTable(string SQLString, Dictionary<string, object> parameters)
        {
            try
            {
                // The using blocks dispose the command and the connection on every path, including
                // when Fill throws.
                using (System.Data.SQLite.SQLiteConnection conn = OpenConnection())
                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(SQLString, conn))
                {
                    // A null dictionary throws here and the method returns null; pass an empty
                    // dictionary for a query without parameters.
                    foreach (var parameter in parameters)
                    {
                        // A key "id" binds to "@id" in the SQL, so keys are given without the
                        // prefix; a null value is sent as SQL NULL.
                        cmd.Parameters.AddWithValue("@" + parameter.Key, parameter.Value ?? DBNull.Value);
                    }
                    DataTable dt = new DataTable();
                    new System.Data.SQLite.SQLiteDataAdapter(cmd).Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// OLD_Version
        /// </summary>
        /// <param name="SQLiteSelectString"></param>
        public static void SQLiteInsertUpdateDelete_old(string SQLiteSelectString)
        {
            // Runs the same steps as SQLiteInsertUpdateDelete, except that every exception is
            // swallowed. A failed statement, or failed bookkeeping after it, gives the caller no
            // signal.
            try
            {
                string connectionString = String.Format("Data Source=" + LocalSQLiteDB + ";Version=3;New=False;Compress=True;");
                System.Data.SQLite.SQLiteConnection conn = OpenConnection();
                System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(SQLiteSelectString, conn);
                cmd.ExecuteNonQuery();
                if (conn.State == ConnectionState.Open) conn.Close();
                if (SQLiteSelectString.ToUpper().Contains("DELETE") && !SQLiteSelectString.ToUpper().Contains("INSERT"))
                {

                    ResetAllSQLiteSequences();

                    TrackDelete(SQLiteSelectString);


                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs one non-query statement built entirely by the caller; any failure is rethrown.
        /// </summary>
        public static void SQLiteInsertUpdateDelete(string SQLiteSelectString)
        {
            try
            {
                string connectionString = String.Format("Data Source=" + LocalSQLiteDB + ";Version=3;New=False;Compress=True;");
                var conn = OpenConnection();
                var cmd = new System.Data.SQLite.SQLiteCommand(SQLiteSelectString, conn);
                // The statement runs before the delete bookkeeping, so if it throws, neither the
                // sequence reset nor the delete tracking happens.
                cmd.ExecuteNonQuery();
                if (conn.State == ConnectionState.Open) conn.Close();

                // This is a case-insensitive substring test on the whole SQL text. "delete from
                // Pigeons where Id = 3" matches. Any text that contains INSERT anywhere is
                // excluded, and any other statement that contains the word, even inside a string
                // literal, counts as a delete.
                if (SQLiteSelectString.ToUpper().Contains("DELETE") && !SQLiteSelectString.ToUpper().Contains("INSERT"))
                {
                    // This runs after the delete's connection has closed, so the MAX(rowid) read
                    // during the reset already reflects the removed rows.
                    ResetAllSQLiteSequences();

                    TrackDelete(SQLiteSelectString);


                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Binds each key as "@" + key, the same way the parameterized reader does. A null
        /// dictionary skips binding, so the SQL must then have no parameters.
        /// </summary>
        public static void SQLiteInsertUpdateDelete(string SQLiteSelectString, Dictionary<string, object> parameters)
        {
            try
            {
                string connectionString = String.Format("Data Source=" + LocalSQLiteDB + ";Version=3;New=False;Compress=True;");
                var conn = OpenConnection();
                var cmd = new System.Data.SQLite.SQLiteCommand(SQLiteSelectString, conn);
                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        //如果是 NULL 對應資料庫 NULL 
                        object val = parameter.Value;
                        // A null value ends up bound as DBNull.Value, so the column is written as
                        // SQL NULL.
                        if (val == null)
                        {
                            if (parameter.Value is string)
                            {
                                val = ""; // 空字串或 null
                            }
                            else
                            {
                                val = DBNull.Value;
                            }
                        }
                        cmd.Parameters.AddWithValue("@" + parameter.Key, val);

                    }
                }
                cmd.ExecuteNonQuery();
                if (conn.State == ConnectionState.Open) conn.Close();

                if (SQLiteSelectString.ToUpper().Contains("DELETE") && !SQLiteSelectString.ToUpper().Contains("INSERT"))
                {
                    ResetAllSQLiteSequences();

                    TrackDelete(SQLiteSelectString);


                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public static void SQLiteInsertUpdateDelete_1(string SQLiteSelectString, Dictionary<string, object> parameters)
        {
            try
            {
                string connectionString = String.Format("Data Source=" + LocalSQLiteDB + ";Version=3;New=False;Compress=True;");
                var conn = OpenConnection();
                var cmd = new System.Data.SQLite.SQLiteCommand(SQLiteSelectString, conn);
                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        //如果是 NULL 對應資料庫 NULL 
                        object val = parameter.Value;
                        if (val == null)
                        {
                            if (parameter.Value is string)
                            {
                                val = ""; // 空字串或 null
                            }
                            else
                            {
                                val = DBNull.Value;
                            }
                        }
                        cmd.Parameters.AddWithValue(parameter.Key, val);
                    }
                }
                cmd.ExecuteNonQuery();
                if (conn.State == ConnectionState.Open) conn.Close();

                if (SQLiteSelectString.ToUpper().Contains("DELETE") && !SQLiteSelectString.ToUpper().Contains("INSERT"))
                {
                    ResetAllSQLiteSequences();

                    TrackDelete(SQLiteSelectString);


                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Resets the stored AUTOINCREMENT counters to the current highest rowid, so the next
        /// insert reuses ids freed by trailing deletes. Every error, including a failed connection,
        /// ends in the outer catch and is swallowed.
        /// </summary>
        public static void ResetAllSQLiteSequences()
        {
            try
            {
                // 打開數據庫連接
                System.Data.SQLite.SQLiteConnection connection = OpenConnection();
                // 開始事務
                System.Data.SQLite.SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {

                    // 清空沒有記錄的表的計數器
                    List<string> allTables = new List<string> { "Colors", "Devices", "Feeds", "LiberSites", "Lofts", "Markeds", "Pigeons", "Races", "Results", "Tasks" }; // 列出所有表格名稱

                    // Only these ten names are checked. A table left out of the list keeps its
                    // counter, and a listed name with no table makes the MAX query throw, which
                    // rolls back the changes made to earlier tables.
                    foreach (var table in allTables)
                    {

                        // 查詢當前 seq（可能是比真實大很多）
                        string selectSeqSql = $"SELECT seq FROM sqlite_sequence WHERE name = '{table}'";
                        System.Data.SQLite.SQLiteCommand cmdSelectSeq = new System.Data.SQLite.SQLiteCommand(selectSeqSql, connection);
                        object currentSeqObj = cmdSelectSeq.ExecuteScalar();
                        // When a table has no sqlite_sequence row, ExecuteScalar returns null and
                        // Convert.ToInt64(null) yields 0, so such a table is treated as seq 0.
                        long currentSeq = currentSeqObj == DBNull.Value ? 0 : Convert.ToInt64(currentSeqObj);

                        // 查詢 MAX(rowid)
                        string selectRowIdSql = $"SELECT MAX(rowid) FROM {table}";
                        System.Data.SQLite.SQLiteCommand cmdRowId = new System.Data.SQLite.SQLiteCommand(selectRowIdSql, connection);
                        object maxRowidObj = cmdRowId.ExecuteScalar();
                        // An empty table gives a NULL MAX(rowid), which maps to 0 here.
                        long maxRowId = maxRowidObj == DBNull.Value ? 0 : Convert.ToInt64(maxRowidObj);

                        // Example: seq 120 and MAX(rowid) 87 means the row is replaced with seq
                        // 87, so the next AUTOINCREMENT id is 88. For an empty table the seq
                        // becomes 0 and the next id is 1. Equal values leave the row untouched.
                        if (currentSeq != maxRowId)
                        {
                            // 刪除原 sqlite_sequence 中的 seq
                            string updateSeqSql = $"DELETE FROM sqlite_sequence WHERE name = '{table}'";
                            System.Data.SQLite.SQLiteCommand cmdUpdateSeq = new System.Data.SQLite.SQLiteCommand(updateSeqSql, connection);
                            // The delete and the insert of the sequence row share the transaction,
                            // so they are applied together or not at all.
                            cmdUpdateSeq.Transaction = transaction;
                            cmdUpdateSeq.ExecuteNonQuery();

                            // 新增原 sqlite_sequence 中的 seq
                            string updateSeqSql1 = string.Format("INSERT INTO sqlite_sequence (name, seq) VALUES ('{0}', {1})", table, maxRowId);
                            System.Data.SQLite.SQLiteCommand cmdUpdateSeq1 = new System.Data.SQLite.SQLiteCommand(updateSeqSql1, connection);
                            cmdUpdateSeq1.Transaction = transaction;
                            cmdUpdateSeq1.ExecuteNonQuery();

                        }
                    }

                    // 提交事務
                    transaction.Commit();
                }
                catch
                {
                    // 回滾事務
                    transaction.Rollback();
                    // The exception is rethrown to the outer catch, which swallows it, so the
                    // write helpers that call this never see a failed reset.
                    throw;
                }
                if (connection.State == ConnectionState.Open) connection.Close();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The statement argument is not read; each call counts as one delete.
        /// </summary>
        public static void TrackDelete(string SQLiteSelectString)
        {
            DeleteCounter++;
            if (DeleteCounter > DeleteThreshold)
            {
                SetCheckpoint();
            }
        }

        public static void SetCheckpoint()
        {
            try
            {
                System.Data.SQLite.SQLiteConnection conn = OpenConnection();
                System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("PRAGMA wal_checkpoint(TRUNCATE);", conn);
                cmd.ExecuteNonQuery();
                DeleteCounter = 0;

                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
            catch (Exception ex)
            {
            }
        }

        public static void SQLiteInsert(string SQLString, string strValue)
        {
            try
            {
                string[] value = strValue.Split(new string[] { "@@;@" }, StringSplitOptions.None);
                using (System.Data.SQLite.SQLiteConnection connection = OpenConnection())
                {
                    // Stopping at Length - 1 drops the piece after the last row separator, so
                    // every row, including the last, must end with "@@;@". A string without any
                    // separator inserts nothing.
                    for (int j = 0; j < value.Length - 1; j++)
                    {
                        string[] rowValues = value[j].Split(new string[] { "@@,@" }, StringSplitOptions.None);
                        // 构建带参数的命令
                        string parameters = string.Join(", ", rowValues.Select(v => "?"));
                        // SQLString must stop just before VALUES, e.g. "INSERT INTO Colors (Name,
                        // Code)"; one "?" is appended per field of this row.
                        string sql = SQLString + " VALUES (" + parameters + ")";

                        using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sql, connection))
                        {
                            foreach (string v in rowValues)
                            {
                                if (string.IsNullOrEmpty(v))
                                {
                                    // The unnamed parameters bind in the order of the "?"
                                    // placeholders; an empty field is stored as NULL.
                                    command.Parameters.AddWithValue(null, DBNull.Value);
                                }
                                else
                                {
                                    command.Parameters.AddWithValue(null, v);
                                }
                            }

                            // Each row runs on its own without a transaction. A failing row is
                            // skipped silently, while rows before and after it are kept.
                            try
                            {
                                command.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }




        /*for OleDB*/

        public static string LocalDB = "db/sellalor.mdb";

        /// <summary>
        /// Same contract as OpenConnection, but for the Jet database at LocalDB: a new open
        /// connection owned by the caller, or null on any failure.
        /// </summary>
        public static System.Data.OleDb.OleDbConnection OleDbOpenConn()
        {
            try
            {
                string connectionString = String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Database Password=<DB_PASSWORD>;Data Source=" + LocalDB);
                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection();
                conn.ConnectionString = connectionString;
                if (conn.State == ConnectionState.Open) conn.Close();
                conn.Open();
                return conn;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Same behaviour as GetSQLiteDataTable: the first result set, or null on any error.
        /// </summary>
        public static System.Data.DataTable GetOleDbDataTable(string SQLString)
        {
            try
            {
                DataTable dt = new DataTable();
                System.Data.OleDb.OleDbConnection conn = OleDbOpenConn();
                System.Data.OleDb.OleDbDataAdapter da = new System.Data.OleDb.OleDbDataAdapter(SQLString, conn);
                System.Data.DataSet ds = new DataSet();
                ds.Clear();
                da.Fill(ds);
                dt = ds.Tables[0];
                if (conn.State == ConnectionState.Open) conn.Close();
                return dt;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike the SQLite write helpers, this does no delete bookkeeping. Errors reach the
        /// caller, including the one raised when OleDbOpenConn returned null.
        /// </summary>
        public static void OleDbInsertUpdateDelete(string OleDbSelectString)
        {
            try
            {
                string connectionString = String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + LocalDB);
                System.Data.OleDb.OleDbConnection conn = OleDbOpenConn();
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(OleDbSelectString, conn);
                cmd.ExecuteNonQuery();
                if (conn.State == ConnectionState.Open) conn.Close();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Uses the same row format as SQLiteInsert, but all rows share one transaction, so one
        /// failing row rolls back every row, and the failure is passed on to the caller.
        /// </summary>
        public static void OleDbInsert(string SQLString, string strValue)
        {
            try
            {
                // A null connection throws here, before any transaction is begun, and the
                // exception is passed on to the caller.
                System.Data.OleDb.OleDbConnection Conn = OleDbOpenConn();
                System.Data.OleDb.OleDbCommand cmd1 = Conn.CreateCommand();
                System.Data.OleDb.OleDbTransaction tx = Conn.BeginTransaction();
                cmd1.Transaction = tx;
                try
                {
                    string[] value = strValue.Split(new string[] { "@@;@" }, StringSplitOptions.None);
                    for (int j = 0; j < value.Length - 1; j++)
                    {
                        string[] value1 = value[j].Split(new string[] { "@@,@" }, StringSplitOptions.None);
                        // The command text is rebuilt for every row, since rows may have different
                        // field counts.
                        cmd1.CommandText = SQLString;
                        cmd1.CommandText += " Values (";
                        for (int i = 0; i < value1.Length; i++)
                        {
                            if (i == value1.Length - 1)
                            {
                                // For a row of three fields the text ends with " Values (@Value1,
                                // @Value2, @Value3)"; parameters are added below in the same
                                // order.
                                cmd1.CommandText = cmd1.CommandText + "@Value" + (i + 1).ToString() + ")";
                            }
                            else
                            {
                                cmd1.CommandText = cmd1.CommandText + "@Value" + (i + 1).ToString() + ", ";

                            }
                        }
                        // cmd1 is reused for every row, so the previous row's parameters must be
                        // cleared first.
                        cmd1.Parameters.Clear();
                        for (int i = 0; i < value1.Length; i++)
                        {
                            // An empty field, such as the middle one in "x@@,@@@,@z", is bound as
                            // DBNull.Value.
                            if (!string.IsNullOrEmpty(value1[i]))
                            {
                                cmd1.Parameters.AddWithValue("@Value" + (i + 1).ToString(), value1[i]);
                            }
                            else
                            {
                                cmd1.Parameters.AddWithValue("@Value" + (i + 1).ToString(), DBNull.Value);
                            }
                        }
                        cmd1.ExecuteNonQuery();
                    }
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    throw;
                }
                // The connection is closed only on the success path, after the commit.
                if (Conn.State == ConnectionState.Open) Conn.Close();
            }
            catch
            {
                throw;
            }
        }


        //SQLite Related




        public static void CreateDatabase()
        {
            // 建立資料庫連線
            string connectionString = "Data Source=" + LocalSQLiteDB + ";Version=3;";

            // Opening a connection to a file that does not exist creates an empty SQLite database
            // there; an open failure is swallowed.
            using (System.Data.SQLite.SQLiteConnection connection = new System.Data.SQLite.SQLiteConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Unlike most other helpers, a failure is rethrown to the caller after the rollback.
        /// </summary>
        public static void CreateTable(string sqlCreateTable)
        {
            // If OpenConnection returns null, BeginTransaction throws before the try, so the
            // exception reaches the caller without any rollback.
            System.Data.SQLite.SQLiteConnection conn = OpenConnection();

            System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(sqlCreateTable, conn);
            System.Data.SQLite.SQLiteTransaction tx = conn.BeginTransaction();

            try
            {
                cmd.Transaction = tx;
                cmd.ExecuteNonQuery();
                // The commit happens before the connection is closed, so the table definition is
                // stored once this returns.
                tx.Commit();
            }
            catch (Exception ex)
            {
                tx.Rollback();
                throw ex;
            }
            // 關閉連線
            if (conn.State == ConnectionState.Open) conn.Close();

        }


        //SQLite Mode Setting
        public static void SetSQLitemode()
        {
        }
    }
}
