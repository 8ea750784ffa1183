/*
 * Moves queued changes from the local SQLite Tasks table to the server and downloads server data
 * back, using row id 1 of Sys for the account and club settings. The merge methods split each
 * task's Cmd on '|' into command, table and payload. They pass these, with the task's autoinx and
 * often the Sys username, to the matching sub routine; the batch variant groups a leading run of
 * same-prefix tasks into one call. The download methods resolve a username, then run one sub sync
 * routine on a worker thread chosen by the aa code while the caller pumps window messages.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Specialized;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Text;
using System.Net;
using System.Diagnostics;

namespace BrivaRen
{
    class Sync
    {
        /// <summary>
        /// Volatile, so a write on one thread is seen by reads on other threads without a lock;
        /// nothing in this class reads or writes it.
        /// </summary>
        public static volatile bool IsPaused = false;

        /// <summary>
        /// Shape of the races_username reply: JsonConvert maps the top-level Data array onto this
        /// list, and the list stays null when the reply has no Data key.
        /// </summary>
        public class JSONRacesUsername
        {
            public List<JSONRacesUsername_List> Data { get; set; }
        }

        /// <summary>
        /// One element of that Data array; username is the only key that is read.
        /// </summary>
        public class JSONRacesUsername_List
        {
            public string username { get; set; }
        }

        /// <summary>
        /// Shared by DownloadBackgroundTask4 and the worker threads it starts, so it holds whatever
        /// the latest call resolved. In LOFT mode only an aa of 1 sets it, and calls with other
        /// codes reuse that value.
        /// </summary>
        private static string sync_username;
        /// <summary>
        /// Runs the one queued task whose autoinx matches the argument. The object parameter
        /// matches ParameterizedThreadStart, and its text form must parse as a long, e.g. a boxed
        /// 42 or the string "42"; anything else, or null, returns before the database is read.
        /// </summary>
        public static void MergeBackgroundTask(Object intautoinx)
        {
            long autoinxValue;
            if (intautoinx == null || !long.TryParse(intautoinx.ToString(), out autoinxValue))
            {
                return;
            }
            // autoinx is the key, so LIMIT 1 leaves at most one row and the loop below runs at
            // most once.
            string SQL = "Select * From Tasks where autoinx = " + autoinxValue + " Order by autoinx LIMIT 1";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(SQL);
            // A null table or an empty result ends the call with no action.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Row id 1 of Sys holds the account name. If it is missing or empty, no
                    // handler is called and this method leaves the queue untouched.
                    string SQL1 = "Select * From Sys where id = 1";
                    string sys_username = "";
                    DataTable dtSys = cnndb.GetSQLiteDataTable(SQL1);
                    if (dtSys.Rows.Count > 0)
                    {
                        sys_username = dtSys.Rows[0]["username"].ToString();
                    }

                    if (sys_username != "")
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            //task任務命令內容
                            string[] cArray = dt.Rows[i]["Cmd"].ToString().Split('|');

                            //命令種類判斷                        
                            switch (cArray[0]) //Command
                            {
                                // Cmd has the form Command|Table|payload, e.g. "Insert|Colors|..."
                                // gives cArray[0] "Insert", cArray[1] "Colors" and cArray[2] as
                                // the payload passed on. Names are compared exactly and are
                                // case-sensitive, so an unknown command or table calls nothing.
                                case "Insert":
                                    {
                                        if (cArray[1] == "Colors")
                                        {
                                            // Every handler gets the task's autoinx, read from row
                                            // 0 (the only row the query can return) and converted
                                            // with Convert.ToInt32.
                                            sub.insert_colors((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "LiberSites")
                                        {
                                            sub.insert_libersites((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Feeds")
                                        {
                                            sub.insert_feeds((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Lofts")
                                        {
                                            // Inserts into Lofts, Pigeons, Races, Markeds,
                                            // Markeds1, Results and Members also get the Sys
                                            // username; Colors, LiberSites, Feeds and Devices do
                                            // not.
                                            sub.insert_lofts((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Pigeons")
                                        {
                                            sub.insert_pigeons((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Races")
                                        {
                                            sub.insert_races((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Markeds")
                                        {
                                            sub.insert_Markeds((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Markeds1")
                                        {
                                            // Markeds1 is the only case that reads a fourth field:
                                            // cArray[2] and cArray[3] both go to
                                            // replicate_markeds1, so its Cmd needs at least four
                                            // parts, e.g. Insert|Markeds1|a|b.
                                            sub.replicate_markeds1((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], cArray[3], sys_username);
                                        }
                                        if (cArray[1] == "Results")
                                        {
                                            sub.insert_results((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Devices")
                                        {
                                            sub.insert_devices((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Members")
                                        {
                                            sub.insert_loftmembers((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                    }
                                    break;
                                // Update passes the username only for Lofts, Pigeons and Races, a
                                // smaller set than Insert.
                                case "Update":
                                    {
                                        if (cArray[1] == "Colors")
                                        {
                                            sub.update_colors((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "LiberSites")
                                        {
                                            sub.update_libersites((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Feeds")
                                        {
                                            sub.update_feeds((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Lofts")
                                        {
                                            sub.update_lofts((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        // Pigeons and Pigeons1 share one handler, and the table
                                        // name itself is passed on, so update_pigeons receives
                                        // which of the two the task named.
                                        if (cArray[1].Equals("Pigeons") || cArray[1].Equals("Pigeons1"))
                                        {
                                            sub.update_pigeons((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], cArray[1], sys_username);
                                        }
                                        if (cArray[1] == "Races")
                                        {
                                            sub.update_races((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Markeds")
                                        {
                                            sub.update_markeds((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Results")
                                        {
                                            sub.update_results((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Devices")
                                        {
                                            sub.update_devices((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Members")
                                        {
                                            sub.update_loftmembers((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                    }
                                    break;
                                // Delete passes the username for the same three tables as Update:
                                // Lofts, Pigeons and Races.
                                case "Delete":
                                    {
                                        if (cArray[1] == "Colors")
                                        {
                                            sub.delete_colors((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "LiberSites")
                                        {
                                            sub.delete_libersites((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Feeds")
                                        {
                                            sub.delete_feeds((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Lofts")
                                        {
                                            sub.delete_lofts((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Pigeons")
                                        {
                                            sub.delete_pigeons((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Races")
                                        {
                                            sub.delete_races((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2], sys_username);
                                        }
                                        if (cArray[1] == "Markeds")
                                        {
                                            sub.delete_markeds((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Results")
                                        {
                                            sub.delete_results((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Devices")
                                        {
                                            sub.delete_devices((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                        if (cArray[1] == "Members")
                                        {
                                            sub.delete_loftmembers((Convert.ToInt32(dt.Rows[0]["autoinx"].ToString())), cArray[2]);
                                        }
                                    }
                                    break;
                            }
                            // Pumps pending window messages after the task, so a form that calls
                            // this on the UI thread keeps responding.
                            Application.DoEvents();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Dispatches up to 100 queued tasks in one call, but only the unbroken run at the head of
        /// the queue whose Cmd starts with cmdstart. It returns how many tasks were collected, or 0
        /// when the queue is empty, Sys has no username, or the oldest task has another prefix.
        /// </summary>
        public static int MergeBackgroundTask_batch(string cmdstart)
        {
            int cnt = 100; //100筆
            int resultcnt = 0;
            // Ordering by autoinx starts the run at the lowest autoinx, so tasks are batched in
            // key order.
            string SQL = "Select * From Tasks where 1=1 Order by autoinx limit " + cnt;
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(SQL);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    string SQL1 = "Select * From Sys where id = 1";
                    string sys_username = "";
                    DataTable dtSys = cnndb.GetSQLiteDataTable(SQL1);
                    if (dtSys.Rows.Count > 0)
                    {
                        sys_username = dtSys.Rows[0]["username"].ToString();
                    }

                    if (sys_username != "")
                    {
                        List<string> xauto_list = new List<string>();
                        List<string> xcmd_list = new List<string>();
                        // 批次上傳
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            //task任務命令內容
                            string xcmdbuf = dt.Rows[i]["Cmd"].ToString();
                            // The first task with another prefix ends the batch, and later
                            // matching tasks wait for another call. Example: tasks 5
                            // Insert|Markeds|x, 6 Insert|Markeds|y and 7 Update|Markeds|z with
                            // cmdstart "Insert|Markeds|" collect autoinx ["5","6"] and payloads
                            // ["x","y"], and the call returns 2.
                            if (!xcmdbuf.StartsWith(cmdstart))
                            {
                                break;
                            }
                            string[] cArray = xcmdbuf.Split('|');
                            xauto_list.Add(dt.Rows[i]["autoinx"].ToString());
                            // Only the third field is kept. For both handled prefixes, each of
                            // which holds two '|', this is the text after the prefix up to any
                            // further '|'.
                            xcmd_list.Add(cArray[2]);
                        }
                        if (xauto_list.Count > 0)
                        {
                            // The count is set before the switch, so a cmdstart other than the two
                            // handled prefixes still returns the number of matching tasks without
                            // calling any handler.
                            resultcnt = xauto_list.Count;
                            
                            switch (cmdstart)
                            {
                                // The two arrays are index-aligned: element k of the autoinx array
                                // belongs to element k of the payload array.
                                case "Insert|Markeds|":
                                    {
                                        sub.insert_Markeds_batch(xauto_list.ToArray(), xcmd_list.ToArray(), sys_username);
                                    }
                                    break;
                                case "Update|Markeds|":
                                    {
                                        sub.update_Markeds_batch(xauto_list.ToArray(), xcmd_list.ToArray(), sys_username);
                                    }
                                    break;
                            }
                        }

                        // Messages are pumped once per batch here, not once per task.
                        Application.DoEvents();
                    }
                }
            }
            return resultcnt;
        }


        /// <summary>
        /// Downloads one kind of server data, chosen by aa, after function.PingTest() succeeds; if
        /// the test fails, nothing happens. aa must be a boxed int, because aa.Equals(1) and the
        /// switch's aa as Int32? both fail for other types, such as a boxed long 1.
        /// </summary>
        public static void DownloadBackgroundTask4(Object sys_ClubNo, Object aa)
        {
            if (function.PingTest())
            {
                Application.DoEvents();
                string sys_ClubName = "";
                string sys_AssociationCode = "";
                string sysLoftno = "";
                string sys_ClockMode = "";
                string SQL = "";
                // Club number, association code and clock mode come from Sys row id 1; with no
                // such row they stay empty and the switch below still runs.
                SQL = "Select * From Sys where id = 1";
                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(SQL);
                if (dt.Rows.Count > 0)
                {
                    sys_ClubName = dt.Rows[0]["ClubNo"].ToString();
                    sys_AssociationCode = dt.Rows[0]["AssociationCode"].ToString();
                    sys_ClockMode = dt.Rows[0]["ClockMode"].ToString();
                    // In LOFT mode the loft number is read and the sync username can come from the
                    // server; in any other mode it is taken from Sys.
                    if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
                    {
                        sysLoftno = dt.Rows[0]["LoftNo"].ToString();
                        // Only the races download, aa of 1, makes the server lookup.
                        if (aa.Equals(1))
                        {
                            string responsebody = "";
                            WebClient webClient = new WebClient();
                            webClient.Encoding = System.Text.Encoding.UTF8;
                            NameValueCollection formData = new NameValueCollection();
                            // Sends a form-encoded POST of act=races_username, with Sysid set to
                            // the ClubNo value, to Sys.FrontAPI and reads the reply as UTF-8 JSON.
                            formData["act"] = "races_username";
                            formData["Sysid"] = sys_ClubName;
                            byte[] responsebytes = webClient.UploadValues(BrivaRen.Sys.FrontAPI, "POST", formData);
                            responsebody = System.Text.Encoding.UTF8.GetString(responsebytes);

                            // A reply that is not valid JSON makes JsonConvert throw, so the
                            // method ends before any worker starts.
                            Sync.JSONRacesUsername jJSONScores = JsonConvert.DeserializeObject<Sync.JSONRacesUsername>(responsebody);
                            if (jJSONScores.Data != null)
                            {
                                // Each element overwrites the field, so the last username in Data
                                // is the one used; e.g. Data [a, b] leaves b.
                                for (int i = 0; i < jJSONScores.Data.Count; i++)
                                {
                                    sync_username = jJSONScores.Data[i].username.ToString();
                                }
                            }
                            else
                            {
                                // A reply without Data sets the name to an empty string instead of
                                // keeping an earlier one.
                                sync_username = "";
                            }
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        // Outside LOFT mode the Sys username replaces any value set by an earlier
                        // server lookup.
                        sync_username = dt.Rows[0]["username"].ToString();
                    }
                    Application.DoEvents();
                }

                // Codes 0 to 9 each start one sub routine on a new thread; any other value, or an
                // aa that is not an int, does nothing.
                switch (aa as Int32?)
                {
                    case 0:
                        {
                            // The delegate captures sys_ClubNo and sysLoftno, so the worker sees
                            // the values read above.
                            System.Threading.Thread t = new System.Threading.Thread(delegate()
                            {
                                sub.sync_pigeons3(sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t.Start();
                            // The caller blocks until the worker stops, waking every 100 ms to
                            // pump window messages, so one call runs exactly one download from
                            // start to finish.
                            while (!(t.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 1:
                        {
                            System.Threading.Thread t2 = new System.Threading.Thread(delegate()
                            {
                                // Races read the shared sync_username field when the worker runs,
                                // not a copy taken at this point.
                                sub.sync_races3(sync_username.ToString());
                            });
                            t2.Start();
                            while (!(t2.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 2:
                        {
                            System.Threading.Thread t3 = new System.Threading.Thread(delegate()
                            {
                                // Markeds also read sync_username, which in LOFT mode changes only
                                // when a call with aa of 1 runs.
                                sub.sync_markeds4(sync_username.ToString(), sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t3.Start();
                            while (!(t3.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 3:
                        {
                            System.Threading.Thread t4 = new System.Threading.Thread(delegate()
                            {
                                sub.sync_results3(sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t4.Start();
                            while (!(t4.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 4:
                        {
                            // Colors, LiberSites, Feeds and Members use ParameterizedThreadStart:
                            // the club number string is passed through Start instead of a closure.
                            System.Threading.Thread t5 = new System.Threading.Thread(sub.sync_colors3);
                            t5.Start(sys_ClubNo.ToString());
                            while (!(t5.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 5:
                        {
                            System.Threading.Thread t6 = new System.Threading.Thread(sub.sync_libersites3);
                            t6.Start(sys_ClubNo.ToString());
                            while (!(t6.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 6:
                        {
                            System.Threading.Thread t7 = new System.Threading.Thread(sub.sync_feeds3);
                            t7.Start(sys_ClubNo.ToString());
                            while (!(t7.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 7:
                        {
                            System.Threading.Thread t8 = new System.Threading.Thread(delegate()
                            {
                                sub.sync_lofts3(sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t8.Start();
                            while (!(t8.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    // Members are downloaded only outside LOFT mode and when the clock mode is
                    // neither V8 nor SellaLor. Otherwise the case does nothing.
                    case 8:
                        {
                            //if LOFT SellaLor
                            if (!Properties.Settings.Default.rulevalue.Equals("LOFT") && !sys_ClockMode.Equals("V8") && !sys_ClockMode.Equals("SellaLor"))
                            {
                                System.Threading.Thread t9 = new System.Threading.Thread(sub.sync_loftmembers);
                                t9.Start(sys_ClubNo.ToString());
                                while (!(t9.ThreadState == System.Threading.ThreadState.Stopped))
                                {
                                    System.Threading.Thread.Sleep(100);
                                    Application.DoEvents();
                                }
                            }
                        }
                        break;
                    case 9:
                        {
                            System.Threading.Thread t10 = new System.Threading.Thread(delegate()
                            {
                                sub.sync_devices3(sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t10.Start();
                            while (!(t10.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;

                }
            }



        }

        /// <summary>
        /// Same dispatch as DownloadBackgroundTask4, with three differences. The username is a
        /// local variable, not the static field. It starts as the Sys username in every mode and is
        /// replaced only when the LOFT lookup returns Data. Codes 2 and 3 have no case, so they do
        /// nothing.
        /// </summary>
        public static void DownloadBackgroundTaskL(Object sys_ClubNo, Object aa)
        {
            // Shadows the static sync_username, so this method neither reads nor changes the value
            // that DownloadBackgroundTask4 shares.
            string sync_username = "";
            if (function.PingTest())
            {
                Application.DoEvents();
                string sys_ClubName = "";
                string sys_AssociationCode = "";
                string sysLoftno = "";
                string sys_ClockMode = "";
                string SQL = "";

                SQL = "Select * From Sys where id = 1";
                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(SQL);
                if (dt.Rows.Count > 0)
                {
                    sys_ClubName = dt.Rows[0]["ClubNo"].ToString();
                    sys_AssociationCode = dt.Rows[0]["AssociationCode"].ToString();
                    // Set before the LOFT check, so a lookup whose reply has null Data keeps the
                    // Sys username.
                    sync_username = dt.Rows[0]["username"].ToString();
                    sys_ClockMode = dt.Rows[0]["ClockMode"].ToString();
                    if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
                    {
                        sysLoftno = dt.Rows[0]["LoftNo"].ToString();//大管理的用戶編號
                        if (aa.Equals(1))
                        {
                            string responsebody = "";

                            WebClient webClient = new WebClient();
                            webClient.Encoding = System.Text.Encoding.UTF8;
                            NameValueCollection formData = new NameValueCollection();
                            formData["act"] = "races_username";
                            formData["Sysid"] = sys_ClubName;
                            byte[] responsebytes = webClient.UploadValues(BrivaRen.Sys.FrontAPI, "POST", formData);
                            responsebody = System.Text.Encoding.UTF8.GetString(responsebytes);

                            Sync.JSONRacesUsername jJSONScores = JsonConvert.DeserializeObject<Sync.JSONRacesUsername>(responsebody);
                            if (jJSONScores.Data != null)
                            {
                                for (int i = 0; i < jJSONScores.Data.Count; i++)
                                {
                                    // The last element wins, as in DownloadBackgroundTask4.
                                    sync_username = jJSONScores.Data[i].username.ToString();
                                }
                            }
                            Application.DoEvents();
                        }
                    }
                    Application.DoEvents();
                }

                // Codes 0, 1 and 4 to 9 are handled; 2 and 3 match no case and nothing is
                // downloaded.
                switch (aa as Int32?)
                {
                    case 0:
                        {
                            System.Threading.Thread t = new System.Threading.Thread(delegate()
                            {
                                sub.sync_pigeons3(sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t.Start();
                            while (!(t.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 1:
                        {
                            System.Threading.Thread t2 = new System.Threading.Thread(delegate()
                            {
                                // The closure captures the local sync_username, so the worker gets
                                // the value resolved in this call.
                                sub.sync_races3(sync_username.ToString());
                            });
                            t2.Start();
                            while (!(t2.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 4:
                        {
                            System.Threading.Thread t5 = new System.Threading.Thread(sub.sync_colors3);
                            t5.Start(sys_ClubNo.ToString());
                            while (!(t5.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 5:
                        {
                            System.Threading.Thread t6 = new System.Threading.Thread(sub.sync_libersites3);
                            t6.Start(sys_ClubNo.ToString());
                            while (!(t6.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 6:
                        {
                            System.Threading.Thread t7 = new System.Threading.Thread(sub.sync_feeds3);
                            t7.Start(sys_ClubNo.ToString());
                            while (!(t7.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 7:
                        {
                            System.Threading.Thread t8 = new System.Threading.Thread(delegate()
                            {
                                sub.sync_lofts3(sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t8.Start();
                            while (!(t8.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                    case 8:
                        {
                            //if LOFT SellaLor
                            if (!Properties.Settings.Default.rulevalue.Equals("LOFT") && !sys_ClockMode.Equals("V8") && !sys_ClockMode.Equals("SellaLor"))
                            {
                                System.Threading.Thread t9 = new System.Threading.Thread(sub.sync_loftmembers);
                                t9.Start(sys_ClubNo.ToString());
                                while (!(t9.ThreadState == System.Threading.ThreadState.Stopped))
                                {
                                    System.Threading.Thread.Sleep(100);
                                    Application.DoEvents();
                                }
                            }
                        }
                        break;
                    case 9:
                        {
                            System.Threading.Thread t10 = new System.Threading.Thread(delegate()
                            {
                                sub.sync_devices3(sys_ClubNo.ToString(), sysLoftno.ToString());
                            });
                            t10.Start();
                            while (!(t10.ThreadState == System.Threading.ThreadState.Stopped))
                            {
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Service endpoints, from the settings in BrivaRen.exe.config. FrontAPI is used for the
    /// username lookup here, FrontAPI_B is the batch endpoint, and FrontAPI_R serves the lists.
    /// </summary>
    class Sys
    {
        /// <summary>
        /// Static initializers run once, when Sys is first used, so a setting changed later in the
        /// process does not reach these fields.
        /// </summary>
        public static string FrontAPI = Properties.Settings.Default.FrontAPI;
        public static string FrontAPI_B = Properties.Settings.Default.FrontAPI_B;
        public static string FrontAPI_R = Properties.Settings.Default.FrontAPI_R;
    }
}
