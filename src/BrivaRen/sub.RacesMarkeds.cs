/*
 * Pulls the race list for one user from a web service into the local SQLite Races table, and
 * pushes queued Markeds changes from the local Tasks table back to the service. sync_races3 posts
 * a "races" request and reads the JSON reply. On a full sync it updates rows whose SID already
 * exists, gathers new rows for one batch insert, and then deletes every local race whose SID is
 * missing from the list that GetTasklist hands back. Each of the other methods works one queued
 * task, or a batch of them, identified by its autoinx. It reads the current local row by SID,
 * posts it to one of the Sys.FrontAPI endpoints, and deletes the task row when the reply allows it
 * or when the local row is gone. Every method catches and discards its own exceptions and calls
 * Application.DoEvents, so callers get no error signal and the task simply stays queued for a
 * later run.
 */
using System;
using System.Data; 
using System.Data.SQLite;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Net;
using Newtonsoft.Json;

namespace BrivaRen
{
    partial class sub
    { 
        ///////////////////////////
        // sync races3
        public static void sync_races3(object strUsername)
        { 
            // sync_races3 posts act=races with the username to Sys.FrontAPI_R, decodes the UTF-8
            // reply as a JSONRaces object and brings the Races table in line with it. Any
            // exception from the network call, the JSON parse, a date parse or a SQL statement is
            // caught below and discarded. Statements that already ran stay applied, so a failure
            // partway through can leave some races updated and others not.
            try
            {
                // Starts empty, so the branch for a reply with no Data hands GetTasklist an empty
                // list; the full-sync branch fills it one SID at a time.
                System.Collections.Generic.List<string> SIDlist = new System.Collections.Generic.List<string>();

                // Response bytes are decoded explicitly on the line after the upload, so the
                // Encoding set next does not decide how the reply text is read.
                WebClient update = new WebClient();
                update.Encoding = System.Text.Encoding.UTF8;
                NameValueCollection vars = new NameValueCollection();
                // Races are pulled from Sys.FrontAPI_R. The single-task senders below post to
                // Sys.FrontAPI and the batch senders to Sys.FrontAPI_B, so a change of endpoint
                // has to be made per method.
                string url = Sys.FrontAPI_R;
                vars["act"] = "races";
                vars["Username"] = strUsername.ToString();
                // UploadValues sends the collection as a form-encoded POST and blocks until the
                // reply arrives. An HTTP or connection failure throws a WebException, which ends
                // the whole sync in the outer catch.
                byte[] webpage = update.UploadValues(url, "POST", vars);
                string webpageStr = System.Text.Encoding.UTF8.GetString(webpage);
                // An empty reply body skips all database work, so the local races stay exactly as
                // they were.
                if (webpageStr.Length > 0)
                { 
                    // JSONRaces is expected to expose a Data list whose items carry the lower-case
                    // fields used below; the reply must match that shape for the fields to be
                    // filled.
                    JSONRaces the_JSONData = JsonConvert.DeserializeObject <JSONRaces>(webpageStr);

                    // A reply with Data present takes the full insert, update and delete path. A
                    // reply whose Data is null falls to the else branch, which can only clear the
                    // table or leave it alone.
                    if (the_JSONData.Data != null)
                    { 
                        string strSQL = "Select * From Races";
                        DataTable dtb = new DataTable();
                        // The whole table is read only so that its row count can be compared on
                        // the next condition; the contents of these rows are not used.
                        dtb = cnndb.GetSQLiteDataTable(strSQL);

                        // When the local row count matches the service's list and the rule setting
                        // is not "LOFT", nothing is synced at all, so edits to existing races are
                        // skipped until the count differs.
                        if (dtb.Rows.Count == the_JSONData.Data.Count && (Properties.Settings.Default.rulevalue.Equals("LOFT")==false))
                        { 

                        }
                        else {

                            //Insert & Update
                            string strInsert_SQL = "";
                            // Collects the values of every race that takes the insert path, in
                            // loop order, for a single SQLiteInsert call after the loop. With two
                            // new races it holds the first race's 36 values joined by "@@,@" and
                            // ended by "@@;@", and then the second race's values in the same form.
                            string strInsert_SQL2 = "";
                            // Each race from the service ends in one of three ways: it is skipped
                            // because it has a queued task, it is updated in place because its SID
                            // exists locally, or it is queued for the batch insert.
                            for (int i = 0; i < the_JSONData.Data.Count; i++) 
                            { 
                                // Every SID from the service is added before GetTasklist runs, so
                                // the list passed on holds all SIDs seen so far; the returned
                                // sidlist replaces it and is what the final delete keeps.
                                SIDlist.Add(the_JSONData.Data[i].sid.ToString()); 
                                // Only two members of TaskResult are used here: sidlist, which
                                // replaces the running SID list, and HasTask, which decides
                                // whether this race is skipped.
                                TaskResult the_Task11;
                                // GetTasklist is called once per race with the growing list, so
                                // its cost grows with the number of races.
                                the_Task11 = GetTasklist("Races", SIDlist);
                                // Because the returned list replaces the running one, anything
                                // GetTasklist adds or drops carries into the next iteration and,
                                // in the end, into the delete statement after the loop.
                                SIDlist = the_Task11.sidlist;

                                // Single quotes are doubled so a SID that contains a quote stays
                                // inside the SQL string literal.
                                strSQL = "Select * From Races where SID = '" + the_JSONData.Data[i].sid.ToString().Replace("'", "''") + "'";
                                // A row with a queued change stays as it is locally until its task is sent.
                                if (the_Task11.HasTask(the_JSONData.Data[i].sid)) continue;
                                // LIMIT 1 is added only after the HasTask check. The query only
                                // needs to show whether the SID exists, so at most one row is
                                // read.
                                strSQL = strSQL + " LIMIT 1";
                                DataTable dt = new DataTable();
                                dt = cnndb.GetSQLiteDataTable(strSQL);
                                // Rows are matched by SID alone. The username column is written
                                // only on insert, and the update statement below never changes it.
                                if (dt.Rows.Count > 0)
                                {
                                    //Update
                                    string strUpdate_SQL = "";
                                    // Placeholders are written as @@name@ and swapped in one by
                                    // one with string Replace. A value that itself contains
                                    // another placeholder's text would be swapped again by a later
                                    // Replace.
                                    strUpdate_SQL = "Update Races Set " +

                                    "Season='@@strSeason@', " +
                                    "RaceName='@@strRaceName@', " +
                                    "LiberCode='@@strLiberCode@', " +
                                    "LiberDate='@@strLiberDate@', " +
                                    "LiberTime='@@strLiberTime@', " +
                                    "LiberSite='@@strLiberSite@', " +
                                    "EndDate='@@strEndDate@', " +
                                    "CutoffDate='@@strCutoffDate@', " +
                                    "CutoffTime='@@strCutoffTime@', " +
                                    "SunRise='@@strSunRise@', " +
                                    "SunSet='@@strSunSet@', " +
                                    "CalMode='@@strCalMode@', " +
                                    "Lo='@@strLo@', " +
                                    "La='@@strLa@', " +
                                    "GPSMode='@@strGPSMode@', " +
                                    "FlyDist='@@strFlyDist@', " +
                                    "FlyUnit='@@strFlyUnit@', " +
                                    "MinSpeed='@@strMinSpeed@', " +
                                    "RaceCode='@@strRaceCode@', " +
                                    "AssociationCode='@@strAssociationCode@', " +
                                    "BuildDate='@@strBuildDate@', " +
                                    "UpdateDate='@@strUpdateDate@', " +
                                    "Sysid='@@strSysid@', " +
                                    "Sort='@@strSort@', " +
                                    "nomination='@@strNomination@', " +
                                    "DeviceNo='@@strDeviceNo@', " +
                                    "MarkDeviceTime='@@strMarkDeviceTime@', " +
                                    "MarkDeviceTimeZone='@@strMarkDeviceTimeZone@', " +
                                    "MarkReaderTime='@@strMarkReaderTime@', " +
                                    "DeviceArriveTime='@@strDeviceArriveTime@', " +
                                    "ClubArriveTime='@@strClubArriveTime@', " +
                                    "DST='@@strDST@', " +
                                    "FlySpeedStatus='@@strFlySpeedStatus@', MarkList='@@strMarkList@' " +
                                    
                                    "where SID = '" + the_JSONData.Data[i].sid.ToString().Replace("'", "''") + "'";

                                    // Each text value has its single quotes doubled before it is
                                    // spliced into the quoted SET value.
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strSeason@", the_JSONData.Data[i].season.ToString().Replace("'", "''"));
                                    // Season through associationcode, and sysid further down, are
                                    // converted with ToString without a null check. Only
                                    // builddate, updatedate and the fields from sort onward are
                                    // tested for null before use.
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strRaceName@", the_JSONData.Data[i].racename.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strLiberCode@", the_JSONData.Data[i].libercode.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strLiberDate@", the_JSONData.Data[i].liberdate.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strLiberTime@", the_JSONData.Data[i].libertime.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strLiberSite@", the_JSONData.Data[i].libersite.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strEndDate@", the_JSONData.Data[i].enddate.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strCutoffDate@", the_JSONData.Data[i].cutoffdate.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strCutoffTime@", the_JSONData.Data[i].cutofftime.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strSunRise@", the_JSONData.Data[i].sunrise.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strSunSet@", the_JSONData.Data[i].sunset.ToString().Replace("'", "''"));
                                    // Each Replace scans the whole statement, so the order of
                                    // these calls matters only where a replacement value contains
                                    // placeholder text.
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strCalMode@", the_JSONData.Data[i].calmode.ToString().Replace("'", "''"));
                                    // Quotes in lo and la become "--" and then every "--" becomes
                                    // "''". A value that already held "--" is changed too: "a--b"
                                    // ends up as "a''b".
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strLo@", the_JSONData.Data[i].lo.ToString().Replace("'", "--").Replace("--", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strLa@", the_JSONData.Data[i].la.ToString().Replace("'", "--").Replace("--", "''"));
                                    // gpsmode, flydist, flyunit and minspeed go back to the plain
                                    // rule of doubling each single quote, unlike lo and la just
                                    // above.
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strGPSMode@", the_JSONData.Data[i].gpsmode.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strFlyDist@", the_JSONData.Data[i].flydist.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strFlyUnit@", the_JSONData.Data[i].flyunit.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strMinSpeed@", the_JSONData.Data[i].minspeed.ToString().Replace("'", "''"));
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strRaceCode@", the_JSONData.Data[i].racecode.ToString().Replace("'", "''"));
                                    // associationcode is the last unconditional placeholder before
                                    // the two date fields, which may be removed from the SET list
                                    // instead of being filled.
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strAssociationCode@", the_JSONData.Data[i].associationcode.ToString().Replace("'", "''"));
                                    
                                    // A null builddate drops the whole BuildDate assignment from
                                    // the SET list instead of writing an empty string. Both the
                                    // "BuildDate=" text and its quoted placeholder with its comma
                                    // must be removed, or the statement is left broken.
                                    if (the_JSONData.Data[i].builddate != null)
                                    { 
                                        // DateTime.Parse uses the current culture and throws on
                                        // text it can't read; the exception is swallowed by the
                                        // outer catch and the rest of the sync stops.
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strBuildDate@", DateTime.Parse(the_JSONData.Data[i].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss")); 
                                    }
                                    else { 
                                        // This Replace also matches the "BuildDate=" inside
                                        // "UpdateDate=", leaving "Update'@@strUpdateDate@'" in the
                                        // SQL.
                                        strUpdate_SQL = strUpdate_SQL.Replace("BuildDate=", ""); 
                                        // This Replace takes out the quoted placeholder together
                                        // with its trailing comma. After both Replace calls, the
                                        // template piece "BuildDate='@@strBuildDate@', " is
                                        // reduced to a single space and the SET list stays
                                        // comma-separated.
                                        strUpdate_SQL = strUpdate_SQL.Replace("'@@strBuildDate@',", ""); 
                                    }
                                    
                                    // The same rule applies to UpdateDate: when it is null the
                                    // assignment is removed, so the old stored value is kept.
                                    if (the_JSONData.Data[i].updatedate != null)
                                    { 
                                        // In a .NET custom format the "/" stands for the current
                                        // culture's date separator, so the stored text uses that
                                        // separator. The hours are 24-hour, with two digits each
                                        // for month, day, hour, minute and second.
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strUpdateDate@", DateTime.Parse(the_JSONData.Data[i].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss")); 
                                    }
                                    else { 
                                        // Removing "UpdateDate=" and then its quoted placeholder
                                        // with its comma takes the whole assignment out, so the
                                        // next item in the SET list is Sysid.
                                        strUpdate_SQL = strUpdate_SQL.Replace("UpdateDate=", ""); 
                                        // Because this text includes the trailing comma, the
                                        // template must keep the exact form "'@@strUpdateDate@',"
                                        // for the removal to match.
                                        strUpdate_SQL = strUpdate_SQL.Replace("'@@strUpdateDate@',", ""); 
                                    }
                                    
                                    // Sysid is filled after the two date decisions. Its
                                    // placeholder never sits inside a removed piece, so the order
                                    // of these steps does not change the result.
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strSysid@", the_JSONData.Data[i].sysid.ToString().Replace("'", "''"));
                                    // The template has no @@strSID@ placeholder, so this Replace
                                    // changes nothing; the WHERE clause already holds the escaped
                                    // SID.
                                    strUpdate_SQL = strUpdate_SQL.Replace("@@strSID@", the_JSONData.Data[i].sid.ToString().Replace("'", "''"));

                                    // Nullable fields that come back null are written as empty
                                    // strings, which overwrites any earlier value with ''.
                                    if (the_JSONData.Data[i].sort != null)
                                    { 
                                        // When sort is present, its ToString value is written with
                                        // single quotes doubled, the same as the required fields.
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strSort@", the_JSONData.Data[i].sort.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        // With the placeholder replaced by nothing, the statement
                                        // carries Sort='', so a null sort clears the column rather
                                        // than leaving it unchanged, as the date fields do.
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strSort@", ""); 
                                    }
                                    // nomination and each of the following optional fields use the
                                    // same present-or-empty rule as sort.
                                    if (the_JSONData.Data[i].nomination != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strNomination@", the_JSONData.Data[i].nomination.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strNomination@", ""); 
                                    }
                                    if (the_JSONData.Data[i].deviceno != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strDeviceNo@", the_JSONData.Data[i].deviceno.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strDeviceNo@", ""); 
                                    }
                                    // The placeholder for MarkDeviceTime does not collide with the
                                    // one for MarkDeviceTimeZone. Each token ends in "@", so
                                    // "@@strMarkDeviceTime@" never matches inside
                                    // "@@strMarkDeviceTimeZone@", whose text goes on with "Zone"
                                    // after "Time".
                                    if (the_JSONData.Data[i].markdevicetime != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkDeviceTime@", the_JSONData.Data[i].markdevicetime.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkDeviceTime@", ""); 
                                    }
                                    if (the_JSONData.Data[i].markdevicetimezone != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkDeviceTimeZone@", the_JSONData.Data[i].markdevicetimezone.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkDeviceTimeZone@", ""); 
                                    }
                                    if (the_JSONData.Data[i].markreadertime != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkReaderTime@", the_JSONData.Data[i].markreadertime.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkReaderTime@", ""); 
                                    }
                                    if (the_JSONData.Data[i].devicearrivetime != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strDeviceArriveTime@", the_JSONData.Data[i].devicearrivetime.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strDeviceArriveTime@", ""); 
                                    }
                                    if (the_JSONData.Data[i].clubarrivetime != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strClubArriveTime@", the_JSONData.Data[i].clubarrivetime.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strClubArriveTime@", ""); 
                                    }
                                    // dst is null-checked like the others; when null, DST is
                                    // stored as an empty string.
                                    if (the_JSONData.Data[i].dst != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strDST@", the_JSONData.Data[i].dst.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strDST@", ""); 
                                    }
                                    if (the_JSONData.Data[i].flyspeedstatus != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strFlySpeedStatus@", the_JSONData.Data[i].flyspeedstatus.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strFlySpeedStatus@", ""); 
                                    }
                                    // MarkList is the last SET item and has no trailing comma in
                                    // the template, so either branch leaves the statement ending
                                    // in "MarkList='...' where SID = '...'".
                                    if (the_JSONData.Data[i].marklist != null)
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkList@", the_JSONData.Data[i].marklist.ToString().Replace("'", "''")); 
                                    }
                                    else 
                                    { 
                                        strUpdate_SQL = strUpdate_SQL.Replace("@@strMarkList@", ""); 
                                    }

                                    // Updates run one statement per race. Inserts are gathered and
                                    // sent together after the loop.
                                    cnndb.SQLiteInsertUpdateDelete(strUpdate_SQL);
                                }
                                else {
                                    //Insert
                                    strInsert_SQL = "Insert Into Races (Season, RaceName, LiberCode, LiberDate, LiberTime, LiberSite, " +
                                                        "EndDate, CutoffDate, CutoffTime, SunRise, SunSet, CalMode, Lo, La, GPSMode, " +
                                                        "FlyDist, FlyUnit, MinSpeed, RaceCode, AssociationCode, BuildDate, UpdateDate, Sysid, " +
                                                        "SID, username, Sort, nomination, DeviceNo, MarkDeviceTime, MarkDeviceTimeZone, MarkReaderTime, " +
                                                        "DeviceArriveTime, ClubArriveTime, DST, FlySpeedStatus, MarkList)";

                                    // These thirteen strings hold the optional values. Each is
                                    // assigned again in both branches below, so an empty string is
                                    // simply what a null field becomes on insert.
                                    string sBuildDate = "";
                                    string sUpdateDate = "";
                                    string sSort = "";
                                    string sNomination = "";
                                    string sDeviceNo = "";
                                    string sMarkDeviceTime = "";
                                    string sMarkDeviceTimeZone = "";
                                    string sMarkReaderTime = "";
                                    string sDeviceArriveTime = "";
                                    string sClubArriveTime = "";
                                    string sDST = "";
                                    string sFlySpeedStatus = "";
                                    string sMarkList = "";

                                    // Dates are reformatted to "yyyy/MM/dd HH:mm:ss" the same way
                                    // as in the update path, so inserted and updated rows store
                                    // the same format.
                                    if (the_JSONData.Data[i].builddate != null){ sBuildDate = DateTime.Parse(the_JSONData.Data[i].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"); }else{ sBuildDate = ""; }
                                    // On the insert path a null date is stored as an empty string
                                    // instead of being left out, since a new row has no earlier
                                    // value to keep.
                                    if (the_JSONData.Data[i].updatedate != null){ sUpdateDate = DateTime.Parse(the_JSONData.Data[i].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"); }else{ sUpdateDate = ""; }
                                    // Values put into fieldList are not quote-doubled as the
                                    // update path does; the way they reach the database is left to
                                    // SQLiteInsert.
                                    if (the_JSONData.Data[i].sort != null){ sSort = the_JSONData.Data[i].sort.ToString(); }else{ sSort = ""; }
                                    if (the_JSONData.Data[i].nomination != null){ sNomination = the_JSONData.Data[i].nomination.ToString(); }else{ sNomination = ""; }
                                    if (the_JSONData.Data[i].deviceno != null){ sDeviceNo = the_JSONData.Data[i].deviceno.ToString(); }else{ sDeviceNo = ""; }
                                    if (the_JSONData.Data[i].markdevicetime != null){ sMarkDeviceTime = the_JSONData.Data[i].markdevicetime.ToString(); }else{ sMarkDeviceTime = ""; }
                                    if (the_JSONData.Data[i].markdevicetimezone != null){ sMarkDeviceTimeZone = the_JSONData.Data[i].markdevicetimezone.ToString(); }else{ sMarkDeviceTimeZone = ""; }
                                    if (the_JSONData.Data[i].markreadertime != null){ sMarkReaderTime = the_JSONData.Data[i].markreadertime.ToString(); }else{ sMarkReaderTime = ""; }
                                    if (the_JSONData.Data[i].devicearrivetime != null){ sDeviceArriveTime = the_JSONData.Data[i].devicearrivetime.ToString(); }else{ sDeviceArriveTime = ""; }
                                    if (the_JSONData.Data[i].clubarrivetime != null){ sClubArriveTime = the_JSONData.Data[i].clubarrivetime.ToString(); }else{ sClubArriveTime = ""; }
                                    if (the_JSONData.Data[i].dst != null){ sDST = the_JSONData.Data[i].dst.ToString(); }else{ sDST = ""; }
                                    if (the_JSONData.Data[i].flyspeedstatus != null){ sFlySpeedStatus = the_JSONData.Data[i].flyspeedstatus.ToString(); }else{ sFlySpeedStatus = ""; }
                                    // The array built next holds 36 values, matching the 36
                                    // columns named in strInsert_SQL. In its lo and la entries
                                    // each quote becomes "--" and then every "--" becomes a single
                                    // quote, so a value "a--b" is stored as "a'b".
                                    if (the_JSONData.Data[i].marklist != null){ sMarkList = the_JSONData.Data[i].marklist.ToString(); }else{ sMarkList = ""; }

                                    // The order of these values must match the column order in
                                    // strInsert_SQL exactly, because SQLiteInsert pairs them by
                                    // position.
                                    string[] fieldList = { the_JSONData.Data[i].season.ToString(),
                                                               the_JSONData.Data[i].racename.ToString(),
                                                               the_JSONData.Data[i].libercode.ToString(),
                                                               the_JSONData.Data[i].liberdate.ToString(),
                                                               the_JSONData.Data[i].libertime.ToString(),
                                                               the_JSONData.Data[i].libersite.ToString(),
                                                               the_JSONData.Data[i].enddate.ToString(),
                                                               the_JSONData.Data[i].cutoffdate.ToString(),
                                                               the_JSONData.Data[i].cutofftime.ToString(),
                                                               the_JSONData.Data[i].sunrise.ToString(),
                                                               the_JSONData.Data[i].sunset.ToString(),
                                                               the_JSONData.Data[i].calmode.ToString(),
                                                               the_JSONData.Data[i].lo.ToString().Replace("'", "--").Replace("--", "'"),
                                                               the_JSONData.Data[i].la.ToString().Replace("'", "--").Replace("--", "'"),
                                                               the_JSONData.Data[i].gpsmode.ToString(),
                                                               the_JSONData.Data[i].flydist.ToString(),
                                                               the_JSONData.Data[i].flyunit.ToString(),
                                                               the_JSONData.Data[i].minspeed.ToString(),
                                                               the_JSONData.Data[i].racecode.ToString(),
                                                               the_JSONData.Data[i].associationcode.ToString(),
                                                               sBuildDate,
                                                               sUpdateDate,
                                                               the_JSONData.Data[i].sysid.ToString(),
                                                               the_JSONData.Data[i].sid.ToString(),
                                                               the_JSONData.Data[i].username.ToString(),
                                                               sSort,
                                                               sNomination,
                                                               sDeviceNo,
                                                               sMarkDeviceTime,
                                                               sMarkDeviceTimeZone,
                                                               sMarkReaderTime,
                                                               sDeviceArriveTime,
                                                               sClubArriveTime,
                                                               sDST,
                                                               sFlySpeedStatus,
                                                               sMarkList
                                    };

                                    // Fields are joined with "@@,@" and each row ends with "@@;@".
                                    // A value that contains either marker would break
                                    // SQLiteInsert's split.
                                    for (int j = 0; j < fieldList.Length; j++)
                                    {
                                        // Only the last value gets no "@@,@" after it, so every
                                        // row carries exactly 35 field separators for its 36
                                        // values.
                                        if (j == fieldList.Length - 1)
                                        {
                                            strInsert_SQL2 = strInsert_SQL2 + fieldList[j];
                                        }
                                        else {
                                            strInsert_SQL2 = strInsert_SQL2 + fieldList[j] + "@@,@";
                                        }
                                    }

                                    // The row terminator follows the last value of each race.
                                    // strInsert_SQL2 is never reset inside the loop, so rows pile
                                    // up until the single batch insert after it.
                                    strInsert_SQL2 = strInsert_SQL2 + "@@;@";
                                }

                                // DoEvents keeps the window responsive during a long sync, but it
                                // also lets other UI events, including a second sync, run partway
                                // through this loop.
                                Application.DoEvents();
                            }

                            // Only an empty strInsert_SQL shows that no race took the insert path;
                            // in that case the batch call is skipped.
                            if (strInsert_SQL != "")
                            { 
                                // One call passes the column list and every gathered row. Rows for
                                // races that were skipped or updated are not in it, because only
                                // the insert branch appends to strInsert_SQL2.
                                cnndb.SQLiteInsert(strInsert_SQL, strInsert_SQL2);
                                Application.DoEvents();
                            }

                            // Every local race whose SID is not in the final list is removed. If
                            // that list is empty the SQL ends as "not in()", which does not run as
                            // valid SQL here and raises an error.
                            SIDlist = GetTasklist("Races", SIDlist).sidlist;
                            // GetTasklist runs once more after all updates and inserts, and the
                            // list it returns, not only the service's SIDs, decides which local
                            // races survive.
                            string[] ABC = SIDlist.ToArray();
                            // "1=1" lets the filter be appended with "and". For SIDs A and B, SQL2
                            // ends up as "Delete From Races where 1=1 and SID not in('A','B')".
                            string SQL2 = "Delete From Races where 1=1 and SID not in(";
                            string SQL3 = "";
                            // Each SID is wrapped in single quotes with its inner quotes doubled,
                            // so a SID such as O'K is written as 'O''K'.
                            for (int i = 0; i < ABC.Length; i++)
                            { 
                                // A comma goes after every SID except the last one.
                                if (i != ABC.Length - 1)
                                { 
                                    SQL3 = SQL3 + "'" + ABC[i].Replace("'", "''") + "',"; 
                                }
                                else 
                                { 
                                    SQL3 = SQL3 + "'" + ABC[i].Replace("'", "''") + "'"; 
                                }
                            }
                            // The closing parenthesis is added once, after the loop, whatever the
                            // number of SIDs.
                            SQL2 = SQL2 + SQL3 + ")";

                            // The delete runs after the batch insert. Rows just inserted have SIDs
                            // taken from the service list and so are kept, unless GetTasklist
                            // removed those SIDs from it.
                            cnndb.SQLiteInsertUpdateDelete(SQL2);
                            Application.DoEvents();
                        }
                    }
                    else { 
                        // When the service sends no Data, the races are cleared only if
                        // GetTasklist hands back an empty SID list.
                        TaskResult the_Task11; 
                        // SIDlist has had nothing added on this path, so GetTasklist is called
                        // with an empty list and only what it returns decides the outcome.
                        the_Task11 = GetTasklist("Races", SIDlist);
                        SIDlist = the_Task11.sidlist;

                        // If GetTasklist returns any SIDs, nothing is deleted, and the Races table
                        // keeps all its rows even though the service sent no Data.
                        if (SIDlist.Count == 0)
                        {
                            //Delete ALL
                            string[] ABC = SIDlist.ToArray();
                            // "where 1=1" with no other condition removes every race row.
                            string SQL2 = "Delete From Races where 1=1";
                            // Every race row is removed in one statement, without regard to
                            // username or SID.
                            cnndb.SQLiteInsertUpdateDelete(SQL2);
                            Application.DoEvents();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // DoEvents runs on every exit from the method, including after a swallowed exception
            // and after an empty reply.
            Application.DoEvents();
        }

        //// insert_Markeds
        public static void insert_Markeds(int intautoinx, string SID, string strusername) 
        { 
            // insert_Markeds sends one queued insert: intautoinx names the Tasks row, SID picks
            // the Markeds row and strusername goes into Log. If the local row is missing, the task
            // is deleted without contacting the service. On "OK" the task is deleted. Any other
            // status or an exception leaves the task in place.
            try
            {
                // An empty SID does nothing, and the task stays queued.
                if (SID != "")
                { 
                    // The IP is fetched before the lookup, so it is requested even when the
                    // Markeds row turns out to be missing and nothing is sent.
                    string IP = GetIP();

                    // The SID is quote-doubled here only for the SQL lookup. The value posted to
                    // the service is read back from the row itself.
                    string strSQL = "Select * From Markeds where SID = '" + SID.Replace("'", "''") + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strSQL);
                    // The marked record is read from the local database at send time, so the
                    // service receives its current state, not the state when the task was queued.
                    if (dt.Rows.Count > 0)
                    { 
                        WebClient update = new WebClient();
                        update.Encoding = System.Text.Encoding.UTF8;
                        NameValueCollection vars = new NameValueCollection();
                        string url = Sys.FrontAPI;
                        vars["act"] = "markeds_insert";
                        // Each column is sent as its ToString text. A database null becomes an
                        // empty string, since DBNull.ToString returns "", and a column name the
                        // table lacks throws, which ends up in the catch.
                        vars["LoftNo"] = dt.Rows[0]["LoftNo"].ToString();
                        vars["PRingNo"] = dt.Rows[0]["PRingNo"].ToString();
                        vars["RingNo"] = dt.Rows[0]["RingNo"].ToString();
                        vars["UID"] = dt.Rows[0]["UID"].ToString();
                        vars["Random"] = dt.Rows[0]["Random"].ToString();
                        vars["LiberCode"] = dt.Rows[0]["LiberCode"].ToString();
                        vars["LiberDate"] = dt.Rows[0]["LiberDate"].ToString();
                        vars["RaceCode"] = dt.Rows[0]["RaceCode"].ToString();
                        vars["MarkTime"] = dt.Rows[0]["MarkTime"].ToString();
                        vars["Sex"] = dt.Rows[0]["Sex"].ToString();
                        vars["ColorCode"] = dt.Rows[0]["ColorCode"].ToString();
                        vars["NOM"] = dt.Rows[0]["NOM"].ToString();
                        vars["RegNumber"] = dt.Rows[0]["RegNumber"].ToString();
                        vars["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                        vars["SID"] = dt.Rows[0]["SID"].ToString();
                        vars["Feed"] = dt.Rows[0]["Feed"].ToString();
                        vars["LoftName"] = dt.Rows[0]["LoftName"].ToString();
                        // Log is sent as "username|ip".
                        vars["Log"] = strusername + "|" + IP;
                        // Version is the file version of the running assembly.
                        vars["Version"] = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();

                        byte[] webpage = update.UploadValues(url, "POST", vars);
                        string webpageStr = System.Text.Encoding.UTF8.GetString(webpage);

                        // The reply must deserialize into JSONStatus with a Status string. The
                        // comparison below is exact and case-sensitive, so "ok" does not count as
                        // success.
                        JSONStatus the_JSONData = JsonConvert.DeserializeObject<JSONStatus>(webpageStr);

                        // A Status other than "OK" leaves the task in Tasks, so it is retried on a
                        // later run.
                        if (the_JSONData.Status.Equals("OK"))
                        {
                            //Delete Tasklist
                            string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            // intautoinx is an int, so it is appended unquoted and can only be a
                            // number. The same task id is never deleted twice within one call.
                            cnndb.SQLiteInsertUpdateDelete(strSQL5);

                            Application.DoEvents();
                        }
                    }
                    else { 
                        //Delete Tasklist(not Exist SID)                                    
                        string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        // With no local Markeds row there is nothing left to send, so the task is
                        // dropped rather than retried.
                        cnndb.SQLiteInsertUpdateDelete(strSQL5);

                        Application.DoEvents();
                    }

                }
                // This DoEvents also runs when SID is empty, which is the only path that neither
                // sends nor deletes.
                Application.DoEvents();
            }
            catch (Exception ex)
            { 
                Application.DoEvents();
            }

        }

        //// insert_Markeds_batch
        public static void insert_Markeds_batch(string[] autoinxlist, string[] SIDlist, string strusername) 
        { 
            // insert_Markeds_batch gathers the Markeds rows for many queued inserts into one
            // JSONBatchMarkeds, posts its JSON as "data" to Sys.FrontAPI_B with
            // act=markeds_insert_batch, Log and Version, and deletes the Tasks rows whose ids the
            // service lists in Success.
            try
            { 
                // Both arrays are indexed together by position: autoinxlist[i] is the task id for
                // SIDlist[i], so the two must have the same length and order.
                if (autoinxlist.Length != 0 && SIDlist.Length != 0)
                {
                    // Data starts as an empty list and gains one entry for each SID found locally,
                    // in SIDlist order.
                    JSONBatchMarkeds json_JSON = new JSONBatchMarkeds();
                    json_JSON.Data = new System.Collections.Generic.List<JSONBatchMarkeds_List>();
                    string IP = GetIP();

                    // The loop follows SIDlist's length and reads autoinxlist at the same index,
                    // which is why the two arrays must line up.
                    for (int i = 0; i < SIDlist.Length; i++)
                    {
                        string strSQL = "Select * From Markeds where SID = '" + SIDlist[i].Replace("'", "''") + "' LIMIT 1";
                        DataTable dt = new DataTable();
                        dt = cnndb.GetSQLiteDataTable(strSQL);
                        // A SID with no local row is left out of the payload, so its task id is
                        // never in Success and the task is not removed here.
                        if (dt.Rows.Count > 0)
                        {
                            // id carries the task's autoinx so the service can report back which
                            // entries succeeded.
                            json_JSON.Data.Add(new JSONBatchMarkeds_List
                            {
                                id = autoinxlist[i],
                                loftno = dt.Rows[0]["LoftNo"].ToString(),
                                pringno = dt.Rows[0]["PRingNo"].ToString(),
                                ringno = dt.Rows[0]["RingNo"].ToString(),
                                uid = dt.Rows[0]["UID"].ToString(),
                                random = dt.Rows[0]["Random"].ToString(),
                                libercode = dt.Rows[0]["LiberCode"].ToString(),
                                liberdate = dt.Rows[0]["LiberDate"].ToString(),
                                racecode = dt.Rows[0]["RaceCode"].ToString(),
                                marktime = dt.Rows[0]["MarkTime"].ToString(),
                                sex = dt.Rows[0]["Sex"].ToString(),
                                colorcode = dt.Rows[0]["ColorCode"].ToString(),
                                nom = dt.Rows[0]["NOM"].ToString(),
                                regnumber = dt.Rows[0]["RegNumber"].ToString(),
                                sysid = dt.Rows[0]["Sysid"].ToString(),
                                sid = dt.Rows[0]["SID"].ToString(),
                                feed = dt.Rows[0]["Feed"].ToString(),
                                loftname = dt.Rows[0]["LoftName"].ToString()
                            });
                        }
                    }

                    // The request is sent even if no SID matched a local row, in which case the
                    // serialized Data list is empty.
                    WebClient update = new WebClient();
                    update.Encoding = System.Text.Encoding.UTF8;
                    NameValueCollection vars = new NameValueCollection();
                    string url = Sys.FrontAPI_B;
                    vars["act"] = "markeds_insert_batch";
                    // The whole batch, including each entry's id, travels as one JSON string in a
                    // single form field.
                    vars["data"] = JsonConvert.SerializeObject(json_JSON);
                    vars["Log"] = strusername + "|" + IP;
                    vars["Version"] = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();

                    byte[] webpage = update.UploadValues(url, "POST", vars);
                    string webpageStr = System.Text.Encoding.UTF8.GetString(webpage);

                    // JSONBatchStatus carries a Status and a Success list of ids. Both must be
                    // present and Status must be exactly "OK" before any task is removed.
                    JSONBatchStatus the_JSONData = JsonConvert.DeserializeObject <JSONBatchStatus>(webpageStr);

                    // Only the task ids listed in Success are removed; any other entries in the
                    // batch stay queued.
                    if (the_JSONData.Status.Equals("OK") && the_JSONData.Success != null)
                    {
                        // Each id in Success is a string, so it is quoted and quote-doubled before
                        // being placed in the Delete; one statement runs per id.
                        foreach (string i in the_JSONData.Success)
                        { 
                            //Delete Tasklist
                            string strSQL5 = "Delete From Tasks where autoinx = '" + i.ToString().Replace("'", "''") + "'";
                            cnndb.SQLiteInsertUpdateDelete(strSQL5);

                            Application.DoEvents();
                        }
                    }
                }
                // Reached when either array is empty and after a completed send; in both cases no
                // exception occurred.
                Application.DoEvents();
            }
            catch (Exception ex)
            { 
                Application.DoEvents();
            }

        }

        //// update_Markeds_batch
        public static void update_Markeds_batch(string[] autoinxlist,string[] SIDlist, string strusername) 
        { 
            // update_Markeds_batch does the same work as the insert batch but posts
            // act=markeds_update_batch. Tasks are deleted only for the ids the service returns in
            // Success alongside an "OK" Status.
            try
            { 
                // As with the insert batch, both arrays are paired by index and must line up.
                if (autoinxlist.Length != 0 && SIDlist.Length != 0)
                {
                    JSONBatchMarkeds json_JSON = new JSONBatchMarkeds();
                    json_JSON.Data = new System.Collections.Generic.List<JSONBatchMarkeds_List>();
                    string IP = GetIP();

                    // A SID with no local Markeds row is left out of the payload, so its task id
                    // cannot come back in Success and the task stays queued.
                    for (int i = 0; i < SIDlist.Length; i++)
                    {
                        string strSQL = "Select * From Markeds where SID = '" + SIDlist[i].Replace("'", "''") + "' LIMIT 1";
                        DataTable dt = new DataTable();
                        dt = cnndb.GetSQLiteDataTable(strSQL);
                        if (dt.Rows.Count > 0)
                        {
                            json_JSON.Data.Add (new JSONBatchMarkeds_List 
                            {
                                id=autoinxlist[i],
                                loftno=dt.Rows[0]["LoftNo"].ToString(),
                                pringno=dt.Rows[0]["PRingNo"].ToString(),
                                ringno=dt.Rows[0]["RingNo"].ToString(),
                                uid=dt.Rows[0]["UID"].ToString(),
                                random=dt.Rows[0]["Random"].ToString(),
                                libercode=dt.Rows[0]["LiberCode"].ToString(),
                                liberdate=dt.Rows[0]["LiberDate"].ToString(),
                                racecode=dt.Rows[0]["RaceCode"].ToString(),
                                marktime=dt.Rows[0]["MarkTime"].ToString(),
                                sex=dt.Rows[0]["Sex"].ToString(),
                                colorcode=dt.Rows[0]["ColorCode"].ToString(),
                                nom=dt.Rows[0]["NOM"].ToString(),
                                regnumber = dt.Rows[0]["RegNumber"].ToString(),
                                sysid=dt.Rows[0]["Sysid"].ToString(),
                                sid=dt.Rows[0]["SID"].ToString(),
                                feed=dt.Rows[0]["Feed"].ToString(),
                                loftname=dt.Rows[0]["LoftName"].ToString()
                            });
                        }
                    }

                    WebClient update = new WebClient();
                    update.Encoding = System.Text.Encoding.UTF8;
                    NameValueCollection vars = new NameValueCollection();
                    string url = Sys.FrontAPI_B;
                    // Unlike the insert batch, this request sends no Log or Version fields.
                    vars["act"] = "markeds_update_batch";
                    // The payload has the same JSONBatchMarkeds shape as the insert batch; only
                    // the act value tells the service which operation to apply.
                    vars["data"] = JsonConvert.SerializeObject(json_JSON);

                    byte[] webpage = update.UploadValues(url, "POST", vars);
                    string webpageStr = System.Text.Encoding.UTF8.GetString(webpage);

                    JSONBatchStatus the_JSONData = JsonConvert.DeserializeObject<JSONBatchStatus>(webpageStr);

                    // Status must be exactly "OK" and Success must not be null. An "OK" reply with
                    // no Success list deletes nothing.
                    if (the_JSONData.Status.Equals("OK") && the_JSONData.Success != null)
                    {
                        foreach (string i in the_JSONData.Success)
                        { 
                            //Delete Tasklist
                            string strSQL5 = "Delete From Tasks where autoinx = '" + i.ToString().Replace("'", "''") + "'"; cnndb.SQLiteInsertUpdateDelete(strSQL5);

                            Application.DoEvents();
                        }
                    }

                }
                // Runs after an empty-array call or a completed send; the catch below makes its
                // own DoEvents call.
                Application.DoEvents();
            }
            catch (Exception ex)
            { 
                Application.DoEvents();
            }

        }

        //// replicate_markeds1
        public static void replicate_markeds1(int intautoinx, string SID, string OLDSID, string strusername) { 
            // replicate_markeds1 asks the service to copy data from the race OLDSID into the race
            // SID. On "OK" or "Exists" it re-syncs markeds for the target race through
            // sync_markeds_single and then deletes the task. If either race is missing locally,
            // the task is deleted at once. Any other status leaves the task queued.
            try
            {
                // Both races must exist locally before the copy is requested; if either is missing
                // the task is dropped without calling the service.
                if (SID != "" && OLDSID != "")
                {
                    string IP = GetIP();

                    // Both SIDs are looked up in Races, not in Markeds. The target race is read
                    // first, and OLDSID is read only if the target exists.
                    string strSQL = "Select * From Races where SID = '" + SID.Replace("'", "''") + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strSQL);
                    if (dt.Rows.Count > 0)
                    {
                        string strSQL2 = "Select * From Races where SID = '" + OLDSID.Replace("'", "''") + "' LIMIT 1";
                        DataTable dt2 = new DataTable();
                        dt2 = cnndb.GetSQLiteDataTable(strSQL2);

                        if (dt2.Rows.Count > 0)
                        {
                            WebClient update = new WebClient();
                            update.Encoding = System.Text.Encoding.UTF8;
                            NameValueCollection vars = new NameValueCollection();
                            string url = Sys.FrontAPI;
                            vars["act"] = "markeds_replicate";
                            // Sysid and SID come from the target race row and OLDSID from the
                            // source race row, so the values posted are those stored locally, not
                            // the method's arguments.
                            vars["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                            vars["SID"] = dt.Rows[0]["SID"].ToString();
                            vars["OLDSID"] = dt2.Rows[0]["SID"].ToString();
                            vars["Log"] = strusername + "|" + IP;
                            // When SID equals OLDSID the request asks for "pigeons" instead of
                            // "markeds"; the distinction is made only by the service.
                            if (SID == OLDSID)
                            {
                                // With equal SIDs the source and target rows are the same race;
                                // only the data field changes.
                                vars["data"] = "pigeons";
                            }
                            else {
                                vars["data"] = "markeds";
                            }
                            
                            vars["Version"] = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();

                            byte[] webpage = update.UploadValues(url, "POST", vars);
                            string webpageStr = System.Text.Encoding.UTF8.GetString(webpage);

                            JSONStatus the_JSONData = JsonConvert.DeserializeObject <JSONStatus>(webpageStr);

                            // "OK" and "Exists" get identical handling below: both re-sync the
                            // race's markeds and then remove the task.
                            if (the_JSONData.Status.Equals("OK"))
                            {
                                //Sync Markeds
                                sync_markeds_single(strusername, dt.Rows[0]["Sysid"].ToString(), "", dt.Rows[0]["RaceCode"].ToString());
                                Application.DoEvents();

                                //Delete Tasklist
                                string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                                cnndb.SQLiteInsertUpdateDelete(strSQL5);

                                Application.DoEvents();
                            }
                            else if (the_JSONData.Status.Equals("Exists"))
                            { 
                                //Sync Markeds
                                sync_markeds_single(strusername, dt.Rows[0]["Sysid"].ToString(), "", dt.Rows[0]["RaceCode"].ToString());
                                Application.DoEvents();

                                //Delete Tasklist
                                string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                                cnndb.SQLiteInsertUpdateDelete(strSQL5);

                                Application.DoEvents();
                            }

                        }
                        else { 
                            //Delete Tasklist(not Exist SID)                                    
                            string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            // Here the target race exists but OLDSID does not, so the task is
                            // dropped without a request.
                            cnndb.SQLiteInsertUpdateDelete(strSQL5);
                            Application.DoEvents();
                        }


                    }
                    else { 
                        //Delete Tasklist(not Exist SID)                                    
                        string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        // Here the target race SID itself is missing locally, so the task is
                        // dropped.
                        cnndb.SQLiteInsertUpdateDelete(strSQL5);
                        Application.DoEvents();
                    }

                }
                Application.DoEvents();
            }
            catch (Exception ex)
            { 
                Application.DoEvents();
            }
        }

        //// update_markeds
        public static void update_markeds(int intautoinx, string SID)
        { 
            // update_markeds sends one queued change of a Markeds row with act=markeds_update to
            // Sys.FrontAPI, using the row's current local values. The task is deleted on "OK", or
            // at once if the row no longer exists.
            try
            {
                // An empty SID leaves the task queued.
                if (SID != "")
                { 
                    string strSQL = "Select * From Markeds where SID = '" + SID.Replace("'", "''") + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strSQL);
                    // A found row is posted with the same field names as the single insert, minus
                    // Log and Version.
                    if (dt.Rows.Count > 0)
                    { 
                        WebClient update = new WebClient();
                        update.Encoding = System.Text.Encoding.UTF8;
                        NameValueCollection vars = new NameValueCollection();
                        string url = Sys.FrontAPI;
                        // The update request sends no Log or Version, unlike the single insert.
                        vars["act"] = "markeds_update";
                        vars["LoftNo"] = dt.Rows[0]["LoftNo"].ToString();
                        vars["PRingNo"] = dt.Rows[0]["PRingNo"].ToString();
                        vars["RingNo"] = dt.Rows[0]["RingNo"].ToString();
                        vars["UID"] = dt.Rows[0]["UID"].ToString();
                        vars["Random"] = dt.Rows[0]["Random"].ToString();
                        vars["LiberCode"] = dt.Rows[0]["LiberCode"].ToString();
                        vars["LiberDate"] = dt.Rows[0]["LiberDate"].ToString();
                        vars["RaceCode"] = dt.Rows[0]["RaceCode"].ToString();
                        vars["MarkTime"] = dt.Rows[0]["MarkTime"].ToString();
                        vars["Sex"] = dt.Rows[0]["Sex"].ToString();
                        vars["ColorCode"] = dt.Rows[0]["ColorCode"].ToString();
                        vars["NOM"] = dt.Rows[0]["NOM"].ToString();
                        vars["RegNumber"] = dt.Rows[0]["RegNumber"].ToString();

                        vars["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                        vars["SID"] = dt.Rows[0]["SID"].ToString();
                        vars["Feed"] = dt.Rows[0]["Feed"].ToString();
                        vars["LoftName"] = dt.Rows[0]["LoftName"].ToString();

                        // The reply is parsed the same way as in the single insert, and a network
                        // error ends in the catch with the task still queued.
                        byte[] webpage = update.UploadValues(url, "POST", vars);
                        string webpageStr = System.Text.Encoding.UTF8.GetString(webpage);

                        JSONStatus the_JSONData = JsonConvert.DeserializeObject <JSONStatus>(webpageStr);

                        // Only an exact "OK" removes the task; any other status leaves it for a
                        // retry.
                        if (the_JSONData.Status.Equals("OK")) {
                            //Delete Tasklist
                            string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strSQL5);
                            Application.DoEvents();
                        }
                    }
                    else { 
                        //Delete Tasklist
                        string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        // A missing Markeds row means there is nothing to update remotely, so the
                        // task is removed without a request.
                        cnndb.SQLiteInsertUpdateDelete(strSQL5);
                        Application.DoEvents();
                    }

                }
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Application.DoEvents();
            }

        }

        //// delete_markeds
        public static void delete_markeds(int intautoinx, string SID) { 
            // delete_markeds posts act=markeds_delete with just the SID to Sys.FrontAPI and
            // removes the task on "OK". No IP lookup, Log or Version is sent.
            try
            { 
                // Deletion sends only the SID, since the local row may already be gone; it is not
                // looked up first.
                if (SID != "")
                { 
                    WebClient update = new WebClient();
                    update.Encoding = System.Text.Encoding.UTF8;
                    NameValueCollection vars = new NameValueCollection();
                    string url = Sys.FrontAPI;
                    vars["act"] = "markeds_delete";
                    // The SID is posted as given, with no quote doubling; it goes into a form
                    // field, not into SQL.
                    vars["SID"] = SID;


                    byte[] webpage = update.UploadValues(url, "POST", vars);
                    string webpageStr = System.Text.Encoding.UTF8.GetString(webpage);

                    JSONStatus the_JSONData = JsonConvert.DeserializeObject<JSONStatus>(webpageStr);

                    // The task stays queued until the service confirms with "OK"; any other status
                    // means it is tried again later.
                    if (the_JSONData.Status.Equals("OK"))
                    {
                        //Delete Tasklist
                        string strSQL5 = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        // The task is removed only after the service confirms, so a failed request
                        // leaves the delete queued for the next run.
                        cnndb.SQLiteInsertUpdateDelete(strSQL5);

                        Application.DoEvents();
                    }
                }
                // Also reached when SID is empty; the task is then neither sent nor deleted.
                Application.DoEvents();
            }
            catch (Exception ex)
            { 
                Application.DoEvents();
            }

        }

    }
}
