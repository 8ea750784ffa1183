/*
 * Uploads one locally queued loft to the remote API. It reads the Lofts row by SID, posts its
 * fields as lofts_insert to Sys.FrontAPI, and deletes the matching Tasks row when the server
 * answers OK. The request also carries a log value and the program's file version.
 */
using System;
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
        /// The Tasks row is removed on OK, or when no local loft has the SID. Any other status, or
        /// any exception, leaves it queued.
        /// </summary>
        public static void insert_lofts(int intautoinx, string SID, string strusername)
        {
            try
            {
                if (SID != "")
                {
                    // GetIP is called before the lookup, and its result is sent with strusername
                    // in the Log field.
                    string strGetIP = GetIP();
                    string strsql = "Select * From Lofts where SID = '" + EscapeSqlValue(SID) + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strsql);
                    if (dt.Rows.Count > 0)
                    {
                        WebClient client = new WebClient();
                        client.Encoding = Encoding.UTF8;

                        NameValueCollection parameters = new NameValueCollection();
                        //Convert the content to be sent to a form
                        string url = Sys.FrontAPI;
                        parameters["act"] = "lofts_insert";
                        parameters["LoftName"] = dt.Rows[0]["LoftName"].ToString();
                        parameters["LoftNo"] = dt.Rows[0]["LoftNo"].ToString();
                        parameters["Street"] = dt.Rows[0]["Street"].ToString();
                        parameters["Country"] = dt.Rows[0]["Country"].ToString();
                        parameters["City"] = dt.Rows[0]["City"].ToString();
                        parameters["PostCode"] = dt.Rows[0]["PostCode"].ToString();
                        parameters["Tel"] = dt.Rows[0]["Tel"].ToString();
                        parameters["Email"] = dt.Rows[0]["Email"].ToString();
                        // Lo and La get single quotes doubled, double-quote characters removed and
                        // commas changed to dots. For example, 121,5 becomes 121.5.
                        parameters["Lo"] = dt.Rows[0]["Lo"].ToString().Replace("'", "''").Replace(Convert.ToChar(34).ToString(), "").Replace(",", ".");
                        parameters["La"] = dt.Rows[0]["La"].ToString().Replace("'", "''").Replace(Convert.ToChar(34).ToString(), "").Replace(",", ".");
                        parameters["Notes"] = dt.Rows[0]["Notes"].ToString();
                        parameters["Sysid"] = dt.Rows[0]["Sysid"].ToString();
                        parameters["SID"] = dt.Rows[0]["SID"].ToString();
                        // The Log field has the form user|ip, built from the caller's username and
                        // the GetIP result.
                        parameters["Log"] = strusername + "|" + strGetIP;
                        // The file version of the running assembly is sent with each insert.
                        parameters["Version"] = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
                        string url2 = "act=lofts_insert&LoftName="+dt.Rows[0]["LoftName"]+"&LoftNo="+dt.Rows[0]["LoftNo"]+"&Street="+ dt.Rows[0]["Street"]+ "&Country=" + dt.Rows[0]["Country"]+ "&City=" + dt.Rows[0]["City"]+ "&PostCode=" + dt.Rows[0]["PostCode"]+ "&Tel=" + dt.Rows[0]["Tel"]+ "&Email=" + dt.Rows[0]["Email"]+ "&Lo=" + dt.Rows[0]["Lo"]+ "&La=" + dt.Rows[0]["La"]+ "&Notes=" + dt.Rows[0]["Notes"]+ "&Sysid=" + dt.Rows[0]["Sysid"]+ "&SID=" + dt.Rows[0]["SID"]+ "";
                        byte[] response =
                        client.UploadValues(url, "POST", parameters);

                        string result = Encoding.UTF8.GetString(response);
                        JSONStatus json = JsonConvert.DeserializeObject<JSONStatus>(result);

                        // Only OK clears the task, so a loft the server rejects stays queued.
                        if (json.Status.Equals("OK"))
                        {
                            string strdelsql = "Delete From Tasks where autoinx = " + intautoinx.ToString();
                            cnndb.SQLiteInsertUpdateDelete(strdelsql);
                            Application.DoEvents();
                        }
                    }
                    else {
                        // A missing local loft makes the insert obsolete, so the task is removed
                        // without contacting the server.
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
    }
}
