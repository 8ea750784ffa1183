/*
 * Talks to a DeviceV9 on the port stored as ClockCOM in the Sys table, collects the pigeon records
 * it sends, and inserts or updates them in the local Pigeons table. On load the form asks the
 * device for its record count. The Download button then asks for device info, checks the reported
 * club and loft codes against sysClubNo and ploftNum, and requests records starting at the number
 * already received. Every device reply arrives through port_whenGetNew, which dispatches on the
 * JSON method and on the device's response text, so each next request is sent from there. timer1
 * is a watchdog for silent devices, and GetPigeon writes the collected records and reports errors
 * to the owning frmPigeon before closing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using V9_;

namespace BrivaRen.Pigeon
{
    public partial class frmDownloadV9 : Form
    {
        /// <summary>
        /// Created in the Load handler; every request and every reply subscription goes through
        /// this one instance.
        /// </summary>
        DeviceV9 _DeviceV9;
        /// <summary>
        /// True from the start of GetDevInfoV9 until a reply is handled; a result code of "3" is
        /// treated as an unsupported-version answer only while this is set.
        /// </summary>
        public bool IsDevInfoGetV9 = false;
        /// <summary>
        /// Set by the watchdog after a timeout so the next successful device check re-requests the
        /// count, and the count reply then starts the record download itself.
        /// </summary>
        public bool IsGetPigeonTotal = false;
        /// <summary>
        /// Counts records that could not be imported across the whole GetPigeon pass; only the
        /// first 10 of their ring names are listed in the message.
        /// </summary>
        int DownloadErrorCount = 0;
        /// <summary>
        /// These fields hold columns of the Sys row with id 1, read once by loadSys; they stay null
        /// if that row is missing.
        /// </summary>
        private String sysClockCOM;
        private String sysReaderCOM;
        private String sysClockMode;
        private String sysAssociationCode;
        private String sysClubNo;
        private String sysSMode;
        private String sysUsername;

        private string chkGetPigeonTotal;
        private string chkDownloadPigeon;
        private int chkorder;
        private int chknum;


        /// <summary>
        /// Filled from the DevInfoGet9 reply (firmware version, club code, loft code) and passed to
        /// ChkDevInfoV9.
        /// </summary>
        public String VersionV9;
        string SysidV9;
        string LoftNoV9;
        /// <summary>
        /// Set by the caller before the form is shown; the device's loftCode must equal it or the
        /// transfer is refused.
        /// </summary>
        public string ploftNum;
        public string pdeviceId;
        public string pwd;
        /// <summary>
        /// Watchdog counter: every reply resets it to 0 and every timer tick adds 1, so it measures
        /// ticks since the last reply.
        /// </summary>
        public int tCount;

        /// <summary>
        /// ListBox item that shows only its text while carrying an id; ToString is what the list
        /// displays.
        /// </summary>
        private class TextItem
        {
            public TextItem(string text, int id)
            {
                this.id = id;
                this.text = text;
            }
            public int id { get; set; }
            public string text { get; set; }
            public override string ToString()
            {
                return text;
            }
        }
        /// <summary>
        /// Property holder with a parameterless constructor, so a JSON serializer can create and
        /// fill it.
        /// </summary>
        public class Result
        {
            public uint id { get; set; }
            public string method { get; set; }
            public uint result { get; set; }
            public Result() { }
        }
        /// <summary>
        /// Property holder with a parameterless constructor, shaped like a record request with
        /// device, loft and race ids, a count and a checksum.
        /// </summary>
        public class Records_Params
        {
            public string deviceid { get; set; }
            public string loftid { get; set; }
            public string raceid { get; set; }
            public ushort arinum { get; set; }
            public string checksum { get; set; }
            public Records_Params() { }
        }

        public frmDownloadV9()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: settings must be loaded before GetPigeonTotal reads sysClockCOM, and
        /// the reply handler must be attached before the first request is sent.
        /// </summary>
        private void frmDownload_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            loadSys();
            Application.DoEvents();

            _DeviceV9 = new DeviceV9();
            // Removing before adding keeps exactly one subscription, so a reply is never handled
            // twice.
            _DeviceV9.whenGetNew -= port_whenGetNew;
            _DeviceV9.whenGetNew += port_whenGetNew;
            // 500 ms per tick; with the check in timer1_Tick this allows about 6 seconds of
            // silence before giving up.
            timer1.Interval = 500;

            GetPigeonTotal();
        }
        private void loadSys()
        {
            string tmpQuery = "";
            tmpQuery = "Select * From Sys where id = 1;";
            System.Data.DataTable dt = new System.Data.DataTable();
            dt = cnndb.GetSQLiteDataTable(tmpQuery);
            // With no Sys row the sys fields stay null, and later requests get a null port name.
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
        /// Raised by DeviceV9 when a reply is in its buff; the work runs through Invoke so controls
        /// are touched on the UI thread.
        /// </summary>
        private void port_whenGetNew()
        {
            
            var message_Invoker = new WhenGetNew(() =>
            {
                // Any reply counts as life from the device and restarts the watchdog.
                tCount = 0;
                txtResult.AppendText(_DeviceV9.buff);
                txtResult.AppendText("\r\n");

                // Check the result of income information firstly
                JObject jResult = JObject.Parse(_DeviceV9.buff);
                // The method field picks how the reply is stored; the second switch below then
                // decides the next step from the device's response text.
                string type = (string)jResult["method"];
                switch (type)
                {
                    case "DevInfoGet9":
                        // Kept for ChkDevInfoV9, which runs once the device reports the info
                        // request complete.
                        VersionV9 = jResult["params"]["FwVer"].ToString();
                        SysidV9 = jResult["params"]["clubCode"].ToString();
                        LoftNoV9 = jResult["params"]["loftCode"].ToString();
                        break;
                    case "PigeonCount9":
                        labPigeonTotal.Text = jResult["params"]["num"].ToString();
                        // The count becomes the progress bar maximum, and each stored record moves
                        // the bar to the list length.
                        progressBar1.Maximum = Convert.ToInt32(jResult["params"]["num"].ToString());
                        break;
                    case "PigeonRecords9":
                        // Records are kept as raw JSON strings; GetPigeon parses them later, and
                        // the list length doubles as the resume position for DownloadPigeon.
                        lsbPigeon.Items.Add(_DeviceV9.buff);
                        progressBar1.Value = lsbPigeon.Items.Count;
                        lblNow.Text = lsbPigeon.Items.Count.ToString();
                        break;
                    case "result9":
                        // "0" means success and is ignored; any other code either ends a pending
                        // info request or is shown as an error.
                        if ((string)jResult["result"] != "0")
                        {
                            // During an info request, code "3" is handled as an old firmware
                            // answer: VersionV9 becomes "3" so ChkDevInfoV9 shows the
                            // not-supported message with a version hint.
                            if (IsDevInfoGetV9 && (string)jResult["result"] == "3")
                            {
                                IsDevInfoGetV9 = false;
                                VersionV9 = (string)jResult["result"];
                                // A one-shot 10 ms timer runs ChkDevInfoV9 after this handler and
                                // its Invoke have returned, so the message box is not shown from
                                // inside the reply callback.
                                Timer t = new Timer();
                                t.Interval = 10;
                                t.Tick += (s, args) =>
                                {
                                    t.Stop();
                                    ChkDevInfoV9(VersionV9, SysidV9, LoftNoV9);
                                };
                                t.Start();
                            }
                            else
                            {
                                // Re-enables the button and stops the watchdog before the error
                                // box is shown; passing "0" as the version selects the plain
                                // message for code "3".
                                OpenButton();
                                DeviceV9_Result_result((string)jResult["result"], "0");
                            }
                        }
                        break;
                }

                // Keep going, if all data are collected.
                switch (_DeviceV9.response)
                {
                    // Count finished: after a timeout recovery the download continues at once,
                    // otherwise the user may now press Download.
                    case "PigeonCount OK ! \r\n":
                        timer1.Enabled = false;
                        if (IsGetPigeonTotal)
                        {
                            IsGetPigeonTotal = false;
                            DownloadPigeon(lsbPigeon.Items.Count);
                        }
                        else
                        {
                            btnDownloadPigeon.Enabled = true;
                        }
                        
                        break;
                    // Info finished: the stored version, club and loft codes decide whether the
                    // download proceeds.
                    case "DevInfoGet9 OK!\r\n":
                        IsDevInfoGetV9 = false;
                        ChkDevInfoV9(VersionV9, SysidV9, LoftNoV9);
                        break;
                    // All records received: stop the watchdog and write them to the database.
                    case "PigeonRecords OK ! \r\n":
                        timer1.Enabled = false;
                        GetPigeon();
                        break;
                    default: break;
                }

            });

            try
            {
                // The body runs only when InvokeRequired is true, that is when the event comes
                // from a thread other than the form's; exceptions from the body are swallowed
                // here.
                if (InvokeRequired) { Invoke(message_Invoker); }
            }
            catch (Exception)
            { }
            
        }

        /// <summary>
        /// Sends the count request; the reply arrives in port_whenGetNew, and the button stays
        /// disabled until the count finishes or the watchdog gives up.
        /// </summary>
        private void GetPigeonTotal()
        {
            btnDownloadPigeon.Enabled = false;
            timer1.Enabled = true;

            // The returned value is only logged into the hidden protocol box.
            txtProtocol.Text += _DeviceV9.V9_PigeonCount(sysClockCOM, true , "log") + "\r\n"; ////Add for log 
        }
        /// <summary>
        /// Requests records starting at Pigeonitem, which callers pass as the number already
        /// received, so after a timeout the download resumes instead of restarting. With 12 of 40
        /// records received, the request is sent with "12".
        /// </summary>
        private void DownloadPigeon(int Pigeonitem)
        {
            // Sends nothing once the start position is past the reported total; labPigeonTotal
            // must already hold a number for the conversion to succeed.
            if (Pigeonitem <= Convert.ToInt32(labPigeonTotal.Text))
            {
                timer1.Enabled = true;
                txtProtocol.Text += _DeviceV9.V9_GetPigeonRecords(sysClockCOM, false, Pigeonitem.ToString(), "9999") + "\r\n";
            }
        }

        /// <summary>
        /// Starts the download chain: device info, then the club and loft check, then the count or
        /// the records.
        /// </summary>
        private void btnDownloadPigeon_Click(object sender, EventArgs e)
        {
            StopButton();
            // A false result means the info request returned "0", so the reply handler is
            // detached, the device disconnected and the button restored.
            if (!GetDevInfoV9()) {
                _DeviceV9.whenGetNew -= port_whenGetNew;
                _DeviceV9.DisconnectDevice(false);
                OpenButton(); 
            }
            
        }

        /// <summary>
        /// Returns true when the request was sent and a reply is awaited, with the watchdog
        /// running.
        /// </summary>
        private bool GetDevInfoV9() {
            VersionV9 = "";
            IsDevInfoGetV9 = true;
            // Re-attached here because the watchdog and the failure path detach the handler.
            _DeviceV9.whenGetNew -= port_whenGetNew;
            _DeviceV9.whenGetNew += port_whenGetNew;

            // The returned text is logged and compared with "0", which this method treats as
            // failure.
            String Result = _DeviceV9.V9_DevInfoGet(sysClockCOM, true);
            txtProtocol.Text += Result.ToString() + "\r\n";
            if (Result.ToString() != "0")
            {
                timer1.Enabled = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Decides whether the downloaded device belongs to this club and loft before any record is
        /// requested.
        /// </summary>
        private void ChkDevInfoV9(string DevVersion, string DevSysid, string DevLoftNo)
        {
            // Stops the watchdog and re-enables the button first, so each outcome below leaves the
            // form usable.
            OpenButton();

            // "3" is only set by the result9 branch; the version string passed along is shown in
            // the support message.
            if (DevVersion == "3")
            {
                DeviceV9_Result_result(DevVersion, "V9.5.50_20");
            }
            else if (DevVersion.IndexOf("Club") != -1)
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_Transfer_Notsupported", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {

                // Both the club code and the loft code must match; either mismatch shows the same
                // transfer-failed warning.
                if (DevSysid == sysClubNo)
                {
                    if (DevLoftNo == ploftNum)
                    {
                        // After a watchdog timeout the count is requested again, and its reply
                        // then starts DownloadPigeon.
                        if (IsGetPigeonTotal)
                        {
                            GetPigeonTotal();
                        }
                        else
                        {
                            DownloadPigeon(lsbPigeon.Items.Count);
                        }

                    }
                    else
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Prevents a second click while a request chain is running.
        /// </summary>
        private void StopButton()
        {
            btnDownloadPigeon.Enabled = false;
        }
        /// <summary>
        /// Shared reset used on every end of a request chain: watchdog off, button on, no pending
        /// info request.
        /// </summary>
        private void OpenButton()
        {
            timer1.Enabled = false;
            btnDownloadPigeon.Enabled = true;
            IsDevInfoGetV9 = false;
        }

        /// <summary>
        /// Runs every 500 ms while a reply is awaited; port_whenGetNew resets tCount to 0 on each
        /// reply.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled while this tick runs so the modal MessageBox below cannot let further ticks
            // fire.
            timer1.Enabled = false;
            // tCount goes 0 to 11 over the first 12 ticks without a reply, and the check fires on
            // the next one, about 6 seconds of silence in all.
            if (tCount > 10) //該次抓取時間大於設定值
            {
                tCount = 0;

                // Detaching before the warning keeps late replies from driving the chain while the
                // box is open.
                _DeviceV9.whenGetNew -= port_whenGetNew;
                _DeviceV9.DisconnectDevice(false);

                // Marks that the next successful device check must re-request the count first.
                IsGetPigeonTotal = true;

                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_V9Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OpenButton();
            }
            else
            {
                // Re-enabling restarts the interval, so ticks do not pile up.
                tCount = tCount + 1;
                timer1.Enabled = true;
            }
            return;
        }

        private void GetPigeon()
        {
             
            string PigeonNoMsg = "";
            frmPigeon frmpg;
            // One database lookup and one write per record; DoEvents at the end of each pass keeps
            // the window responsive.
            for (int intPigeonCount = 0; intPigeonCount < lsbPigeon.Items.Count; intPigeonCount++)
            {
                // Set to "N" when a code conflict blocks the record; it is then counted as an
                // error instead of written.
                string chkImportPigeon = "Y";
                string strWhere = "";
                // Each list item is a full reply, and the pigeon data sits under its params
                // object.
                JObject jpigeonrecords = JObject.Parse(lsbPigeon.Items[intPigeonCount].ToString());
                // 找 Pigeon 的紀錄
                string ChkPID = "";
                // PRingNo is the ring name as the device reports it; LIMIT 1 means only the first
                // matching row's SID is used below.
                ChkPID = "Select * From Pigeons where PRingNo = '" + SqlText((string)jpigeonrecords["params"]["eringname"]) + "' LIMIT 1";
                System.Data.DataTable dtChkPID = new System.Data.DataTable();
                dtChkPID = cnndb.GetSQLiteDataTable(ChkPID);
                // Update path: the row keeps its SID and PRingNo; ring fields, loft, feed, NOM and
                // code are rewritten from the device.
                if (dtChkPID.Rows.Count > 0)
                {
                    //更新
                    strWhere = "Update Pigeons Set AssociationCode='@@strAssociationCode@', RingNo='@@strRingNo@', ColorCode='@@strColorCode@', Sex='@@strSex@', UID='@@strUID@', RegNumber='@@strRegNumber@', LoftNo='@@strLoftNo@'";
                    strWhere = strWhere + ", UpdateDate=strftime('%Y/%m/%d %H:%M:%S','now','localtime'), Delimiter1='@@strDelimiter1@', Delimiter2='@@strDelimiter2@', YearMode='@@strYearMode@', Feed='@@strFeed@', NOM='@@strNOM@', Code='@@strCode@'";
                    strWhere = strWhere + " where PRingNo='@@strPRingNo@'";
                    // AssociationCode comes from the Sys row and is stripped from the ring name to
                    // isolate the other parts.
                    string AssociationCode = "";
                    AssociationCode = sysAssociationCode;
                    string BirthYear = "";
                    // Starts as the current four-digit year and may be shortened to its last two
                    // digits below.
                    BirthYear = System.DateTime.Now.Year.ToString();

                    string PRingNo = jpigeonrecords["params"]["eringname"].ToString();

                    // A ring name whose text without uppercase letters, "@" and "-" is shorter
                    // than 2 characters is not written and counts as an error; "AB-1" leaves "1"
                    // and is rejected.
                    if (CleanInput(PRingNo).ToString().Length >= 2)
                    {
                        strWhere = strWhere.Replace("@@strAssociationCode@", SqlText(AssociationCode)); //AssociationCode
                        strWhere = strWhere.Replace("@@strRingNo@", SqlText(ChangeERingNo(jpigeonrecords["params"]["eringnum"].ToString().Replace("FFFFFFFF", "")))); //eringnum
                        strWhere = strWhere.Replace("@@strColorCode@", SqlText(jpigeonrecords["params"]["color"].ToString())); //ColorCode
                        strWhere = strWhere.Replace("@@strSex@", SqlText(jpigeonrecords["params"]["gender"].ToString())); //Sex
                        // If the four-digit year appears in the cleaned ring name it is kept;
                        // otherwise if its last two digits appear they become BirthYear; if
                        // neither appears the four-digit year stays.
                        if (CleanInput(PRingNo).IndexOf(BirthYear.Substring(0, 4)) != -1) //4 digit byear
                        {
                            BirthYear = System.DateTime.Now.Year.ToString();
                        }
                        else if (CleanInput(PRingNo).IndexOf(BirthYear.Substring(2, 2)) != -1) //2 digit byear
                        {
                            BirthYear = System.DateTime.Now.Year.ToString().Substring(2, 2);
                        }

                        // YearMode records which year form was found: "0000" for four digits, "00"
                        // for two.
                        if (BirthYear.Length == 4)
                        {
                            strWhere = strWhere.Replace("@@strYearMode@", "0000"); //YearMode
                        }
                        else
                        {
                            strWhere = strWhere.Replace("@@strYearMode@", "00"); //YearMode
                        }

                        // "00000000" leaves UID empty; otherwise the same byte reversal as the
                        // ring number is applied.
                        if (jpigeonrecords["params"]["eringuid"].ToString() == "00000000")
                        {
                            strWhere = strWhere.Replace("@@strUID@", ""); //UID
                        }
                        else
                        {
                            strWhere = strWhere.Replace("@@strUID@", SqlText(ChangeERingNo(jpigeonrecords["params"]["eringuid"].ToString().Replace("FFFFFFFF", "")))); //UID
                        }
                        // Delimiter2 starts as the ring name without every occurrence of
                        // AssociationCode and without the first occurrence of BirthYear; rgnumber
                        // is what is left of it after CleanInput.
                        string Delimiter2 = RemoveFirst(AssociationCode == "" ? PRingNo.ToString().Trim() : PRingNo.ToString().Trim().Replace(AssociationCode, ""), BirthYear);
                        string rgnumber = CleanInput(Delimiter2);
                        // With AssociationCode "TW" and ring "TWAYYYYB123", where YYYY is the
                        // current year, rgnumber is "123", Delimiter1 becomes "A" and Delimiter2
                        // "B". An empty AssociationCode always counts as contained.
                        if ((PRingNo.ToString().Trim().Contains(AssociationCode))&& (PRingNo.ToString().Trim().Contains(BirthYear))) //包含年份/包含單位代號
                        {
                            if (rgnumber != "")
                            {
                                //有數字
                                //刪除年份前的字符
                                int DeviceBirthYear = PRingNo.Trim().IndexOf(BirthYear);
                                int getBirthYear = BirthYear.ToString().Length;
                                // Takes everything after the year and removes the registration
                                // digits, leaving the text between year and number.
                                string DeviceAfteBirthYear = PRingNo.Substring(DeviceBirthYear + getBirthYear).Replace(rgnumber, "");

                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(DeviceAfteBirthYear.ToString())); //AfteBirthYear

                                int DeviceBeforeBirthYear = PRingNo.Trim().IndexOf(AssociationCode);

                                int getAssociationCode = AssociationCode.ToString().Length;
                                // Takes everything after the association code and removes the tail
                                // that starts at the year, leaving the text before the year.
                                string DeviceBeforeBirthYearvalue = PRingNo.Substring(DeviceBeforeBirthYear + getAssociationCode).Replace(PRingNo.Substring(DeviceBirthYear), "");

                                strWhere = strWhere.Replace("@@strDelimiter1@", SqlText(DeviceBeforeBirthYearvalue.ToString())); //BeforeBirthYear

                            }
                            else
                            {
                                //無數字
                                strWhere = strWhere.Replace("@@strDelimiter1@", "");
                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(Delimiter2.ToString())); //AfteBirthYear

                            }
                        }
                        else //沒有包年份包單位
                        {
                            // Ring "TWA123456" without the year gives Delimiter2 "A123456" and
                            // rgnumber "123456", so Delimiter2 is stored as "A" and Delimiter1
                            // stays empty.
                            if (rgnumber != "")
                            {
                                //有數字
                                //刪除單位前的字符
                                Delimiter2 = Delimiter2.Replace(rgnumber, "");
                                // Delimiter1 is only filled when both the association code and the
                                // year are found in the ring name.
                                strWhere = strWhere.Replace("@@strDelimiter1@", "");
                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(Delimiter2.ToString())); //AfteBirthYear

                            }
                            else
                            {
                                //無數字
                                strWhere = strWhere.Replace("@@strDelimiter1@", "");
                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(Delimiter2.ToString())); //AfteBirthYear

                            }
                        }

                        // The same cleaned digits go to RegNumber here, and to UnderNo and UpperNo
                        // as well on insert.
                        strWhere = strWhere.Replace("@@strRegNumber@", SqlText(rgnumber)); //RegNumber
                        strWhere = strWhere.Replace("@@strLoftNo@", SqlText(jpigeonrecords["params"]["loftid"].ToString())); //LoftNo
                        strWhere = strWhere.Replace("@@strPRingNo@", SqlText(jpigeonrecords["params"]["eringname"].ToString())); //PRingNo
                        strWhere = strWhere.Replace("@@strFeed@", SqlText(jpigeonrecords["params"]["feed"].ToString()));
                        strWhere = strWhere.Replace("@@strNOM@", SqlText(jpigeonrecords["params"]["nom"].ToString()));
                        // A code of "0" stores an empty Code; any other code must not belong to a
                        // different pigeon in the same loft.
                        if (jpigeonrecords["params"]["code"].ToString() == "0")
                        {
                            strWhere = strWhere.Replace("@@strCode@", "");
                        }
                        else
                        {
                            //表示有flyband的狀態
                            //檢查服務器有無相同Code資料 ---LOFT OK
                            string CodeQueryString = "";
                            // Looks for pigeons in the device's loft that already carry this code.
                            CodeQueryString = "Select * From Pigeons where LoftNo = '" + SqlText(jpigeonrecords["params"]["loftid"].ToString()) + "'";
                            CodeQueryString = CodeQueryString + " and Code = '" + SqlText(jpigeonrecords["params"]["code"].ToString()) + "'";
                            System.Data.DataTable dtCodeQueryString = new System.Data.DataTable();
                            dtCodeQueryString = cnndb.GetSQLiteDataTable(CodeQueryString);
                            //---LOFT OK
                            if (dtCodeQueryString.Rows.Count == 0)
                            {
                                //沒相同Code
                                strWhere = strWhere.Replace("@@strCode@", SqlText(jpigeonrecords["params"]["code"].ToString()));
                            }
                            else if (dtCodeQueryString.Rows.Count == 1)
                            {
                                //兩者是同隻信鴿
                                if (dtChkPID.Rows[0]["SID"].ToString() == dtCodeQueryString.Rows[0]["SID"].ToString())
                                {
                                    strWhere = strWhere.Replace("@@strCode@", SqlText(jpigeonrecords["params"]["code"].ToString()));
                                }
                                //兩者是不同隻信鴿
                                else
                                {
                                    // The code already belongs to another pigeon, so this record
                                    // is skipped and counted as an error.
                                    chkImportPigeon = "N";
                                }
                            }
                            else
                            {
                                // Two or more rows already share the code, so the record is
                                // skipped.
                                chkImportPigeon = "N";
                            }
                        }
                        // Only non-conflicting records are written, and each written update is
                        // queued for sync by the existing row's SID.
                        if (chkImportPigeon.Equals("Y"))
                        {
                            cnndb.SQLiteInsertUpdateDelete(strWhere);
                            //增加至同步
                            sub.AddTask("Update", "Pigeons", dtChkPID.Rows[0]["SID"].ToString());
                        }
                        else
                        {
                            // The count keeps rising past 10, but only the first 10 ring names are
                            // added to the message.
                            DownloadErrorCount += 1;
                            if (DownloadErrorCount <= 10)
                            {
                                PigeonNoMsg += jpigeonrecords["params"]["eringname"].ToString() + "\n";
                            }
                        }
                    }
                    else
                    {
                        // Reached when the cleaned ring name is too short; handled the same way as
                        // a code conflict.
                        DownloadErrorCount += 1;
                        if (DownloadErrorCount <= 10)
                        {
                            PigeonNoMsg += jpigeonrecords["params"]["eringname"].ToString() + "\n";
                        }
                    }

                }
                else
                {
                    // Insert
                    strWhere = "";
                    // Insert path: the same ring-name parsing as the update path, plus Sysid,
                    // BirthYear, SID, UnderNo and UpperNo for the new row.
                    strWhere = "Insert Into Pigeons (Sysid,PRingNo,RingNo,AssociationCode,ColorCode,Sex,BirthYear,YearMode,UID,RegNumber,CreateDate,LoftNo,BuildDate,SID,UnderNo,UpperNo,Delimiter1,Delimiter2,Feed,NOM,Code)";
                    strWhere = strWhere + " Values ('@@strSysid@','@@strPRingNo@','@@strRingNo@','@@strAssociationCode@','@@strColorCode@','@@strSex@','@@strBirthYear@','@@strYearMode@','@@strUID@','@@strRegNumber@',strftime('%Y/%m/%d %H:%M:%S','now','localtime'),'@@strLoftNo@',strftime('%Y/%m/%d %H:%M:%S','now','localtime'),'@@strSID@','@@strUnderNo@','@@strUpperNo@','@@strDelimiter1@','@@strDelimiter2@','@@strFeed@','@@strNOM@','@@strCode@')";
                    string AssociationCode = "";
                    AssociationCode = sysAssociationCode;
                    string BirthYear = "";
                    BirthYear = System.DateTime.Now.Year.ToString();

                    string PRingNo = jpigeonrecords["params"]["eringname"].ToString();

                    // Same minimum length rule as the update path.
                    if (CleanInput(PRingNo).ToString().Length >= 2)
                    {
                        strWhere = strWhere.Replace("@@strAssociationCode@", SqlText(AssociationCode)); //AssociationCode
                        strWhere = strWhere.Replace("@@strRingNo@", SqlText(ChangeERingNo(jpigeonrecords["params"]["eringnum"].ToString().Replace("FFFFFFFF", "")))); //eringnum
                        strWhere = strWhere.Replace("@@strColorCode@", SqlText(jpigeonrecords["params"]["color"].ToString())); //ColorCode
                        strWhere = strWhere.Replace("@@strSex@", SqlText(jpigeonrecords["params"]["gender"].ToString())); //Sex
                        // First determine birthYear
                        if (CleanInput(PRingNo).IndexOf(BirthYear.Substring(0, 4)) != -1) //4 digit byear
                        {
                            BirthYear = System.DateTime.Now.Year.ToString();
                        }
                        else if (CleanInput(PRingNo).IndexOf(BirthYear.Substring(2, 2)) != -1) //2 digit byear
                        {
                            BirthYear = System.DateTime.Now.Year.ToString().Substring(2, 2);

                        }

                        // BirthYear is stored in the form that was found, four or two digits,
                        // matching YearMode.
                        strWhere = strWhere.Replace("@@strBirthYear@", BirthYear); //BirthYear

                        if (BirthYear.Length == 4)
                        {
                            strWhere = strWhere.Replace("@@strYearMode@", "0000"); //YearMode
                        }
                        else
                        {
                            strWhere = strWhere.Replace("@@strYearMode@", "00"); //YearMode
                        }

                        if (jpigeonrecords["params"]["eringuid"].ToString() == "00000000")
                        {
                            strWhere = strWhere.Replace("@@strUID@", ""); //UID
                        }
                        else
                        {
                            strWhere = strWhere.Replace("@@strUID@", SqlText(ChangeERingNo(jpigeonrecords["params"]["eringuid"].ToString().Replace("FFFFFFFF", "")))); //UID
                        }

                        // Second processing the other.

                        string Delimiter2 = RemoveFirst(AssociationCode == "" ? PRingNo.ToString().Trim() : PRingNo.ToString().Trim().Replace(AssociationCode, ""), BirthYear);
                        // Both the insert and update paths derive the delimiters and RegNumber the
                        // same way, so a change here needs a matching change there.
                        string rgnumber = CleanInput(Delimiter2);

                        // The year and association code branches below match the update path case
                        // by case.
                        if ((PRingNo.ToString().Trim().Contains(AssociationCode)) && (PRingNo.ToString().Trim().Contains(BirthYear))) //包含年份/包含單位代號
                        {
                            if (rgnumber != "")
                            {
                                //有數字
                                //刪除年份前的字符
                                int DeviceBirthYear = PRingNo.Trim().IndexOf(BirthYear);
                                int getBirthYear = BirthYear.ToString().Length;
                                string DeviceAfteBirthYear = PRingNo.Substring(DeviceBirthYear + getBirthYear).Replace(rgnumber, "");

                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(DeviceAfteBirthYear.ToString())); //AfteBirthYear

                                int DeviceBeforeBirthYear = PRingNo.Trim().IndexOf(AssociationCode);

                                int getAssociationCode = AssociationCode.ToString().Length;
                                string DeviceBeforeBirthYearvalue = PRingNo.Substring(DeviceBeforeBirthYear + getAssociationCode).Replace(PRingNo.Substring(DeviceBirthYear), "");
                                
                                strWhere = strWhere.Replace("@@strDelimiter1@", SqlText(DeviceBeforeBirthYearvalue.ToString())); //BeforeBirthYear

                            }
                            else
                            {
                                //無數字
                                strWhere = strWhere.Replace("@@strDelimiter1@", "");
                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(Delimiter2.ToString())); //AfteBirthYear

                            }
                        }
                        else //沒有包年份包單位
                        {
                            if (rgnumber != "")
                            {
                                //有數字
                                //刪除單位前的字符
                                Delimiter2 = Delimiter2.Replace(rgnumber, "");
                                strWhere = strWhere.Replace("@@strDelimiter1@", "");
                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(Delimiter2.ToString())); //AfteBirthYear

                            }
                            else
                            {
                                //無數字
                                strWhere = strWhere.Replace("@@strDelimiter1@", "");
                                strWhere = strWhere.Replace("@@strDelimiter2@", SqlText(Delimiter2.ToString())); //AfteBirthYear

                            }
                        }

                        // Third do the other of step.
                        strWhere = strWhere.Replace("@@strRegNumber@", SqlText(rgnumber)); //RegNumber
                        strWhere = strWhere.Replace("@@strLoftNo@", SqlText(jpigeonrecords["params"]["loftid"].ToString())); //LoftNo
                        strWhere = strWhere.Replace("@@strPRingNo@", SqlText(jpigeonrecords["params"]["eringname"].ToString())); //PRingNo
                        // Sysid is taken from the Sys row's ClubNo, not from the device's club
                        // code.
                        strWhere = strWhere.Replace("@@strSysid@", SqlText(sysClubNo));//SysId
                        // UnderNo and UpperNo both receive the same registration digits.
                        strWhere = strWhere.Replace("@@strUnderNo@", SqlText(rgnumber));
                        strWhere = strWhere.Replace("@@strUpperNo@", SqlText(rgnumber));
                        // The new SID is built by ToMD5 from the current time text plus the loop
                        // index; the index keeps inputs different for records processed within the
                        // same second. The same value is queued for sync below.
                        string bsid = MD5Extensions.ToMD5(DateTime.Now.ToString() + intPigeonCount.ToString());
                        strWhere = strWhere.Replace("@@strSID@", bsid);//SID
                        strWhere = strWhere.Replace("@@strFeed@", SqlText(jpigeonrecords["params"]["feed"].ToString()));
                        strWhere = strWhere.Replace("@@strNOM@", SqlText(jpigeonrecords["params"]["nom"].ToString()));
                        // On insert any existing row with the same loft and code blocks the
                        // record, since a new pigeon can never be the row already holding it.
                        if (jpigeonrecords["params"]["code"].ToString() == "0")
                        {
                            strWhere = strWhere.Replace("@@strCode@", "");
                        }
                        else
                        {
                            //表示有flyband的狀態
                            //檢查服務器有無相同Code
                            string CodeQueryString = "";
                            CodeQueryString = "Select * From Pigeons where LoftNo = '" + SqlText(jpigeonrecords["params"]["loftid"].ToString()) + "'";
                            CodeQueryString = CodeQueryString + " and Code = '" + SqlText(jpigeonrecords["params"]["code"].ToString()) + "'";
                            System.Data.DataTable dtCodeQueryString = new System.Data.DataTable();
                            dtCodeQueryString = cnndb.GetSQLiteDataTable(CodeQueryString);
                            // No match means the code is free and is written with the new row.
                            if (dtCodeQueryString.Rows.Count == 0)
                            {
                                //沒相同Code
                                strWhere = strWhere.Replace("@@strCode@", SqlText(jpigeonrecords["params"]["code"].ToString()));
                            }
                            else
                            {
                                // Any match blocks the insert and counts as an error.
                                chkImportPigeon = "N";
                            }
                        }
                        // Only non-conflicting records are inserted and queued for sync under the
                        // new SID.
                        if (chkImportPigeon.Equals("Y"))
                        {
                            cnndb.SQLiteInsertUpdateDelete(strWhere);
                            //增加至同步
                            sub.AddTask("Insert", "Pigeons", bsid);
                        }
                        else
                        {
                            // Error names stop being added after the tenth, as on the update path.
                            DownloadErrorCount += 1;
                            if (DownloadErrorCount <= 10)
                            {
                                PigeonNoMsg += jpigeonrecords["params"]["eringname"].ToString() + "\n";
                            }
                        }
                    }
                    else
                    {
                        DownloadErrorCount += 1;
                        if (DownloadErrorCount <= 10)
                        {
                            PigeonNoMsg += jpigeonrecords["params"]["eringname"].ToString() + "\n";
                        }
                    }
                }
                // Lets the UI repaint between records, since the whole loop runs on the UI thread.
                System.Windows.Forms.Application.DoEvents();
            }
            // The owner must be a frmPigeon; it reloads its data, receives the error count and the
            // listed ring names, and starts its sync.
            frmpg = (frmPigeon)Owner;
            frmpg.loadData();
            // DownloadErrorCount holds every failed record, while DownloadErrorText holds at most
            // 10 names.
            frmpg._TransferPigeonV9.DownloadErrorCount = DownloadErrorCount;
            frmpg._TransferPigeonV9.DownloadErrorText = PigeonNoMsg;
            frmpg.startSync();
            // Closing raises FormClosing, which calls startSync on the owner again.
            Close();
        }

        /// <summary>
        /// Removes only the first occurrence: RemoveFirst("A12B12", "12") gives "AB12", and a
        /// missing part returns the value unchanged.
        /// </summary>
        private static string RemoveFirst(string value, string part)
        {
            int index = value.IndexOf(part);
            return index < 0 ? value : value.Remove(index, part.Length);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal: "O'Neil" becomes
        /// "O''Neil"; null becomes "".
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Reverses the order of the first four two-character pairs: "12345678" becomes "78563412".
        /// Input shorter than 8 characters, including "" left after removing "FFFFFFFF", returns
        /// "".
        /// </summary>
        private static string ChangeERingNo(string value)
        {
            try
            {
                // Characters beyond the eighth are dropped.
                return value.Substring(6, 2) + value.Substring(4, 2) + value.Substring(2, 2) + value.Substring(0, 2);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Removes uppercase A to Z, "@" and "-", leaving digits, lowercase letters and anything
        /// else: "TW-2A123" becomes "2123". A null input returns "".
        /// </summary>
        private static string CleanInput(string strIn)
        {
            // Replace invalid characters with empty strings.
            try
            {

                return Regex.Replace(strIn, @"[ABCDEFGHIJKLMNOPQRSTUVWXYZ\@\-]", "");
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }
        /// <summary>
        /// Looks up the ColorCode for a color name in the Colors table, returning "" when no row
        /// matches.
        /// </summary>
        private string Select_Colors(string ColorName)
        {
            string qrt = "";
            qrt = "Select * From Colors where ColorName = '" + SqlText(ColorName) + "';";
            System.Data.DataTable res = new System.Data.DataTable();
            res = cnndb.GetSQLiteDataTable(qrt);
            if (res.Rows.Count > 0)
            {
                return res.Rows[0]["ColorCode"].ToString() ;
            }
            else
            {
                return "";
            }
        }

        private void OnJsonCreated(string cmdJson)
        {

        }

        /// <summary>
        /// Maps a device result code to a localized message; codes outside "1" to "7" show nothing.
        /// </summary>
        private void DeviceV9_Result_result(string result, string version)
        {
            switch (result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                // "3" gets a plain not-supported error when version is "0", and otherwise a
                // warning that adds the given version through the Support_Version format.
                case "3":
                    if (version == "0")
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_Transfer_Notsupported", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmDownloadV9_Support_Version", this), version), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    break;
                case "4":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_DeviceError_MD5", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "6":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_DeviceError_TimeOut", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "7":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadV9_DeviceError_Para", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Stops the watchdog and detaches the handler before disconnecting, so no late reply
        /// reaches a closing form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            _DeviceV9.whenGetNew -= port_whenGetNew;
            _DeviceV9.DisconnectDevice(false);
            // Closing raises FormClosing, which starts the owner's sync.
            Close();
        }

        /// <summary>
        /// Runs on every close, whether from Cancel or after GetPigeon.
        /// </summary>
        private void frmDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.DoEvents();
            frmPigeon frmpg;
            // Requires the form to be shown with a frmPigeon owner; any other owner makes the cast
            // throw, and a null owner fails on the call.
            frmpg = (frmPigeon)Owner;
            frmpg.startSync();
        }
    }
}
