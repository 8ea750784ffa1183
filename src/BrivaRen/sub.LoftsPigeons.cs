/*
 * Pushes queued loft and pigeon changes to a remote web API, and pulls the server's loft list back
 * into the local Lofts table through cnndb. Each push method gets the autoinx of a Tasks row and a
 * record SID. Update and insert read the current local row, while deletes send only the SID. Each
 * posts form fields with an act name, a Log of user name and address, and the running file
 * version. The Tasks row is deleted only when the JSON reply has Status "OK", so a rejected or
 * failed send leaves the task queued. sync_lofts3 works the other way: it updates, inserts and
 * prunes local lofts to match the server.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Dynamic;
using System.Reflection;
using System.Data;
using System.Linq;
using System.Xml.XPath;
using System.Data.OleDb;
using System.Data.SqlClient;
using Newtonsoft.Json;


namespace BrivaRen
{
    partial class sub
    {
        
        /* Lofts START */
        public static void update_lofts(int intautoinx, string SID, string strusername)
        {
            // Sends the current local Lofts row for SID as a lofts_update, then clears task
            // intautoinx from Tasks. The task row is removed in two cases only: the server answers
            // Status "OK", or no local row exists, leaving nothing to send. Any other reply, or
            // any exception such as a network failure or a reply that does not parse into
            // JSONStatus, leaves the task in place. An empty SID does nothing.
            try
            {
                //Update
                if (SID != "")
                {
                    string addr = GetIP();
                    // The SID is placed in the SQL text with each single quote doubled, so a SID
                    // of ab'c is matched as 'ab''c'. LIMIT 1 means at most one row is read and
                    // sent.
                    string sqlstr = "Select * From Lofts where SID = '" + SID.Replace("'", "''") + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(sqlstr);
                    if (dt.Rows.Count > 0)
                    {
                        WebClient webClient = new WebClient();
                        webClient.Encoding = Encoding.UTF8;
                        var data = new NameValueCollection();
                        string APIUrlandFunctions = Sys.FrontAPI;
                        data["act"] = "lofts_update";
                        data["LoftName"] = dt.Rows[0]["LoftName"].ToString();
                        data["LoftNo"] = dt.Rows[0]["LoftNo"].ToString();
                        data["Street"] = dt.Rows[0]["Street"].ToString();
                        data["Country"] = dt.Rows[0]["Country"].ToString();
                        data["City"] = dt.Rows[0]["City"].ToString();
                        data["PostCode"] = dt.Rows[0]["PostCode"].ToString();
                        data["Tel"] = dt.Rows[0]["Tel"].ToString();
                        data["Email"] = dt.Rows[0]["Email"].ToString();
                        // Coordinates are normalised before sending: single quotes are doubled,
                        // double quotes are dropped and a comma decimal separator becomes a point,
                        // so a stored Lo of 12,345 is posted as 12.345.
                        data["Lo"] = dt.Rows[0]["Lo"].ToString().Replace("'", "''").Replace("\"", "").Replace(",", ".");
                        data["La"] = dt.Rows[0]["La"].ToString().Replace("'", "''").Replace("\"", "").Replace(",", ".");
                        data["Notes"] = dt.Rows[0]["Notes"].ToString();
                        data["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                        data["SID"] = dt.Rows[0]["SID"].ToString();
                        // Log joins the user name and the result of GetIP with a pipe, giving
                        // name|address.
                        data["Log"] = strusername + "|" + addr;
                        // Version is the file version of the running assembly, read from its file
                        // on every call.
                        data["Version"] = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
                        // UploadValues sends the collection as a form-encoded POST and blocks
                        // until the reply arrives; a failed request throws and lands in the catch.
                        var response = webClient.UploadValues(APIUrlandFunctions, "POST", data);
                        string responseInString = Encoding.UTF8.GetString(response);
                        var json = JsonConvert.DeserializeObject<JSONStatus>(responseInString);
                        // Only an exact, case-sensitive Status of OK counts as accepted.
                        if (json.Status.Equals("OK"))
                        {
                            string strUpdate = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strUpdate);
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        // With no local row, the update task is dropped instead of being retried.
                        string strDelete = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strDelete);
                        Application.DoEvents();
                    }
                }
                // DoEvents lets the Windows Forms message loop handle pending input between these
                // blocking steps.
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                // The error is discarded; the task row stays in Tasks because its delete was never
                // reached.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Asks the API to delete the loft with this SID. It does not read the local Lofts row; it
        /// posts the SID as given, with Log and Version, so it works whether or not a local row
        /// still exists. The task row is removed on an OK reply and kept otherwise, and exceptions
        /// are swallowed.
        /// </summary>
        public static void delete_lofts(int intautoinx, string SID, string strusername)
        {
            try
            {
                //Delete
                if (SID != "")
                {
                    string addr = GetIP();
                    WebClient webClient = new WebClient();
                    webClient.Encoding = Encoding.UTF8;
                    var data = new NameValueCollection();
                    string APIUrlandFunctions = Sys.FrontAPI;
                    data["act"] = "lofts_delete";
                    data["SID"] = SID;
                    data["Log"] = strusername + "|" + addr;
                    data["Version"] = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
                    var response = webClient.UploadValues(APIUrlandFunctions, "POST", data);
                    string responseInString = Encoding.UTF8.GetString(response);
                    var json = JsonConvert.DeserializeObject<JSONStatus>(responseInString);
                    if (json.Status.Equals("OK"))
                    {
                        string strUpdate = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strUpdate);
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
        /* Loft END */

        
        /* Lofts.. START */
        public static void sync_lofts3(object strSysid, object strLoftno)
        {
            // Downloads the lofts for strSysid from FrontAPI_R and mirrors them into the local
            // Lofts table. Server rows are updated or inserted, rows that rtn.HasTask reports are
            // skipped, and local rows whose SID is not kept are deleted. A non-empty strLoftno
            // keeps only server rows with that exact loftno. An empty reply writes nothing, and
            // any exception ends the sync silently.
            try
            {
                // SIDList collects the SIDs to keep. It passes through GetTasklist and is replaced
                // by the list that call returns. At the end, every local loft whose SID is not in
                // it is deleted.
                List<string> SIDList = new List<string>();
                WebClient webClient = new WebClient();
                webClient.Encoding = Encoding.UTF8;
                var data = new NameValueCollection();
                string APIUrlandFunctions = Sys.FrontAPI_R;
                data["act"] = "lofts";
                data["Sysid"] = strSysid.ToString();
                var response = webClient.UploadValues(APIUrlandFunctions, "POST", data);
                string responseInString = Encoding.UTF8.GetString(response);
                if (responseInString.Length > 0)
                {
                    var json = JsonConvert.DeserializeObject<JSONLofts>(responseInString);
                    //GET LOFT NO DATA ONLY
                    if (strLoftno.ToString() != "" && json.Data != null)
                    {
                        // The filter runs before the count check below, so with a loft number
                        // given the compared count is the number of matching server rows, not all
                        // of them.
                        json.Data = json.Data.Where(x => x.loftno == strLoftno.ToString()).ToList();
                    }
                    if (json.Data != null)
                    {
                        //CHECK COUNT
                        string strCount = "Select * From Lofts";
                        DataTable dtCount = cnndb.GetSQLiteDataTable(strCount);
                        // Reconciliation runs only when the local row count differs from the
                        // server count, or when the rulevalue setting is exactly LOFT. With equal
                        // counts and another rule, changed field values are not pulled in. For
                        // example, 3 local rows and 3 server rows with one renamed loft leave the
                        // local name as it was.
                        if (dtCount.Rows.Count != json.Data.Count || (BrivaRen.Properties.Settings.Default.rulevalue.Equals("LOFT")))
                        {
                            string sqlstr = "";
                            string strValue = "";
                            // Each server row's SID is added to the keep list before the
                            // pending-task check, so a row skipped by continue is still spared by
                            // the cleanup delete at the end.
                            for (int i = 0; i < json.Data.Count; i++)
                            {
                                SIDList.Add(json.Data[i].sid.ToString());
                                // GetTasklist is called once per server row with the growing list,
                                // and its returned sidlist replaces SIDList, so whatever it adds
                                // or removes carries into the next iteration.
                                TaskResult rtn = GetTasklist("Lofts", SIDList);
                                SIDList = rtn.sidlist;

                                string strSQLCheck = "Select * From Lofts where SID = '" + json.Data[i].sid.ToString().Replace("'", "''") + "'";
                                // A row with a queued change stays as it is locally until its task is sent.
                                if (rtn.HasTask(json.Data[i].sid)) continue;
                                strSQLCheck += " LIMIT 1";
                                DataTable dt = new DataTable();
                                dt = cnndb.GetSQLiteDataTable(strSQLCheck);
                                if (dt.Rows.Count > 0)
                                {
                                    // The update uses a template whose @@str...@ placeholders are
                                    // replaced one by one. Each value has its single quotes
                                    // doubled so it stays inside its quoted SQL literal.
                                    string updsqlstr = "Update Lofts Set LoftName='@@strLoftName@', LoftNo='@@strLoftNo@', Street='@@strStreet@', Country='@@strCountry@', PostCode='@@strPostCode@', Tel='@@strTel@', Email='@@strEmail@', Lo='@@strLo@', La='@@strLa@', Notes='@@strNotes@', City='@@strCity@', BuildDate='@@strBuildDate@', UpdateDate='@@strUpdateDate@' where SID = '" + json.Data[i].sid.ToString().Replace("'", "''") + "'";
                                    updsqlstr = updsqlstr.Replace("@@strLoftName@", json.Data[i].loftname.ToString().Replace("'", "''"));
                                    updsqlstr = updsqlstr.Replace("@@strLoftNo@", json.Data[i].loftno.ToString().Replace("'", "''"));
                                    updsqlstr = updsqlstr.Replace("@@strStreet@", json.Data[i].street.ToString().Replace("'", "''"));
                                    updsqlstr = updsqlstr.Replace("@@strCountry@", json.Data[i].country.ToString().Replace("'", "''"));
                                    updsqlstr = updsqlstr.Replace("@@strPostCode@", json.Data[i].postcode.ToString().Replace("'", "''"));
                                    updsqlstr = updsqlstr.Replace("@@strTel@", json.Data[i].tel.ToString().Replace("'", "''"));
                                    updsqlstr = updsqlstr.Replace("@@strEmail@", json.Data[i].email.ToString().Replace("'", "''"));
                                    // For Lo and La, doubled quotes are first collapsed and then
                                    // doubled again, so a value that arrives already escaped is
                                    // not escaped twice. For example, x''y becomes x'y and then
                                    // x''y, the same result as for x'y.
                                    updsqlstr = updsqlstr.Replace("@@strLo@", json.Data[i].lo.ToString().Replace("''", "'").Replace("'", "''"));
                                    updsqlstr = updsqlstr.Replace("@@strLa@", json.Data[i].la.ToString().Replace("''", "'").Replace("'", "''"));
                                    // Only city, builddate and updatedate are checked for null. If
                                    // any other field used here is null, its ToString call throws
                                    // and the outer catch ends the whole sync.
                                    updsqlstr = updsqlstr.Replace("@@strNotes@", json.Data[i].notes.ToString().Replace("'", "''"));
                                    //City
                                    if (json.Data[i].city != null)
                                    {
                                        updsqlstr = updsqlstr.Replace("@@strCity@", json.Data[i].city.ToString().Replace("'", "''"));
                                    } else {
                                        // With a null city, "City=" and then "'@@strCity@', " are
                                        // removed. This drops both the assignment and its trailing
                                        // comma, so Notes is followed directly by BuildDate.
                                        updsqlstr = updsqlstr.Replace("City=", "");
                                        updsqlstr = updsqlstr.Replace("'@@strCity@', ", "");
                                    }
                                    //BuildDate
                                    if (json.Data[i].builddate != null)
                                    {
                                        updsqlstr = updsqlstr.Replace("@@strBuildDate@", json.Data[i].builddate.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        // BuildDate uses the same removal as City; because
                                        // UpdateDate follows it, the comma after its placeholder
                                        // goes with it.
                                        updsqlstr = updsqlstr.Replace("BuildDate=", "");
                                        updsqlstr = updsqlstr.Replace("'@@strBuildDate@', ", "");
                                    }
                                    //UpdateDate
                                    if (json.Data[i].updatedate != null)
                                    {
                                        updsqlstr = updsqlstr.Replace("@@strUpdateDate@", json.Data[i].updatedate.ToString().Replace("'", "''"));
                                    }
                                    else
                                    {
                                        // UpdateDate is the last assignment, so the comma before
                                        // it is removed. Traced with city, builddate and
                                        // updatedate all null, the SET part shrinks step by step
                                        // to Notes='n' where SID = ..., with no dangling comma.
                                        updsqlstr = updsqlstr.Replace("UpdateDate=", "");
                                        updsqlstr = updsqlstr.Replace(", '@@strUpdateDate@'", "");
                                    }
                                    
                                    cnndb.SQLiteInsertUpdateDelete(updsqlstr);
                                }
                                else
                                {
                                    // New rows are batched: sqlstr holds the column list and
                                    // strValue accumulates the values, and one SQLiteInsert after
                                    // the loop writes them all. sqlstr stays empty unless at least
                                    // one row is new, which decides whether that batch call runs.
                                    sqlstr = "Insert Into Lofts (LoftName, LoftNo, Street, Country, PostCode, Tel, Email, Lo, La, Notes, Builddate, UpdateDate, Sysid, SID, City)";
                                    // On insert, a missing city or date is stored as an empty
                                    // string, whereas the update path leaves those columns
                                    // unchanged.
                                    string dBuildDate = "";
                                    if (json.Data[i].builddate != null)
                                    {
                                        dBuildDate = json.Data[i].builddate.ToString();
                                    }
                                    string dUpdateDate = "";
                                    if (json.Data[i].updatedate != null)
                                    {
                                        dUpdateDate = json.Data[i].updatedate.ToString();
                                    }
                                    string dCity = "";
                                    if (json.Data[i].city != null)
                                    {
                                        dCity = json.Data[i].city.ToString();
                                    }
                                    // The value order must match the column list in sqlstr one for
                                    // one, with 15 columns and 15 values. Lo and La only have
                                    // doubled quotes collapsed, and the values go to SQLiteInsert
                                    // otherwise as received.
                                    string[] strArr = { json.Data[i].loftname.ToString(), json.Data[i].loftno.ToString(), json.Data[i].street.ToString(), json.Data[i].country.ToString(), json.Data[i].postcode.ToString(), json.Data[i].tel.ToString(), json.Data[i].email.ToString(), json.Data[i].lo.ToString().Replace("''", "'"), json.Data[i].la.ToString().Replace("''", "'"), json.Data[i].notes.ToString(), dBuildDate, dUpdateDate, json.Data[i].sysid.ToString(), json.Data[i].sid.ToString(), dCity };
                                    // Fields are joined with @@,@ and each row ends with @@;@. A
                                    // row beginning with loft name N and number 7 therefore starts
                                    // N@@,@7@@,@ and ends with its City value followed by @@;@,
                                    // and the next row's text follows directly.
                                    for (int j = 0; j < strArr.Length; j++)
                                    {
                                        if (j == strArr.Length - 1)
                                        {
                                            strValue += strArr[j];
                                        }
                                        else
                                        {
                                            strValue += strArr[j] + "@@,@";
                                        }
                                    }
                                    strValue += "@@;@";
                                }
                                Application.DoEvents();
                            }
                            if (sqlstr != "")
                            {
                                cnndb.SQLiteInsert(sqlstr, strValue);
                                Application.DoEvents();
                            }

                            //CHECK OTHER SID
                            SIDList = GetTasklist("Lofts", SIDList).sidlist;
                            // GetTasklist runs once more, so the final keep list includes its
                            // result after the last row.
                            string[] otherarr = SIDList.ToArray();
                            // One DELETE with a NOT IN list of quoted SIDs, quotes doubled. For a
                            // list of A and B the statement is Delete From Lofts where 1=1 and SID
                            // not in('A','B'), with no comma after the last element. With a loftno
                            // filter, local lofts of other numbers are deleted unless GetTasklist
                            // puts their SIDs in the list.
                            string sqlstrDelete = "Delete From Lofts where 1=1 and SID not in(";
                            string innerList = "";
                            for (int i = 0; i < otherarr.Length; i++)
                            {
                                if (i != otherarr.Length - 1)
                                {
                                    innerList += "'" + otherarr[i].Replace("'", "''") + "',";
                                } else {
                                    innerList += "'" + otherarr[i].Replace("'", "''") + "'";
                                }
                            }
                            sqlstrDelete += innerList + ")";
                            cnndb.SQLiteInsertUpdateDelete(sqlstrDelete);
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        // When the reply has no Data, the local table is emptied only if
                        // GetTasklist returns an empty list for the still-empty input; otherwise
                        // nothing is deleted.
                        TaskResult rtn2 = GetTasklist("Lofts", SIDList);
                        SIDList = rtn2.sidlist;
                        if (SIDList.Count == 0)
                        {
                            string sqlstrDelete = "Delete From Lofts where 1=1";
                            cnndb.SQLiteInsertUpdateDelete(sqlstrDelete);
                            Application.DoEvents();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // This runs after the try block, so it happens whether or not the sync failed.
            Application.DoEvents();
        }
        /* Lofts.. END */

        /* Pigeons START */
		
		public static void insert_pigeons(int intautoinx, string SID, string strusername)
		{
			// Sends the local Pigeons row for SID as pigeons_insert. Task intautoinx is removed
			// from Tasks on an OK reply, or at once when no local row exists. On any exception the
			// full exception text is shown in a message box, and the task row stays queued.
			try
			{
				//Insert
				if (SID != "")
				{
					string addr = GetIP();
					string sqlstr = "Select * From Pigeons where SID = '" + SID.Replace("'", "''") + "' LIMIT 1";
					DataTable dt = new DataTable();
					dt = cnndb.GetSQLiteDataTable(sqlstr);
					
					// A null query result skips both the upload and the task removal, so the task
					// stays queued.
					if (dt != null)
					{
                        if (dt.Rows.Count > 0)
                        {
                            WebClient webClient = new WebClient();
                            webClient.Encoding = Encoding.UTF8;
                            var data = new NameValueCollection();
                            string APIUrlandFunctions = Sys.FrontAPI;
                            data["act"] = "pigeons_insert";
                            data["LoftNo"] = dt.Rows[0]["LoftNo"].ToString();
                            data["AssociationCode"] = dt.Rows[0]["AssociationCode"].ToString();
                            data["Delimiter1"] = dt.Rows[0]["Delimiter1"].ToString();
                            data["BirthYear"] = dt.Rows[0]["BirthYear"].ToString();
                            data["YearMode"] = dt.Rows[0]["YearMode"].ToString();
                            data["Delimiter2"] = dt.Rows[0]["Delimiter2"].ToString();
                            data["UnderNo"] = dt.Rows[0]["UnderNo"].ToString();
                            data["UpperNo"] = dt.Rows[0]["UpperNo"].ToString();
                            data["Sex"] = dt.Rows[0]["Sex"].ToString();
                            data["ColorCode"] = dt.Rows[0]["ColorCode"].ToString();
                            data["Comment"] = dt.Rows[0]["Comment"].ToString();
                            // Each date column is sent as text in the yyyy/MM/dd HH:mm:ss form
                            // with a 24-hour clock, or as an empty string when the column is
                            // DBNull. Convert.ToDateTime throws for a value it cannot read as a
                            // date, which ends in the catch.
                            if (dt.Rows[0]["CreateDate"] != DBNull.Value)
                            {
                                data["CreateDate"] = Convert.ToDateTime(dt.Rows[0]["CreateDate"]).ToString("yyyy/MM/dd HH:mm:ss");
                            }
                            else
                            {
                                data["CreateDate"] = "";
                            }

                            if (dt.Rows[0]["AssignDate"] != DBNull.Value)
                            {
                                data["AssignDate"] = Convert.ToDateTime(dt.Rows[0]["AssignDate"]).ToString("yyyy/MM/dd HH:mm:ss");
                            }
                            else
                            {
                                data["AssignDate"] = "";
                            }

                            if (dt.Rows[0]["LastUpdate"] != DBNull.Value)
                            {
                                data["LastUpdate"] = Convert.ToDateTime(dt.Rows[0]["LastUpdate"]).ToString("yyyy/MM/dd HH:mm:ss");
                            }
                            else
                            {
                                data["LastUpdate"] = "";
                            }
                            data["PRingNo"] = dt.Rows[0]["PRingNo"].ToString();
                            data["RingNo"] = dt.Rows[0]["RingNo"].ToString();
                            data["RegNumber"] = dt.Rows[0]["RegNumber"].ToString();
                            data["UID"] = dt.Rows[0]["UID"].ToString();
                            data["Feed"] = dt.Rows[0]["Feed"].ToString();
                            data["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                            data["SID"] = dt.Rows[0]["SID"].ToString();
                            data["NOM"] = dt.Rows[0]["NOM"].ToString();
                            data["Code"] = dt.Rows[0]["Code"].ToString();
                            data["Log"] = strusername + "|" + addr;
                            data["Version"] = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
                            var response = webClient.UploadValues(APIUrlandFunctions, "POST", data);
                            string responseInString = Encoding.UTF8.GetString(response);
                            var json = JsonConvert.DeserializeObject<JSONStatus>(responseInString);
                            if (json.Status.Equals("OK"))
                            {
                                string strUpdate = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                                cnndb.SQLiteInsertUpdateDelete(strUpdate);
                                Application.DoEvents();
                            }
                        }
                        else
                        {
                            string strDelete = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strDelete);
                            Application.DoEvents();
                        }
                    }
				}
				Application.DoEvents();
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.ToString());
				Application.DoEvents();
			}
		}
		
		/// <summary>
		/// Sends the same fields as insert_pigeons with act pigeons_update, and has no null check
		/// on the query result. strMode only decides whether Log is sent: with the value Pigeons it
		/// is, and with any other value the Log key is absent from the post.
		/// </summary>
		public static void update_pigeons(int intautoinx, string SID, string strMode, string strusername)
		{
			try
			{
				//Update
				if (SID != "")
				{
					string addr = GetIP();
					string sqlstr = "Select * From Pigeons where SID = '" + SID.Replace("'", "''") + "' LIMIT 1";
					DataTable dt = new DataTable();
					dt = cnndb.GetSQLiteDataTable(sqlstr);
					if (dt.Rows.Count > 0)
					{
						WebClient webClient = new WebClient();
						webClient.Encoding = Encoding.UTF8;
						var data = new NameValueCollection();
						string APIUrlandFunctions = Sys.FrontAPI;
						data["act"] = "pigeons_update";
						data["LoftNo"] = dt.Rows[0]["LoftNo"].ToString();
						data["AssociationCode"] = dt.Rows[0]["AssociationCode"].ToString();
						data["Delimiter1"] = dt.Rows[0]["Delimiter1"].ToString();
						data["BirthYear"] = dt.Rows[0]["BirthYear"].ToString();
                        data["YearMode"] = dt.Rows[0]["YearMode"].ToString();
						data["Delimiter2"] = dt.Rows[0]["Delimiter2"].ToString();
						data["UnderNo"] = dt.Rows[0]["UnderNo"].ToString();
						data["UpperNo"] = dt.Rows[0]["UpperNo"].ToString();
						data["Sex"] = dt.Rows[0]["Sex"].ToString();
						data["ColorCode"] = dt.Rows[0]["ColorCode"].ToString();
						data["Comment"] = dt.Rows[0]["Comment"].ToString();
						if (dt.Rows[0]["CreateDate"] != DBNull.Value)
						{
							data["CreateDate"] = Convert.ToDateTime(dt.Rows[0]["CreateDate"]).ToString("yyyy/MM/dd HH:mm:ss");
						}
						else
						{
							data["CreateDate"] = "";
						}

                        if (dt.Rows[0]["AssignDate"] != DBNull.Value)
                        {
                            data["AssignDate"] = Convert.ToDateTime(dt.Rows[0]["AssignDate"]).ToString("yyyy/MM/dd HH:mm:ss");
                        }
                        else
                        {
                            data["AssignDate"] = "";
                        }

						if (dt.Rows[0]["LastUpdate"] != DBNull.Value)
						{
							data["LastUpdate"] = Convert.ToDateTime(dt.Rows[0]["LastUpdate"]).ToString("yyyy/MM/dd HH:mm:ss");
						}
						else
						{
							data["LastUpdate"] = "";
						}
						data["PRingNo"] = dt.Rows[0]["PRingNo"].ToString();
						data["RingNo"] = dt.Rows[0]["RingNo"].ToString();
						data["RegNumber"] = dt.Rows[0]["RegNumber"].ToString();
						data["UID"] = dt.Rows[0]["UID"].ToString();
                        data["Feed"] = dt.Rows[0]["Feed"].ToString();
						data["Sysid"] = dt.Rows[0]["Sysid"].ToString();
						data["SID"] = dt.Rows[0]["SID"].ToString();
                        data["NOM"] = dt.Rows[0]["NOM"].ToString();
                        data["Code"] = dt.Rows[0]["Code"].ToString();
						if (strMode == "Pigeons")
						{
							data["Log"] = strusername + "|" + addr;
						}
						data["Version"] = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
						var response = webClient.UploadValues(APIUrlandFunctions, "POST", data);
						string responseInString = Encoding.UTF8.GetString(response);
						var json = JsonConvert.DeserializeObject<JSONStatus>(responseInString);
						if (json.Status.Equals("OK"))
						{
							string strUpdate = "Delete From Tasks where autoinx = " + intautoinx.ToString();
							cnndb.SQLiteInsertUpdateDelete(strUpdate);
							Application.DoEvents();
						}
					}
					else
					{
						string strDelete = "Delete From Tasks where autoinx = " + intautoinx.ToString();
						cnndb.SQLiteInsertUpdateDelete(strDelete);
						Application.DoEvents();
					}
				}
				Application.DoEvents();
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.ToString());
				Application.DoEvents();
			}
		}
		
		/// <summary>
		/// Posts only the SID as pigeons_delete, in the same way delete_lofts does for lofts. The
		/// task row is removed on an OK reply, and errors are swallowed without a message.
		/// </summary>
		public static void delete_pigeons(int intautoinx, string SID, string strusername)
		{
			try
			{
				//Delete
				if (SID != "")
				{
					string addr = GetIP();
					WebClient webClient = new WebClient();
					webClient.Encoding = Encoding.UTF8;
					var data = new NameValueCollection();
					string APIUrlandFunctions = Sys.FrontAPI;
					data["act"] = "pigeons_delete";
					data["SID"] = SID;
					data["Log"] = strusername + "|" + addr;
					data["Version"] = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
					var response = webClient.UploadValues(APIUrlandFunctions, "POST", data);
					string responseInString = Encoding.UTF8.GetString(response);
					var json = JsonConvert.DeserializeObject<JSONStatus>(responseInString);
					if (json.Status.Equals("OK"))
					{
						string strUpdate = "Delete From Tasks where autoinx = " + intautoinx.ToString();
						cnndb.SQLiteInsertUpdateDelete(strUpdate);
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
		
		/* Pigeons END */

	}
}
