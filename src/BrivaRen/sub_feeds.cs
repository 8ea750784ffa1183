/*
 * Pushes locally queued feed changes to the front API and pulls the server's feed list back into
 * the local Feeds table. insert_feeds and update_feeds read one Feeds row by SID and post its
 * columns, while delete_feeds posts only the SID. Each of the three deletes its Tasks row by
 * autoinx once the server answers with an accepted status. sync_feeds3 posts a Sysid to the read
 * endpoint, then updates matching local rows and inserts missing ones, either one by one or as a
 * single batch. It then deletes local rows whose SID is not in the list returned by GetTasklist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Net;
using Newtonsoft.Json;
using System.Collections.Specialized;
using System.Data.SQLite;
using BrivaRen;

namespace BrivaRen
{
    partial class sub
    {
        /// <summary>
        /// Doubles every apostrophe so a value can sit inside a single-quoted SQLite literal, e.g.
        /// O'Neil becomes O''Neil. A null becomes an empty string, so a null SID still yields a
        /// well-formed query matching SID = ''. All other characters pass through unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Sends one queued feed insert: intautoinx names the Tasks row to clear, and SID selects
        /// the Feeds row whose Code, FeedName, Sysid and SID are posted with act=feeds_insert. An
        /// empty SID does nothing and leaves the task row in place. Any exception, from the
        /// network, the JSON or a missing Status, is swallowed and also leaves the task row in
        /// place.
        /// </summary>
        public static void insert_feeds(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    // LIMIT 1 means only the first matching row is sent, even if the SID occurs
                    // more than once locally.
                    string strsql = "Select * From Feeds where SID = '" + EscapeSqlValue(SID) + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strsql);
                    if (dt.Rows.Count > 0)
                    {
                        // A new WebClient is created per call; UploadValues sends the collection
                        // as a form-encoded POST body and blocks until the reply arrives.
                        WebClient client = new WebClient();
                        client.Encoding = Encoding.UTF8;

                        NameValueCollection parameters = new NameValueCollection();
                        //Convert the content to be sent to a form
                        string url = Sys.FrontAPI;
                        parameters["act"] = "feeds_insert";
                        parameters["Code"] = dt.Rows[0]["Code"].ToString();
                        parameters["FeedName"] = dt.Rows[0]["FeedName"].ToString();
                        parameters["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                        parameters["SID"] = dt.Rows[0]["SID"].ToString();

                        byte[] response =
                        client.UploadValues(url, "POST", parameters);

                        string result = Encoding.UTF8.GetString(response);
                        // The reply must be JSON with a Status field; a body that is not JSON, or
                        // one without Status, ends in an exception that the catch below absorbs.
                        JSONStatus json = JsonConvert.DeserializeObject<JSONStatus>(result);

                        // Only an exact "OK" clears the task; any other status leaves the Tasks
                        // row as it was.
                        if (json.Status.Equals("OK"))
                        {
                            string strdelsql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strdelsql);
                            // Lets the WinForms message loop handle pending messages, so the UI
                            // keeps responding between blocking database and network calls.
                            Application.DoEvents();
                        }
                    }
                    else {
                        // No local feed has this SID, so there is nothing to send; the task is
                        // dropped without contacting the server.
                        string strdelsql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strdelsql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same flow as insert_feeds but with act=feeds_update. The server receives the row's
        /// current local values, not a change list, so several queued updates for one SID all send
        /// the same latest data.
        /// </summary>
        public static void update_feeds(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    string strsql = "Select * From Feeds where SID = '" + EscapeSqlValue(SID) + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strsql);
                    if (dt.Rows.Count > 0)
                    {
                        WebClient client = new WebClient();
                        client.Encoding = Encoding.UTF8;

                        NameValueCollection parameters = new NameValueCollection();
                        //Convert the content to be sent to a form
                        string url = Sys.FrontAPI;
                        parameters["act"] = "feeds_update";
                        parameters["Code"] = dt.Rows[0]["Code"].ToString();
                        parameters["FeedName"] = dt.Rows[0]["FeedName"].ToString();
                        parameters["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                        parameters["SID"] = dt.Rows[0]["SID"].ToString();

                        byte[] response =
                        client.UploadValues(url, "POST", parameters);

                        string result = Encoding.UTF8.GetString(response);
                        JSONStatus json = JsonConvert.DeserializeObject<JSONStatus>(result);

                        if (json.Status.Equals("OK"))
                        {
                            string strdelsql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strdelsql);
                            Application.DoEvents();
                        }
                    }
                    else {
                        string strdelsql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strdelsql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Posts act=feeds_delete with only the SID and never reads Feeds, so it does not depend on
        /// the local row existing. There is no branch that drops the task without a request: the
        /// task is cleared only when the server replies "OK".
        /// </summary>
        public static void delete_feeds(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    WebClient client = new WebClient();
                    client.Encoding = Encoding.UTF8;

                    NameValueCollection parameters = new NameValueCollection();
                    //Convert the content to be sent to a form
                    string url = Sys.FrontAPI;
                    parameters["act"] = "feeds_delete";
                    parameters["SID"] = SID;

                    byte[] response =
                    client.UploadValues(url, "POST", parameters);

                    string result = Encoding.UTF8.GetString(response);
                    JSONStatus json = JsonConvert.DeserializeObject<JSONStatus>(result);

                    if (json.Status.Equals("OK"))
                    {
                        string strdelsql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strdelsql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Mirrors the server's feed list for one Sysid into Feeds. strSysid arrives as object and
        /// is turned into text with ToString, so a null argument throws and is swallowed by the
        /// outer catch. The steps are: fetch, skip when the counts match, update or insert each
        /// remote row, run the batch insert, then delete the local rows left out of the collected
        /// SID list.
        /// </summary>
        public static void sync_feeds3(object strSysid)
        {
            try
            {
                // Collects every remote SID, including the ones skipped because of a task, and
                // after the loop decides which local rows survive the final delete.
                List<string> sidlist = new List<string>();
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                NameValueCollection parameters = new NameValueCollection();
                //Convert the content to be sent to a form
                string urls = Sys.FrontAPI_R;
                parameters["act"] = "feeds";
                parameters["Sysid"] = strSysid.ToString();

                byte[] response =
                client.UploadValues(urls, "POST", parameters);

                string result = Encoding.UTF8.GetString(response);
                // An empty reply body skips all local changes; otherwise the body is parsed as
                // JSONFeeds.
                if (result.Length > 0)
                {
                    JSONFeeds json = JsonConvert.DeserializeObject<JSONFeeds>(result);
                    // A null Data goes to the else branch at the end, which can clear the whole
                    // table.
                    if (json.Data != null)
                    {
                        string strsql = "Select * From Feeds";
                        DataTable dt = new DataTable();
                        // dt is read once, before any insert. Its row count serves both the skip
                        // test below and the choice of insert mode, and rows added during the loop
                        // do not change it.
                        dt = cnndb.GetSQLiteDataTable(strsql);
                        //如果遠端數量和本機相同就不進行同步
                        if (dt.Rows.Count == json.Data.Count && !BrivaRen.Properties.Settings.Default.rulevalue.Equals("LOFT"))
                        { }
                        else
                        {
                        // strinsert receives the batch column list once any row is batched. strb
                        // accumulates the batch values, with fields separated by "@@,@" and each
                        // row ended by "@@;@".
                        string strinsert = "";
                        string strb = "";

                        for (int i = 0; i < json.Data.Count; i++)
                        {
                            // The SID is added before the task check, so a skipped row still
                            // counts as present and is not removed by the delete after the loop.
                            sidlist.Add(json.Data[i].sid.ToString());
                            //檢查是否有任務是要插入此SID的
                            TaskResult tr = GetTasklist("Feeds", sidlist);
                            // GetTasklist receives the growing list, and the sidlist it returns
                            // replaces it. Whatever it adds or removes therefore carries into
                            // later iterations and into the final delete.
                            sidlist = tr.sidlist;

                            //在檢查資料庫是否有此SID的
                            string strsql2 = "Select * From Feeds where SID = '" + EscapeSqlValue(json.Data[i].sid.ToString()) + "'";
                            // A row with a queued change stays as it is locally until its task is sent.
                            if (tr.HasTask(json.Data[i].sid)) continue;
                            strsql2 += " LIMIT 1";

                            DataTable dt2 = new DataTable();
                            dt2 = cnndb.GetSQLiteDataTable(strsql2);
                            // When a local row with this SID exists it is updated in place;
                            // otherwise the row is inserted.
                            if (dt2.Rows.Count > 0)
                            {
                                // Placeholders are swapped for escaped values one at a time. A
                                // null date removes that assignment instead of writing an empty
                                // string, so the stored local date is kept.
                                string usql = "Update Feeds Set Code='@@strCode@', FeedName='@@strFeedName@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@' where SID = '" + EscapeSqlValue(json.Data[i].sid.ToString()) + "'";
                                usql = usql.Replace("@@strCode@", EscapeSqlValue(json.Data[i].code.ToString()));
                                usql = usql.Replace("@@strFeedName@", EscapeSqlValue(json.Data[i].feedname.ToString()));

                                if (json.Data[i].builddate != null)
                                {
                                    usql = usql.Replace("@@strBuildDate@", EscapeSqlValue(json.Data[i].builddate.ToString()));
                                }
                                else
                                {
                                    // Trace for a null builddate: removing "BuildDate=" turns
                                    // "FeedName='X', BuildDate='@@strBuildDate@', UpdateDate="
                                    // into "FeedName='X', '@@strBuildDate@', UpdateDate=". The
                                    // next Replace then drops "'@@strBuildDate@', ", leaving
                                    // "FeedName='X', UpdateDate=".
                                    usql = usql.Replace("BuildDate=", "");
                                    usql = usql.Replace("'@@strBuildDate@', ", "");
                                }

                                if (json.Data[i].updatedate != null)
                                {
                                    usql = usql.Replace("@@strUpdateDate@", EscapeSqlValue(json.Data[i].updatedate.ToString()));
                                }
                                else
                                {
                                    // For a null updatedate, the same two-step removal strips ",
                                    // UpdateDate='@@strUpdateDate@'" so the SET list ends right
                                    // before " where". With both dates null, only Code and
                                    // FeedName are set.
                                    usql = usql.Replace("UpdateDate=", "");
                                    usql = usql.Replace(", '@@strUpdateDate@'", "");
                                }

                                cnndb.SQLiteInsertUpdateDelete(usql);
                            }
                            else
                            {
                                // The insert mode depends on the gap between the remote and local
                                // counts, not on this row. With 30 remote and 15 local rows the
                                // gap is 15 > 10, so every new row is batched. With 20 remote and
                                // 15 local rows the gap is 5, so each new row gets its own INSERT.
                                if (json.Data.Count - dt.Rows.Count > 10)
                                {
                                    // Assigned on every batched row but always with the same text;
                                    // a non-empty value after the loop is what triggers the batch
                                    // insert.
                                    strinsert = "Insert Into Feeds (Code, FeedName, Builddate, UpdateDate, Sysid, SID)";
                                    string strbd;
                                    if (json.Data[i].builddate != null)
                                    {
                                        strbd = json.Data[i].builddate.ToString();
                                    }
                                    else
                                    {
                                        // In the batch path a null date becomes an empty string,
                                        // while the single-row path below omits the column from
                                        // its INSERT.
                                        strbd = "";
                                    }

                                    string strud;
                                    if (json.Data[i].updatedate != null)
                                    {
                                        strud = json.Data[i].updatedate.ToString();
                                    }
                                    else
                                    {
                                        strud = "";
                                    }

                                    string[] arr = {
                                    json.Data[i].code.ToString(),
                                    json.Data[i].feedname.ToString(),
                                    strbd,
                                    strud,
                                    json.Data[i].sysid.ToString(),
                                    json.Data[i].sid.ToString()
                                };

                                    // Joins the six values with "@@,@" without a trailing
                                    // separator, then closes the row with "@@;@". Two rows give
                                    // A@@,@B@@,@...@@,@sid1@@;@C@@,@D@@,@...@@,@sid2@@;@.
                                    for (int x = 0; x < arr.Length; x++)
                                    {
                                        if (x == arr.Length - 1)
                                        {
                                            strb += arr[x];
                                        }
                                        else {
                                            strb = strb + arr[x] + "@@,@";
                                        }
                                    }
                                    strb += "@@;@";
                                }
                                else
                                {
                                    // Single-row INSERT built from a placeholder template. For a
                                    // null date, both the column name and its quoted placeholder
                                    // are removed so the column and value lists stay aligned. For
                                    // example, a null builddate leaves
                                    // (Code,FeedName,UpdateDate,Sysid,SID) with five values.
                                    string nsql = "Insert Into Feeds (Code,FeedName,Builddate,UpdateDate,Sysid,SID) Values " +
                                        "('@@strCode@','@@strFeedName@','@@strBuildDate@','@@strUpdateDate@','@@strSysid@','@@strSID@')";

                                    nsql = nsql.Replace("@@strCode@", EscapeSqlValue(json.Data[i].code.ToString()));
                                    nsql = nsql.Replace("@@strFeedName@", EscapeSqlValue(json.Data[i].feedname.ToString()));

                                    if (json.Data[i].builddate != null)
                                    {
                                        nsql = nsql.Replace("@@strBuildDate@", EscapeSqlValue(json.Data[i].builddate.ToString()));
                                    }
                                    else
                                    {
                                        nsql = nsql.Replace("Builddate,", "");
                                        nsql = nsql.Replace("'@@strBuildDate@',", "");
                                    }

                                    if (json.Data[i].updatedate != null)
                                    {
                                        nsql = nsql.Replace("@@strUpdateDate@", EscapeSqlValue(json.Data[i].updatedate.ToString()));
                                    }
                                    else
                                    {
                                        nsql = nsql.Replace("UpdateDate,", "");
                                        nsql = nsql.Replace("'@@strUpdateDate@',", "");
                                    }
                                    nsql = nsql.Replace("@@strSysid@", EscapeSqlValue(json.Data[i].sysid.ToString()));
                                    nsql = nsql.Replace("@@strSID@", EscapeSqlValue(json.Data[i].sid.ToString()));

                                    cnndb.SQLiteInsertUpdateDelete(nsql);
                                }
                            }
                            Application.DoEvents();
                        }

                        //批次新增
                        if (strinsert != "")
                        {
                            // One call writes every batched row: the header names the columns and
                            // strb carries the delimited values in the same order.
                            cnndb.SQLiteInsert(strinsert, strb);
                            Application.DoEvents();
                        }

                        //刪除不需要比對的資料
                        sidlist = GetTasklist("Feeds", sidlist).sidlist;
                        string[] strsid = sidlist.ToArray();

                        //刪除不常刪除的
                        string strsqlxd = "Delete From Feeds where 1=1 and SID not in(";
                        string strsqlxd2 = "";
                        // Builds a comma-separated list of quoted, escaped SIDs with no trailing
                        // comma; SIDs a and b give "SID not in('a','b')".
                        for (int i = 0; i < strsid.Length; i++)
                        {
                            if (i == strsid.Length - 1)
                            {
                                strsqlxd2 += "'" + EscapeSqlValue(strsid[i]) + "'";
                            }
                            else {
                                strsqlxd2 += "'" + EscapeSqlValue(strsid[i]) + "',";
                            }
                        }

                        strsqlxd += strsqlxd2 + ")";
                        // Removes the local feeds missing from the list. It runs after the
                        // inserts, so rows just added are in the list and stay.
                        cnndb.SQLiteInsertUpdateDelete(strsqlxd);
                        Application.DoEvents();
                        }
                    }
                    else {
                        // Data is null, so the list passed in is empty and GetTasklist's result
                        // decides the outcome. Every Feeds row is deleted only when it returns an
                        // empty list; otherwise the table is left unchanged.
                        TaskResult tr = GetTasklist("Feeds", sidlist);
                        sidlist = tr.sidlist;
                        if (sidlist.Count == 0)
                        {
                            string[] strsid = sidlist.ToArray();

                            //刪除不常刪除的
                            string strsqlxd = "Delete From Feeds where 1=1";

                            cnndb.SQLiteInsertUpdateDelete(strsqlxd);
                            Application.DoEvents();
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
            // Runs whether the sync succeeded or failed, giving the UI one more message pump on
            // the way out.
            Application.DoEvents();
        }
    }
}
