/*
 * Downloads pigeon records from a V10 clock device and saves them into the local SQLite Pigeons
 * table. On load, the form reads the Sys settings, subscribes port_whenGetNew_V10 to the device
 * and asks for the record count. Each reply is handled through Invoke on the UI thread, and the
 * device's completed-method flag picks the next step: the count, then records starting from how
 * many are already buffered, then DownloadPigeon. A 500 ms timer counts ticks since the last reply
 * and, on timeout, offers a retry that first re-checks the device identity. Raw reply lines
 * collect in a hidden list box, which DownloadPigeon reparses to insert or update rows by PRingNo
 * and queue sync tasks before refreshing the owner form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using V10_;

namespace BrivaRen.Pigeon
{
    public class frmDownloadV10 : Form
    {
        /// <summary>
        /// Device connection shared by every request and by the reply handler; it is created in
        /// frmDownload_Load, so no request may run before the form has loaded.
        /// </summary>
        DeviceV10 _DeviceV10;

        /// <summary>
        /// Filled from the DevInfoGet10 reply and read by DevInfoV10_Confirm; Req_DevInfoGet10
        /// resets it before asking again.
        /// </summary>
        public DeviceV10.DevInfoGet10_Params _DeviceV10Info;

        /// <summary>
        /// Loft number and device id are public so they can be set before loading;
        /// DevInfoV10_Confirm compares them with the device's reply, and ploftNum is written into
        /// every saved row.
        /// </summary>
        public string ploftNum;
        public string pdeviceId;
        /// <summary>
        /// Number of timer ticks since the last device reply; the reply handler resets it to 0, and
        /// timer1_Tick times out once it passes DeviceV10.tCountMax.
        /// </summary>
        public int tCountV10 = 0;

        /// <summary>
        /// Settings copied from row id 1 of the Sys table by loadSys; if that row is missing they
        /// stay null.
        /// </summary>
        string sysClockCOM;
        string sysReaderCOM;
        string sysClockMode;
        string sysAssociationCode;
        string sysClubNo;
        string sysSMode;
        string sysUsername;

        public frmDownloadV10()
        {
            InitializeComponent();
        }

        private void frmDownload_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            loadSys();
            // Pumps pending UI messages before the device object is created and the first request
            // goes out.
            Application.DoEvents();
            _DeviceV10 = new DeviceV10();
            // Removing the handler before adding it keeps a single subscription, because delegate
            // removal matches on target and method.
            _DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            _DeviceV10.whenGetNew += new WhenGetNew(port_whenGetNew_V10);

            timer10.Interval = 500;
            // Starts the chain with the count request; the reply arrives through
            // port_whenGetNew_V10.
            Req_PigeonCount10();
        }

        private void loadSys() //讀取系統時鐘狀況
        {
            string sqlstr = "";
            sqlstr = "Select * From Sys where id = 1;";
            DataTable dt = new DataTable();
            // Only the first row is used, so any extra rows returned are ignored.
            dt = cnndb.GetSQLiteDataTable(sqlstr);
            if (dt.Rows.Count > 0)
            {
                sysAssociationCode = dt.Rows[0]["AssociationCode"].ToString();
                sysClockCOM = dt.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM = dt.Rows[0]["ReaderCOM"].ToString();
                sysClockMode = dt.Rows[0]["ClockMode"].ToString();
                sysClubNo = dt.Rows[0]["ClubNo"].ToString();
                sysSMode = dt.Rows[0]["SMode"].ToString();
                sysUsername = dt.Rows[0]["username"].ToString();
            }
        }

        /// <summary>
        /// Runs for each message the device raises; the real work is in DisplayHL7 so that controls
        /// are only touched on the UI thread.
        /// </summary>
        private void port_whenGetNew_V10()
        {
            WhenGetNew DisplayHL7 = delegate ()
            {
                // Any reply counts as activity, so the timeout counter starts over here.
                tCountV10 = 0;
                txtResult.AppendText(_DeviceV10.buff + "\r\n");
                // _DeviceV10.buff is expected to hold one JSON object with method, params and
                // result members; JObject.Parse throws on anything else.
                JObject jsonResult = JObject.Parse(_DeviceV10.buff);
                string method = (string)jsonResult["method"];
                JToken jsonData = jsonResult["params"];
                if (function.ResultFail(jsonResult))
                {
                    // Failure replies go to DeviceV10_Result_result, which shows a message and
                    // closes the form, so the step switches below are skipped.
                    DeviceV10_Result_result(method, (string)jsonResult["result"]);
                }
                else
                {
                    switch (method)
                    {
                        case "DevInfoGet10":
                            _DeviceV10Info = jsonData.ToObject<DeviceV10.DevInfoGet10_Params>();
                            break;
                        case "PigeonCount10":
                            // The count arrives as a JSON value; Convert.ToInt32 below needs it to
                            // be numeric text.
                            string num = ((object)jsonData["num"]).ToString();
                            labPigeonTotal.Text = num;
                            progressBar1.Minimum = 0;
                            // The bar covers two phases of equal length: receiving records fills
                            // the first half, saving them fills the second. For example, num 100
                            // gives Maximum 200.
                            progressBar1.Maximum = Convert.ToInt32(num) * 2;
                            break;
                        case "PigeonRecords10":
                            if (jsonData != null)
                            {
                                // The whole reply line is kept, not just params, so DownloadPigeon
                                // can deserialize it again; the list count doubles as the number
                                // received so far.
                                lsbPigeon.Items.Add(_DeviceV10.buff);
                                progressBar1.Value = lsbPigeon.Items.Count;
                                lblNow.Text = lsbPigeon.Items.Count.ToString();
                            }
                            break;
                    }

                    // This switch runs after the method switch above, so labPigeonTotal already
                    // holds the new count when Req_PigeonRecords10 reads it.
                    switch (_DeviceV10.method_Success)
                    {
                        case DeviceV10.Method.Method_DevInfoGet:
                            function.ExecuteDelayed(this, () => DevInfoV10_Confirm(_DeviceV10Info), 10);
                            break;
                        case DeviceV10.Method.Method_PigeonCount:
                            // The next records request starts at the number of records already
                            // buffered.
                            Req_PigeonRecords10(lsbPigeon.Items.Count);
                            break;
                        case DeviceV10.Method.Method_PigeonRecords:
                            // The timer is stopped before saving starts, so a long save cannot
                            // trigger the timeout dialog.
                            timer10.Enabled = false;
                            function.ExecuteDelayed(this, () => DownloadPigeon(), 10);
                            break;
                    }
                }
            }; // DisplayHL7
            try
            {
                // DisplayHL7 runs only through Invoke, which happens when this handler is raised
                // off the UI thread.
                if (InvokeRequired)
                    Invoke(DisplayHL7);
            }
            catch (Exception)
            {
                ;
            }
        }

        //10.請求下載鴿子數量
        private void Req_PigeonCount10()
        {
            // The request text returned by the device object is logged to the hidden protocol box,
            // and the timer starts watching for a reply.
            txtProtocol.AppendText(_DeviceV10.V10_PigeonCount(sysClockCOM, true, "log") + "\r\n");
            timer10.Enabled = true;
        }
        //11.下載鴿子資料
        private void Req_PigeonRecords10(int Pigeonitem)
        {
            // The start index must not exceed the total shown in labPigeonTotal; once it does, no
            // further request is sent. The label must already hold a number, because its initial
            // "--" would make Convert.ToInt32 throw.
            if (Pigeonitem <= Convert.ToInt32(labPigeonTotal.Text))
            {
                // The record index is sent as text along with the fixed argument "9999".
                txtProtocol.AppendText(_DeviceV10.V10_GetPigeonRecords(sysClockCOM, false, Pigeonitem.ToString(), "9999") + "\r\n");
            }
        }
        //12.下載結果
        private void btnDownloadPigeon_Click(object sender, System.EventArgs e)
        {
            Req_PigeonCount10();
        }

        /// <summary>
        /// Used for the retry after a timeout; it subscribes the handler again because
        /// DeviceV10Close removed it.
        /// </summary>
        private void Req_DevInfoGet10()
        {
            _DeviceV10Info = new DeviceV10.DevInfoGet10_Params();
            _DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            _DeviceV10.whenGetNew += new WhenGetNew(port_whenGetNew_V10);

            string raw;
            // The raw request text comes back through the out parameter, not as a return value.
            _DeviceV10.V10_DevInfoGet(sysClockCOM, true, out raw, true);
            txtProtocol.AppendText(raw + "\r\n");
            timer10.Enabled = true;
        }

        //4 Device information comfirm
        private void DevInfoV10_Confirm(DeviceV10.DevInfoGet10_Params devInfo)
        {
            timer10.Enabled = false;
            // The download goes ahead only when device number, Sysid and loft number all match
            // this form's pdeviceId, club number and ploftNum; any mismatch cancels and closes the
            // form.
            if (devInfo.DeviceNo != pdeviceId || devInfo.Sysid != sysClubNo || devInfo.LoftNo != ploftNum)
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV10_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnCancel_Click(this, EventArgs.Empty);
            }
            else Req_PigeonCount10();   //請求下載鴿子數量。9.請求下載鴿子數量
        }
        //4 timer 時間響應。
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is turned off at the start of every tick and on again only in the waiting
            // branch, so ticks never overlap with the dialog below.
            timer10.Enabled = false;
            // With no reply, the counter goes from 0 up to tCountMax + 1 over tCountMax + 1 ticks,
            // and the next tick times out, which is about (tCountMax + 2) × 500 ms.
            if (tCountV10 <= DeviceV10.tCountMax)
            {
                tCountV10++;
                if (Cursor != Cursors.WaitCursor)
                    Cursor = Cursors.WaitCursor;
                timer10.Enabled = true;//若沒有設定的話timer會一直啟動
            }
            else
            {
                tCountV10 = 0;
                // The device is closed before asking, so a late reply cannot arrive while the
                // dialog is open.
                DeviceV10Close();
                DialogResult M1 = MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV10_Continue_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (M1 == DialogResult.Yes)
                {
                    // Yes restarts through a device-info check rather than the count request, and
                    // DevInfoV10_Confirm resumes the count request after checking the device.
                    Req_DevInfoGet10();
                }
                else
                {
                    // The owner must be a frmPigeon, or this cast throws; its data is reloaded
                    // before this form closes.
                    frmPigeon objfrmPigeon = (frmPigeon)Owner;
                    objfrmPigeon.loadData();
                    Close();
                }
            }
        }

        /// <summary>
        /// Shared teardown for the timeout path: it unsubscribes, disconnects and restores the
        /// cursor that the timer set to WaitCursor.
        /// </summary>
        private void DeviceV10Close()
        {
            _DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            _DeviceV10.DisconnectDevice(false);
            Cursor = Cursors.Default;
        }

        //1000+-筆,test data
        private void TEST_LoadPigeon()
        {
            // Reads a local text file with one raw record line per row into the same list box that
            // DownloadPigeon processes.
            string path = "PigeonData_L.txt";
            lsbPigeon.Items.Clear();
            FileStream stream = new FileStream(path, FileMode.Open);
            StreamReader reader = new StreamReader(stream);
            string buf;
            while ((buf = reader.ReadLine()) != null)
            {
                lsbPigeon.Items.Add(buf);
            }
            // Scrolls the list to the last loaded line.
            lsbPigeon.TopIndex = lsbPigeon.Items.Count - 1;
            reader.Close();
        }

        private void DownloadPigeon()
        {
            // These columns are written on insert but left out of updates, so an existing row
            // keeps its SID, Sysid and range numbers.
            string[] NonUpdateKeys = new string[] { "Sysid", "SID", "UnderNo", "UpperNo" };

            for (int i = 0; i < lsbPigeon.Items.Count; i++)
            {
                // Second half of the progress bar: with a total of 100, record i = 99 gives Value
                // 199 out of Maximum 200.
                progressBar1.Value = Convert.ToInt32(labPigeonTotal.Text) + i;
                string SaveData = "Y";
                string DelimiterNoAdd;
                string TattooNoAdd;
                string regNummer;
                string codetmp = "";
                // Each buffered line is deserialized as a full PigeonRecords10 message and only
                // its params are used.
                DeviceV10.PigeonRecords10_Params stu = JsonConvert.DeserializeObject<DeviceV10.PigeonRecords10>(lsbPigeon.Items[i].ToString()).@params;
                // Ring numbers with two or fewer characters left after CleanInput are skipped, and
                // so is a null ring number, which CleanInput turns into an empty string.
                if (CleanInput(stu.PRingNo).ToString().Length > 2)
                {
                    // A Code of "0" is stored as an empty code; any other code is kept only if
                    // function.IsExists_Code returns false.
                    if (stu.Code != "0")
                    {
                        if (function.IsExists_Code(stu.PRingNo, ploftNum, stu.Code))
                        {
                            //same PRingNo and same Code with different Loft
                            //ignore、
                            SaveData = "N";
                        }
                        else
                        {
                            codetmp = stu.Code;
                        }
                    }

                    if (SaveData.Equals("Y"))
                    {
                        // Splits the ring number into the two separators and the registration
                        // number; when GetDelimiters finds no separators, all three outputs are
                        // empty strings.
                        GetDelimiters(stu.PRingNo, sysAssociationCode, stu.BirthYear, out TattooNoAdd, out DelimiterNoAdd, out regNummer);//分析兩個分隔符號
                        var pigeonObj = new Dictionary<string, object>
                        {
                            { "AssociationCode",sysAssociationCode },
                            { "RingNo",stu.RingNo },
                            { "ColorCode",stu.ColorCode },
                            { "Sex",stu.Sex },
                            { "BirthYear",stu.BirthYear },
                            { "UID", stu.UID},
                            { "RegNumber",regNummer },
                            { "LoftNo", ploftNum },
                            { "Delimiter1",TattooNoAdd},
                            { "Delimiter2",DelimiterNoAdd },
                            { "YearMode", stu.YearMode },
                            { "Feed",stu.Feed },
                            { "NOM", stu.NOM },
                            { "Code", codetmp},
                            { "PRingNo", stu.PRingNo },
                            { "Sysid", sysClubNo },
                            { "SID", MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString())},
                            { "UnderNo", regNummer },
                            { "UpperNo", regNummer }
                        };
                        // The same dictionary serves as the SQL parameter set, with each column
                        // name prefixed by @ to match the placeholders built below.
                        var parameters = pigeonObj.ToDictionary(item => "@" + item.Key, item => (object)item.Value);

                        string sqlstr0 = "Select * From Pigeons where PRingNo = '" + parameters["@PRingNo"]?.ToString().Replace("'", "''") + "' LIMIT 1";
                        DataTable dt = new DataTable();
                        dt = cnndb.GetSQLiteDataTable(sqlstr0);
                        if (dt.Rows.Count > 0)
                        {
                            // Builds one "Column=@Column" pair for each key not in NonUpdateKeys,
                            // for example "AssociationCode=@AssociationCode, RingNo=@RingNo, …".
                            string setClause = string.Join(", ", pigeonObj.Keys.Where(k => !NonUpdateKeys.Contains(k)).Select(key => $"{key}=@{key}"));
                            string sqlstr = $"Update Pigeons Set {setClause}, UpdateDate=strftime('%Y/%m/%d %H:%M:%S','now','localtime') where PRingNo=@PRingNo";
                            cnndb.SQLiteInsertUpdateDelete_1(sqlstr, parameters);
                            // The sync task uses the SID of the row already stored, because
                            // updates never change SID.
                            sub.AddTask("Update", "Pigeons", dt.Rows[0]["SID"].ToString());
                        }
                        else
                        {
                            string keys = string.Join(", ", pigeonObj.Keys);
                            string values = string.Join(", ", pigeonObj.Keys.Select(key => "@" + key));
                            // New rows get CreateDate and BuildDate from SQLite's local time in
                            // yyyy/mm/dd hh:mm:ss form.
                            string sqlstr = $"Insert Into Pigeons ({keys}, CreateDate, BuildDate) Values ({values}, strftime('%Y/%m/%d %H:%M:%S','now','localtime'), strftime('%Y/%m/%d %H:%M:%S','now','localtime'))";
                            cnndb.SQLiteInsertUpdateDelete_1(sqlstr, parameters);
                            sub.AddTask("Insert", "Pigeons", pigeonObj["SID"].ToString());
                        }
                    }
                    // Every tenth record lets the UI repaint; skipped short ring numbers do not
                    // reach this line.
                    if (i % 10 == 0) Application.DoEvents();
                }
            }
            // Records the club, loft and device after all rows are processed, then refreshes the
            // owner, which must be a frmPigeon.
            sub.AddDevice(sysClubNo, ploftNum, pdeviceId);

            frmPigeon objfrmPigeon = (frmPigeon)Owner;
            objfrmPigeon.loadData();
            Close();
        }

        /// <summary>
        /// 移除字串中特殊符號、英文
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns>Cleaned string.</returns>
        private static string CleanInput(string strIn)
        {
            // Replace invalid characters with empty strings.
            try
            {
                // Removes uppercase A–Z, '@' and '-', while lowercase letters, digits and '_'
                // stay; for example "TW-2023-12345" becomes "202312345".
                return Regex.Replace(strIn, @"[ABCDEFGHIJKLMNOPQRSTUVWXYZ\@\-]", "");
            }
            catch (Exception)
            {
                // A null input makes Regex.Replace throw ArgumentNullException, so null comes back
                // as an empty string.
                return String.Empty;
            }
        }

        /// <summary>
        /// 偵測位數
        /// </summary>
        public void GetDelimiters(string strPRingNo, string strAssocCode, string strYear, out string strDelimiter1, out string strDelimiter2, out string strRegNum)
        {
            strDelimiter1 = "";
            strDelimiter2 = "";
            strRegNum = "";
            string at = strPRingNo.Trim();
            // Only '-' and '_' count as separators; with none, or with more than two, every output
            // stays empty.
            int dash = at.Count(c => c == '-');
            int uscore = at.Count(c => c == '_');
            if (dash == 0 && uscore == 0)
            {
                return; //沒有使用分隔
            }
            if (dash + uscore > 2)
            {
                return; //分隔數量異常，超過2個
            }
            strAssocCode = strAssocCode ?? "";
            strYear = strYear ?? "";
            string regnum = strPRingNo.ToString().Trim();
            // The registration number is what remains after removing the association code and year
            // text, then passing it through CleanInput: "TW-2023-12345" with "TW" and "2023" gives
            // "--12345", and then "12345".
            if (strAssocCode != "") regnum = regnum.Replace(strAssocCode, "");
            if (strYear != "") regnum = regnum.Replace(strYear, "");
            strRegNum = CleanInput(regnum);
            //執行分析
            if (strRegNum != "")//使用字首
            {
                // An empty association code or year passes this test, because Contains("") is
                // always true.
                if (strPRingNo.ToString().Trim().Contains(strAssocCode) && strPRingNo.ToString().Trim().Contains(strYear))
                {//兩個都存在分析字符
                    //Delimiter2
                    int iStart = strPRingNo.Trim().IndexOf(strYear);
                    int iEnd = strYear.ToString().Length;
                    // For "TW-2023-12345", iStart is 3, so Substring(7) is "-12345", and removing
                    // "12345" leaves "-".
                    strDelimiter2 = strPRingNo.Substring(iStart + iEnd).Replace(strRegNum, "");
                    //Delimiter1
                    int iStart1 = strPRingNo.Trim().IndexOf(strAssocCode);
                    int iEnd1 = strAssocCode.ToString().Length;
                    // Continuing the example, Substring(2) is "-2023-12345", and removing
                    // "2023-12345" (the text from the year on) leaves "-".
                    strDelimiter1 = strPRingNo.Substring(iStart1 + iEnd1).Replace(strPRingNo.Substring(iStart), "");
                }
                else
                {
                    if (strPRingNo.ToString().Trim().Contains(strYear)) //沒有 AssocCode
                    {
                        //Delimiter2
                        int iStart = strPRingNo.Trim().IndexOf(strYear);
                        int iEnd = strYear.ToString().Length;
                        strDelimiter2 = strPRingNo.Substring(iStart + iEnd).Replace(strRegNum, "");
                        // Without an association code, Delimiter1 is whatever comes before the
                        // year.
                        strDelimiter1 = strPRingNo.Replace(strPRingNo.Substring(iStart), "");
                    }
                    else //Delimiter2
                    {
                        strDelimiter2 = regnum.Replace(strRegNum, "");
                    }
                }
            }
            else //沒有使用字首
            {
                // With no digits left, Delimiter2 takes all of regnum, and the filter below keeps
                // only its separators.
                strDelimiter2 = regnum;
            }

            //清除後方的代碼
            strDelimiter1 = new string(strDelimiter1.Where(c => c == '-' || c == '_').ToArray());
            strDelimiter2 = new string(strDelimiter2.Where(c => c == '-' || c == '_').ToArray());
        }

        /// <summary>
        /// Looks up a color code by its exact name, doubling single quotes so they fit in the SQL
        /// literal; returns "" when no row matches.
        /// </summary>
        private string Select_Colors(string ColorName) //抓出帶入的單顏色字串
        {
            string sqlstr;
            sqlstr = "Select * From Colors where ColorName = '" + ColorName?.Replace("'", "''") + "';";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(sqlstr);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0]["ColorCode"].ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Maps a failure result code to a localized message: "1", "2" and "3" each have their own
        /// text, while "4" and "5" share one. Any other code shows nothing, and every path ends by
        /// cancelling and closing the form.
        /// </summary>
        private void DeviceV10_Result_result(string Method, string Result)
        {
            timer10.Enabled = false;
            string ver = "V10.1.0.0";
            switch (Result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV10_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV10_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "3":
                    // The supported-version text is formatted with ver.
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV10_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmDownloadV10_Support_Version", this), ver), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case "4":
                case "5"://Device Error
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV10_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
            btnCancel_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stops the timer before unsubscribing and disconnecting, so no tick or reply runs against
        /// a closed device; Close then raises FormClosing.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            timer10.Enabled = false;
            _DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            _DeviceV10.DisconnectDevice(false);
            Close();
        }

        /// <summary>
        /// Every close path comes through here, which restarts the owner's sync; the owner must be
        /// a frmPigeon.
        /// </summary>
        private void frmDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.DoEvents();
            frmPigeon objfrmPigeon = (frmPigeon)Owner;
            objfrmPigeon.startSync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the borderless 680 × 240 form with its title, progress labels, progress bar and
        /// buttons. The record list and the two log text boxes are created hidden, so they act only
        /// as buffers, and the timer's Tick is wired to timer1_Tick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDownloadV10));
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.progressBar1 = new ProgressBar();
            this.labPigeonTotal = new Label();
            this.label16 = new Label();
            this.label2 = new Label();
            this.lblNow = new Label();
            this.btnCancel = new Button();
            this.lsbPigeon = new ListBox();
            this.txtResult = new TextBox();
            this.txtProtocol = new TextBox();
            this.btnDownloadPigeon = new Button();
            this.timer10 = new Timer(this.components);
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Arial", 16.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(366, 79);
            this.label1.Name = "label1";
            this.label1.Size = new Size(182, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Download Pigeon";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrivaRen.Properties.Resources.download;
            this.pictureBox1.Location = new Point(51, 41);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(220, 156);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(332, 164);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(297, 33);
            this.progressBar1.TabIndex = 2;
            // 
            // labPigeonTotal
            // 
            this.labPigeonTotal.AutoSize = true;
            this.labPigeonTotal.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labPigeonTotal.ForeColor = Color.White;
            this.labPigeonTotal.Location = new Point(565, 128);
            this.labPigeonTotal.Margin = new Padding(4, 0, 4, 0);
            this.labPigeonTotal.Name = "labPigeonTotal";
            this.labPigeonTotal.Size = new Size(18, 18);
            this.labPigeonTotal.TabIndex = 31;
            this.labPigeonTotal.Text = "--";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = Color.White;
            this.label16.Location = new Point(349, 128);
            this.label16.Margin = new Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new Size(41, 18);
            this.label16.TabIndex = 30;
            this.label16.Text = "total:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(507, 128);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(12, 18);
            this.label2.TabIndex = 32;
            this.label2.Text = "/";
            // 
            // lblNow
            // 
            this.lblNow.AutoSize = true;
            this.lblNow.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblNow.ForeColor = Color.White;
            this.lblNow.Location = new Point(447, 128);
            this.lblNow.Margin = new Padding(4, 0, 4, 0);
            this.lblNow.Name = "lblNow";
            this.lblNow.Size = new Size(18, 18);
            this.lblNow.TabIndex = 33;
            this.lblNow.Text = "--";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new Point(570, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(98, 38);
            this.btnCancel.TabIndex = 34;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // lsbPigeon
            // 
            this.lsbPigeon.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lsbPigeon.FormattingEnabled = true;
            this.lsbPigeon.HorizontalExtent = 1200;
            this.lsbPigeon.HorizontalScrollbar = true;
            this.lsbPigeon.ItemHeight = 15;
            this.lsbPigeon.Location = new Point(12, 62);
            this.lsbPigeon.Margin = new Padding(3, 2, 3, 2);
            this.lsbPigeon.Name = "lsbPigeon";
            this.lsbPigeon.ScrollAlwaysVisible = true;
            this.lsbPigeon.Size = new Size(226, 139);
            this.lsbPigeon.TabIndex = 86;
            this.lsbPigeon.UseWaitCursor = true;
            this.lsbPigeon.Visible = false;
            // 
            // txtResult
            // 
            this.txtResult.BorderStyle = BorderStyle.FixedSingle;
            this.txtResult.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtResult.Location = new Point(245, 164);
            this.txtResult.Margin = new Padding(4, 3, 4, 3);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ScrollBars = ScrollBars.Vertical;
            this.txtResult.Size = new Size(262, 62);
            this.txtResult.TabIndex = 88;
            this.txtResult.Visible = false;
            // 
            // txtProtocol
            // 
            this.txtProtocol.BorderStyle = BorderStyle.FixedSingle;
            this.txtProtocol.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtProtocol.Location = new Point(245, 27);
            this.txtProtocol.Margin = new Padding(4, 3, 4, 3);
            this.txtProtocol.Multiline = true;
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.ScrollBars = ScrollBars.Vertical;
            this.txtProtocol.Size = new Size(262, 84);
            this.txtProtocol.TabIndex = 87;
            this.txtProtocol.Visible = false;
            // 
            // btnDownloadPigeon
            // 
            this.btnDownloadPigeon.BackColor = Color.Transparent;
            this.btnDownloadPigeon.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadPigeon.Location = new Point(545, 203);
            this.btnDownloadPigeon.Name = "btnDownloadPigeon";
            this.btnDownloadPigeon.Size = new Size(123, 33);
            this.btnDownloadPigeon.TabIndex = 89;
            this.btnDownloadPigeon.Text = "Download";
            this.btnDownloadPigeon.UseVisualStyleBackColor = false;
            this.btnDownloadPigeon.Click += new EventHandler(this.btnDownloadPigeon_Click);
            // 
            // timer10
            // 
            this.timer10.Tick += new EventHandler(this.timer1_Tick);
            // 
            // frmDownloadV10
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(28, 91, 175);
            this.ClientSize = new Size(680, 240);
            this.Controls.Add(this.btnDownloadPigeon);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtProtocol);
            this.Controls.Add(this.lsbPigeon);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblNow);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labPigeonTotal);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDownloadV10";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Download Pigeon";
            this.FormClosing += new FormClosingEventHandler(this.frmDownload_FormClosing);
            this.Load += new EventHandler(this.frmDownload_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;
        private PictureBox pictureBox1;
        private ProgressBar progressBar1;
        private Label labPigeonTotal;
        private Label label16;
        private Label label2;
        private Label lblNow;
        private Button btnCancel;
        /// <summary>
        /// Hidden holder of raw reply lines; its item count is both the next records start index
        /// and the first-half progress value.
        /// </summary>
        private ListBox lsbPigeon;
        private TextBox txtResult;
        private TextBox txtProtocol;
        private Button btnDownloadPigeon;
        private Timer timer10;
        private IContainer components = null;

        /// <summary>
        /// Column set for a stored pigeon row, with one string property per column written by
        /// DownloadPigeon.
        /// </summary>
        public class Pigeon_Params
        {
            /// <summary>
            /// Maximum length per property; nameof keeps each key equal to its property name, so
            /// renaming a property also renames its key.
            /// </summary>
            public static readonly Dictionary<string, int> V10LengthRules = new Dictionary<string, int>
            {
                { nameof(AssociationCode), 50 } ,
                { nameof(RingNo), 50 },
                { nameof(ColorCode), 50 },
                { nameof(Sex), 50 },
                { nameof(BirthYear), 50 },
                { nameof(UID), 50 },
                { nameof(RegNumber), 50 },
                { nameof(LoftNo), 50 },
                { nameof(Delimiter1), 50 },
                { nameof(Delimiter2), 50 },
                { nameof(YearMode), 50 },
                { nameof(Feed), 50 },
                { nameof(NOM), 45 },
                { nameof(Code), 45 },

                { nameof(PRingNo), 50 },
                { nameof(Sysid), 45 },
                { nameof(SID), 50 },     //ramdom MD5
                { nameof(UnderNo), 50 },
                { nameof(UpperNo), 50 },
            };

#pragma warning disable IDE1006 // 命名样式
            public string AssociationCode { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string RingNo { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string ColorCode { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string Sex { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string BirthYear { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string UID { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string RegNumber { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string LoftNo { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string Delimiter1 { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string Delimiter2 { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string YearMode { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string Feed { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string NOM { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string Code { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string PRingNo { get; set; }//GD設備編號
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string Sysid { get; set; }//協會編號
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string SID { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string UnderNo { get; set; }
#pragma warning restore IDE1006 // 命名样式
#pragma warning disable IDE1006 // 命名样式
            public string UpperNo { get; set; }
#pragma warning restore IDE1006 // 命名样式
        }
    }
}
