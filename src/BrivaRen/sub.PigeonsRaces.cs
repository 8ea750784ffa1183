/*
 * Mirrors data between a local SQLite store and a remote web API through form POSTs. sync_pigeons3
 * pulls one Sysid's pigeon list, updates matching local rows one by one, batches the new ones into
 * a single insert, then deletes local rows whose SID is missing from the list GetTasklist hands
 * back; birds with a queued task are left alone. insert_races, update_races and delete_races each
 * replay one queued Tasks row and remove it by autoinx once the server answers "OK". Every method
 * swallows exceptions and calls Application.DoEvents, so callers get no failure signal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;

using System.Net;
using System.Net.Sockets;

using Newtonsoft.Json;

namespace BrivaRen
{
    partial class sub
    {
        /// <summary>
        /// Mirrors the server's pigeon list for one Sysid into the local Pigeons table. Existing
        /// SIDs are updated, unknown ones inserted in one batch, and local rows whose SID is not in
        /// the final sidlist are deleted. Any exception ends the sync with no message, and whatever
        /// was already written stays written.
        /// </summary>
        public static void sync_pigeons3(object strSysid, object strLoftno)
        {
            try
            {
                // Collects each server SID as the loop meets it. GetTasklist may replace it on
                // every pass, and its final contents decide which local rows survive the delete at
                // the end.
                List<string> sidlist = new List<string>();

                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                // UploadValues sends these fields as an application/x-www-form-urlencoded body, so
                // values need no manual escaping for the request itself.
                System.Collections.Specialized.NameValueCollection parameters = new System.Collections.Specialized.NameValueCollection();

                // Pigeon reads go to FrontAPI_R, while the race methods below post to FrontAPI.
                // The two endpoints can be configured separately.
                string sURI = Sys.FrontAPI_R;
                parameters["act"] = "pigeons";
                parameters["Sysid"] = strSysid.ToString();

                // This blocks until the server replies. A network or HTTP error throws into the
                // outer catch before anything local has been touched.
                byte[] responseBytes = client.UploadValues(sURI, "POST", parameters);
                string responsebody = Encoding.UTF8.GetString(responseBytes);

                // An empty response leaves the local table untouched.
                if (responsebody.Length > 0)
                {
                    // A malformed body throws here. A body that deserializes to null, such as the
                    // text "null", throws on the next line's ods.Data access. Either way the catch
                    // ends the sync with no local change.
                    JSONPigeons ods = JsonConvert.DeserializeObject<JSONPigeons>(responsebody);

                    // An empty loft number means no filtering. The comparison is exact and
                    // case-sensitive, so a server loftno "A1" does not match a given "a1" and that
                    // bird is dropped from the list.
                    if (strLoftno.ToString() != "" && ods.Data != null)
                    {
                        // With a loft number given, only that loft's birds are kept. Every later
                        // step, including the delete, then works on this filtered list, so other
                        // lofts' local rows are removed.
                        ods.Data = ods.Data.Where(x => x.loftno == strLoftno.ToString()).ToList();
                    }
                    // After filtering, Data is a list, possibly empty, and never null. So a loft
                    // with no birds on the server takes this branch and reaches the delete, not
                    // the else branch below.
                    if (ods.Data != null)
                    {
                        // The whole local table is read only to count its rows. The count covers
                        // every loft, while ods.Data may already be filtered to one loft. Example:
                        // local 12 rows (8 for loft A, 4 for B) and 12 filtered birds for A would
                        // match and skip.
                        string SQLSyntax = "Select * From Pigeons";
                        DataTable pigeonsTable = cnndb.GetSQLiteDataTable(SQLSyntax);
                        // This skips the sync entirely when the local row count equals the server
                        // count and the rule setting is anything other than "LOFT". Under "LOFT"
                        // the full update, insert and delete always runs.
                        if (pigeonsTable.Rows.Count == ods.Data.Count && !Properties.Settings.Default.rulevalue.Equals("LOFT"))
                        {
                        }
                        else
                        {
                            // iSQLSyntax stays empty until the first bird with no local row, and
                            // that is the signal for the batch insert after the loop. iSQLValue
                            // grows with one packed row per new bird.
                            string iSQLSyntax = "";
                            string iSQLValue = "";
                            // Birds are processed in server order. Updates hit the database inside
                            // the loop, but inserts wait until the loop ends.
                            for (int i = 0; i < ods.Data.Count; i++)
                            {
                                // The SID is recorded before the task check below. So a bird
                                // skipped for a queued task still counts as present on the server
                                // and is not deleted at the end.
                                sidlist.Add(ods.Data[i].sid.ToString());

                                // GetTasklist is called on every pass with the growing sidlist,
                                // and its returned list replaces ours. The delete near the end
                                // uses this list, not ods.Data, so whatever GetTasklist adds or
                                // removes decides which local rows survive.
                                TaskResult tr = GetTasklist("Pigeons", sidlist);
                                sidlist = tr.sidlist;

                                // Quotes in the SID are doubled, so a SID O'1 becomes 'O''1' in
                                // the SQL text. The same escaping is used in the UPDATE's WHERE
                                // clause.
                                string ePQLSyntax = "Select * From Pigeons where SID = '" + ods.Data[i].sid.ToString().Replace("'", "''") + "'";
                                // A row with a queued change stays as it is locally until its task is sent.
                                if (tr.HasTask(ods.Data[i].sid)) continue;
                                // Only existence matters here, so one row is enough to choose
                                // between update and insert.
                                ePQLSyntax += " LIMIT 1";

                                DataTable pigeonsdt = new DataTable();
                                // The lookup sees only rows already in the table, because inserts
                                // are deferred. If the server sends the same new SID twice, both
                                // copies miss here and both are inserted in the batch.
                                pigeonsdt = cnndb.GetSQLiteDataTable(ePQLSyntax);
                                // A hit updates by SID, and that changes every local row with this
                                // SID, not only the one row fetched.
                                if (pigeonsdt.Rows.Count > 0)
                                {
                                    // Each @@...@ token is replaced below with the server value,
                                    // with single quotes doubled. A null text field becomes an
                                    // empty string. A null date instead removes that column from
                                    // the SET clause.
                                    string uPQLSyntax = "Update Pigeons Set LoftNo='@@strLoftNo@', AssociationCode='@@strAssociationCode@', Delimiter1='@@strDelimiter1@', BirthYear='@@strBirthYear@', YearMode='@@strYearMode@', Delimiter2='@@strDelimiter2@', UnderNo='@@strUnderNo@', UpperNo='@@strUpperNo@', Sex='@@strSex@', ColorCode='@@strColorCode@', Comment='@@strComment@', CreateDate='@@strCreateDate@', AssignDate='@@strAssignDate@', LastUpdate='@@strLastUpdate@', PRingNo='@@strPRingNo@', RingNo='@@strRingNo@', RegNumber='@@strRegNumber@', UID='@@strUID@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@', Feed='@@strFeed@', NOM='@@strNOM@', Code='@@strCode@' where SID = '" + ods.Data[i].sid.ToString().Replace("'", "''") + "'";

                                    // Text fields are always written. A null from the server
                                    // overwrites the local value with an empty string, unlike the
                                    // date columns further down, which keep their stored value.
                                    if (ods.Data[i].loftno != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strLoftNo@", ods.Data[i].loftno.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strLoftNo@", "");
                                    }

                                    if (ods.Data[i].associationcode != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strAssociationCode@", ods.Data[i].associationcode.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strAssociationCode@", "");
                                    }

                                    if (ods.Data[i].delimiter1 != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strDelimiter1@", ods.Data[i].delimiter1.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strDelimiter1@", "");
                                    }

                                    if (ods.Data[i].delimiter2 != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strDelimiter2@", ods.Data[i].delimiter2.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strDelimiter2@", "");
                                    }

                                    if (ods.Data[i].birthyear != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strBirthYear@", ods.Data[i].birthyear.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strBirthYear@", "");
                                    }

                                    if (ods.Data[i].yearmode != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strYearMode@", ods.Data[i].yearmode.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strYearMode@", "");
                                    }

                                    // Like every text field, sex is copied as sent, with only
                                    // quote doubling. There is no mapping or validation of values.
                                    if (ods.Data[i].sex != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strSex@", ods.Data[i].sex.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strSex@", "");
                                    }

                                    if (ods.Data[i].colorcode != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strColorCode@", ods.Data[i].colorcode.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strColorCode@", "");
                                    }

                                    if (ods.Data[i].underno != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strUnderNo@", ods.Data[i].underno.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strUnderNo@", "");
                                    }

                                    if (ods.Data[i].upperno != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strUpperNo@", ods.Data[i].upperno.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strUpperNo@", "");
                                    }

                                    if (ods.Data[i].pringno != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strPRingNo@", ods.Data[i].pringno.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strPRingNo@", "");
                                    }

                                    if (ods.Data[i].ringno != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strRingNo@", ods.Data[i].ringno.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strRingNo@", "");
                                    }

                                    if (ods.Data[i].comment != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strComment@", ods.Data[i].comment.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strComment@", "");
                                    }

                                    if (ods.Data[i].regnumber != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strRegNumber@", ods.Data[i].regnumber.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strRegNumber@", "");
                                    }

                                    if (ods.Data[i].uid != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strUID@", ods.Data[i].uid.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strUID@", "");
                                    }

                                    if (ods.Data[i].feed != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strFeed@", ods.Data[i].feed.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strFeed@", "");
                                    }

                                    // Dates are parsed and rewritten in one fixed pattern. A date
                                    // string that DateTime.Parse cannot read throws and ends the
                                    // whole sync in the catch. Birds already updated stay updated.
                                    if (ods.Data[i].createdate != null)
                                    {
                                        // DateTime.Parse reads the value with the current culture.
                                        // In the custom format, "/" is written as the culture's
                                        // date separator, so the stored text can differ between
                                        // machines.
                                        uPQLSyntax = uPQLSyntax.Replace("@@strCreateDate@", DateTime.Parse(ods.Data[i].createdate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                    }
                                    else
                                    {
                                        // With no date, the column is dropped from the SET clause
                                        // rather than set to empty. The first Replace removes
                                        // "CreateDate=" and the second removes the quoted
                                        // placeholder with its trailing comma. This only works
                                        // while every date placeholder in the template is followed
                                        // by a comma and each "Name=" text occurs once. For
                                        // example, "Comment='x', CreateDate='@@strCreateDate@',
                                        // AssignDate=" becomes "Comment='x',  AssignDate=".
                                        uPQLSyntax = uPQLSyntax.Replace("CreateDate=", "");
                                        uPQLSyntax = uPQLSyntax.Replace("'@@strCreateDate@',", "");
                                    }

                                    if (ods.Data[i].assigndate != null)
                                    {
                                        // Same parse and format as CreateDate. For example, a
                                        // server value "2020-03-05 14:07:09" becomes 2020/03/05
                                        // 14:07:09 when the culture's date separator is "/".
                                        uPQLSyntax = uPQLSyntax.Replace("@@strAssignDate@", DateTime.Parse(ods.Data[i].assigndate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                    }
                                    else
                                    {
                                        // Same removal as CreateDate. This keeps the stored
                                        // AssignDate when the server sends none.
                                        uPQLSyntax = uPQLSyntax.Replace("AssignDate=", "");
                                        uPQLSyntax = uPQLSyntax.Replace("'@@strAssignDate@',", "");
                                    }

                                    if (ods.Data[i].lastupdate != null)
                                    {
                                        // Same handling as the other dates. Each date is formatted
                                        // on its own, so a null LastUpdate does not affect
                                        // CreateDate or AssignDate.
                                        uPQLSyntax = uPQLSyntax.Replace("@@strLastUpdate@", DateTime.Parse(ods.Data[i].lastupdate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                    }
                                    else
                                    {
                                        // Same removal. "LastUpdate=" does not contain
                                        // "UpdateDate=", so the two replaces here and below do not
                                        // interfere.
                                        uPQLSyntax = uPQLSyntax.Replace("LastUpdate=", "");
                                        uPQLSyntax = uPQLSyntax.Replace("'@@strLastUpdate@',", "");
                                    }

                                    if (ods.Data[i].builddate != null)
                                    {
                                        // BuildDate follows the same rule. A present value is
                                        // reformatted, and an absent one keeps the stored column.
                                        uPQLSyntax = uPQLSyntax.Replace("@@strBuildDate@", DateTime.Parse(ods.Data[i].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                    }
                                    else
                                    {
                                        // "BuildDate=" occurs only once in the template, so this
                                        // removes just that column name. The next line removes its
                                        // quoted placeholder and trailing comma.
                                        uPQLSyntax = uPQLSyntax.Replace("BuildDate=", "");
                                        uPQLSyntax = uPQLSyntax.Replace("'@@strBuildDate@',", "");
                                    }

                                    if (ods.Data[i].updatedate != null)
                                    {
                                        // UpdateDate is the last date in the SET list, so it gets
                                        // the same parse and format as the others.
                                        uPQLSyntax = uPQLSyntax.Replace("@@strUpdateDate@", DateTime.Parse(ods.Data[i].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                                    }
                                    else
                                    {
                                        // Same removal. UpdateDate must stay followed by a comma
                                        // in the template, because Feed comes after it.
                                        uPQLSyntax = uPQLSyntax.Replace("UpdateDate=", "");
                                        uPQLSyntax = uPQLSyntax.Replace("'@@strUpdateDate@',", "");
                                    }

                                    // NOM and Code are plain text fields, so null becomes empty as
                                    // with the other text fields.
                                    if (ods.Data[i].nom != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strNOM@", ods.Data[i].nom.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strNOM@", "");
                                    }

                                    // Code is the last SET item before the WHERE clause. It is a
                                    // text field and never removed, so the SET list never ends in
                                    // a stray comma.
                                    if (ods.Data[i].code != null)
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strCode@", ods.Data[i].code.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        uPQLSyntax = uPQLSyntax.Replace("@@strCode@", "");
                                    }

                                    uPQLSyntax = uPQLSyntax.Replace("@@strSysid@", ods.Data[i].sysid.ToString().Replace("'", "''"));
                                    uPQLSyntax = uPQLSyntax.Replace("@@strSID@", ods.Data[i].sid.ToString().Replace("'", "''"));

                                    // Each update is run at once and on its own. If a later bird
                                    // throws, earlier updates stay, while inserts gathered so far
                                    // are lost because the batch call is never reached.
                                    cnndb.SQLiteInsertUpdateDelete(uPQLSyntax);
                                    // This pumps the message loop so the form stays responsive
                                    // during long syncs. UI events can therefore run while the
                                    // sync is in progress.
                                    Application.DoEvents();
                                }
                                else
                                {
                                    // This is reassigned for every new bird but always has the
                                    // same text. It is non-empty only if at least one SID needed
                                    // an insert, and that is what triggers the single batched
                                    // SQLiteInsert after the loop.
                                    iSQLSyntax = "Insert Into Pigeons (LoftNo, AssociationCode, Delimiter1, BirthYear, YearMode, Delimiter2, UnderNo, UpperNo, Sex, ColorCode, Comment, CreateDate, AssignDate, LastUpdate, PRingNo, RingNo, RegNumber, UID, BuildDate, UpdateDate, Sysid, SID, Feed, NOM, Code)";

                                    // ind carries UpperNo. It sits in the eighth slot of incs,
                                    // matching UpperNo's position in the column list.
                                    string ind;
                                    if (ods.Data[i].upperno != null)
                                    {
                                        ind = ods.Data[i].upperno.ToString();
                                    }
                                    else
                                    {
                                        ind = "";
                                    }

                                    // Insert dates use the same format as updates. A null date
                                    // here becomes an empty string, so a new bird stores "" in
                                    // that column, whereas an update would keep the old value.
                                    string inc;
                                    if (ods.Data[i].createdate != null)
                                    {
                                        inc = DateTime.Parse(ods.Data[i].createdate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                    }
                                    else
                                    {
                                        inc = "";
                                    }

                                    string ina;
                                    if (ods.Data[i].assigndate != null)
                                    {
                                        ina = DateTime.Parse(ods.Data[i].assigndate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                    }
                                    else
                                    {
                                        ina = "";
                                    }

                                    string inl;
                                    if (ods.Data[i].lastupdate != null)
                                    {
                                        inl = DateTime.Parse(ods.Data[i].lastupdate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                    }
                                    else
                                    {
                                        inl = "";
                                    }

                                    string inb;
                                    if (ods.Data[i].builddate != null)
                                    {
                                        inb = DateTime.Parse(ods.Data[i].builddate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                    }
                                    else
                                    {
                                        inb = "";
                                    }

                                    string inu;
                                    if (ods.Data[i].updatedate != null)
                                    {
                                        inu = DateTime.Parse(ods.Data[i].updatedate.ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                                    }
                                    else
                                    {
                                        inu = "";
                                    }

                                    // feed, innom and incode hold the last three columns after
                                    // Sysid and SID. The order is Feed, NOM, Code.
                                    string feed;
                                    if (ods.Data[i].feed != null)
                                    {
                                        feed = ods.Data[i].feed.ToString();
                                    }
                                    else
                                    {
                                        feed = "";
                                    }

                                    string innom;
                                    if (ods.Data[i].nom != null)
                                    {
                                        innom = ods.Data[i].nom.ToString();
                                    }
                                    else
                                    {
                                        innom = "";
                                    }

                                    string incode;
                                    if (ods.Data[i].code != null)
                                    {
                                        incode = ods.Data[i].code.ToString();
                                    }
                                    else
                                    {
                                        incode = "";
                                    }

                                    // The order must match the column list in iSQLSyntax exactly:
                                    // 25 values for 25 columns. Unlike the update path, these
                                    // fields are not quote-doubled here.
                                    string[] incs = new string[]{
                                            ods.Data[i].loftno ?? ""
                                          , ods.Data[i].associationcode ?? ""
                                          , ods.Data[i].delimiter1 ?? ""
                                          , ods.Data[i].birthyear ?? ""
                                          , ods.Data[i].yearmode ?? ""
                                          , ods.Data[i].delimiter2 ?? ""
                                          , ods.Data[i].underno ?? ""
                                          , ind
                                          , ods.Data[i].sex ?? ""
                                          , ods.Data[i].colorcode ?? ""
                                          , ods.Data[i].comment ?? ""
                                          , inc
                                          , ina
                                          , inl
                                          , ods.Data[i].pringno ?? ""
                                          , ods.Data[i].ringno ?? ""
                                          , ods.Data[i].regnumber ?? ""
                                          , ods.Data[i].uid ?? ""
                                          , inb
                                          , inu
                                          , ods.Data[i].sysid ?? ""
                                          , ods.Data[i].sid.ToString()
                                          , feed
                                          , innom
                                          , incode
                                    };

                                    // Rows are packed for SQLiteInsert, with "@@,@" between fields
                                    // and "@@;@" after each row. For example, two birds with
                                    // fields A,B and C,D give "A@@,@B@@;@C@@,@D@@;@".
                                    for (int j = 0; j < incs.Length; j++)
                                    {
                                        // Only the last field gets no "@@,@", so each row has 25
                                        // fields split by 24 separators before its "@@;@"
                                        // terminator.
                                        if (j == incs.Length - 1)
                                        {
                                            iSQLValue += incs[j];
                                        }
                                        else
                                        {
                                            iSQLValue += incs[j] + "@@,@";
                                        }
                                    }
                                    iSQLValue += "@@;@";
                                }

                                // This runs once per bird that was not skipped. A bird skipped for
                                // a queued task leaves through the continue and does not pump
                                // messages here.
                                Application.DoEvents();
                            }

                            // All new birds go to the database in this one call. When every server
                            // SID already existed locally, no insert is made.
                            if (iSQLSyntax != "")
                            {
                                // A throw here lands in the catch after all updates have run, so
                                // new birds are missing and the delete below does not run.
                                cnndb.SQLiteInsert(iSQLSyntax, iSQLValue);
                                Application.DoEvents();
                            }

                            // GetTasklist is asked once more, after all inserts. The list it
                            // returns is what the delete keeps, so its changes decide the final
                            // contents of the table.
                            sidlist = GetTasklist("Pigeons", sidlist).sidlist;
                            String[] sids = sidlist.ToArray();
                            // This removes every local pigeon whose SID is not in sidlist, so
                            // birds the server no longer returns disappear locally. Each SID is
                            // quoted and quote-doubled, for example "'1','2','3'".
                            string dSQLSyntax = "Delete From Pigeons where 1=1 and SID not in(";
                            string dSQLValue = "";
                            // Every SID except the last gets a trailing comma. A null entry
                            // becomes an empty quoted value ''.
                            for (int i = 0; i < sids.Length; i++)
                            {
                                if (i != sids.Length - 1)
                                {
                                    dSQLValue += "'" + (sids[i] ?? "").Replace("'", "''") + "',";
                                }
                                else
                                {
                                    dSQLValue += "'" + (sids[i] ?? "").Replace("'", "''") + "'";
                                }
                            }

                            // The closing parenthesis completes the NOT IN list. Example: sids
                            // {"1","2"} gives "Delete From Pigeons where 1=1 and SID not
                            // in('1','2')".
                            dSQLSyntax += dSQLValue + ")";

                            // This delete runs after the inserts, so newly inserted birds, whose
                            // SIDs are in the list, are kept.
                            cnndb.SQLiteInsertUpdateDelete(dSQLSyntax);
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        // This branch runs when the response has no Data. The table is wiped only
                        // if GetTasklist leaves sidlist empty.
                        TaskResult tr = GetTasklist("Pigeons", sidlist);
                        // The list passed in is still empty here because no loop ran. Whatever
                        // GetTasklist returns decides whether the wipe below happens.
                        sidlist = tr.sidlist;

                        // If GetTasklist returns even one SID, nothing is deleted at all, not even
                        // rows whose SIDs are absent from that list.
                        if (sidlist.Count == 0)
                        {
                            String[] sids = sidlist.ToArray();
                            // "where 1=1" has no other condition, so this removes every pigeon row
                            // for every loft.
                            string dSQLSyntax = "Delete From Pigeons where 1=1";
                            cnndb.SQLiteInsertUpdateDelete(dSQLSyntax);
                            Application.DoEvents();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // This runs after both a normal finish and a swallowed exception.
            Application.DoEvents();
        }

        /// <summary>
        /// Sends one queued race creation from the local Races row to the server. The Tasks row
        /// autoinx is removed only when the server answers Status "OK". It is also removed when the
        /// race no longer exists locally, without any request being sent.
        /// </summary>
        public static void insert_races(int intautoinx, string SID, string strusername)
        {
            // Any exception, from the database, the request or the JSON, is swallowed below and
            // leaves the task row in place for a later retry.
            try
            {
                // An empty SID leaves the task in the queue untouched.
                if (SID != "")
                {
                    // The IP is used only in the Log field sent to the server.
                    String strIP = GetIP();
                    // A null SID passes the check above, and here it is looked up as an empty SID.
                    // Quotes in the SID are doubled.
                    String SQLSyntax = "Select * From Races where SID = '" + (SID ?? "").Replace("'", "''") + "' LIMIT 1";
                    DataTable racedt = new DataTable();
                    racedt = cnndb.GetSQLiteDataTable(SQLSyntax);
                    // Only the first matching row is used, and the LIMIT 1 keeps it to one.
                    if (racedt.Rows.Count > 0)
                    {
                        WebClient client = new WebClient();
                        client.Encoding = Encoding.UTF8;
                        System.Collections.Specialized.NameValueCollection parameters = new System.Collections.Specialized.NameValueCollection();

                        // Race writes go to FrontAPI, not the FrontAPI_R endpoint used by the
                        // pigeon sync.
                        string sURI = Sys.FrontAPI;
                        parameters["act"] = "races_insert";
                        // Each column is sent as its ToString text, so a DBNull value goes as an
                        // empty string. A column the table lacks throws and keeps the task queued.
                        parameters["Season"] = racedt.Rows[0]["Season"].ToString();
                        parameters["RaceName"] = racedt.Rows[0]["RaceName"].ToString();
                        parameters["LiberCode"] = racedt.Rows[0]["LiberCode"].ToString();
                        // Dates and times are sent exactly as stored, with no reformatting, unlike
                        // the pigeon sync's date handling.
                        parameters["LiberDate"] = racedt.Rows[0]["LiberDate"].ToString();
                        parameters["LiberTime"] = racedt.Rows[0]["LiberTime"].ToString();
                        parameters["LiberSite"] = racedt.Rows[0]["LiberSite"].ToString();
                        parameters["EndDate"] = racedt.Rows[0]["EndDate"].ToString();
                        parameters["CutoffDate"] = racedt.Rows[0]["CutoffDate"].ToString();
                        parameters["CutoffTime"] = racedt.Rows[0]["CutoffTime"].ToString();
                        parameters["SunRise"] = racedt.Rows[0]["SunRise"].ToString();
                        parameters["SunSet"] = racedt.Rows[0]["SunSet"].ToString();
                        parameters["CalMode"] = racedt.Rows[0]["CalMode"].ToString();

                        // Coordinates are sent with "." as the decimal mark and no double quotes.
                        // For example, a stored value of 121,5 is sent as "121.5".
                        parameters["Lo"] = racedt.Rows[0]["Lo"].ToString().Replace("'", "'").Replace("\"", "").Replace(",", ".");
                        // La gets the same conversion as Lo: double quotes removed and commas
                        // turned into dots.
                        parameters["La"] = racedt.Rows[0]["La"].ToString().Replace("'", "'").Replace("\"", "").Replace(",", ".");
                        parameters["GPSMode"] = racedt.Rows[0]["GPSMode"].ToString();
                        // FlyDist, MinSpeed and the other numbers are sent as stored. Only Lo and
                        // La get the comma-to-dot conversion.
                        parameters["FlyDist"] = racedt.Rows[0]["FlyDist"].ToString();

                        parameters["FlyUnit"] = racedt.Rows[0]["FlyUnit"].ToString();

                        parameters["MinSpeed"] = racedt.Rows[0]["MinSpeed"].ToString();
                        parameters["RaceCode"] = racedt.Rows[0]["RaceCode"].ToString();
                        parameters["AssociationCode"] = racedt.Rows[0]["AssociationCode"].ToString();
                        parameters["Sysid"] = racedt.Rows[0]["Sysid"].ToString();
                        // SID is taken from the row found by the SID argument. The username field
                        // comes from the row, while Log uses the strusername argument, so the two
                        // can differ.
                        parameters["SID"] = racedt.Rows[0]["SID"].ToString();
                        parameters["username"] = racedt.Rows[0]["username"].ToString();
                        parameters["Sort"] = racedt.Rows[0]["Sort"].ToString();
                        parameters["nomination"] = racedt.Rows[0]["nomination"].ToString();
                        parameters["DeviceNo"] = racedt.Rows[0]["DeviceNo"].ToString();
                        parameters["MarkDeviceTime"] = racedt.Rows[0]["MarkDeviceTime"].ToString();
                        parameters["MarkDeviceTimeZone"] = racedt.Rows[0]["MarkDeviceTimeZone"].ToString();
                        parameters["MarkReaderTime"] = racedt.Rows[0]["MarkReaderTime"].ToString();
                        parameters["DeviceArriveTime"] = racedt.Rows[0]["DeviceArriveTime"].ToString();
                        parameters["ClubArriveTime"] = racedt.Rows[0]["ClubArriveTime"].ToString();
                        parameters["DST"] = racedt.Rows[0]["DST"].ToString();
                        // The Log field is sent as "username|ip".
                        parameters["Log"] = strusername + "|" + strIP;
                        // This sends the file version of the running assembly, read from its file
                        // on disk, so the server can tell which client build made the request.
                        parameters["Version"] = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
                        parameters["FlySpeedStatus"] = racedt.Rows[0]["FlySpeedStatus"].ToString();
                        parameters["MarkList"] = racedt.Rows[0]["MarkList"].ToString();

                        // This blocks until the server replies.
                        byte[] responseBytes = client.UploadValues(sURI, "POST", parameters);
                        string responsebody = Encoding.UTF8.GetString(responseBytes);
                        // An empty body deserializes to null. Then ods.Status throws, the catch
                        // runs and the task stays queued.
                        JSONStatus ods = JsonConvert.DeserializeObject<JSONStatus>(responsebody);
                        // Any status other than "OK", or a failed request or parse, keeps the task
                        // queued so it can be retried.
                        if (ods.Status.Equals("OK"))
                        {
                            // autoinx is an int, so it goes into the SQL unquoted. This removes
                            // only the one task that was replayed.
                            string dSQLSyntax = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(dSQLSyntax);
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        // If the race row is gone, there is nothing to send, so the task is
                        // dropped.
                        string dSQLSyntax = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        // The task is dropped without contacting the server.
                        cnndb.SQLiteInsertUpdateDelete(dSQLSyntax);
                        Application.DoEvents();
                    }
                }
                // This runs whether or not the task was removed.
                Application.DoEvents();
            }
            catch (Exception)
            {
                // A failure still pumps messages but leaves the Tasks row in place.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same flow as insert_races, but with act "races_update". The task is cleared only on "OK"
        /// or when the local race row is missing.
        /// </summary>
        public static void update_races(int intautoinx, string SID, string strusername)
        {
            try
            {
                // An empty SID leaves the task queued untouched, as in insert_races.
                if (SID != "")
                {
                    String strIP = GetIP();
                    // The current local row is read at send time, so edits made after the task was
                    // queued are included.
                    String SQLSyntax = "Select * From Races where SID = '" + (SID ?? "").Replace("'", "''") + "' LIMIT 1";
                    DataTable racedt = new DataTable();
                    racedt = cnndb.GetSQLiteDataTable(SQLSyntax);
                    if (racedt.Rows.Count > 0)
                    {
                        WebClient client = new WebClient();
                        client.Encoding = Encoding.UTF8;
                        System.Collections.Specialized.NameValueCollection parameters = new System.Collections.Specialized.NameValueCollection();

                        string sURI = Sys.FrontAPI;
                        // Only act differs from insert_races. The field set and the encoding are
                        // identical, including the comma-to-dot conversion on Lo and La.
                        parameters["act"] = "races_update";
                        parameters["Season"] = racedt.Rows[0]["Season"].ToString();
                        parameters["RaceName"] = racedt.Rows[0]["RaceName"].ToString();
                        parameters["LiberCode"] = racedt.Rows[0]["LiberCode"].ToString();
                        parameters["LiberDate"] = racedt.Rows[0]["LiberDate"].ToString();
                        parameters["LiberTime"] = racedt.Rows[0]["LiberTime"].ToString();
                        parameters["LiberSite"] = racedt.Rows[0]["LiberSite"].ToString();
                        parameters["EndDate"] = racedt.Rows[0]["EndDate"].ToString();
                        parameters["CutoffDate"] = racedt.Rows[0]["CutoffDate"].ToString();
                        parameters["CutoffTime"] = racedt.Rows[0]["CutoffTime"].ToString();
                        parameters["SunRise"] = racedt.Rows[0]["SunRise"].ToString();
                        parameters["SunSet"] = racedt.Rows[0]["SunSet"].ToString();
                        parameters["CalMode"] = racedt.Rows[0]["CalMode"].ToString();

                        parameters["Lo"] = racedt.Rows[0]["Lo"].ToString().Replace("'", "'").Replace("\"", "").Replace(",", ".");
                        parameters["La"] = racedt.Rows[0]["La"].ToString().Replace("'", "'").Replace("\"", "").Replace(",", ".");
                        parameters["GPSMode"] = racedt.Rows[0]["GPSMode"].ToString();
                        parameters["FlyDist"] = racedt.Rows[0]["FlyDist"].ToString();

                        parameters["FlyUnit"] = racedt.Rows[0]["FlyUnit"].ToString();

                        parameters["MinSpeed"] = racedt.Rows[0]["MinSpeed"].ToString();
                        parameters["RaceCode"] = racedt.Rows[0]["RaceCode"].ToString();
                        parameters["AssociationCode"] = racedt.Rows[0]["AssociationCode"].ToString();
                        parameters["Sysid"] = racedt.Rows[0]["Sysid"].ToString();
                        parameters["SID"] = racedt.Rows[0]["SID"].ToString();
                        parameters["username"] = racedt.Rows[0]["username"].ToString();
                        parameters["Sort"] = racedt.Rows[0]["Sort"].ToString();
                        parameters["nomination"] = racedt.Rows[0]["nomination"].ToString();
                        parameters["DeviceNo"] = racedt.Rows[0]["DeviceNo"].ToString();
                        parameters["MarkDeviceTime"] = racedt.Rows[0]["MarkDeviceTime"].ToString();
                        parameters["MarkDeviceTimeZone"] = racedt.Rows[0]["MarkDeviceTimeZone"].ToString();
                        parameters["MarkReaderTime"] = racedt.Rows[0]["MarkReaderTime"].ToString();
                        parameters["DeviceArriveTime"] = racedt.Rows[0]["DeviceArriveTime"].ToString();
                        parameters["ClubArriveTime"] = racedt.Rows[0]["ClubArriveTime"].ToString();
                        parameters["DST"] = racedt.Rows[0]["DST"].ToString();
                        // Log again carries "username|ip" from the caller's argument and GetIP.
                        parameters["Log"] = strusername + "|" + strIP;
                        parameters["Version"] = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
                        parameters["FlySpeedStatus"] = racedt.Rows[0]["FlySpeedStatus"].ToString();
                        parameters["MarkList"] = racedt.Rows[0]["MarkList"].ToString();

                        // This blocks until the server answers, and a failure throws into the
                        // catch.
                        byte[] responseBytes = client.UploadValues(sURI, "POST", parameters);
                        string responsebody = Encoding.UTF8.GetString(responseBytes);
                        // A null result or missing Status throws into the catch and keeps the task
                        // for a retry.
                        JSONStatus ods = JsonConvert.DeserializeObject<JSONStatus>(responsebody);
                        // Any other status keeps the task for a later retry.
                        if (ods.Status.Equals("OK"))
                        {
                            // Only this task's row is removed, by its integer autoinx.
                            string dSQLSyntax = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(dSQLSyntax);
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        // Without a local race row, nothing is posted and the update task is
                        // discarded.
                        string dSQLSyntax = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(dSQLSyntax);
                        Application.DoEvents();
                    }
                }
                // This runs on every path that did not throw.
                Application.DoEvents();
            }
            catch (Exception)
            {
                // A failure keeps the Tasks row and only pumps messages.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sends a deletion with only the SID. No local Races row is read, so this works after the
        /// race is removed locally.
        /// </summary>
        public static void delete_races(int intautoinx, string SID, string strusername)
        {
            try
            {
                // An empty SID leaves the task queued. No database read happens in this method at
                // all.
                if (SID != "")
                {
                    // The IP feeds only the Log field.
                    String strIP = GetIP();

                    WebClient client = new WebClient();
                    client.Encoding = Encoding.UTF8;
                    System.Collections.Specialized.NameValueCollection parameters = new System.Collections.Specialized.NameValueCollection();

                    string sURI = Sys.FrontAPI;
                    parameters["act"] = "races_delete";

                    // The SID is sent as given, with no quote doubling, because it goes into a
                    // form field rather than SQL text.
                    parameters["SID"] = SID;
                    parameters["Log"] = strusername + "|" + strIP;
                    // The same client version is sent as in insert_races and update_races.
                    parameters["Version"] = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();

                    // This blocks until the server replies, and a network error throws into the
                    // catch.
                    byte[] responseBytes = client.UploadValues(sURI, "POST", parameters);
                    string responsebody = Encoding.UTF8.GetString(responseBytes);
                    JSONStatus ods = JsonConvert.DeserializeObject<JSONStatus>(responsebody);
                    // The task stays queued unless the server answers "OK". A network or JSON
                    // error is swallowed by the catch and also leaves the task queued.
                    if (ods.Status.Equals("OK"))
                    {
                        // The task row is removed only after the server has confirmed the delete
                        // with "OK".
                        string sSQLSyntax = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(sSQLSyntax);
                        Application.DoEvents();
                    }
                }
                // This runs whether or not the task was removed.
                Application.DoEvents();
            }
            catch (Exception)
            {
                // A failure keeps the task queued and only pumps messages.
                Application.DoEvents();
            }
        }
    }
}
