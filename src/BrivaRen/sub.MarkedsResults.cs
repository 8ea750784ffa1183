/*
 * Pulls per-race Markeds records from the remote API into the local SQLite Markeds table, and
 * pushes queued Results changes back to the API. Both Markeds sync methods fetch one race at a
 * time. Each updates local rows that already exist by SID and collects new ones into a single
 * batch insert. Each then deletes local rows of that race whose SID is no longer in the list.
 * GetTasklist is consulted for every record, and any SID it reports as having a queued task is
 * left untouched locally. The results methods read a local Results row, post it, and delete the
 * matching Tasks row by autoinx only when the API answers "OK", so unsent changes stay queued.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Formula;
using NPOI.SS.UserModel;
using Newtonsoft.Json;

namespace BrivaRen
{
	internal partial class sub
	{
        // 取得鴿子 (沒有拆分)
        public static void sync_markeds4(Object strUsername, Object strSysid, Object strLoftno)
        {
            // Any exception (network error, bad JSON, an unparseable date, a database error) ends
            // the whole sync at the empty catch with no message. Races after the failing one are
            // not processed, but the final DoEvents still runs.
            try
            {
                // select_races supplies the race codes for this user, and each code is fetched
                // from the API in its own request inside the loop.
                List<String> list_races = select_races(strUsername);

                // DoEvents lets the window process pending messages between the blocking web and
                // database calls, so the UI stays responsive while the sync runs on the calling
                // thread.
                Application.DoEvents();


                for (int i = 0; i < list_races.Count; i++)
                {
                    // A new list per race means the delete at the end of the race only keeps SIDs
                    // gathered for this race's response.
                    List<String> sidlist = new List<string>();

                    // The using block disposes the WebClient after each race, so every race gets a
                    // fresh client.
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = System.Text.Encoding.UTF8;
                        // Reads go to Sys.FrontAPI_R, while the Results methods below post to
                        // Sys.FrontAPI.
                        var uri = Sys.FrontAPI_R;
                        NameValueCollection postvalue = new NameValueCollection
                            {
                                {"act","markeds"},
                                {"Sysid",strSysid.ToString()},// 1是不用選擇系統的
                                {"RaceCode",list_races[i].ToString()}
                            };
                        // UploadValues sends the values form-encoded and blocks until the reply
                        // arrives. An HTTP failure throws and lands in the outer catch.
                        var response = client.UploadValues(uri, "POST", postvalue);
                        var result = Encoding.UTF8.GetString(response);

                        // An empty body skips this race entirely, so no local row is updated,
                        // inserted or deleted for it.
                        if (result.Length > 0)
                        {
                            // A body that is not valid JSON for JSONMarkeds throws here and stops
                            // the whole sync.
                            JSONMarkeds jm = Newtonsoft.Json.JsonConvert.DeserializeObject<JSONMarkeds>(result);
                            if (jm.Data != null)
                            {
                                // 假如有LoftNo，只下載該LoftNo的暫存檔
                                if (strLoftno.ToString() != "")
                                {
                                    // The filter is an exact, case-sensitive string match on
                                    // loftno. Records for other lofts are dropped before the count
                                    // check, the update/insert loop and the delete list are built.
                                    jm.Data = jm.Data.Where(x => x.loftno == strLoftno.ToString()).ToList();
                                }

                                // 先比較資料庫資料
                                String strSql = "Select * From Markeds where RaceCode = '" + SqlText(list_races[i].ToString()) + "'";
                                // This counts every local row for the race, whatever its loft, and
                                // the count is compared against the possibly loft-filtered server
                                // list.
                                DataTable data = cnndb.GetSQLiteDataTable(strSql);
                                // When the counts match and the rulevalue setting is not "LOFT",
                                // the race is left as is. For example, 30 local rows and 30 server
                                // records means nothing is written or deleted, even if field
                                // values differ. Under "LOFT" every race always gets the full
                                // update, insert and delete pass.
                                if (data.Rows.Count == jm.Data.Count && !Properties.Settings.Default.rulevalue.Equals("LOFT"))
                                {
                                    // 放行
                                }
                                else
                                {
                                    // SID holds the insert column header once any new record is
                                    // met, and strtemp accumulates every new record's values. Both
                                    // are declared per race, so at most one batch insert is issued
                                    // per race.
                                    String SID = "";
                                    String strtemp = "";
                                    // Records are handled in server order. Each one either updates
                                    // an existing row immediately or is appended to the pending
                                    // batch.
                                    for (int j = 0; j < jm.Data.Count; j++)
                                    {
                                        // 把每次獲取的鴿子ID都加到List來，接下來再拿去比對，用以刪除不存在的暫存檔
                                        sidlist.Add(jm.Data[j].sid.ToString());

                                        // GetTasklist gets the list as it grows and its returned
                                        // list replaces sidlist. Whatever it does to the list
                                        // therefore carries into later iterations and into the
                                        // final delete.
                                        TaskResult result1 = GetTasklist("Markeds", sidlist);
                                        sidlist = result1.sidlist;

                                        // 並決定這次的指令是insert還是update
                                        String strSql1 = "Select * From Markeds where SID = '" + SqlText(jm.Data[j].sid.ToString()) + "'";
                                        // A row with a queued change stays as it is locally until its task is sent.
                                        if (result1.HasTask(jm.Data[j].sid)) continue;
                                        // The SID has already gone into sidlist before the
                                        // queued-task skip, so a skipped record is still passed on
                                        // toward the NOT IN list of the final delete. Only
                                        // existence matters for the lookup, so one row is enough.
                                        strSql1 = strSql1 + " LIMIT 1";
                                        DataTable dtcomp = new DataTable();
                                        dtcomp = cnndb.GetSQLiteDataTable(strSql1);
                                        // An existing SID is updated in place. A missing one is
                                        // queued for the batch insert after the loop.
                                        if (dtcomp.Rows.Count > 0)
                                        {
                                            //執行Update
                                            String update = "Update Markeds Set LoftNo='@@strLoftNo@', PRingNo='@@strPRingNo@', RingNo='@@strRingNo@', UID='@@strUID@', Random='@@strRandom@', LiberCode='@@strLiberCode@', LiberDate='@@strLiberDate@', RaceCode='@@strRaceCode@', MarkTime='@@strMarkTime@', Sex='@@strSex@', ColorCode='@@strColorCode@', NOM='@@strNOM@', RegNumber='@@strRegNumber@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@', Sysid='@@strSysid@', Feed='@@strFeed@', LoftName='@@LoftName@' where SID = '" + SqlText(jm.Data[j].sid.ToString()) + "'";
                                            // Each '@@name@' placeholder sits inside single quotes
                                            // in the template and is replaced by the escaped
                                            // value. For example, a LoftNo of O'K becomes
                                            // LoftNo='O''K'.
                                            update = update.Replace("@@strLoftNo@", SqlText(jm.Data[j].loftno.ToString()));
                                            update = update.Replace("@@strPRingNo@", SqlText(jm.Data[j].pringno.ToString()));
                                            update = update.Replace("@@strRingNo@", SqlText(jm.Data[j].ringno.ToString()));
                                            update = update.Replace("@@strUID@", SqlText(jm.Data[j].uid.ToString()));
                                            update = update.Replace("@@strRandom@", SqlText(jm.Data[j].random.ToString()));
                                            update = update.Replace("@@strLiberCode@", SqlText(jm.Data[j].libercode.ToString()));
                                            update = update.Replace("@@strLiberDate@", SqlText(jm.Data[j].liberdate.ToString()));
                                            update = update.Replace("@@strRaceCode@", SqlText(jm.Data[j].racecode.ToString()));
                                            update = update.Replace("@@strMarkTime@", SqlText(jm.Data[j].marktime.ToString()));
                                            update = update.Replace("@@strSex@", SqlText(jm.Data[j].sex.ToString()));
                                            update = update.Replace("@@strColorCode@", SqlText(jm.Data[j].colorcode.ToString()));
                                            update = update.Replace("@@strNOM@", SqlText(jm.Data[j].nom.ToString()));
                                            update = update.Replace("@@strRegNumber@", SqlText(jm.Data[j].regnumber.ToString()));
                                            // A non-null builddate is parsed and rewritten as
                                            // yyyy/MM/dd HH:mm:ss. DateTime.Parse follows the
                                            // current culture and throws on text it cannot read. A
                                            // null builddate removes the whole assignment, so the
                                            // stored BuildDate is kept: "RegNumber='X',
                                            // BuildDate='@@strBuildDate@', UpdateDate=" becomes
                                            // "RegNumber='X',  UpdateDate=".
                                            if (jm.Data[j].builddate != null) {
                                                update = update.Replace("@@strBuildDate@", DateTime.Parse(jm.Data[j].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                            }
                                            else {
                                                update = update.Replace("BuildDate=", "");
                                                update = update.Replace("'@@strBuildDate@',", "");
                                            }
                                            // UpdateDate is handled the same way. Removing
                                            // "'@@strUpdateDate@'," also drops its trailing comma,
                                            // so the statement stays valid before Sysid.
                                            if (jm.Data[j].updatedate != null)
                                            {
                                                update = update.Replace("@@strUpdateDate@", DateTime.Parse(jm.Data[j].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                            }
                                            else {
                                                update = update.Replace("UpdateDate=", "");
                                                update = update.Replace("'@@strUpdateDate@',", "");
                                            }
                                            update = update.Replace("@@strSysid@", SqlText(jm.Data[j].sysid.ToString()));
                                            update = update.Replace("@@strSID@", SqlText(jm.Data[j].sid.ToString()));
                                            // A null feed writes an empty string into Feed, unlike
                                            // the null date fields, which leave their columns
                                            // unchanged.
                                            if (jm.Data[j].feed != null)
                                            {
                                                update = update.Replace("@@strFeed@", SqlText(jm.Data[j].feed.ToString()));
                                            }
                                            else {
                                                update = update.Replace("@@strFeed@", "");
                                            }
                                            // LoftName is the last assignment in the SET list. A
                                            // null loftname likewise stores an empty string rather
                                            // than skipping the column.
                                            if (jm.Data[j].loftname != null)
                                            {
                                                update = update.Replace("@@LoftName@", SqlText(jm.Data[j].loftname.ToString()));
                                            }
                                            else {
                                                update = update.Replace("@@LoftName@", "");
                                            }
                                            // Updates run one statement per record as they are
                                            // met, while inserts wait for the batch after the
                                            // loop.
                                            cnndb.SQLiteInsertUpdateDelete(update);
                                        }
                                        else
                                        {
                                            // The same header text is assigned for every new
                                            // record. A non-empty SID after the loop is what
                                            // signals that the batch has at least one record.
                                            SID = "Insert Into Markeds (LoftNo, PRingNo, RingNo, UID, Random, LiberCode, LiberDate, RaceCode, MarkTime, Sex, ColorCode, NOM, RegNumber, BuildDate, UpdateDate, Sysid, SID, Feed, LoftName)";

                                            // The insert path reformats dates the same way as the
                                            // update path, but stores an empty string when the
                                            // value is null.
                                            string strBuildDate;
                                            if (jm.Data[j].builddate != null) {
                                                strBuildDate = DateTime.Parse(jm.Data[j].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                            }
                                            else {
                                                strBuildDate = "";
                                            }

                                            string strUpdateDate;
                                            if (jm.Data[j].updatedate != null)
                                            {
                                                strUpdateDate = DateTime.Parse(jm.Data[j].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                            }
                                            else {
                                                strUpdateDate = "";
                                            }

                                            string strFeed;
                                            if (jm.Data[j].feed != null)
                                            {
                                                strFeed = jm.Data[j].feed.ToString();
                                            }
                                            else {
                                                strFeed = "";
                                            }

                                            string strLoftName;
                                            if (jm.Data[j].loftname != null)
                                            {
                                                strLoftName = jm.Data[j].loftname.ToString();
                                            }
                                            else {
                                                strLoftName = "";
                                            }

                                            // The 19 values must stay in the column order of the
                                            // header above, or values will shift into the wrong
                                            // columns. These values are not run through SqlText,
                                            // unlike the update path.
                                            string[] strtemp1 = { jm.Data[j].loftno.ToString(), jm.Data[j].pringno.ToString(), jm.Data[j].ringno.ToString(), jm.Data[j].uid.ToString(),
                                                            jm.Data[j].random.ToString(), jm.Data[j].libercode.ToString(), jm.Data[j].liberdate.ToString(), jm.Data[j].racecode.ToString(),
                                                            jm.Data[j].marktime.ToString(), jm.Data[j].sex.ToString(), jm.Data[j].colorcode.ToString(), jm.Data[j].nom.ToString(),
                                                            jm.Data[j].regnumber.ToString(), strBuildDate, strUpdateDate, jm.Data[j].sysid.ToString(), jm.Data[j].sid.ToString(),
                                                            strFeed, strLoftName };

                                            // Values are joined with "@@,@", the last one gets no
                                            // separator, and "@@;@" closes the record. For two
                                            // records of fields A,B and C,D, strtemp becomes
                                            // "A@@,@B@@;@C@@,@D@@;@".
                                            for (int x = 0; x < strtemp1.Length; x++)
                                            {
                                                if (x == strtemp1.Length - 1)
                                                {
                                                    strtemp += strtemp1[x];
                                                }
                                                else
                                                {
                                                    strtemp = strtemp + strtemp1[x] + "@@,@";
                                                }
                                            }
                                            strtemp = strtemp + "@@;@";
                                        }
                                        // The queued-task skip continues before this line, so
                                        // DoEvents runs only for records that were updated or
                                        // queued.
                                        Application.DoEvents();
                                    }

                                    // The single batch for the race is handed to SQLiteInsert with
                                    // the header and the delimited records.
                                    if (SID != "")
                                    {
                                        cnndb.SQLiteInsert(SID, strtemp);
                                        Application.DoEvents();
                                    }

                                    // 刪除賽事裡不存在的暫存檔
                                    sidlist = GetTasklist("Markeds", sidlist).sidlist;
                                    // The list is passed through GetTasklist once more before it
                                    // becomes the set of SIDs to keep.
                                    string[] idarray = sidlist.ToArray();
                                    // This removes local rows of this race whose SID is not in the
                                    // kept list. For example, local S1, S2 and S3 with kept S1 and
                                    // S3 deletes S2. Rows of other races are never touched.
                                    String deleteSID = "Delete From Markeds where RaceCode = '" + SqlText(list_races[i].ToString()) + "' and SID not in(";
                                    String deletetemp = "";
                                    // Each SID is escaped and quoted, and the quoted SIDs are
                                    // separated by commas, giving 'S1','S3'.
                                    for (int x = 0; x < idarray.Length; x++)
                                    {
                                        if (x == idarray.Length - 1)
                                        {
                                            deletetemp = deletetemp + "'" + SqlText(idarray[x]) + "'";
                                        }
                                        else
                                        {
                                            deletetemp = deletetemp + "'" + SqlText(idarray[x]) + "',";
                                        }
                                    }
                                    deleteSID = deleteSID + deletetemp + ")";

                                    // The delete runs after the inserts, so rows just inserted
                                    // carry SIDs from the kept list.
                                    cnndb.SQLiteInsertUpdateDelete(deleteSID);
                                    Application.DoEvents();
                                }
                            }
                            else
                            {
                                // When Data is null, sidlist is still the new empty list for this
                                // race, so this only examines what GetTasklist returns for an
                                // empty list.
                                TaskResult result1 = GetTasklist("Markeds", sidlist);
                                sidlist = result1.sidlist;

                                // 傳回來的是null，則只要下賽事裡不存在的暫存檔
                                if (sidlist.Count == 0)
                                {
                                    string[] idarray = sidlist.ToArray();
                                    if (list_races.Count == 0)
                                    {
                                        String deleteSID = "Delete From Markeds where 1=1";
                                        cnndb.SQLiteInsertUpdateDelete(deleteSID);
                                    }
                                    Application.DoEvents();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // DoEvents runs once more whether the sync finished or failed.
            Application.DoEvents();
        }

        // 取得單一賽事的鴿子
        public static void sync_markeds_single(Object strUsername, Object strSysid, Object strLoftno ,string strRacecode)
        {
            // As in the multi-race sync, the empty catch swallows every failure, and the local
            // table is left however far the work had got.
            try
            {
                // The user's race list is not used for fetching here. It only decides whether the
                // null-data branch clears the table.
                List<String> list_races = select_races(strUsername);

                Application.DoEvents();
                // The kept-SID list serves the single race named by strRacecode.
                List<String> sidlist = new List<string>();

                // A single request is made, for strRacecode only. The Sysid is sent exactly as
                // passed in.
                using (WebClient client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    var uri = Sys.FrontAPI_R;
                    NameValueCollection postvalue = new NameValueCollection
                            {
                                {"act","markeds"},
                                {"Sysid",strSysid.ToString()},// 1是不用選擇系統的
                                {"RaceCode",strRacecode.ToString()}
                            };
                    // A failed request or HTTP error throws into the empty catch, and nothing
                    // local changes.
                    var response = client.UploadValues(uri, "POST", postvalue);
                    var result = Encoding.UTF8.GetString(response);

                    // An empty reply leaves the local rows for this race untouched.
                    if (result.Length > 0)
                    {
                        // Deserialization failures end the method through the catch.
                        JSONMarkeds jm = Newtonsoft.Json.JsonConvert.DeserializeObject<JSONMarkeds>(result);

                        // 假如有LoftNo，只下載該LoftNo的暫存檔
                        if (strLoftno.ToString() != "" && jm.Data != null)
                        {
                            // Here the loft filter checks for null itself and runs before the null
                            // test below. A filter that leaves no records still yields a non-null,
                            // empty list.
                            jm.Data = jm.Data.Where(x => x.loftno == strLoftno.ToString()).ToList();
                        }

                        if (jm.Data != null)
                        {
                            // 先比較資料庫資料
                            String strSql = "Select * From Markeds where RaceCode = '" + SqlText(strRacecode.ToString()) + "'";
                            // The local count covers all lofts of the race, while the server list
                            // may be loft-filtered, so under a loft filter the counts usually
                            // differ and a full pass runs.
                            DataTable data = cnndb.GetSQLiteDataTable(strSql);
                            // Equal counts with a rule other than "LOFT" skip all writes and the
                            // delete for this race. For example, 12 local rows against 12 records
                            // means no change.
                            if (data.Rows.Count == jm.Data.Count && !Properties.Settings.Default.rulevalue.Equals("LOFT"))
                            {
                                // 放行
                            }
                            else
                            {
                                // SID and strtemp gather the new records into one batch insert for
                                // the race.
                                String SID = "";
                                String strtemp = "";
                                for (int j = 0; j < jm.Data.Count; j++)
                                {
                                    // 把每次獲取的鴿子ID都加到List來，接下來再拿去比對，用以刪除不存在的暫存檔
                                    sidlist.Add(jm.Data[j].sid.ToString());

                                    // Each record's SID is added to the list before GetTasklist,
                                    // and its returned list replaces sidlist from then on.
                                    TaskResult result1 = GetTasklist("Markeds", sidlist);
                                    sidlist = result1.sidlist;

                                    // 並決定這次的指令是insert還是update
                                    String strSql1 = "Select * From Markeds where SID = '" + SqlText(jm.Data[j].sid.ToString()) + "'";
                                    // A row with a queued change stays as it is locally until its task is sent.
                                    if (result1.HasTask(jm.Data[j].sid)) continue;
                                    // Only whether a row with this SID exists matters, hence LIMIT
                                    // 1. A record with a queued task was already skipped above,
                                    // though its SID stays in the list.
                                    strSql1 = strSql1 + " LIMIT 1";
                                    DataTable dtcomp = new DataTable();
                                    dtcomp = cnndb.GetSQLiteDataTable(strSql1);
                                    // An existing SID is updated at once. A missing one is
                                    // appended to the batch.
                                    if (dtcomp.Rows.Count > 0)
                                    {
                                        //執行Update
                                        String update = "Update Markeds Set LoftNo='@@strLoftNo@', PRingNo='@@strPRingNo@', RingNo='@@strRingNo@', UID='@@strUID@', Random='@@strRandom@', LiberCode='@@strLiberCode@', LiberDate='@@strLiberDate@', RaceCode='@@strRaceCode@', MarkTime='@@strMarkTime@', Sex='@@strSex@', ColorCode='@@strColorCode@', NOM='@@strNOM@', RegNumber='@@strRegNumber@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@', Sysid='@@strSysid@', Feed='@@strFeed@', LoftName='@@LoftName@' where SID = '" + SqlText(jm.Data[j].sid.ToString()) + "'";
                                        // Values are escaped with SqlText before they replace
                                        // their quoted placeholders in the SET clause.
                                        update = update.Replace("@@strLoftNo@", SqlText(jm.Data[j].loftno.ToString()));
                                        update = update.Replace("@@strPRingNo@", SqlText(jm.Data[j].pringno.ToString()));
                                        update = update.Replace("@@strRingNo@", SqlText(jm.Data[j].ringno.ToString()));
                                        update = update.Replace("@@strUID@", SqlText(jm.Data[j].uid.ToString()));
                                        update = update.Replace("@@strRandom@", SqlText(jm.Data[j].random.ToString()));
                                        update = update.Replace("@@strLiberCode@", SqlText(jm.Data[j].libercode.ToString()));
                                        update = update.Replace("@@strLiberDate@", SqlText(jm.Data[j].liberdate.ToString()));
                                        update = update.Replace("@@strRaceCode@", SqlText(jm.Data[j].racecode.ToString()));
                                        update = update.Replace("@@strMarkTime@", SqlText(jm.Data[j].marktime.ToString()));
                                        update = update.Replace("@@strSex@", SqlText(jm.Data[j].sex.ToString()));
                                        update = update.Replace("@@strColorCode@", SqlText(jm.Data[j].colorcode.ToString()));
                                        update = update.Replace("@@strNOM@", SqlText(jm.Data[j].nom.ToString()));
                                        update = update.Replace("@@strRegNumber@", SqlText(jm.Data[j].regnumber.ToString()));
                                        // A null builddate strips both "BuildDate=" and
                                        // "'@@strBuildDate@',", leaving the stored BuildDate as it
                                        // is. Otherwise the date is parsed with the current
                                        // culture and written as yyyy/MM/dd HH:mm:ss, and a parse
                                        // failure ends the method.
                                        if (jm.Data[j].builddate != null)
                                        {
                                            update = update.Replace("@@strBuildDate@", DateTime.Parse(jm.Data[j].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                        }
                                        else
                                        {
                                            update = update.Replace("BuildDate=", "");
                                            update = update.Replace("'@@strBuildDate@',", "");
                                        }
                                        // UpdateDate follows the same rule. Its removal also drops
                                        // its comma, so Sysid follows cleanly.
                                        if (jm.Data[j].updatedate != null)
                                        {
                                            update = update.Replace("@@strUpdateDate@", DateTime.Parse(jm.Data[j].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                        }
                                        else
                                        {
                                            update = update.Replace("UpdateDate=", "");
                                            update = update.Replace("'@@strUpdateDate@',", "");
                                        }
                                        update = update.Replace("@@strSysid@", SqlText(jm.Data[j].sysid.ToString()));
                                        update = update.Replace("@@strSID@", SqlText(jm.Data[j].sid.ToString()));
                                        // A null feed sets Feed to an empty string, so the column
                                        // is overwritten rather than kept.
                                        if (jm.Data[j].feed != null)
                                        {
                                            update = update.Replace("@@strFeed@", SqlText(jm.Data[j].feed.ToString()));
                                        }
                                        else
                                        {
                                            update = update.Replace("@@strFeed@", "");
                                        }
                                        // A null loftname likewise overwrites LoftName with an
                                        // empty string.
                                        if (jm.Data[j].loftname != null)
                                        {
                                            update = update.Replace("@@LoftName@", SqlText(jm.Data[j].loftname.ToString()));
                                        }
                                        else
                                        {
                                            update = update.Replace("@@LoftName@", "");
                                        }
                                        // Each update runs as its own statement during the loop.
                                        cnndb.SQLiteInsertUpdateDelete(update);
                                    }
                                    else
                                    {
                                        // The header is the same every time it is set, and a
                                        // non-empty SID after the loop triggers the batch insert.
                                        SID = "Insert Into Markeds (LoftNo, PRingNo, RingNo, UID, Random, LiberCode, LiberDate, RaceCode, MarkTime, Sex, ColorCode, NOM, RegNumber, BuildDate, UpdateDate, Sysid, SID, Feed, LoftName)";

                                        // In the insert path, null dates become empty strings,
                                        // while non-null dates get the same yyyy/MM/dd HH:mm:ss
                                        // format.
                                        string strBuildDate;
                                        if (jm.Data[j].builddate != null)
                                        {
                                            strBuildDate = DateTime.Parse(jm.Data[j].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                        }
                                        else
                                        {
                                            strBuildDate = "";
                                        }

                                        string strUpdateDate;
                                        if (jm.Data[j].updatedate != null)
                                        {
                                            strUpdateDate = DateTime.Parse(jm.Data[j].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                        }
                                        else
                                        {
                                            strUpdateDate = "";
                                        }

                                        string strFeed;
                                        if (jm.Data[j].feed != null)
                                        {
                                            strFeed = jm.Data[j].feed.ToString();
                                        }
                                        else
                                        {
                                            strFeed = "";
                                        }

                                        string strLoftName;
                                        if (jm.Data[j].loftname != null)
                                        {
                                            strLoftName = jm.Data[j].loftname.ToString();
                                        }
                                        else
                                        {
                                            strLoftName = "";
                                        }

                                        // The 19 values line up one-to-one with the columns in the
                                        // header, and SID is the 17th.
                                        string[] strtemp1 = { jm.Data[j].loftno.ToString(), jm.Data[j].pringno.ToString(), jm.Data[j].ringno.ToString(), jm.Data[j].uid.ToString(),
                                                            jm.Data[j].random.ToString(), jm.Data[j].libercode.ToString(), jm.Data[j].liberdate.ToString(), jm.Data[j].racecode.ToString(),
                                                            jm.Data[j].marktime.ToString(), jm.Data[j].sex.ToString(), jm.Data[j].colorcode.ToString(), jm.Data[j].nom.ToString(),
                                                            jm.Data[j].regnumber.ToString(), strBuildDate, strUpdateDate, jm.Data[j].sysid.ToString(), jm.Data[j].sid.ToString(),
                                                            strFeed, strLoftName };

                                        // Fields are separated by "@@,@" and each record ends with
                                        // "@@;@". For example, fields X and Y give "X@@,@Y@@;@".
                                        for (int x = 0; x < strtemp1.Length; x++)
                                        {
                                            if (x == strtemp1.Length - 1)
                                            {
                                                strtemp += strtemp1[x];
                                            }
                                            else
                                            {
                                                strtemp = strtemp + strtemp1[x] + "@@,@";
                                            }
                                        }
                                        strtemp = strtemp + "@@;@";
                                    }
                                    Application.DoEvents();
                                }

                                // All new records for the race go to SQLiteInsert in one call.
                                if (SID != "")
                                {
                                    cnndb.SQLiteInsert(SID, strtemp);
                                    Application.DoEvents();
                                }

                                // 刪除賽事裡不存在的暫存檔
                                sidlist = GetTasklist("Markeds", sidlist).sidlist;
                                // The list comes from a last GetTasklist pass and becomes the SIDs
                                // to keep.
                                string[] idarray = sidlist.ToArray();
                                // Rows of strRacecode whose SID is not kept are deleted. For
                                // example, local A, B and C with kept A deletes B and C, while
                                // other races are left alone.
                                String deleteSID = "Delete From Markeds where RaceCode = '" + SqlText(strRacecode.ToString()) + "' and SID not in(";
                                String deletetemp = "";
                                for (int x = 0; x < idarray.Length; x++)
                                {
                                    if (x == idarray.Length - 1)
                                    {
                                        deletetemp = deletetemp + "'" + SqlText(idarray[x]) + "'";
                                    }
                                    else
                                    {
                                        deletetemp = deletetemp + "'" + SqlText(idarray[x]) + "',";
                                    }
                                }
                                deleteSID = deleteSID + deletetemp + ")";

                                // The delete runs after inserts and updates have been applied.
                                cnndb.SQLiteInsertUpdateDelete(deleteSID);
                                Application.DoEvents();
                            }
                        }
                        else
                        {
                            // With null Data, nothing was added, so GetTasklist receives an empty
                            // list.
                            TaskResult result1 = GetTasklist("Markeds", sidlist);
                            sidlist = result1.sidlist;

                            // 傳回來的是null，則只要下賽事裡不存在的暫存檔
                            if (sidlist.Count == 0)
                            {
                                string[] idarray = sidlist.ToArray();
                                // Every Markeds row of every race is removed only when the user
                                // has no races, the server returned null Data and GetTasklist
                                // returned an empty list.
                                if (list_races.Count == 0)
                                {
                                    String deleteSID = "Delete From Markeds where 1=1";
                                    cnndb.SQLiteInsertUpdateDelete(deleteSID);
                                }
                                Application.DoEvents();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // DoEvents runs after both success and a swallowed failure.
            Application.DoEvents();
        }

        // 插入達標成績
        public static void insert_results(int intautoinx, string SID, string strusername)
        {
            // Any exception is caught, and the Tasks row then stays queued because its delete is
            // never reached.
            try
            {
                // An empty SID sends nothing and leaves the task in Tasks.
                if (SID != "")
                {
                    // The IP is sent with the username in the Log field as "username|ip".
                    string IP = GetIP();

                    // The result row is looked up by SID. Only its first row is used.
                    String strSql = "Select * From Results where SID = '" + SqlText(SID) + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strSql);
                    // When no local row exists, there is nothing to send, so the task is dropped
                    // at once without a request.
                    if (dt.Rows.Count > 0)
                    {
                        using (WebClient client = new WebClient())
                        {
                            client.Encoding = System.Text.Encoding.UTF8;
                            var uri = Sys.FrontAPI;
                            // Each value is read by column name from the local row. A column
                            // missing from Results makes the DataRow indexer throw, which the
                            // catch absorbs. Version is the file version of the running assembly.
                            NameValueCollection postvalue = new NameValueCollection
                            {
                                {"act","results_insert"},
                                {"LoftNo",dt.Rows[0]["LoftNo"].ToString()},
                                {"PRingNo",dt.Rows[0]["PRingNo"].ToString()},
                                {"RingNo",dt.Rows[0]["RingNo"].ToString()},
                                {"UID",dt.Rows[0]["UID"].ToString()},
                                {"LiberCode",dt.Rows[0]["LiberCode"].ToString()},
                                {"LiberDate",dt.Rows[0]["LiberDate"].ToString()},
                                {"RaceCode",dt.Rows[0]["RaceCode"].ToString()},
                                {"Arrival",dt.Rows[0]["Arrival"].ToString()},
                                {"Sex",dt.Rows[0]["Sex"].ToString()},
                                {"ColorCode",dt.Rows[0]["ColorCode"].ToString()},
                                {"RegNumber",dt.Rows[0]["RegNumber"].ToString()},
                                {"Sysid",dt.Rows[0]["Sysid"].ToString()},
                                {"SID",dt.Rows[0]["SID"].ToString()},
                                {"Lo",dt.Rows[0]["Lo"].ToString().Replace("'","''")},
                                {"La",dt.Rows[0]["La"].ToString().Replace("'","''")},
                                {"LoftName",dt.Rows[0]["LoftName"].ToString()},
                                {"RankNo",dt.Rows[0]["RankNo"].ToString()},
                                {"TimeZone",dt.Rows[0]["TimeZone"].ToString()},
                                {"LiberName",dt.Rows[0]["LiberName"].ToString()},
                                {"DeviceNo",dt.Rows[0]["DeviceNo"].ToString()},
                                {"AssociationCode",dt.Rows[0]["AssociationCode"].ToString()},
                                {"UIDScanTime",dt.Rows[0]["UIDScanTime"].ToString()},
                                {"Feed",dt.Rows[0]["Feed"].ToString()},
                                {"Random",dt.Rows[0]["Random"].ToString()},
                                {"Log",strusername + "|" + IP},
                                {"Version",FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.ToString()}
                            };

                            string strVersion = "";
                            strVersion = "Select * From Sys where id=1;";
                            DataTable dtSys = new DataTable();
                            // The clock mode is read from the Sys row with id 1.
                            dtSys = cnndb.GetSQLiteDataTable(strVersion);

                            // If there is no Sys row, V8Flag is not sent at all.
                            if (dtSys.Rows.Count > 0)
                            {
                                var ClockMode = dtSys.Rows[0]["ClockMode"].ToString();
                                // Only the exact, case-sensitive text "V8" sends "2". Any other
                                // value, including an empty one, sends "3".
                                if (ClockMode == "V8")
                                {
                                    postvalue.Add("V8Flag", "2");
                                }
                                else
                                {
                                    postvalue.Add("V8Flag", "3");
                                }
                            }

                            // This blocks until the API replies. An HTTP error throws into the
                            // catch and the task stays queued.
                            var response = client.UploadValues(uri, "POST", postvalue);
                            var result = Encoding.UTF8.GetString(response);

                            // Only a Status of exactly "OK" removes the task. Any other answer
                            // keeps it in Tasks.
                            JSONStatus Status = Newtonsoft.Json.JsonConvert.DeserializeObject<JSONStatus>(result);
                            if (Status.Status.Equals("OK"))
                            {
                                // autoinx identifies the queued task, so only that entry is
                                // removed.
                                String strS = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                                cnndb.SQLiteInsertUpdateDelete(strS);
                                Application.DoEvents();
                            }
                        }
                    }
                    else
                    {
                        // The result no longer exists locally, so the queued insert is discarded
                        // without contacting the API.
                        String strS = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strS);
                        Application.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch body only pumps messages. The failed task is left untouched.
                Application.DoEvents();
            }
            Application.DoEvents();
        }

        // 更新達標成績
        public static void update_results(int intautoinx, string SID)
        {
            // There is no try here, so network, JSON and database errors reach the caller with the
            // task still queued. An empty SID does nothing.
            if (SID != "")
            {
                // The latest local values for the SID are read so the update sends current data.
                String strSql = "Select * From Results where SID = '" + SqlText(SID) + "' LIMIT 1";
                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(strSql);
                // With no local row, the task is deleted without a request, as in insert_results.
                if (dt.Rows.Count > 0)
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = System.Text.Encoding.UTF8;
                        var uri = Sys.FrontAPI;
                        // This sends fewer fields than the insert: no LoftName, RankNo, TimeZone,
                        // LiberName, DeviceNo, AssociationCode, Log, Version or V8Flag.
                        NameValueCollection postvalue = new NameValueCollection
                            {
                                {"act","results_update"},
                                {"LoftNo",dt.Rows[0]["LoftNo"].ToString()},
                                {"PRingNo",dt.Rows[0]["PRingNo"].ToString()},
                                {"RingNo",dt.Rows[0]["RingNo"].ToString()},
                                {"UID",dt.Rows[0]["UID"].ToString()},
                                {"LiberCode",dt.Rows[0]["LiberCode"].ToString()},
                                {"LiberDate",dt.Rows[0]["LiberDate"].ToString()},
                                {"RaceCode",dt.Rows[0]["RaceCode"].ToString()},
                                {"Arrival",dt.Rows[0]["Arrival"].ToString()},
                                {"Sex",dt.Rows[0]["Sex"].ToString()},
                                {"ColorCode",dt.Rows[0]["ColorCode"].ToString()},
                                {"RegNumber",dt.Rows[0]["RegNumber"].ToString()},
                                {"Sysid",dt.Rows[0]["Sysid"].ToString()},
                                {"SID",dt.Rows[0]["SID"].ToString()},
                                {"Lo",dt.Rows[0]["Lo"].ToString().Replace("'","''")},
                                {"La",dt.Rows[0]["La"].ToString().Replace("'","''")},
                                {"UIDScanTime",dt.Rows[0]["UIDScanTime"].ToString()},
                                {"Feed",dt.Rows[0]["Feed"].ToString()},
                                {"Random",dt.Rows[0]["Random"].ToString()}
                            };
                        // The request blocks, and any failure propagates to the caller.
                        var response = client.UploadValues(uri, "POST", postvalue);
                        var result = Encoding.UTF8.GetString(response);

                        // The task is deleted only on an exact "OK". Otherwise it stays for a
                        // later attempt.
                        JSONStatus Status = Newtonsoft.Json.JsonConvert.DeserializeObject<JSONStatus>(result);
                        if (Status.Status.Equals("OK"))
                        {
                            String strS = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strS);
                            Application.DoEvents();
                        }
                    }
                }
                else
                {
                    // A missing local row means the update has nothing to send, so the task is
                    // removed.
                    String strS = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                    cnndb.SQLiteInsertUpdateDelete(strS);
                    Application.DoEvents();
                }
            }
            Application.DoEvents();
        }

        //刪除達標成績 (傳入 autoinx)
        public static void delete_results(int intautoinx, string SID)
        {
            // Only the SID is posted, and no Results row is read, so the request does not depend
            // on the local row still existing. There is no try, so failures reach the caller.
            if (SID != "")
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    var uri = Sys.FrontAPI;
                    // results_delete takes just the SID.
                    NameValueCollection postvalue = new NameValueCollection
                            {
                                {"act","results_delete"},
                                {"SID",SID}
                            };
                    var response = client.UploadValues(uri, "POST", postvalue);
                    var result = Encoding.UTF8.GetString(response);

                    JSONStatus Status = Newtonsoft.Json.JsonConvert.DeserializeObject<JSONStatus>(result);
                    // Any answer other than "OK" leaves the task queued in Tasks.
                    if (Status.Status.Equals("OK"))
                    {
                        String strS = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strS);
                        Application.DoEvents();
                    }
                }
            }
            // DoEvents runs whether or not a request was made.
            Application.DoEvents();
        }

        // 將文字放入 SQLite 字串常值時，單引號需重複
        private static string SqlText(string value)
        {
            // Doubling each single quote lets the value sit inside '...' in SQL, so O'Neil becomes
            // O''Neil. A null value throws NullReferenceException.
            return value.Replace("'", "''");
        }
	}
}
