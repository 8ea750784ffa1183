/*
 * Keeps the local SQLite tables Devices, Colors and LiberSites in step with a remote web API, in
 * both directions. A local change is queued by AddTask as a Tasks row whose Cmd is
 * "mode|table|SID". The insert_, update_ and delete_ methods each receive one task's autoinx and
 * SID, POST a form to Sys.FrontAPI, and delete that Tasks row once the JSON reply's Status is
 * "OK". The sync_*3 methods POST to Sys.FrontAPI_R, update rows that already exist locally,
 * bulk-insert new ones with one SQLiteInsert call, and delete local rows whose SID the reply did
 * not list. SQL is built as text, and the push and pull methods swallow every exception after
 * yielding to the message loop.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Net;

namespace BrivaRen
{
    partial class sub
    {
        public static string CachedIP;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; a null input returns null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Queues one change for later upload. The three parts are joined with "|" into Tasks.Cmd,
        /// so ("Update","Devices","abc") stores "Update|Devices|abc", and BuildDate gets SQLite's
        /// local time as yyyy/mm/dd hh:mm:ss. The insert_, update_ and delete_ methods below
        /// receive a task's autoinx and SID and delete that row once the server replies OK.
        /// </summary>
        public static void AddTask(string strMode, string strTable, string strSID)
        {
            string strSql = "";
            strSql = "Insert Into Tasks (Cmd,BuildDate) Values('@@strCmd@',strftime('%Y/%m/%d %H:%M:%S','now','localtime'))";
            // The whole joined Cmd is escaped before it replaces the placeholder, so a quote in
            // any of the three parts is doubled; a null part becomes empty in the concatenation.
            strSql = strSql.Replace("@@strCmd@", EscapeSqlText(strMode + "|" + strTable + "|" + strSID));

            cnndb.SQLiteInsertUpdateDelete(strSql);
        }

        /// <summary>
        /// Records a device locally and queues it for upload. A device is matched by the pair
        /// DeviceNo and LoftNo; strSysid is only written when a new row is inserted, never on the
        /// update path.
        /// </summary>
        public static void AddDevice(string strSysid, string strLoftNo, string strDeviceNo)
        {
                string strSql = "";

                //1.判斷有無重複
                strSql = "Select * From Devices where DeviceNo = '" + EscapeSqlText(strDeviceNo) + "' and LoftNo = '" + EscapeSqlText(strLoftNo) + "'";
                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(strSql);

                // An existing match only has SyncDate, BuildDate and UpdateDate reset to the local
                // time; Sysid and SID stay as stored, and the queued Update task uses the SID of
                // the first matching row.
                if (dt.Rows.Count > 0) //更新
                {
                    strSql = "Update Devices Set SyncDate = strftime('%Y/%m/%d %H:%M:%S','now','localtime')," +
                             "BuildDate = strftime('%Y/%m/%d %H:%M:%S','now','localtime')," +
                             "UpdateDate = strftime('%Y/%m/%d %H:%M:%S','now','localtime') where DeviceNo = '" + EscapeSqlText(strDeviceNo) + "' and LoftNo = '" + EscapeSqlText(strLoftNo) + "'";

                    cnndb.SQLiteInsertUpdateDelete(strSql);

                    //同步
                    AddTask("Update", "Devices", dt.Rows[0]["SID"].ToString());
                }
                else //新增
                {
                    strSql = "Insert Into Devices (Sysid,LoftNo,DeviceNo,BuildDate,UpdateDate,SyncDate,SID) Values " +
                          "('@@strSysid@','@@strLoftNo@','@@strDeviceNo@',strftime('%Y/%m/%d %H:%M:%S','now','localtime')," +
                          "strftime('%Y/%m/%d %H:%M:%S','now','localtime'),strftime('%Y/%m/%d %H:%M:%S','now','localtime'),'@@strSID@')";
                    strSql = strSql.Replace("@@strSysid@", EscapeSqlText(strSysid));
                    strSql = strSql.Replace("@@strLoftNo@", EscapeSqlText(strLoftNo));
                    strSql = strSql.Replace("@@strDeviceNo@", EscapeSqlText(strDeviceNo));
                    // The SID is whatever ToMD5 returns for the current time's string form. The
                    // same value goes into the new row and into the Insert task, so insert_devices
                    // can later find the row again by SID.
                    string strSID = MD5Extensions.ToMD5(DateTime.Now.ToString());
                    strSql = strSql.Replace("@@strSID@", strSID);

                    cnndb.SQLiteInsertUpdateDelete(strSql);
                    //同步
                    AddTask("Insert", "Devices", strSID);
                }
        }


        /// <summary>
        /// Pushes one queued Devices insert. The row is reloaded by SID so the server gets its
        /// current values, and the Tasks row with autoinx intautoinx is deleted when the reply's
        /// Status is "OK" or when no local row has that SID any more. Any other Status, an empty
        /// SID, or an exception (network error, an empty or unparseable reply) leaves the Tasks row
        /// in place.
        /// </summary>
        public static void insert_devices(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    // LIMIT 1 keeps one row even if several share the SID; only Rows[0] is read
                    // below.
                    string strSql = "Select * From Devices where SID = '" + EscapeSqlText(SID) + "' LIMIT 1";
                    DataTable dtAdding = new DataTable();
                    dtAdding = cnndb.GetSQLiteDataTable(strSql);

                    if (dtAdding.Rows.Count > 0)
                    {
                        WebClient wc = new WebClient();
                        wc.Encoding = Encoding.UTF8;
                        NameValueCollection myNameValueCollection = new NameValueCollection();
                        string strHtmlName = Sys.FrontAPI;
                        myNameValueCollection["act"] = "devices_insert";
                        myNameValueCollection["Sysid"] = dtAdding.Rows[0]["Sysid"].ToString();
                        myNameValueCollection["LoftNo"] = dtAdding.Rows[0]["LoftNo"].ToString();
                        myNameValueCollection["DeviceNo"] = dtAdding.Rows[0]["DeviceNo"].ToString();
                        DateTime dtNow = DateTime.Now;
                        // SyncDate comes from the local clock with no zero padding, so hour 9,
                        // minute 5 and second 3 give "9:5:3" after the date part; the server
                        // receives this text as is.
                        myNameValueCollection["SyncDate"] = dtNow.Year.ToString() + "/" + dtNow.Month.ToString() + "/" + dtNow.Day.ToString() + " " + dtNow.Hour.ToString() + ":" + dtNow.Minute.ToString() + ":" + dtNow.Second.ToString();
                        myNameValueCollection["SID"] = dtAdding.Rows[0]["SID"].ToString();
                        // UploadValues sends the collection as a form-encoded POST and blocks
                        // until the whole reply has arrived; the bytes are then decoded as UTF-8.
                        byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                        string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                        // An empty reply deserializes to null, so reading Status throws and the
                        // catch below keeps the task.
                        JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                        // string.Equals is ordinal and case-sensitive, so only exactly "OK"
                        // removes the task; "ok" or a null Status leaves it, the latter through
                        // the catch.
                        if (Output.Status.Equals("OK"))
                        {
                            //刪除task 記錄
                            strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strSql);
                            Application.DoEvents();
                        }
                    }
                    else //無這張表的明細記錄
                    {
                        //刪除task 記錄
                        strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                // Reached on every path that does not throw, including an empty SID, so pending
                // window messages are processed after each task.
                Application.DoEvents();
            }
            catch (Exception ex2)
            {
                // The exception is discarded; the Tasks row stays and nothing is reported.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same flow as insert_devices but with act "devices_update": the current local row is
        /// sent, and the task is removed on "OK" or when no row has that SID any more.
        /// </summary>
        public static void update_devices(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    string strSql = "Select * From Devices where SID = '" + EscapeSqlText(SID) + "' LIMIT 1";
                    DataTable dtAdding = new DataTable();
                    dtAdding = cnndb.GetSQLiteDataTable(strSql);

                    if (dtAdding.Rows.Count > 0)
                    {
                        WebClient wc = new WebClient();
                        wc.Encoding = Encoding.UTF8;
                        NameValueCollection myNameValueCollection = new NameValueCollection();
                        string strHtmlName = Sys.FrontAPI;
                        myNameValueCollection["act"] = "devices_update";
                        myNameValueCollection["Sysid"] = dtAdding.Rows[0]["Sysid"].ToString();
                        myNameValueCollection["LoftNo"] = dtAdding.Rows[0]["LoftNo"].ToString();
                        myNameValueCollection["DeviceNo"] = dtAdding.Rows[0]["DeviceNo"].ToString();
                        DateTime dtNow = DateTime.Now;
                        // Same unpadded local-time text as in insert_devices.
                        myNameValueCollection["SyncDate"] = dtNow.Year.ToString() + "/" + dtNow.Month.ToString() + "/" + dtNow.Day.ToString() + " " + dtNow.Hour.ToString() + ":" + dtNow.Minute.ToString() + ":" + dtNow.Second.ToString();
                        myNameValueCollection["SID"] = dtAdding.Rows[0]["SID"].ToString();
                        byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                        string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                        JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                        // Any Status other than exactly "OK" keeps the task.
                        if (Output.Status.Equals("OK"))
                        {
                            //刪除task 記錄
                            strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strSql);
                            Application.DoEvents();
                        }
                    }
                    else //無這張表的明細記錄
                    {
                        //刪除task 記錄
                        strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex3)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Pushes a Devices delete. No local row is read; only the SID is posted. Unlike insert and
        /// update, the task is removed only when the reply is "OK", and an empty SID or an
        /// exception leaves it in place.
        /// </summary>
        public static void delete_devices(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    WebClient wc = new WebClient();
                    wc.Encoding = Encoding.UTF8;
                    NameValueCollection myNameValueCollection = new NameValueCollection();
                    string strHtmlName = Sys.FrontAPI;
                    myNameValueCollection["act"] = "devices_delete";
                    myNameValueCollection["SID"] = SID;
                    byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                    string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                    JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                    // An empty or unparseable reply gives a null Output and ends in the catch with
                    // the task kept.
                    if (Output.Status.Equals("OK"))
                    {
                        //刪除task 記錄
                        string strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex4)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Pulls the device list for one Sysid from Sys.FrontAPI_R and makes the local Devices
        /// table match it. Rows whose SID already exists locally are updated one statement at a
        /// time; new rows are gathered into one delimited string and inserted with a single
        /// SQLiteInsert call; finally each local device whose SID is not in the (possibly
        /// loft-filtered) reply is deleted. Queued Tasks are not consulted here, and any exception
        /// ends the sync with no report.
        /// </summary>
        public static void sync_devices3(object strSysid, object strLoftno)
        {
            try
            {
                List<string> sidlist = new List<string>();
                WebClient wc = new WebClient();
                wc.Encoding = Encoding.UTF8;
                NameValueCollection myNameValueCollection = new NameValueCollection();
                string strHtmlName = Sys.FrontAPI_R;
                myNameValueCollection["act"] = "devices";
                // strSysid and strLoftno are objects turned into text with ToString; a null for
                // either throws inside the try and the sync stops silently.
                myNameValueCollection["Sysid"] = strSysid.ToString();
                byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                // A zero-length reply skips everything and the local table keeps its rows; a reply
                // whose Data is missing or null goes to the else branch that clears the table.
                if (returnResultString.Length > 0)
                {
                    JSONDevices Output = JsonConvert.DeserializeObject<JSONDevices>(returnResultString);

                    // With a loft given, only that loft's devices are kept. Local devices of other
                    // lofts are then missing from sidlist, so the final delete removes them as
                    // well.
                    if (strLoftno.ToString() != "" && Output.Data != null)
                    {
                        //只抓自有鴿舍
                        Output.Data = Output.Data.Where(x => x.loftno == strLoftno.ToString()).ToList();
                    }

                    if (Output.Data != null)
                    {
                        string strSql = "";
                        string[] strResult;
                        string strNotInlist = "";

                        //明細,像是單一格式下載最多就幾百筆，就直接定義GUID一次新增就好
                        String strID = "";
                        // strID gathers every new row: fields joined by "@@,@" and each row ended
                        // by "@@;@". For sysid S1, loftno L1, deviceno D1, no syncdate, builddate
                        // b, updatedate u and sid X the piece is
                        // S1@@,@L1@@,@D1@@,@@@,@b@@,@u@@,@X@@;@.
                        for (int j = 0; j < Output.Data.Count; j++)
                        {
                            // Each returned SID is recorded before the lookup, so updated and
                            // newly inserted rows alike are spared by the delete at the end.
                            sidlist.Add(Output.Data[j].sid.ToString());

                            string strResultSql = "Select * From Devices where SID = '" + EscapeSqlText(Output.Data[j].sid.ToString()) + "' LIMIT 1";
                            DataTable dt = new DataTable();
                            dt = cnndb.GetSQLiteDataTable(strResultSql);

                            if (dt.Rows.Count > 0)
                            {
                                // All six columns are overwritten from the reply; a date that is
                                // null in the reply is taken out of the SET list instead of being
                                // written as an empty string.
                                string strUpdateSql = "Update Devices Set Sysid='@@strSysid@', LoftNo='@@strLoftNo@', DeviceNo='@@strDeviceNo@', SyncDate='@@strSyncDate@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@' where SID = '" + EscapeSqlText(Output.Data[j].sid.ToString()) + "'";

                                strUpdateSql = strUpdateSql.Replace("@@strSysid@", EscapeSqlText(Output.Data[j].sysid.ToString()));
                                strUpdateSql = strUpdateSql.Replace("@@strLoftNo@", EscapeSqlText(Output.Data[j].loftno.ToString()));
                                strUpdateSql = strUpdateSql.Replace("@@strDeviceNo@", EscapeSqlText(Output.Data[j].deviceno.ToString()));

                                if (Output.Data[j].syncdate != null)
                                {
                                    strUpdateSql = strUpdateSql.Replace("@@strSyncDate@", EscapeSqlText(Output.Data[j].syncdate.ToString()));
                                }
                                else
                                {
                                    // Dropping a column needs two replaces: first the column name,
                                    // then the quoted placeholder together with the ", " that
                                    // follows it, so the remaining commas still line up.
                                    strUpdateSql = strUpdateSql.Replace("SyncDate=", "");
                                    strUpdateSql = strUpdateSql.Replace("'@@strSyncDate@', ", "");
                                }

                                if (Output.Data[j].builddate != null)
                                {
                                    strUpdateSql = strUpdateSql.Replace("@@strBuildDate@", EscapeSqlText(Output.Data[j].builddate.ToString()));
                                }
                                else
                                {
                                    strUpdateSql = strUpdateSql.Replace("BuildDate=", "");
                                    strUpdateSql = strUpdateSql.Replace("'@@strBuildDate@', ", "");
                                }

                                if (Output.Data[j].updatedate != null)
                                {
                                    strUpdateSql = strUpdateSql.Replace("@@strUpdateDate@", EscapeSqlText(Output.Data[j].updatedate.ToString()));
                                }
                                else
                                {
                                    // For the last column the comma sits before the placeholder,
                                    // so removing "UpdateDate=" leaves ", '@@strUpdateDate@'",
                                    // which the next replace removes with its comma. With all
                                    // three dates null the SET list ends at DeviceNo='D1' right
                                    // before where.
                                    strUpdateSql = strUpdateSql.Replace("UpdateDate=", "");
                                    strUpdateSql = strUpdateSql.Replace(", '@@strUpdateDate@'", "");
                                }

                                cnndb.SQLiteInsertUpdateDelete(strUpdateSql);
                            }
                            else
                            {
                                // The statement is only the column list; values come from strID in
                                // the order of strArray below, and a null date is sent as an empty
                                // string.
                                strSql = "Insert Into Devices (Sysid, LoftNo, DeviceNo, SyncDate, Builddate, UpdateDate, SID)";

                                string syncdate, builddate, updatedate;
                                if (Output.Data[j].syncdate != null){syncdate = Output.Data[j].syncdate.ToString();}else{syncdate = "";}
                                if (Output.Data[j].builddate != null) { builddate = Output.Data[j].builddate.ToString(); } else { builddate = ""; }
                                if (Output.Data[j].updatedate != null) { updatedate = Output.Data[j].updatedate.ToString(); } else { updatedate = ""; }

                                string[] strArray = new string[] { Output.Data[j].sysid.ToString(), Output.Data[j].loftno.ToString(), Output.Data[j].deviceno.ToString(), syncdate, builddate, updatedate, Output.Data[j].sid.ToString() };
                                for (int i = 0; i < strArray.Length; i++)
                                {
                                    if (i == strArray.Length - 1)
                                    {
                                        strID += strArray[i];
                                    }
                                    else
                                    {
                                        strID += strArray[i] + "@@,@";
                                    }
                                }
                                strID += "@@;@";
                            }
                            // Called once per returned row so window messages keep being processed
                            // during a long list.
                            Application.DoEvents();
                        }

                        // strID is non-empty only if at least one row was new, so SQLiteInsert is
                        // called once for the whole batch or not at all.
                        if (strID != "")
                        {
                            cnndb.SQLiteInsert(strSql, strID); //這樣才會一次加入好幾百筆，不然一筆一筆加會花太多的時間
                            Application.DoEvents();
                        }

                        // Builds SID not in('a','b',...) from every returned SID, e.g. sids a and
                        // b give not in('a','b'), so each local device the reply did not list is
                        // deleted.
                        strResult = sidlist.ToArray();
                        strSql = "Delete From Devices where 1=1 and SID not in(";
                        strNotInlist = "";
                        for (int i = 0; i < strResult.Length; i++)
                        {
                            if (i != strResult.Length - 1)
                            {
                                strNotInlist += "'" + EscapeSqlText(strResult[i]) + "',";
                            }
                            else
                            {
                                strNotInlist += "'" + EscapeSqlText(strResult[i]) + "'";
                            }
                        }
                        strSql += strNotInlist + ")";
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                    else
                    {
                        string[] strResult;
                        string strSql;

                        strResult = sidlist.ToArray();
                        // Output.Data is null here and sidlist is still empty, so the loop adds no
                        // condition and the statement targets every row of Devices.
                        strSql = "Delete From Devices where 1=1";
                        string strNotInlist = "";
                        for (int i = 0; i < strResult.Length; i++)
                        {
                            strNotInlist += " and SID <> '" + EscapeSqlText(strResult[i]) + "'";
                        }

                        strSql += strNotInlist;
                        
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
            }
                // Runs after the try/catch whatever happened, including a swallowed exception.
                Application.DoEvents();
        }

        #region "colors"
        /// <summary>
        /// Pushes a queued Colors insert. The lookup only matches a row with a non-empty ColorCode
        /// or ColorName; under SQL comparison rules a row whose two fields are both empty or NULL
        /// counts as missing, so its task is deleted without anything being sent. Otherwise the
        /// flow is the one in insert_devices.
        /// </summary>
        public static void insert_colors(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    string strSql = "Select * From Colors where SID = '" + EscapeSqlText(SID) + "' and (ColorCode <> '' or ColorName <> '') LIMIT 1";

                    DataTable dtAdding = new DataTable();
                    dtAdding = cnndb.GetSQLiteDataTable(strSql);

                    if (dtAdding.Rows.Count > 0)
                    {
                        WebClient wc = new WebClient();
                        wc.Encoding = Encoding.UTF8;
                        NameValueCollection myNameValueCollection = new NameValueCollection();
                        string strHtmlName = Sys.FrontAPI;
                        myNameValueCollection["act"] = "colors_insert";
                        myNameValueCollection["ColorCode"] = dtAdding.Rows[0]["ColorCode"].ToString();
                        myNameValueCollection["ColorName"] = dtAdding.Rows[0]["ColorName"].ToString();
                        myNameValueCollection["Sysid"] = dtAdding.Rows[0]["Sysid"].ToString();
                        myNameValueCollection["SID"] = dtAdding.Rows[0]["SID"].ToString();
                        byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                        string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                        JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                        // Only exactly "OK" removes the task; anything else, or a null reply
                        // caught below, keeps it.
                        if (Output.Status.Equals("OK"))
                        {
                            //刪除task 記錄
                            strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strSql);
                            Application.DoEvents();
                        }
                    }
                    else //無這張表的明細記錄
                    {
                        //刪除task 記錄
                        strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex2)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same flow as update_devices with act "colors_update", posting ColorCode, ColorName,
        /// Sysid and SID. This lookup has no filter on empty fields, so a row with both fields
        /// empty is still sent.
        /// </summary>
        public static void update_colors(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    string strSql = "Select * From Colors where SID = '" + EscapeSqlText(SID) + "' LIMIT 1";
                    DataTable dtAdding = new DataTable();
                    dtAdding = cnndb.GetSQLiteDataTable(strSql);

                    if (dtAdding.Rows.Count > 0)
                    {
                        WebClient wc = new WebClient();
                        wc.Encoding = Encoding.UTF8;
                        NameValueCollection myNameValueCollection = new NameValueCollection();
                        string strHtmlName = Sys.FrontAPI;
                        myNameValueCollection["act"] = "colors_update";
                        myNameValueCollection["ColorCode"] = dtAdding.Rows[0]["ColorCode"].ToString();
                        myNameValueCollection["ColorName"] = dtAdding.Rows[0]["ColorName"].ToString();
                        myNameValueCollection["Sysid"] = dtAdding.Rows[0]["Sysid"].ToString();
                        myNameValueCollection["SID"] = dtAdding.Rows[0]["SID"].ToString();
                        byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                        string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                        JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                        if (Output.Status.Equals("OK"))
                        {
                            //刪除task 記錄
                            strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strSql);
                            Application.DoEvents();
                        }
                    }
                    else //無這張表的明細記錄
                    {
                        //刪除task 記錄
                        strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex3)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same flow as delete_devices with act "colors_delete": only the SID is posted and the
        /// task goes only on "OK".
        /// </summary>
        public static void delete_colors(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    WebClient wc = new WebClient();
                    wc.Encoding = Encoding.UTF8;
                    NameValueCollection myNameValueCollection = new NameValueCollection();
                    string strHtmlName = Sys.FrontAPI;
                    myNameValueCollection["act"] = "colors_delete";
                    myNameValueCollection["SID"] = SID;
                    byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                    string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                    JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                    if (Output.Status.Equals("OK"))
                    {
                        //刪除task 記錄
                        string strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex4)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Pulls the colour list for one Sysid from Sys.FrontAPI_R and reconciles the local Colors
        /// table. Unlike sync_devices3, a row with a queued task is left untouched, and sidlist is
        /// passed through GetTasklist before it decides what the final delete keeps. The whole
        /// update is skipped when the local row count equals the reply's count and the rulevalue
        /// setting is not "LOFT".
        /// </summary>
        public static void sync_colors3(object strSysid)
        {
            try
            {
                List<string> sidlist = new List<string>();
                WebClient wc = new WebClient();
                wc.Encoding = Encoding.UTF8;
                NameValueCollection myNameValueCollection = new NameValueCollection();
                string strHtmlName = Sys.FrontAPI_R;
                myNameValueCollection["act"] = "colors";
                myNameValueCollection["Sysid"] = strSysid.ToString();
                byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                if (returnResultString.Length > 0)
                {
                    JSONColors Output = JsonConvert.DeserializeObject<JSONColors>(returnResultString);

                    if (Output.Data != null)
                    {

                    string strAllSql = "Select * From Colors";

                    DataTable dtMainResult1 = new DataTable();
                    dtMainResult1 = cnndb.GetSQLiteDataTable(strAllSql);

                    // The count compares every local Colors row with the reply, regardless of
                    // Sysid. With 12 local rows, 12 returned rows and a rulevalue other than
                    // "LOFT", no update, insert or delete is made; a change in content alone does
                    // not lead to an update here.
                    if (dtMainResult1.Rows.Count == Output.Data.Count && (!BrivaRen.Properties.Settings.Default.rulevalue.Equals("LOFT")))
                    {
                        //'不更新主檔
                    }
                    else
                    {
                        string strSql = "";

                        //明細,像是單一格式下載最多就幾百筆，就直接定義GUID一次新增就好
                        String strID = "";
                        for (int j = 0; j < Output.Data.Count; j++)
                        {
                            // The SID is added before the task check, so even a row skipped below
                            // has its SID in the list handed to GetTasklist.
                            sidlist.Add(Output.Data[j].sid.ToString());

                            // GetTasklist is consulted for every row and its sidlist replaces the
                            // running list.
                            TaskResult TaskResult = GetTasklist("Colors", sidlist);
                            sidlist = TaskResult.sidlist;

                            string strResultSql = "Select * From Colors where SID = '" + EscapeSqlText(Output.Data[j].sid.ToString()) + "'";
                            // A row with a queued change stays as it is locally until its task is sent.
                            if (TaskResult.HasTask(Output.Data[j].sid)) continue;
                            // The LIMIT is appended only for rows without a pending task; skipped
                            // rows never reach the query.
                            strResultSql += " LIMIT 1";

                            DataTable dt = new DataTable();
                            dt = cnndb.GetSQLiteDataTable(strResultSql);

                            if (dt.Rows.Count > 0)
                            {
                                // Only ColorCode, ColorName and the two dates are refreshed; the
                                // Sysid of an existing row stays as stored. A null date is taken
                                // out of the SET list in the same way as in sync_devices3.
                                string strUpdateSql = "Update Colors Set ColorCode='@@strColorCode@', ColorName='@@strColorName@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@' where SID = '" + EscapeSqlText(Output.Data[j].sid.ToString()) + "'";

                                strUpdateSql = strUpdateSql.Replace("@@strColorCode@", EscapeSqlText(Output.Data[j].colorcode.ToString()));
                                strUpdateSql = strUpdateSql.Replace("@@strColorName@", EscapeSqlText(Output.Data[j].colorname.ToString()));

                                if (Output.Data[j].builddate != null)
                                {
                                    strUpdateSql = strUpdateSql.Replace("@@strBuildDate@", EscapeSqlText(Output.Data[j].builddate.ToString()));
                                }
                                else
                                {
                                    strUpdateSql = strUpdateSql.Replace("BuildDate=", "");
                                    strUpdateSql = strUpdateSql.Replace("'@@strBuildDate@', ", "");
                                }

                                if (Output.Data[j].updatedate != null)
                                {
                                    strUpdateSql = strUpdateSql.Replace("@@strUpdateDate@", EscapeSqlText(Output.Data[j].updatedate.ToString()));
                                }
                                else
                                {
                                    strUpdateSql = strUpdateSql.Replace("UpdateDate=", "");
                                    // The comma before the UpdateDate placeholder is removed with
                                    // it, so the SET list still ends cleanly before where.
                                    strUpdateSql = strUpdateSql.Replace(", '@@strUpdateDate@'", "");
                                }

                                cnndb.SQLiteInsertUpdateDelete(strUpdateSql);
                            }
                            else
                            {
                                // Sysid and SID come last, matching strArray. A colour with code
                                // C, name N, no builddate, updatedate u, sysid S and sid X
                                // contributes C@@,@N@@,@@@,@u@@,@S@@,@X@@;@.
                                strSql = "Insert Into Colors (ColorCode, ColorName, Builddate, UpdateDate, Sysid, SID)";

                                string builddate, updatedate;
                                if (Output.Data[j].builddate != null) { builddate = Output.Data[j].builddate.ToString(); } else { builddate = ""; }
                                if (Output.Data[j].updatedate != null) { updatedate = Output.Data[j].updatedate.ToString(); } else { updatedate = ""; }

                                string[] strArray = new string[] { Output.Data[j].colorcode.ToString(), Output.Data[j].colorname.ToString(), builddate, updatedate, Output.Data[j].sysid.ToString(), Output.Data[j].sid.ToString() };
                                for (int i = 0; i < strArray.Length; i++)
                                {
                                    if (i == strArray.Length - 1)
                                    {
                                        strID += strArray[i];
                                    }
                                    else
                                    {
                                        strID += strArray[i] + "@@,@";
                                    }
                                }
                                strID += "@@;@";
                            }
                            Application.DoEvents();
                        }

                        // strSql is set only in the insert branch, so a non-empty strSql means
                        // strID holds at least one new row.
                        if (strSql != "")
                        {
                            cnndb.SQLiteInsert(strSql, strID);
                            Application.DoEvents();
                        }

                        // The list passes through GetTasklist once more before the NOT IN delete,
                        // so the rows kept depend on the SIDs that call returns, not only on the
                        // reply.
                        sidlist = GetTasklist("Colors", sidlist).sidlist;
                        var strResult = sidlist.ToArray();
                        strSql = "Delete From Colors where 1=1 and SID not in(";
                        var strNotInlist = "";
                        for (int i = 0; i < strResult.Length; i++)
                        {
                            if (i != strResult.Length - 1)
                            {
                                strNotInlist += "'" + EscapeSqlText(strResult[i]) + "',";
                            }
                            else
                            {
                                strNotInlist += "'" + EscapeSqlText(strResult[i]) + "'";
                            }
                        }
                        strSql += strNotInlist + ")";
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                    }
                    else
                    {
                        // With no Data in the reply, sidlist is still empty here, so the table is
                        // cleared only when GetTasklist returns an empty list for it; otherwise
                        // the local Colors rows are kept.
                        TaskResult TaskResult = GetTasklist("Colors", sidlist);
                        sidlist = TaskResult.sidlist;
                        if (sidlist.Count == 0)
                        {
                            string[] strResult;
                            string strSql;

                            strResult = sidlist.ToArray();
                            // No SID condition: this statement targets every row of Colors.
                            strSql = "Delete From Colors where 1=1";
                            cnndb.SQLiteInsertUpdateDelete(strSql);
                            Application.DoEvents();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Runs after the try/catch on every path, including a swallowed exception.
            Application.DoEvents();
        }
        #endregion

        #region "LiberSites"
        /// <summary>
        /// Pushes a queued LiberSites insert, posting LiberSite, Lo, La, Sysid and SID. The task is
        /// deleted on "OK" or when no row has that SID any more, as in insert_devices.
        /// </summary>
        public static void insert_libersites(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    string strSql = "Select * From LiberSites where SID = '" + EscapeSqlText(SID) + "' LIMIT 1";
                    DataTable dtAdding = new DataTable();
                    dtAdding = cnndb.GetSQLiteDataTable(strSql);

                    if (dtAdding.Rows.Count > 0)
                    {
                        WebClient wc = new WebClient();
                        wc.Encoding = Encoding.UTF8;
                        NameValueCollection myNameValueCollection = new NameValueCollection();
                        string strHtmlName = Sys.FrontAPI;
                        myNameValueCollection["act"] = "libersites_insert";
                        myNameValueCollection["LiberSite"] = dtAdding.Rows[0]["LiberSite"].ToString();
                        // Lo and La are posted with quotes doubled and commas turned into dots, so
                        // a stored "121,5" is sent as "121.5".
                        myNameValueCollection["Lo"] = dtAdding.Rows[0]["Lo"].ToString().Replace("'", "''").Replace(",", ".");
                        myNameValueCollection["La"] = dtAdding.Rows[0]["La"].ToString().Replace("'", "''").Replace(",", ".");
                        myNameValueCollection["Sysid"] = dtAdding.Rows[0]["Sysid"].ToString();
                        myNameValueCollection["SID"] = dtAdding.Rows[0]["SID"].ToString();
                        byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                        string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                        JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                        if (Output.Status.Equals("OK"))
                        {
                            //刪除task 記錄
                            strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strSql);
                            Application.DoEvents();
                        }
                    }
                    else //無這張表的明細記錄
                    {
                        //刪除task 記錄
                        strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex2)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same flow as insert_libersites with act "libersites_update".
        /// </summary>
        public static void update_libersites(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    string strSql = "Select * From LiberSites where SID = '" + EscapeSqlText(SID) + "' LIMIT 1";
                    DataTable dtAdding = new DataTable();
                    dtAdding = cnndb.GetSQLiteDataTable(strSql);

                    if (dtAdding.Rows.Count > 0)
                    {
                        WebClient wc = new WebClient();
                        wc.Encoding = Encoding.UTF8;
                        NameValueCollection myNameValueCollection = new NameValueCollection();
                        string strHtmlName = Sys.FrontAPI;
                        myNameValueCollection["act"] = "libersites_update";
                        myNameValueCollection["LiberSite"] = dtAdding.Rows[0]["LiberSite"].ToString();
                        // Only quotes are doubled on this path; a comma in Lo or La is posted
                        // unchanged, e.g. "121,5" stays "121,5".
                        myNameValueCollection["Lo"] = dtAdding.Rows[0]["Lo"].ToString().Replace("'", "''");
                        myNameValueCollection["La"] = dtAdding.Rows[0]["La"].ToString().Replace("'", "''");
                        myNameValueCollection["Sysid"] = dtAdding.Rows[0]["Sysid"].ToString();
                        myNameValueCollection["SID"] = dtAdding.Rows[0]["SID"].ToString();
                        byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                        string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                        JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                        if (Output.Status.Equals("OK"))
                        {
                            //刪除task 記錄
                            strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strSql);
                            Application.DoEvents();
                        }
                    }
                    else //無這張表的明細記錄
                    {
                        //刪除task 記錄
                        strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex3)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same flow as delete_devices with act "libersites_delete": only the SID is posted, and
        /// the task is removed only on "OK".
        /// </summary>
        public static void delete_libersites(int intautoinx, string SID)
        {
            try
            {
                if (SID != "")
                {
                    WebClient wc = new WebClient();
                    wc.Encoding = Encoding.UTF8;
                    NameValueCollection myNameValueCollection = new NameValueCollection();
                    string strHtmlName = Sys.FrontAPI;
                    myNameValueCollection["act"] = "libersites_delete";
                    myNameValueCollection["SID"] = SID;
                    byte[] responseArray = wc.UploadValues(strHtmlName, "POST", myNameValueCollection);
                    string returnResultString = System.Text.Encoding.UTF8.GetString(responseArray);

                    JSONStatus Output = JsonConvert.DeserializeObject<JSONStatus>(returnResultString);

                    if (Output.Status.Equals("OK"))
                    {
                        //刪除task 記錄
                        string strSql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strSql);
                        Application.DoEvents();
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex4)
            {
                Application.DoEvents();
            }
        }
        #endregion
        
	}
}
