/*
 * Pulls race results and related records from a remote form-post API and mirrors the results into
 * the local SQLite Results table, leaving alone any row that has a pending local task.
 * sync_results3 downloads the server rows, updates existing rows one by one, batch-inserts new
 * ones, then deletes local rows the server no longer lists. GetTasklist is called before each row
 * and again before the delete, so SIDs named in the Tasks table are both skipped and kept. GetIP
 * caches a combined public and local address string behind a lock. The nested classes are Json.NET
 * targets whose Data lists carry the server payloads. Each public API-calling method swallows its
 * exceptions and pumps the UI message loop.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace BrivaRen
{
    internal partial class sub
    {
        /// <summary>
        /// Set to the local time at which GetIP last filled the cache; nothing in this file reads
        /// it back.
        /// </summary>
        public static DateTime LastIPTime = DateTime.MinValue;
        /// <summary>
        /// Serializes GetIP, so concurrent callers cause at most one address lookup while the cache
        /// is empty.
        /// </summary>
        private static readonly object _ipLock = new object();

        /// <summary>
        /// Json.NET target for a batch reply: an overall Status plus the identifiers reported as
        /// succeeded and failed. These are public fields rather than properties, which Json.NET
        /// also fills.
        /// </summary>
        public class JSONBatchStatus
        {
            public string Status;
            public List<string> Success;
            public List<string> Failed;
        }

        /// <summary>
        /// Result of GetTasklist. sidlist is the caller's SID list merged with the SIDs of pending
        /// local tasks. notinList is those task SIDs, each quoted and comma-joined. Both start
        /// non-null and empty, so callers can test notinList against string.Empty without a null
        /// check.
        /// </summary>
        public class TaskResult
        {
            public List<string> sidlist { get; set; }
            public string notinList { get; set; }

            /// <summary>
            /// True when a pending local task names this SID.
            /// </summary>
            public bool HasTask(object sid)
            {
                // Rebuilds the quoted, quote-doubled form that GetTasklist used and looks for it
                // among the comma-split entries. Example: notinList 'A1','B''2' splits into 'A1'
                // and 'B''2', so HasTask("B'2") is true and HasTask("A") is false. An empty
                // notinList splits into one empty entry, which never equals a quoted SID, so the
                // result is false.
                return notinList.Split(',').Contains("'" + sid.ToString().Replace("'", "''") + "'");
            }

            /// <summary>
            /// The non-null defaults let HasTask and the merge in GetTasklist run before any task
            /// has been found.
            /// </summary>
            public TaskResult()
            {
                this.sidlist = new List<string>();
                this.notinList = string.Empty;
            }
        }

        /// <summary>
        /// Single-member reply read by update_Clubs. A reply without Status leaves it null.
        /// </summary>
        public class JSONStatus
        {
            public string Status { get; set; }
        }

        public class JSONColors
        {
            /// <summary>
            /// Data stays null when the reply has no Data member, which is why the results and
            /// races callers test it before reading.
            /// </summary>
            public List<JSONColors_List> Data { get; set; }
        }

        public class JSONColors_List
        {
            /// <summary>
            /// Json.NET matches JSON keys to these lowercase names without regard to case, so a key
            /// must keep the server's spelling but not its casing.
            /// </summary>
            public int autoinx { get; set; }
            public string colorcode { get; set; }
            public string colorname { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
        }

        public class JSONLiberSites
        {
            public List<JSONLiberSites_List> Data { get; set; }
        }

        public class JSONLiberSites_List
        {
            public int autoinx { get; set; }
            public string libersite { get; set; }
            public string lo { get; set; }
            public string la { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
        }

        public class JSONFeeds
        {
            public List<JSONFeeds_List> Data { get; set; }
        }

        public class JSONFeeds_List
        {
            public int autoinx { get; set; }
            public string code { get; set; }
            public string feedname { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
        }

        public class JSONMembers
        {
            public List<JSONMembers_List> Data { get; set; }
        }

        public class JSONMembers_List
        {
            public int autoinx { get; set; }
            public string username { get; set; }
            public string password { get; set; }
            public string loftno { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string clubno { get; set; }
            public string sid { get; set; }
        }

        public class JSONLofts
        {
            public List<JSONLofts_List> Data { get; set; }
        }

        public class JSONLofts_List
        {
            public int autoinx { get; set; }
            public string loftname { get; set; }
            public string loftno { get; set; }
            public string street { get; set; }
            public string country { get; set; }
            public string city { get; set; }
            public string postcode { get; set; }
            public string tel { get; set; }
            public string email { get; set; }
            public string lo { get; set; }
            public string la { get; set; }
            public string notes { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
        }

        public class JSONPigeons
        {
            public List<JSONPigeons_List> Data { get; set; }
        }

        public class JSONPigeons_List
        {
            /// <summary>
            /// autoinx is the only non-string member, so dates, numbers and codes keep whatever
            /// text the server sends.
            /// </summary>
            public int autoinx { get; set; }
            public string loftno { get; set; }
            public string associationcode { get; set; }
            public string birthyear { get; set; }
            public string yearmode { get; set; }
            public string delimiter1 { get; set; }
            public string delimiter2 { get; set; }
            public string underno { get; set; }
            public string upperno { get; set; }
            public string feed { get; set; }
            public string sex { get; set; }
            public string colorcode { get; set; }
            public string comment { get; set; }
            public string createdate { get; set; }
            public string assigndate { get; set; }
            public string lastupdate { get; set; }
            public string pringno { get; set; }
            public string ringno { get; set; }
            public string regnumber { get; set; }
            public string uid { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
            public string nom { get; set; }
            public string code { get; set; }
            public string isreview { get; set; }
        }

        public class JSONRaces
        {
            public List<JSONRaces_List> Data { get; set; }
        }

        public class JSONRaces_List
        {
            /// <summary>
            /// select_races reads only racecode from each entry.
            /// </summary>
            public int autoinx { get; set; }
            public string season { get; set; }
            public string racename { get; set; }
            public string libercode { get; set; }
            public string liberdate { get; set; }
            public string libertime { get; set; }
            public string libersite { get; set; }
            public string enddate { get; set; }
            public string cutoffdate { get; set; }
            public string cutofftime { get; set; }
            public string sunrise { get; set; }
            public string sunset { get; set; }
            public string calmode { get; set; }
            public string lo { get; set; }
            public string la { get; set; }
            public string gpsmode { get; set; }
            public string flydist { get; set; }
            public string flyunit { get; set; }
            public string minspeed { get; set; }
            public string racecode { get; set; }
            public string associationcode { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
            public string username { get; set; }
            public string sort { get; set; }
            public string nomination { get; set; }
            public string deviceno { get; set; }
            public string markdevicetime { get; set; }
            public string markdevicetimezone { get; set; }
            public string markreadertime { get; set; }
            public string devicearrivetime { get; set; }
            public string clubarrivetime { get; set; }
            public string dst { get; set; }
            public string flyspeedstatus { get; set; }
            public string marklist { get; set; }
        }

        public class JSONMarkeds
        {
            public List<JSONMarkeds_List> Data { get; set; }
        }

        public class JSONMarkeds_List
        {
            public int autoinx { get; set; }
            public string loftno { get; set; }
            public string pringno { get; set; }
            public string ringno { get; set; }
            public string uid { get; set; }
            public string random { get; set; }
            public string libercode { get; set; }
            public string liberdate { get; set; }
            public string racecode { get; set; }
            public string marktime { get; set; }
            public string sex { get; set; }
            public string colorcode { get; set; }
            public string nom { get; set; }
            public string regnumber { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
            public string feed { get; set; }
            public string loftname { get; set; }
        }

        public class JSONResults
        {
            public List<JSONResults_List> Data { get; set; }
        }

        /// <summary>
        /// One server result row, copied column by column into Results by sync_results3. There,
        /// builddate, updatedate, loftname, rankno, timezone, libername, deviceno, uidscantime,
        /// feed and random may be null. Every other copied member is read with ToString()
        /// unchecked, so a null there throws and ends the whole sync. associationcode is not
        /// written to the table.
        /// </summary>
        public class JSONResults_List
        {
            /// <summary>
            /// A non-integer autoinx in the reply makes the whole deserialization throw, ending
            /// sync_results3 before any row is written.
            /// </summary>
            public int autoinx { get; set; }
            public string loftno { get; set; }
            public string pringno { get; set; }
            public string ringno { get; set; }
            public string uid { get; set; }
            public string libercode { get; set; }
            public string liberdate { get; set; }
            public string racecode { get; set; }
            public string arrival { get; set; }
            public string sex { get; set; }
            public string colorcode { get; set; }
            public string regnumber { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
            public string lo { get; set; }
            public string la { get; set; }
            public string loftname { get; set; }
            public string rankno { get; set; }
            public string timezone { get; set; }
            public string libername { get; set; }
            public string deviceno { get; set; }
            public string associationcode { get; set; }
            public string uidscantime { get; set; }
            public string feed { get; set; }
            public string random { get; set; }
        }

        public class JSONDevices
        {
            public List<JSONDevices_List> Data { get; set; }
        }

        public class JSONDevices_List
        {
            public int autoinx { get; set; }
            public string sysid { get; set; }
            public string loftno { get; set; }
            public string deviceno { get; set; }
            public string syncdate { get; set; }
            public string builddate { get; set; }
            public string updatedate { get; set; }
            public string sid { get; set; }
        }

        public class JSONFrontClubs
        {
            public List<JSONFrontClubs_List> Data { get; set; }
        }

        public class JSONFrontClubs_List
        {
            public int autoinx { get; set; }
            public string clubno { get; set; }
            public string sysid { get; set; }
            public string username { get; set; }
            public string sid { get; set; }
        }

        public class JSONMarkedsRaces
        {
            public List<JSONMarkedsRaces_List> Data { get; set; }
        }

        public class JSONMarkedsRaces_List
        {
            public int autoinx { get; set; }
            public string sysid { get; set; }
            public string loftno { get; set; }
            public string racecode { get; set; }
        }

        /// <summary>
        /// Reply shape for the markeds1 action posted by GetMarkeds.
        /// </summary>
        public class JSONMarkeds1
        {
            public List<JSONMarkeds1_List> Data { get; set; }
        }

        public partial class JSONMarkeds1_List
        {
            public int autoinx { get; set; }
            public string loftno { get; set; }
            public string pringno { get; set; }
            public string ringno { get; set; }
        }

        /// <summary>
        /// Mirrors the server's results for one Sysid into the local Results table. A non-empty
        /// strLoftno narrows the downloaded rows to one loft, but the final delete runs over the
        /// whole table, so local rows of other lofts are removed unless a pending task names them.
        /// Any exception stops the sync where it is and is swallowed. That covers a failed request,
        /// a date DateTime.Parse rejects, or a null required member. Updates already run stay
        /// applied, while batched inserts are never written.
        /// </summary>
        public static void sync_results3(object strSysid, object strLoftno)
        {
            try
            {
                // Collects every server SID seen plus all task SIDs; it becomes the keep list for
                // the delete at the end.
                List<string> sid_list = new List<string>();
                WebClient webClient = new WebClient
                {
                    Encoding = Encoding.UTF8
                };
                NameValueCollection nameValueCollection = new NameValueCollection();
                // Results are read from the FrontAPI_R endpoint; update_Clubs posts to FrontAPI
                // instead.
                string fRONT_API_R = Sys.FrontAPI_R;
                nameValueCollection["act"] = "results";
                nameValueCollection["Sysid"] = strSysid.ToString();
                // UploadValues sends a form-encoded POST and blocks until the whole reply is read;
                // a network or HTTP error throws into the catch below.
                byte[] bytes = webClient.UploadValues(fRONT_API_R, "POST", nameValueCollection);
                string @string = Encoding.UTF8.GetString(bytes);
                // An empty reply changes nothing locally. Only a parsed reply whose Data is null
                // reaches the clear-all branch further down.
                if (@string.Length > 0)
                {
                    // A reply that is not valid JSON for this shape throws. A literal null reply
                    // leaves jSONResults null, so the next Data access throws; both end in the
                    // catch.
                    JSONResults jSONResults = JsonConvert.DeserializeObject<JSONResults>(@string);
                    if (strLoftno.ToString() != string.Empty && jSONResults.Data != null)
                    {
                        // Compares exact strings, so strLoftno 123 keeps only rows whose loftno is
                        // exactly 123, not 0123 or 123 with a trailing space.
                        jSONResults.Data = jSONResults.Data.Where((JSONResults_List x) => x.loftno == strLoftno.ToString()).ToList<JSONResults_List>();
                    }
                    if (jSONResults.Data != null)
                    {
                        string commandText = "Select * From Results";
                        DataTable sQLiteDataTable = cnndb.GetSQLiteDataTable(commandText);
                        // Early exit: when the local table already holds as many rows as the
                        // server list, the sync stops without comparing contents, unless the
                        // rulevalue setting is LOFT. Only the totals are compared, and the local
                        // count covers every loft while the server count may be loft-filtered.
                        if (sQLiteDataTable.Rows.Count == jSONResults.Data.Count && !Properties.Settings.Default.rulevalue.Equals("LOFT"))
                        {
                            Application.DoEvents();
                            return;
                        }
                        // text receives the INSERT column list once any row needs inserting. text2
                        // accumulates the values of all such rows, so they go to SQLite in one
                        // SQLiteInsert call after the loop.
                        string text = "";
                        string text2 = "";
                        for (int i = 0; i < jSONResults.Data.Count; i++)
                        {
                            // The SID is added before the task check, so a row skipped for a
                            // pending task still survives the final delete.
                            sid_list.Add(jSONResults.Data[i].sid.ToString());
                            // This runs a Tasks query for every row. The first call merges all
                            // task SIDs into sid_list and later calls find them already present.
                            // The returned sidlist is a new list, hence the assignment back.
                            TaskResult tasklist = GetTasklist("Results", sid_list);
                            sid_list = tasklist.sidlist;
                            // Single quotes in the SID are doubled so it stays inside its literal.
                            // The statement is finished only after the task check below.
                            string text3 = "Select * From Results where SID = '" + jSONResults.Data[i].sid.ToString().Replace("'", "''") + "'";
                            // A row with a queued change stays as it is locally until its task is sent.
                            if (tasklist.HasTask(jSONResults.Data[i].sid)) continue;
                            // The query serves only as an existence test, so one row is enough.
                            text3 += " LIMIT 1";
                            DataTable dataTable = new DataTable();
                            dataTable = cnndb.GetSQLiteDataTable(text3);
                            // An existing SID is updated in place, while a new SID is queued for
                            // the batch insert in the else branch.
                            if (dataTable.Rows.Count > 0)
                            {
                                // Each value has an @@str...@ marker that the Replace calls below
                                // substitute, doubling any single quote so the value stays inside
                                // its SQL literal. Example: ab'c is written as 'ab''c'.
                                string commandText2 = string.Concat(new string[]
                                {
                                    "Update Results Set LoftNo='@@strLoftNo@', PRingNo='@@strPRingNo@', RingNo='@@strRingNo@', UID='@@strUID@', LiberCode='@@strLiberCode@', LiberDate='@@strLiberDate@', RaceCode='@@strRaceCode@', Arrival='@@strArrival@', Sex='@@strSex@', ColorCode='@@strColorCode@', RegNumber='@@strRegNumber@', Lo='@@strLo@', La='@@strLa@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@', Sysid='@@strSysid@', LoftName='@@strLoftName@', RankNo='@@strRankNo@', TimeZone='@@strTimeZone@', LiberName='@@strLiberName@', DeviceNo='@@strDeviceNo@', UIDScanTime='@@strUIDScanTime@', Feed='@@strFeed@', Random='@@strRandom@' where SID='",
                                    jSONResults.Data[i].sid.ToString().Replace("'", "''"),
                                    "'"
                                });
                                commandText2 = commandText2.Replace("@@strLoftNo@", jSONResults.Data[i].loftno.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strPRingNo@", jSONResults.Data[i].pringno.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strRingNo@", jSONResults.Data[i].ringno.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strUID@", jSONResults.Data[i].uid.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strLiberCode@", jSONResults.Data[i].libercode.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strLiberDate@", jSONResults.Data[i].liberdate.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strRaceCode@", jSONResults.Data[i].racecode.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strArrival@", jSONResults.Data[i].arrival.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strSex@", jSONResults.Data[i].sex.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strColorCode@", jSONResults.Data[i].colorcode.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strRegNumber@", jSONResults.Data[i].regnumber.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strLo@", jSONResults.Data[i].lo.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strLa@", jSONResults.Data[i].la.ToString().Replace("'", "''"));
                                // A present date is parsed with the current culture and rewritten
                                // as yyyy/MM/dd HH:mm:ss, so stored dates share one text form; an
                                // unparseable value throws and ends the sync. A null date drops
                                // the whole assignment from the SET list, so the stored value is
                                // kept. Example: La='x', BuildDate='@@strBuildDate@',
                                // UpdateDate=... becomes La='x',  UpdateDate=....
                                if (jSONResults.Data[i].builddate != null)
                                {
                                    commandText2 = commandText2.Replace("@@strBuildDate@", DateTime.Parse(jSONResults.Data[i].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("BuildDate=", "");
                                    commandText2 = commandText2.Replace("'@@strBuildDate@',", "");
                                }
                                // Same handling as BuildDate. Removing the trailing comma with the
                                // value keeps the SET list well formed because UpdateDate is
                                // followed by Sysid.
                                if (jSONResults.Data[i].updatedate != null)
                                {
                                    commandText2 = commandText2.Replace("@@strUpdateDate@", DateTime.Parse(jSONResults.Data[i].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("UpdateDate=", "");
                                    commandText2 = commandText2.Replace("'@@strUpdateDate@',", "");
                                }
                                commandText2 = commandText2.Replace("@@strSysid@", jSONResults.Data[i].sysid.ToString().Replace("'", "''"));
                                commandText2 = commandText2.Replace("@@strSID@", jSONResults.Data[i].sid.ToString().Replace("'", "''"));
                                // From here on a null member is written as an empty string, unlike
                                // the two dates, so these columns are cleared rather than kept.
                                if (jSONResults.Data[i].loftname != null)
                                {
                                    commandText2 = commandText2.Replace("@@strLoftName@", jSONResults.Data[i].loftname.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strLoftName@", "");
                                }
                                if (jSONResults.Data[i].rankno != null)
                                {
                                    commandText2 = commandText2.Replace("@@strRankNo@", jSONResults.Data[i].rankno.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strRankNo@", "");
                                }
                                if (jSONResults.Data[i].timezone != null)
                                {
                                    commandText2 = commandText2.Replace("@@strTimeZone@", jSONResults.Data[i].timezone.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strTimeZone@", "");
                                }
                                if (jSONResults.Data[i].libername != null)
                                {
                                    commandText2 = commandText2.Replace("@@strLiberName@", jSONResults.Data[i].libername.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strLiberName@", "");
                                }
                                if (jSONResults.Data[i].deviceno != null)
                                {
                                    commandText2 = commandText2.Replace("@@strDeviceNo@", jSONResults.Data[i].deviceno.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strDeviceNo@", "");
                                }
                                if (jSONResults.Data[i].uidscantime != null)
                                {
                                    commandText2 = commandText2.Replace("@@strUIDScanTime@", jSONResults.Data[i].uidscantime.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strUIDScanTime@", "");
                                }
                                if (jSONResults.Data[i].feed != null)
                                {
                                    commandText2 = commandText2.Replace("@@strFeed@", jSONResults.Data[i].feed.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strFeed@", "");
                                }
                                if (jSONResults.Data[i].random != null)
                                {
                                    commandText2 = commandText2.Replace("@@strRandom@", jSONResults.Data[i].random.ToString().Replace("'", "''"));
                                }
                                else
                                {
                                    commandText2 = commandText2.Replace("@@strRandom@", "");
                                }
                                // Runs this UPDATE immediately, one statement per existing row,
                                // while inserts wait for the batch.
                                cnndb.SQLiteInsertUpdateDelete(commandText2);
                            }
                            else
                            {
                                // Reassigned with the same column list for each new row; what
                                // matters is that it is non-empty after the loop. Its 25 columns
                                // line up by position with the 25 values in array below, so a new
                                // column needs a value at the same position.
                                text = "Insert Into Results (LoftNo, PRingNo, RingNo, UID, LiberCode, LiberDate, RaceCode, Arrival, Sex, ColorCode, RegNumber, Lo, La, BuildDate, UpdateDate, Sysid, SID, LoftName, RankNo, TimeZone, LiberName, DeviceNo, UIDScanTime, Feed, Random)";
                                string text4;
                                // In the insert path a null date becomes an empty string rather
                                // than being omitted, so a new row gets blank BuildDate or
                                // UpdateDate text.
                                if (jSONResults.Data[i].builddate != null)
                                {
                                    text4 = DateTime.Parse(jSONResults.Data[i].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                }
                                else
                                {
                                    text4 = "";
                                }
                                string text5;
                                if (jSONResults.Data[i].updatedate != null)
                                {
                                    text5 = DateTime.Parse(jSONResults.Data[i].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                }
                                else
                                {
                                    text5 = "";
                                }
                                string text6;
                                if (jSONResults.Data[i].loftname != null)
                                {
                                    text6 = jSONResults.Data[i].loftname.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text6 = "";
                                }
                                string text7;
                                if (jSONResults.Data[i].rankno != null)
                                {
                                    text7 = jSONResults.Data[i].rankno.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text7 = "";
                                }
                                string text8;
                                if (jSONResults.Data[i].timezone != null)
                                {
                                    text8 = jSONResults.Data[i].timezone.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text8 = "";
                                }
                                string text9;
                                if (jSONResults.Data[i].libername != null)
                                {
                                    text9 = jSONResults.Data[i].libername.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text9 = "";
                                }
                                string text10;
                                if (jSONResults.Data[i].deviceno != null)
                                {
                                    text10 = jSONResults.Data[i].deviceno.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text10 = "";
                                }
                                string text12;
                                if (jSONResults.Data[i].uidscantime != null)
                                {
                                    text12 = jSONResults.Data[i].uidscantime.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text12 = "";
                                }
                                string text13;
                                if (jSONResults.Data[i].feed != null)
                                {
                                    text13 = jSONResults.Data[i].feed.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text13 = "";
                                }
                                string text14;
                                if (jSONResults.Data[i].random != null)
                                {
                                    text14 = jSONResults.Data[i].random.ToString().Replace("'", "''");
                                }
                                else
                                {
                                    text14 = "";
                                }
                                // Values follow the column order of text exactly. Required members
                                // are escaped inline, and optional ones come from the null-checked
                                // variables above.
                                string[] array = new string[]
                                {
                                    jSONResults.Data[i].loftno.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].pringno.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].ringno.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].uid.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].libercode.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].liberdate.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].racecode.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].arrival.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].sex.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].colorcode.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].regnumber.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].lo.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].la.ToString().Replace("'", "''"),
                                    text4,
                                    text5,
                                    jSONResults.Data[i].sysid.ToString().Replace("'", "''"),
                                    jSONResults.Data[i].sid.ToString().Replace("'", "''"),
                                    text6,
                                    text7,
                                    text8,
                                    text9,
                                    text10,
                                    text12,
                                    text13,
                                    text14
                                };
                                // Joins the row's values with the @@,@ marker and ends the row
                                // with @@;@, the layout handed to SQLiteInsert. Example: two new
                                // rows with values a, b, … and c, d, … give
                                // a@@,@b…@@;@c@@,@d…@@;@.
                                for (int j = 0; j < array.Length; j++)
                                {
                                    if (j == array.Length - 1)
                                    {
                                        text2 += array[j];
                                    }
                                    else
                                    {
                                        text2 = text2 + array[j] + "@@,@";
                                    }
                                }
                                text2 += "@@;@";
                            }
                            // Lets the message loop run between rows, which keeps the window
                            // responsive during a long sync on the UI thread.
                            Application.DoEvents();
                        }
                        // The batch is written only when at least one server SID was new.
                        if (text != "")
                        {
                            cnndb.SQLiteInsert(text, text2);
                            Application.DoEvents();
                        }
                        // Refreshes the keep list so task SIDs are included even when the loop ran
                        // zero times, as with an empty Data list.
                        sid_list = GetTasklist("Results", sid_list).sidlist;
                        string[] array2 = sid_list.ToArray();
                        // Deletes every local row whose SID is neither on the server list nor
                        // named by a task. The 1=1 term is always true and only pads the WHERE
                        // clause. Example: keep list A and B'1 gives Delete From Results where 1=1
                        // and SID not in('A','B''1').
                        string commandText3 = "Delete From Results where 1=1 and SID not in(";
                        string text15 = "";
                        for (int k = 0; k < array2.Length; k++)
                        {
                            if (k != array2.Length - 1)
                            {
                                text15 = text15 + "'" + array2[k].Replace("'", "''") + "',";
                            }
                            else
                            {
                                text15 = text15 + "'" + array2[k].Replace("'", "''") + "'";
                            }
                        }
                        commandText3 = commandText3 + text15 + ")";
                        cnndb.SQLiteInsertUpdateDelete(commandText3);
                        Application.DoEvents();
                    }
                    else
                    {
                        // Data is null here. With no pending Results tasks the returned list is
                        // empty and the local table is emptied; if any task exists, the list holds
                        // its SIDs and nothing is deleted.
                        TaskResult tasklist2 = GetTasklist("Results", sid_list);
                        sid_list = tasklist2.sidlist;
                        if (sid_list.Count == 0)
                        {
                            string commandText4 = "Delete From Results where 1=1";
                            cnndb.SQLiteInsertUpdateDelete(commandText4);
                            Application.DoEvents();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached after normal completion and after a swallowed exception, but not after the
            // early return above, which pumps messages itself.
            Application.DoEvents();
        }

        /// <summary>
        /// Returns the cached address pair, computing it on the first call. UpdateCachedIP never
        /// returns an empty string, so GetIP never refreshes the value itself; only clearing
        /// CachedIP leads to a new lookup.
        /// </summary>
        public static string GetIP()
        {
            lock (_ipLock)
            {
                if (string.IsNullOrEmpty(CachedIP))
                {
                    CachedIP = UpdateCachedIP();
                    LastIPTime = DateTime.Now;
                }
                return CachedIP;
            }
        }

        private static string UpdateCachedIP()
        {
            // Defaults returned for whichever part of the lookup fails.
            string localIP = "127.0.0.1";
            string publicIP = "0.0.0.0";

            try
            {
                // Sets the protocol for the whole process, not just this request, so later HTTPS
                // connections made through ServicePointManager also use only TLS 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // Takes the first IPv4 address the host name resolves to, skipping IPv6 entries.
                // The order is whatever DNS returns, so on a machine with several adapters this
                // need not be the one used for the API.
                var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        localIP = ip.ToString();
                        break;
                    }
                }

                var wc = new WebClient();
                publicIP = wc.DownloadString("https://api.ipify.org");
            }
            catch
            {
            }

            return publicIP + ", " + localIP;
        }

        /// <summary>
        /// Returns the race codes the server lists for a username, in server order. The list is
        /// created outside the try. A failure partway through, such as a null racecode, returns the
        /// codes collected before it. A failed request returns an empty list.
        /// </summary>
        public static List<string> select_races(object strUsername)
        {
            List<string> list = new List<string>();
            try
            {
                WebClient webClient = new WebClient
                {
                    Encoding = Encoding.UTF8
                };
                NameValueCollection nameValueCollection = new NameValueCollection();
                string fRONT_API_R = Sys.FrontAPI_R;
                nameValueCollection["act"] = "races";
                nameValueCollection["Username"] = strUsername.ToString();
                byte[] bytes = webClient.UploadValues(fRONT_API_R, "POST", nameValueCollection);
                string @string = Encoding.UTF8.GetString(bytes);
                if (@string.Length > 0)
                {
                    JSONRaces jSONRaces = JsonConvert.DeserializeObject<JSONRaces>(@string);
                    if (jSONRaces.Data != null)
                    {
                        for (int i = 0; i < jSONRaces.Data.Count; i++)
                        {
                            list.Add(jSONRaces.Data[i].racecode.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            Application.DoEvents();
            return list;
        }

        /// <summary>
        /// Merges the SIDs named in the local Tasks table for one table name into a copy of
        /// SID_list and builds the quoted notinList used by HasTask. The caller's list is copied,
        /// never modified.
        /// </summary>
        public static TaskResult GetTasklist(string Datatable, List<string> SID_list)
        {
            TaskResult taskResult = new TaskResult();
            taskResult.sidlist = new List<string>(SID_list);
            List<string> list = new List<string>();
            string commandText = "";
            // Pigeons and Pigeons1 share one task set, so a task for either table protects rows of
            // both.
            if (Datatable == "Pigeons" || Datatable == "Pigeons1")
            {
                commandText = "Select * From Tasks where Cmd like '%|Pigeons|%' or Cmd like '%|Pigeons1|%' Order by autoinx";
            }
            else
            {
                // The table name is matched as a pipe-delimited token anywhere in Cmd; the pipes
                // keep Pigeons from matching Pigeons1. Datatable goes into the pattern as given.
                commandText = "Select * From Tasks where Cmd like '%|" + Datatable + "|%' Order by autoinx";
            }
            DataTable sQLiteDataTable = cnndb.GetSQLiteDataTable(commandText);
            // With no matching tasks the copy is returned unchanged and notinList stays empty.
            if (sQLiteDataTable.Rows.Count > 0)
            {
                for (int i = 0; i < sQLiteDataTable.Rows.Count; i++)
                {
                    // Takes the third pipe-separated field as the SID. Example: a Cmd of
                    // X|Results|S1|… yields S1. A Cmd with fewer than three fields throws, and the
                    // exception leaves GetTasklist, since nothing here catches it.
                    list.Add(sQLiteDataTable.Rows[i]["Cmd"].ToString().Split(new char[]
                    {
                        '|'
                    })[2].ToString());
                }
                // Several tasks may name the same SID; each SID is kept once.
                List<string> list2 = list.Distinct<string>().ToList<string>();
                // With an empty input list the task SIDs become the whole result and notinList
                // stays empty, so HasTask is false for every SID from this path. In sync_results3
                // this path is reached only before the delete and in the null-Data branch, where
                // HasTask is not consulted.
                if (taskResult.sidlist.Count == 0)
                {
                    taskResult.sidlist = list2;
                    taskResult.notinList = "";
                    return taskResult;
                }
                // Appends task SIDs not already present, keeping the caller's SIDs first.
                foreach (string text in list2)
                {
                    if (!taskResult.sidlist.Contains(text))
                    {
                        taskResult.sidlist.Add(text);
                    }
                }
                // Example: task SIDs A and B'1 give notinList 'A','B''1'.
                taskResult.notinList = string.Join(",", from s in list2
                select "'" + s.Replace("'", "''") + "'");
            }
            return taskResult;
        }

        /// <summary>
        /// Posts the markeds1 action for a Sysid and race code and parses the reply into
        /// JSONMarkeds1; request and parse errors are swallowed.
        /// </summary>
        public static void GetMarkeds(object strSysid, object strRaceCode)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Encoding = Encoding.UTF8;
                NameValueCollection nameValueCollection = new NameValueCollection();
                string fRONT_API_R = Sys.FrontAPI_R;
                nameValueCollection["act"] = "markeds1";
                nameValueCollection["Sysid"] = strSysid.ToString();
                nameValueCollection["RaceCode"] = strRaceCode.ToString();
                byte[] bytes = webClient.UploadValues(fRONT_API_R, "POST", nameValueCollection);
                string @string = Encoding.UTF8.GetString(bytes);
                if (@string.Length > 0)
                {
                    JSONMarkeds1 jSONMarkeds = JsonConvert.DeserializeObject<JSONMarkeds1>(@string);
                    if (jSONMarkeds.Data != null)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Posts the races1 action with the strUsername value in the Sysid field, plus the race
        /// code, and parses the reply into JSONRaces1; request and parse errors are swallowed.
        /// </summary>
        public static void GetRaces(object strUsername, object strRaceCode)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Encoding = Encoding.UTF8;
                NameValueCollection nameValueCollection = new NameValueCollection();
                string fRONT_API_R = Sys.FrontAPI_R;
                nameValueCollection["act"] = "races1";
                nameValueCollection["Sysid"] = strUsername.ToString();
                nameValueCollection["RaceCode"] = strRaceCode.ToString();
                byte[] bytes = webClient.UploadValues(fRONT_API_R, "POST", nameValueCollection);
                string @string = Encoding.UTF8.GetString(bytes);
                if (@string.Length > 0)
                {
                    JSONRaces1 jSONRaces = JsonConvert.DeserializeObject<JSONRaces1>(@string);
                    if (jSONRaces.Data != null)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Sends the club settings to the FrontAPI endpoint as one clubs_update form post, with
        /// strSysid sent as ClubNo. The caller gets no result. An OK status, any other status and a
        /// swallowed exception all end the same way. The exception may come from a failed request,
        /// an unparseable reply or a missing Status.
        /// </summary>
        public static void update_Clubs(string strSysid, string strStreet, string strCity, string strPostCode, string strClockMode, string strClockCOM, string strReaderCOM, string strGPSMode, string strSMode, string strAssociationCode, string strLanguage, string strPrinter, string strUsername, string strTimeZone, string strAPN, string strDST)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Encoding = Encoding.UTF8;
                NameValueCollection nameValueCollection = new NameValueCollection();
                string fRONT_API = Sys.FrontAPI;
                nameValueCollection["act"] = "clubs_update";
                nameValueCollection["ClubNo"] = strSysid;
                nameValueCollection["Street"] = strStreet;
                nameValueCollection["City"] = strCity;
                nameValueCollection["PostCode"] = strPostCode;
                nameValueCollection["ClockMode"] = strClockMode;
                nameValueCollection["ClockCOM"] = strClockCOM;
                nameValueCollection["ReaderCOM"] = strReaderCOM;
                nameValueCollection["GPSMode"] = strGPSMode;
                nameValueCollection["SMode"] = strSMode;
                nameValueCollection["AssociationCode"] = strAssociationCode;
                nameValueCollection["Language"] = strLanguage;
                nameValueCollection["Printer"] = strPrinter;
                nameValueCollection["Username"] = strUsername;
                nameValueCollection["TimeZone"] = strTimeZone;
                nameValueCollection["APN"] = strAPN;
                nameValueCollection["DST"] = strDST;
                byte[] bytes = webClient.UploadValues(fRONT_API, "POST", nameValueCollection);
                string @string = Encoding.UTF8.GetString(bytes);
                // Status is compared case-sensitively with OK; a null Status throws here and lands
                // in the catch.
                if (JsonConvert.DeserializeObject<JSONStatus>(@string).Status.Equals("OK"))
                {
                    Application.DoEvents();
                }
                Application.DoEvents();
            }
            catch (Exception)
            {
                Application.DoEvents();
            }
        }
    }
}
