/*
 * Pulls the LiberSites rows for one Sysid from the read endpoint of the front API and mirrors them
 * into the local LiberSites table. It follows the same pattern as the feeds and members syncs of
 * the sub class. It skips when the local and remote counts match, unless the rulevalue setting is
 * LOFT. It updates rows that already exist, gathers missing ones for one batch insert, and then
 * deletes local rows whose SID is not in the final list. SIDs for which GetTasklist reports a task
 * still count as present but are not rewritten.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Net;
using System.Data.SQLite;
using BrivaRen;

namespace BrivaRen
{
    partial class sub
    {
        /// <summary>
        /// strSysid is converted with ToString and posted as Sysid with act=libersites. Every
        /// failure, including a null argument, an unreachable server or unparsable JSON, is
        /// swallowed.
        /// </summary>
        public static void sync_libersites3(object strSysid)
        {
            try
            {
                List<string> sidlist = new List<string>();
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                NameValueCollection parameters = new NameValueCollection();
                //Convert the content to be sent to a form
                string urls = Sys.FrontAPI_R;
                parameters["act"] = "libersites";
                parameters["Sysid"] = strSysid.ToString();

                byte[] response =
                client.UploadValues(urls, "POST", parameters);

                string result = Encoding.UTF8.GetString(response);
                if (result.Length > 0)
                {
                    JSONLiberSites json = JsonConvert.DeserializeObject<JSONLiberSites>(result);

                    if (json.Data != null)
                    {
                        string strsql = "Select * From LiberSites";
                        DataTable dt = new DataTable();
                        // This count drives the skip test below. With 40 local and 40 remote rows
                        // nothing is synced while Properties.Settings.Default.rulevalue is not
                        // "LOFT"; under "LOFT" the full pass runs anyway.
                        dt = cnndb.GetSQLiteDataTable(strsql);
                        //如果遠端數量和本機相同就不進行同步
                        if (dt.Rows.Count == json.Data.Count && !BrivaRen.Properties.Settings.Default.rulevalue.Equals("LOFT"))
                        { }
                        else
                        {
                            string strinsert = "";
                            string strb = "";

                            for (int i = 0; i < json.Data.Count; i++)
                            {
                                // Added before the task check, so a skipped SID is still kept by
                                // the final delete.
                                sidlist.Add(json.Data[i].sid.ToString());
                                //檢查是否有任務是要插入此SID的
                                TaskResult tr = GetTasklist("LiberSites", sidlist);
                                sidlist = tr.sidlist;

                                //在檢查資料庫是否有此SID的
                                string strsql2 = "Select * From LiberSites where SID = '" + EscapeSqlValue(json.Data[i].sid.ToString()) + "'";
                                // A row with a queued change stays as it is locally until its task is sent.
                                if (tr.HasTask(json.Data[i].sid)) continue;
                                strsql2 += " LIMIT 1";

                                DataTable dt2 = new DataTable();
                                dt2 = cnndb.GetSQLiteDataTable(strsql2);
                                // Existing rows are updated in place; unlike the feeds sync,
                                // missing rows here are always batched, whatever the count gap.
                                if (dt2.Rows.Count > 0)
                                {
                                    // A null date removes its assignment through the two Replace
                                    // calls below, so the stored date is kept. When both dates are
                                    // null, only LiberSite, Lo and La are set.
                                    string usql = "Update LiberSites Set LiberSite='@@strLiberSite@', Lo='@@strLo@', La='@@strLa@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@' where SID = '" + EscapeSqlValue(json.Data[i].sid.ToString()) + "'";
                                    usql = usql.Replace("@@strLiberSite@", EscapeSqlValue(json.Data[i].libersite.ToString()));
                                    // Lo and La first collapse doubled apostrophes, then
                                    // EscapeSqlValue doubles them again. A value arriving as a''b
                                    // and one arriving as a'b both become a''b in the SQL and a'b
                                    // in the table.
                                    usql = usql.Replace("@@strLo@", EscapeSqlValue(json.Data[i].lo.ToString().Replace("''", "'")));
                                    usql = usql.Replace("@@strLa@", EscapeSqlValue(json.Data[i].la.ToString().Replace("''", "'")));

                                    if (json.Data[i].builddate != null)
                                    {
                                        usql = usql.Replace("@@strBuildDate@", EscapeSqlValue(json.Data[i].builddate.ToString()));
                                    }
                                    else
                                    {
                                        usql = usql.Replace("BuildDate=", "");
                                        usql = usql.Replace("'@@strBuildDate@', ", "");
                                    }

                                    if (json.Data[i].updatedate != null)
                                    {
                                        usql = usql.Replace("@@strUpdateDate@", EscapeSqlValue(json.Data[i].updatedate.ToString()));
                                    }
                                    else {
                                        usql = usql.Replace("UpdateDate=", "");
                                        usql = usql.Replace(", '@@strUpdateDate@'", "");
                                    }
                                    cnndb.SQLiteInsertUpdateDelete(usql);
                                }
                                else
                                {
                                    //多批次新增
                                    strinsert = "Insert Into LiberSites (LiberSite, Lo, La, Builddate, UpdateDate, Sysid, SID)";
                                    // Null dates become empty strings here, because the batch row
                                    // has a slot for every column.
                                    string strbd;
                                    if (json.Data[i].builddate != null)
                                    {
                                        strbd = json.Data[i].builddate.ToString();
                                    }
                                    else {
                                        strbd = "";
                                    }

                                    string strud;
                                    if (json.Data[i].updatedate != null)
                                    {
                                        strud = json.Data[i].updatedate.ToString();
                                    }
                                    else {
                                        strud = "";
                                    }

                                    // Seven values in the order of the column list in strinsert.
                                    // Lo and La get the same apostrophe collapsing as in the
                                    // update path.
                                    string[] arr = {
                                        json.Data[i].libersite.ToString(),
                                        json.Data[i].lo.ToString().Replace("''", "'"),
                                        json.Data[i].la.ToString().Replace("''", "'"),
                                        strbd,
                                        strud,
                                        json.Data[i].sysid.ToString(),
                                        json.Data[i].sid.ToString()
                                    };

                                    // Fields are joined with "@@,@" and the row is closed with
                                    // "@@;@", so strb grows by one delimited row for each missing
                                    // SID.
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
                                Application.DoEvents();
                            }

                            //批次新增
                            if (strinsert != "")
                            {
                                // Runs only when at least one row was batched, since strinsert
                                // stays empty otherwise.
                                cnndb.SQLiteInsert(strinsert, strb);
                                Application.DoEvents();
                            }

                            //刪除不需要比對的資料
                            sidlist = GetTasklist("LiberSites", sidlist).sidlist;
                            // The list returned by GetTasklist becomes the keep list for the
                            // delete below.
                            string[] strsid = sidlist.ToArray();

                            //刪除不常刪除的
                            string strsqlxd = "Delete From LiberSites where 1=1 and SID not in(";
                            string strsqlxd2 = "";
                            // Quotes and escapes each SID and comma-joins them; s1 and s2 give
                            // "not in('s1','s2')".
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
                            // Deletes local sites absent from the list. It runs after the batch
                            // insert, so freshly inserted SIDs, which are in the list, are kept.
                            cnndb.SQLiteInsertUpdateDelete(strsqlxd);
                            Application.DoEvents();
                        }
                    }
                    else {
                        // No Data in the reply: the LiberSites table is cleared only when
                        // GetTasklist returns an empty list for the empty input; otherwise nothing
                        // changes.
                        TaskResult tr = GetTasklist("LiberSites", sidlist);
                        sidlist = tr.sidlist;
                        if (sidlist.Count == 0)
                        {
                            string[] strsid = sidlist.ToArray();

                            //刪除不常刪除的
                            string strsqlxd = "Delete From LiberSites where 1=1";

                            cnndb.SQLiteInsertUpdateDelete(strsqlxd);
                            Application.DoEvents();
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
            Application.DoEvents();
        }
    }
}
