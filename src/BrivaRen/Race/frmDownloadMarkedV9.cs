/*
 * Shows the stored marks of one race and loft from the Markeds table, and can pull new marks from
 * a clock device on the port named by sysClockCOM, export the list to an .xls file or print it as
 * a paginated PDF. The Load handler reads the Sys row, then either prepares the device object or
 * lets the user pick a loft, and loaddata fills the loft and feed combos and the list. A download
 * runs btnDownload_Click, GetDevInfoV9, port_whenGetNew for the device info, ChkDevInfoV9, then
 * port_whenGetNew for each record line gathered in lsbPigeon, and finally loadMarked, which
 * inserts the new rows and reloads. timer1 and tCount act as a watchdog that gives up when the
 * device stays silent. The list, the export and the PDF all filter by tmpLoftNo and the chosen
 * feed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using V9_;
using iTextSharp.text;
using iTextSharp.text.pdf;
using BrivaRen.Properties;

namespace BrivaRen.Race
{
    public partial class frmDownloadMarkedV9 : Form
    {
        /// <summary>
        /// Device link, created in the Load handler only when a device download is offered; on
        /// other paths it stays null and the download button stays hidden.
        /// </summary>
        DeviceV9 _DeviceV9;
        /// <summary>
        /// Holds the firmware version from the device-info reply, or the text "3" when the device
        /// answered that request with result 3; ChkDevInfoV9 tests it for both cases.
        /// </summary>
        public string VersionV9;

        /// <summary>
        /// Watchdog count of timer1 ticks since the last device message; port_whenGetNew resets it
        /// to 0 and timer1_Tick gives up once it passes 5.
        /// </summary>
        public int tCount;
        /// <summary>
        /// Race, release and loft values read by the Load handler and the queries; this form
        /// assigns only tmpLoftNo itself, from the loft combo, so the others must be set before the
        /// form loads.
        /// </summary>
        public string tmpRaceCode;
        public string tmpLiberCode;
        public string tmpLiberDate;
        /// <summary>
        /// Compared with "99" in the Load handler to decide whether to talk to the device, and
        /// passed unchanged to the marked-records request.
        /// </summary>
        public string tmpSeq;
        public string tmpLoftNo;
        public string RaceCode;
        public string LiberCode;
        public string LiberDate;

        /// <summary>
        /// These fill the value column of the PDF header in SetTop; tmpMarkedDeviceTimezone, in
        /// minutes, also decides how mark times are shifted for display.
        /// </summary>
        public string tmpClubNo;
        public string tmpLiberName;
        public string tmpMarkedDeviceTimezone;
        public string tmpDeviceId;
        public string tmpMarkedReaderTime;
        public string tmpMarkedDeviceTime;
        /// <summary>
        /// When false, no device object is created and only the loft combo is offered.
        /// </summary>
        public bool DeviceConnect;

        /// <summary>
        /// True from the device-info request until its reply; while true, a result9 reply of "3" is
        /// read as the answer to that request.
        /// </summary>
        public bool IsDevInfoGetV9 = false;//for v9

        /// <summary>
        /// Copied from the Sys row with id 1 by loadSys; they stay null if that row is missing.
        /// </summary>
        string sysClockCOM;
        string sysReaderCOM;
        string sysClockMode;
        string sysAssociationCode;
        string sysClubNo;
        string sysClubName;
        string sysUsername;
        string sysTimeZone;
        string sysDST;
        string sysSMode;
        string sysLoftNo;

        int num;

        string chkGetMarkedcount;
        /// <summary>
        /// Club and loft codes reported by the device, compared in ChkDevInfoV9 with sysClubNo and
        /// tmpLoftNo.
        /// </summary>
        string SysidV9;
        string LoftNoV9;
        string DeviceNoV9;

        int chkDeviceV9_Result = 0;
        string chkReconnect;

        public frmDownloadMarkedV9()
        {
            InitializeComponent();
        }

        private void frmDownloadMarkedV9_Load(object sender, EventArgs e)
        {
            //language change
            MultiLanguage.LoadLanguage(this);

            // The race label is set first because loadcbxFeed, loadListView and DoPrint filter on
            // lblRaceCodeTmp.Text. loadSys must run before loaddata, which needs sysLoftNo,
            // sysTimeZone and sysDST.
            lblRaceCodeTmp.Text = tmpRaceCode;
            loadSys();

            //set device -> if LoftNo in race is "" -> no connect device, let human choose 
            if (DeviceConnect)
            {
                // A device download is offered only for a known loft and a tmpSeq other than "99";
                // otherwise the loft combo is shown so the user picks the loft.
                if (tmpSeq != "99" && tmpLoftNo != "")
                {
                    lblLoftNameTmp.Text = function.Select_Lofts_Name(tmpLoftNo);
                    lblLoftNameTmp.Visible = true;
                    btnDownload.Visible = true;

                    //create v9 device class and event
                    _DeviceV9 = new DeviceV9();
                    // Removing the handler before adding it keeps exactly one subscription, so
                    // each device message calls port_whenGetNew once.
                    _DeviceV9.whenGetNew -= new WhenGetNew(port_whenGetNew);
                    _DeviceV9.whenGetNew += new WhenGetNew(port_whenGetNew);
                    // Half-second ticks. With the 5-tick limit in timer1_Tick, the device gets
                    // roughly three to three and a half seconds of silence before the download is
                    // abandoned.
                    timer1.Interval = 500;

                }
                else
                {
                    cbxLoft.Visible = true;
                }
            }
            else
            {
                cbxLoft.Visible = true;
            }

            // loaddata runs on every path, so the list shows what is already stored before any
            // download.
            loaddata();
        }

        private void loadSys()
        {
            string strSql = "";
            // Only the row with id 1 is read; if it is absent, every sys field keeps its previous
            // value, which is null on first load.
            strSql = "Select * From Sys where id=1;";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(strSql);
            if (dt.Rows.Count > 0)
            {
                sysAssociationCode = dt.Rows[0]["AssociationCode"].ToString();
                sysClockCOM = dt.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM = dt.Rows[0]["ReaderCOM"].ToString();
                sysClockMode = dt.Rows[0]["ClockMode"].ToString();
                sysClubNo = dt.Rows[0]["ClubNo"].ToString();
                sysClubName = dt.Rows[0]["ClubName"].ToString();
                sysUsername = dt.Rows[0]["Username"].ToString();
                sysTimeZone = dt.Rows[0]["TimeZone"].ToString();
                sysDST = dt.Rows[0]["DST"].ToString();
                sysSMode = dt.Rows[0]["SMode"].ToString();
                sysLoftNo = dt.Rows[0]["LoftNo"].ToString();
            }
        }

        /// <summary>
        /// Fills the loft combo from Lofts in autoinx order, limited to one LoftNo when strloft is
        /// not empty. Item 0 is a plain empty string, which cbxLoft_SelectedIndexChanged reads as
        /// "no loft". The other items are ComboboxItem objects holding LoftNo as value and LoftName
        /// as text.
        /// </summary>
        private void loadcbxLoft(string strloft)
        {
            // Clearing first keeps repeated loaddata calls, such as the one after a download, from
            // duplicating items.
            cbxLoft.Items.Clear();

            string strSql = "";
            strSql = "Select * From Lofts where 1=1";
            if (strloft != "")
            {
                strSql += "  and LoftNo = '" + SqlText(strloft) + "'";
            }
            strSql += " Order by autoinx";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(strSql);
            if (dt.Rows.Count > 0)
            {
                cbxLoft.Items.Add("");
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    cbxLoft.Items.Add(new ComboboxItem(dt.Rows[i]["LoftNo"].ToString(), dt.Rows[i]["LoftName"].ToString()));
                }

                // In LOFT mode, the item whose value equals strloft is selected. This raises
                // cbxLoft_SelectedIndexChanged, which sets tmpLoftNo and reloads the feed combo
                // and list. The blank item at index 0 gives null from the as cast and is skipped.
                if (Settings.Default.rulevalue.Equals("LOFT"))
                {
                    for (int i = 0; i < cbxLoft.Items.Count; i++)
                    {
                        ComboboxItem item = cbxLoft.Items[i] as ComboboxItem;
                        if (item != null && item.Value.ToString() == strloft)
                        {
                            cbxLoft.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the feed filter from the stored marks of the current race, release and loft. A
        /// blank item meaning "all feeds" comes first, then each non-empty feed once, thanks to the
        /// HashSet. The feed label and combo are shown only when at least one non-empty feed
        /// exists.
        /// </summary>
        private void loadcbxFeed()
        {
            cbxFeed.Items.Clear();

            string strSql = "";
            // RankNo counts rows of the same loft, across the whole table, whose MarkTime is not
            // later than this row's. Ties share the higher rank: marks at 10:00, 10:05 and 10:05
            // give 1, 3 and 3.
            strSql = "Select T1.*,(SELECT COUNT(*) From Markeds T2 where T1.LoftNo = T2.LoftNo AND T1.MarkTime >= T2.MarkTime) AS RankNo, b.ColorName From Markeds T1 Left Join Colors b on b.colorcode = T1.ColorCode where T1.LiberCode = '" + SqlText(tmpLiberCode) + "' and T1.LiberDate = '" + SqlText(tmpLiberDate) + "' and T1.RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "' and T1.LoftNo = '" + SqlText(tmpLoftNo) + "'";

            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(strSql);
            HashSet<string> hashSetFeed = new HashSet<string>();

            if (dt.Rows.Count > 0)
            {
                cbxFeed.Items.Add(new ComboboxItem("", ""));
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    string feedValue = dt.Rows[i]["Feed"].ToString();
                    if (feedValue != "")
                    {
                        if (!hashSetFeed.Contains(feedValue))
                        {
                            cbxFeed.Items.Add(new ComboboxItem(dt.Rows[i]["Feed"].ToString(), dt.Rows[i]["Feed"].ToString())); 
                            hashSetFeed.Add(feedValue); // Add to HashSet
                        }

                        lblFeed.Visible = true;
                        cbxFeed.Visible = true;
                        // Selecting the blank item can raise cbxFeed_SelectedIndexChanged, which
                        // then loads the list without a feed filter.
                        cbxFeed.SelectedIndex = 0;
                    }
                }
            }
        }

        private void loaddata()
        {
            // LOFT mode locks the combo and offers only sysLoftNo; any other rulevalue lets the
            // user choose among all lofts. The feed combo is built after the loft because it
            // filters by tmpLoftNo.
            if (Settings.Default.rulevalue.Equals("LOFT"))
            {
                cbxLoft.Enabled = false;
                loadcbxLoft(sysLoftNo);
            }
            else
            {
                this.cbxLoft.Enabled = true;
                loadcbxLoft("");
            }

            loadcbxFeed();
            loadListView("");
        }

        /// <summary>
        /// Refills the list with marks of the current race, release and loft, optionally for one
        /// feed, in MarkTime order. MarkTime is text in the yyyy/MM/dd HH:mm:ss plus milliseconds
        /// shape written by loadMarked, so text ordering and the &gt;= in RankNo follow time order.
        /// </summary>
        private void loadListView(string strfeed)
        {
            listView1.Items.Clear();

            string strSql = "";
            strSql = "Select T1.*,(SELECT COUNT(*) From Markeds T2 where T1.LoftNo = T2.LoftNo AND T1.MarkTime >= T2.MarkTime) AS RankNo, b.ColorName From Markeds T1 Left Join Colors b on b.colorcode = T1.ColorCode where T1.LiberCode = '" + SqlText(tmpLiberCode) + "' and T1.LiberDate = '" + SqlText(tmpLiberDate) + "' and T1.RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "' and T1.LoftNo = '" + SqlText(tmpLoftNo) + "'";
            if (strfeed != "")
            {
                strSql += " and T1.Feed = '" + SqlText(strfeed) + "'";
            }
            strSql += " Order by T1.MarkTime";

            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(strSql);
            // The count label shows the number of rows matched, so it changes with the feed
            // filter.
            lblMarkNum.Text = dt.Rows.Count.ToString();
            if (dt.Rows.Count > 0)
            {
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    ListViewItem item = new ListViewItem();
                    // The Tag keeps the row's autoinx key. Subitems must follow the nine column
                    // headers in order: Loft, Feed, PRingNo, Sex, Color, LiberCode, LiberDate,
                    // Marked Time, Nom.
                    item.Tag = dt.Rows[i]["autoinx"].ToString();
                    item.Text = dt.Rows[i]["LoftNo"].ToString();
                    item.SubItems.Add(dt.Rows[i]["Feed"].ToString());
                    item.SubItems.Add(dt.Rows[i]["PRingNo"].ToString());
                    item.SubItems.Add(dt.Rows[i]["Sex"].ToString());
                    item.SubItems.Add(dt.Rows[i]["ColorName"].ToString());
                    // Release code and date come from the form fields, not the row; the query
                    // already restricts rows to those values.
                    item.SubItems.Add(tmpLiberCode);
                    item.SubItems.Add(tmpLiberDate);
                    DateTime dateTime = Convert.ToDateTime(dt.Rows[i]["MarkTime"].ToString());
                    // The stored time is shifted for display only. Without a clock timezone ("-"
                    // or empty), the system timezone in whole hours is used, plus one hour when
                    // sysDST is "Y": sysTimeZone "8" with sysDST "Y" adds 9 hours. Convert.ToInt32
                    // throws for text such as "5.5".
                    if (tmpMarkedDeviceTimezone == "-" || tmpMarkedDeviceTimezone == "")
                    {
                        if (sysDST == "Y")
                        {
                            dateTime = dateTime.AddHours(Convert.ToInt32(sysTimeZone) + 1);
                        }
                        else
                        {
                            dateTime = dateTime.AddHours(Convert.ToInt32(sysTimeZone));
                        }
                    }
                    else
                    {
                        // The clock's timezone is in minutes and is added as minutes: "480" adds
                        // 8 hours and "330" adds 5.5. Values outside the Int16 range throw.
                        dateTime = dateTime.AddMinutes(Convert.ToInt16(tmpMarkedDeviceTimezone));
                    }
                    // Milliseconds are kept so marks within the same second stay distinguishable.
                    item.SubItems.Add(dateTime.ToString("yyyy/MM/dd HH:mm:ss.fff"));
                    // A stored NOM of "0" is replaced by the row's position in time order, so the
                    // third row shows "3"; any other value is shown as stored.
                    if (dt.Rows[i]["NOM"].ToString().Equals("0"))
                    {
                        item.SubItems.Add(Convert.ToString(i + 1));
                    }
                    else
                    {
                        item.SubItems.Add(dt.Rows[i]["NOM"].ToString());
                    }

                    listView1.Items.Add(item);
                }
                // Export and print are offered only outside LOFT mode and only when rows were
                // found. DoExport reads Items[0] before its own checks, so it relies on the button
                // being hidden for an empty list.
                if (Settings.Default.rulevalue.Equals("LOFT"))
                {
                    btnExcel.Visible = false;
                    btnPrint.Visible = false;
                }
                else
                {
                    btnExcel.Visible = true;
                    btnPrint.Visible = true;
                }
            }
            else
            {
                btnPrint.Visible = false;
                btnExcel.Visible = false;
            }
        }

        /// <summary>
        /// Each tick stops the timer and restarts it only while still counting, so ticks never
        /// overlap. Trace from tCount 0: ticks one to six raise it to 6. The seventh sees 6 &gt; 5,
        /// resets the count, drops the device, re-enables the button and warns that the clock is
        /// not connected. Any device message in between sets tCount back to 0.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (tCount > 5)
            {
                tCount = 0;
                _DeviceV9.DisconnectDevice(false);
                btnDownload.Enabled = true;
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_V9Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                tCount = tCount + 1;
                timer1.Enabled = true;
            }
        }

        #region v9
        /// <summary>
        /// Handles each device message. The delegate reads _DeviceV9.buff as a JSON object with a
        /// "method" field, then acts on _DeviceV9.response. It is marshalled to the UI thread with
        /// Invoke and runs only when InvokeRequired is true, that is, when the event arrives off
        /// the UI thread. Any exception it throws, such as a parse error on a non-JSON buffer,
        /// comes back through Invoke and is shown in a message box.
        /// </summary>
        private void port_whenGetNew()
        {
            WhenGetNew d = delegate
            {
                #region recive
                // Any message, whatever its content, counts as a sign of life for the watchdog.
                tCount = 0;
                // The raw text is appended to the hidden txtResult box as a log.
                txtResult.AppendText(_DeviceV9.buff);
                txtResult.AppendText("\r\n");

                JObject epttolistJson = JObject.Parse(_DeviceV9.buff);
                string outjson = (string)epttolistJson["method"];

                switch (outjson)
                {
                    // Device info carries FwVer, clubCode and loftCode under params; they are kept
                    // until the DevInfoGet9 OK response triggers ChkDevInfoV9.
                    case "DevInfoGet9":
                        VersionV9 = epttolistJson["params"]["FwVer"].ToString();
                        SysidV9 = epttolistJson["params"]["clubCode"].ToString();
                        LoftNoV9 = epttolistJson["params"]["loftCode"].ToString();
                        break;
                    case "MarkedRecords9":
                        // Each record line is kept whole as a JSON string and parsed later by
                        // loadMarked, once the device reports that all records were sent.
                        lsbPigeon.Items.Add(_DeviceV9.buff);
                        break;
                    case "result9":
                        // A result of "3" while the device-info request is pending replaces
                        // VersionV9 with "3", so ChkDevInfoV9 takes its firmware branch. Any other
                        // nonzero code goes to DeviceV9_Result_result with version "0", which
                        // gives the message without a required version.
                        if ((string)epttolistJson["result"] == "0")//success
                            break;
                        else if (IsDevInfoGetV9 && (string)epttolistJson["result"] == "3")//need upgrade firmware
                        {
                            IsDevInfoGetV9 = false;
                            VersionV9 = (string)epttolistJson["result"];
                            // A 10 ms one-shot Forms timer runs ChkDevInfoV9 on a later pass of
                            // the message loop, after this handler has returned, instead of inside
                            // it.
                            System.Windows.Forms.Timer tSend = new System.Windows.Forms.Timer();
                            tSend.Interval = 10;
                            tSend.Tick += delegate
                            {
                                tSend.Stop();
                                ChkDevInfoV9(VersionV9, SysidV9, LoftNoV9);
                            };
                            tSend.Start();
                        }
                        else//show error message
                        {
                            DeviceV9_Result_result((string)epttolistJson["result"], "0");
                        }
                        break;
                    default:
                        break;
                }

                #endregion
                #region send
                // Response strings are matched exactly, including their spaces and trailing
                // carriage return and line feed; any other text takes neither branch.
                switch (_DeviceV9.response)
                {
                    case "DevInfoGet9 OK!\r\n":
                        // Same deferral as for result 3. IsDevInfoGetV9 is cleared first, so a
                        // later result 3 is no longer read as a firmware answer.
                        IsDevInfoGetV9 = false;
                        System.Windows.Forms.Timer tSend = new System.Windows.Forms.Timer();
                        tSend.Interval = 10;
                        tSend.Tick += delegate
                        {
                            tSend.Stop();
                            ChkDevInfoV9(VersionV9, SysidV9, LoftNoV9);
                        };
                        tSend.Start();
                        break;
                    case "PigeonRecords OK ! \r\n":
                        // The watchdog is stopped before loadMarked, so it cannot fire during that
                        // method's DoEvents calls, sleep and message boxes.
                        timer1.Enabled = false;
                        loadMarked();
                        break;
                }
                #endregion
            };
            try
            {
                if (InvokeRequired) Invoke(d);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // The button stays disabled for the whole exchange; the failure branches of
            // GetDevInfoV9, ChkDevInfoV9 and timer1_Tick re-enable it. Records from an earlier
            // download are cleared so loadMarked sees only this one.
            btnDownload.Enabled = false;
            lsbPigeon.Items.Clear();

            if (!GetDevInfoV9())
            {
                btnDownload.Enabled = true;
            }
        }

        /// <summary>
        /// Starts the exchange by sending the device-info request. VersionV9 is cleared and
        /// IsDevInfoGetV9 raised before sending, so a quick reply already sees them. The returned
        /// text is logged to txtProtocol. A return of "0" is taken as failure and gives false;
        /// anything else starts the watchdog and gives true.
        /// </summary>
        private bool GetDevInfoV9()
        {
            VersionV9 = "";
            IsDevInfoGetV9 = true;
            string result = _DeviceV9.V9_DevInfoGet(sysClockCOM, true);
            txtProtocol.Text = txtProtocol.Text + result + "\r\n";//only show

            if (result != "0")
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
        /// Decides whether to download once the device info has arrived. Version "3" shows the
        /// unsupported-firmware message with the version text given here. A version containing
        /// "Club" is refused. Otherwise the device's club code must equal sysClubNo and its loft
        /// code tmpLoftNo, or the device is disconnected with a failure message. The watchdog is
        /// stopped on entry and restarted only on the success branch.
        /// </summary>
        private void ChkDevInfoV9(string DevVersion, string DevSysid, string DevLoftNo)
        {
            timer1.Enabled = false;
            if (DevVersion == "3")
            {
                btnDownload.Enabled = true;
                DeviceV9_Result_result(DevVersion, "V9.5.50_20");
            }
            else if (DevVersion.IndexOf("Club") != -1)//this system does not support clock mode "Club"
            {
                _DeviceV9.DisconnectDevice(false);
                btnDownload.Enabled = true;
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_Transfer_Notsupported", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (DevSysid == sysClubNo)//compare contractnumber
                {
                    if (DevLoftNo == tmpLoftNo)
                    {
                        timer1.Enabled = true;
                        // Requests the marked records with tmpSeq and the fixed arguments "0" and
                        // "9999". The record lines then arrive through port_whenGetNew, and the
                        // final response calls loadMarked.
                        txtProtocol.Text = txtProtocol.Text + _DeviceV9.V9_MarkedRecords(sysClockCOM, false, tmpSeq, "0", "9999") + "\r\n";
                    }
                    else
                    {
                        _DeviceV9.DisconnectDevice(false);
                        btnDownload.Enabled = true;
                        MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    _DeviceV9.DisconnectDevice(false);
                    btnDownload.Enabled = true;
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Stores each record line gathered in lsbPigeon, skipping those already in Markeds. Any
        /// exception, such as a missing params field or a short markedTime, ends the loop and shows
        /// the exception text. Rows inserted before it remain, and loaddata is not called.
        /// </summary>
        private void loadMarked()
        {
            try
            {
                for (int i = 0; i < lsbPigeon.Items.Count; i++)
                {
                    JObject epttolistJson = JObject.Parse(lsbPigeon.Items[i].ToString());
                    //check data
                    string strSql = "Select * From Markeds where Sysid = '" + SqlText(epttolistJson["params"]["clubCode"].ToString()) + "' and LoftNo = '" + SqlText(epttolistJson["params"]["loftCode"].ToString()) + "' and PRingNo = '" + SqlText(epttolistJson["params"]["ringName"].ToString()) + "' and RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "' and RingNo = '" + SqlText(ChangeERingNo(epttolistJson["params"]["ringNo"].ToString())) + "' LIMIT 1";
                    DataTable dt = new DataTable();
                    dt = cnndb.GetSQLiteDataTable(strSql);
                    if (dt.Rows.Count > 0)
                    {
                        // The progress bar steps are cosmetic; DoEvents lets the form repaint
                        // between them while the loop runs on the UI thread.
                        progressBar1.Value = 10;
                        Application.DoEvents();
                        progressBar1.Value = 50;
                        Application.DoEvents();
                        progressBar1.Value = 80;
                        Application.DoEvents();
                    }
                    else
                    {
                        // The insert is built by replacing the @@…@ placeholders. Each value
                        // passes through SqlText except the time, NOM and SID. BuildDate is filled
                        // by SQLite with the local current time.
                        string strSqlCmd = "Insert Into Markeds (Sysid,LoftNo,PRingNo,RingNo,UID,LiberCode,LiberDate,RaceCode,MarkTime,BuildDate,SID,Sex,ColorCode,Random,NOM,RegNumber,Feed,LoftName) Values ('@@strSysid@','@@strLoftNo@','@@strPRingNo@','@@strRingNo@','@@strUID@','@@strLiberCode@','@@strLiberDate@','@@strRaceCode@','@@strMarkTime@',strftime('%Y/%m/%d %H:%M:%S','now','localtime'),'@@strSID@','@@strSex@','@@strColorCode@','@@strRandom@','@@strNOM@','@@strRegNumber@','@@strFeed@','@@strLoftName@')";
                        strSqlCmd = strSqlCmd.Replace("@@strSysid@", SqlText(epttolistJson["params"]["clubCode"].ToString()));
                        strSqlCmd = strSqlCmd.Replace("@@strLoftNo@", SqlText(epttolistJson["params"]["loftCode"].ToString()));
                        DateTime markTime = Convert.ToDateTime(epttolistJson["params"]["markedTime"].ToString());
                        // The time is parsed for its date and seconds, and the last three
                        // characters of the raw markedTime are appended as milliseconds: a value
                        // ending in "08:30:15.123" gives a stored value ending in "08:30:15.123".
                        // The raw text needs at least three characters, or Substring throws.
                        strSqlCmd = strSqlCmd.Replace("@@strMarkTime@", markTime.ToString("yyyy/MM/dd HH:mm:ss") + "." + epttolistJson["params"]["markedTime"].ToString().Substring(Convert.ToString(epttolistJson["params"]["markedTime"].ToString()).Length - 3, 3));
                        strSqlCmd = strSqlCmd.Replace("@@strSex@", SqlText(epttolistJson["params"]["gender"].ToString()));
                        strSqlCmd = strSqlCmd.Replace("@@strColorCode@", SqlText(epttolistJson["params"]["color"].ToString()));
                        strSqlCmd = strSqlCmd.Replace("@@strPRingNo@", SqlText(epttolistJson["params"]["ringName"].ToString()));
                        // Ring number and UID are stored with their character pairs reordered by
                        // ChangeERingNo, the same form the duplicate check compares against.
                        strSqlCmd = strSqlCmd.Replace("@@strRingNo@", SqlText(ChangeERingNo(epttolistJson["params"]["ringNo"].ToString())));
                        strSqlCmd = strSqlCmd.Replace("@@strUID@", SqlText(ChangeERingNo(epttolistJson["params"]["uid"].ToString())));
                        strSqlCmd = strSqlCmd.Replace("@@strLiberCode@", SqlText(tmpLiberCode));
                        strSqlCmd = strSqlCmd.Replace("@@strLiberDate@", SqlText(tmpLiberDate));
                        strSqlCmd = strSqlCmd.Replace("@@strRaceCode@", SqlText(tmpRaceCode));
                        strSqlCmd = strSqlCmd.Replace("@@strRandom@", SqlText(epttolistJson["params"]["markedRand"].ToString()));
                        // NOM is the device's markedSeq plus one, so sequence "0" becomes NOM "1";
                        // a non-integer value throws.
                        strSqlCmd = strSqlCmd.Replace("@@strNOM@", Convert.ToString(Convert.ToInt32(epttolistJson["params"]["markedSeq"].ToString()) + 1));

                        strSqlCmd = strSqlCmd.Replace("@@strRegNumber@", "");
                        strSqlCmd = strSqlCmd.Replace("@@strFeed@", SqlText(epttolistJson["params"]["feed"].ToString()));
                        strSqlCmd = strSqlCmd.Replace("@@strLoftName@", SqlText(epttolistJson["params"]["loftName"].ToString()));
                        // SID is an MD5Extensions.ToMD5 hash of the current time text plus the
                        // loop index, so records stored within the same second still get different
                        // input. The same SID is then passed to sub.AddTask.
                        String sid = MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString());
                        strSqlCmd = strSqlCmd.Replace("@@strSID@", sid);
                        cnndb.SQLiteInsertUpdateDelete(strSqlCmd);
                        sub.AddTask("Insert", "Markeds", sid);

                        progressBar1.Value = 10;
                        Application.DoEvents();
                        progressBar1.Value = 50;
                        Application.DoEvents();
                        progressBar1.Value = 80;
                        Application.DoEvents();
                        progressBar1.Value = 100;
                    }
                }

                Application.DoEvents();
                // After a one-second pause, the success message is shown and loaddata rebuilds the
                // combos and list from the table.
                System.Threading.Thread.Sleep(1000);
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_Download_Marked_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                loaddata();//reload
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        private void btnExcel_Click(object sender, EventArgs e)
        {
            // The list is written to an .xls file chosen by the user; cancelling writes nothing.
            SaveFileDialog sfd = new SaveFileDialog() { DefaultExt = "xls", Filter = "Excel Document(*.xls)|*.xls" };
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                DoExport(listView1, sfd.FileName);
            }
        }

        /// <summary>
        /// Writes listView as an HSSF (.xls) workbook. Row 0 holds the column header texts in the
        /// head style, and each list item fills one following row in column order. The method
        /// returns early when the file name is empty.
        /// </summary>
        private void DoExport(ListView listView, string strFileName)
        {

            int rowNum = listView.Items.Count;
            int columnNum = listView.Items[0].SubItems.Count;
            int rowIndex = 0;
            int columnIndex = 0;


            if (rowNum == 0 || string.IsNullOrEmpty(strFileName))
            {
                return;
            }
            if (rowNum > 0)
            {
                IWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet("sheet");

                // Header cells use white Arial on solid royal blue with thin borders. Data cells
                // use plain Arial with the same borders and alignment.
                ICellStyle headStyle = workbook.CreateCellStyle();
                IFont font = workbook.CreateFont();
                headStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                headStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                font.FontName = "Arial";
                font.Color = HSSFColor.White.Index;
                headStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                headStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                headStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                headStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                headStyle.FillForegroundColor = HSSFColor.RoyalBlue.Index;
                headStyle.FillPattern = FillPattern.SolidForeground;
                headStyle.SetFont(font);

                ICellStyle cellStyle = workbook.CreateCellStyle();
                IFont cellFont = workbook.CreateFont();
                cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                cellFont.FontName = "Arial";
                cellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.SetFont(cellFont);

                sheet.CreateRow(0);

                foreach (ColumnHeader column in listView.Columns)
                {
                    if (columnIndex == 0)
                    {
                        sheet.CreateRow(rowIndex).CreateCell(columnIndex).SetCellValue(column.Text);
                        sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = headStyle;
                    }
                    else
                    {
                        sheet.GetRow(rowIndex).CreateCell(columnIndex).SetCellValue(column.Text);
                        sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = headStyle;
                    }
                    columnIndex++;
                }
                rowIndex++;

                for (int i = 0; i < rowNum; i++)
                {
                    // Column 0 gets the item text unchanged; every later cell gets its text with a
                    // tab appended, so those cells hold text ending in a tab rather than the bare
                    // value.
                    sheet.CreateRow(rowIndex).CreateCell(0).SetCellValue(listView.Items[i].SubItems[0].Text);
                    sheet.GetRow(rowIndex).GetCell(0).CellStyle = cellStyle;
                    for (var j = 1; j < columnNum; j++)
                    {
                        columnIndex++;
                        sheet.GetRow(rowIndex).CreateCell(j).SetCellValue(listView.Items[i].SubItems[j].Text + "\t");
                        sheet.GetRow(rowIndex).GetCell(j).CellStyle = cellStyle;
                    }
                    rowIndex++;
                }
                // The workbook is serialized to memory first and then written in one go;
                // FileMode.Create replaces an existing file.
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    workbook.Write(ms);
                    byte[] data = ms.ToArray();
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                    }
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_Export_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The button is disabled during the save dialog and the PDF build. cbxFeed.Text is
            // passed as the feed filter, so the blank item prints every feed. After writing, the
            // file is opened with function.OpenFile before the success message.
            btnPrint.Enabled = false;

            SaveFileDialog nsfd = new SaveFileDialog();
            nsfd.DefaultExt = "pdf";
            nsfd.Filter = "PDF Files (*.pdf)|*.pdf";
            nsfd.FileName = "MarkedReportV9";

            if (nsfd.ShowDialog() == DialogResult.OK)
            {
                string filePath = nsfd.FileName;
                DoPrint(filePath, cbxFeed.Text);
                function.OpenFile(filePath);
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_ExportPDF_Marked_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                btnPrint.Enabled = true;
            }
            else
            {
                btnPrint.Enabled = true;
            }
        }

        /// <summary>
        /// Builds the PDF for the same rows loadListView shows for strfeed, 35 rows per A4 page.
        /// Each page gets the header from SetTop, a six-column data table and the footer from
        /// SetFooter, and the last page also gets the signature block from SetEnd. With no rows,
        /// only a blank paragraph is added, so the document has content when closed.
        /// </summary>
        private void DoPrint(string filePath, string strfeed)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
            {
                Document document = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(document, fs);

                document.Open();

                string strSql = "";
                strSql = "Select T1.*,(SELECT COUNT(*) From Markeds T2 where T1.LoftNo = T2.LoftNo AND T1.MarkTime >= T2.MarkTime) AS RankNo, b.ColorName From Markeds T1 Left Join Colors b on b.colorcode = T1.ColorCode where T1.LiberCode = '" + SqlText(tmpLiberCode) + "' and T1.LiberDate = '" + SqlText(tmpLiberDate) + "' and T1.RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "' and T1.LoftNo = '" + SqlText(tmpLoftNo) + "'";
                if (strfeed != "")
                {
                    strSql += " and T1.Feed = '" + SqlText(strfeed) + "'";
                }
                strSql += " Order by T1.MarkTime";

                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(strSql);
                if (dt.Rows.Count > 0)
                {
                    #region check ringNo
                    // If any row's ring number maps to a Pigeons code other than empty or "0", the
                    // Code column shows each row's looked-up code, possibly empty. Otherwise it
                    // shows the row position, so row 0 prints "1".
                    int codeCount = 0;
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        if (V9_ChkCode(dt.Rows[i]["RingNo"].ToString()) != "" && V9_ChkCode(dt.Rows[i]["RingNo"].ToString()) != "0")
                        {
                            codeCount = codeCount + 1;
                        }
                    }
                    #endregion

                    #region page
                    int PerPageSize = 35;
                    int _CurPage = 1;
                    int CurPos = PerPageSize;
                    int rows, j;

                    // Ceiling division: 80 rows gives 80 / 35 = 2, plus 1 for the remainder, so 3
                    // pages cover rows 0–34, 35–69 and 70–79.
                    int totalPages = dt.Rows.Count / PerPageSize;
                    if (dt.Rows.Count % PerPageSize != 0)
                    {
                        totalPages += 1;
                    }

                    // The loop runs once per row but emits a page only while _CurPage is at most
                    // totalPages, and each emitting iteration produces one whole page. With 80
                    // rows, the first three iterations build the pages and the remaining 77 do
                    // nothing.
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // Page bounds are [rows, CurPos): page 1 starts at 0 and later pages at
                        // (_CurPage − 1) × 35, each end clipped to the row count.
                        if (_CurPage == 1)
                        {
                            rows = 0;
                            if (dt.Rows.Count < CurPos)
                            {
                                CurPos = dt.Rows.Count;
                            }
                        }
                        else
                        {
                            rows = ((_CurPage - 1) * PerPageSize);
                            CurPos = rows + PerPageSize;
                            if (dt.Rows.Count < CurPos)
                            {
                                CurPos = dt.Rows.Count;
                            }
                        }

                        if (_CurPage < totalPages + 1)
                        {
                            document.NewPage();

                            #region Page
                            // SetTop draws this page's header and returns the height each data row
                            // gets, so the 35 rows fit the space below the header.
                            float top = SetTop(document, writer, PerPageSize);

                            // Relative widths, matching the six header cells SetTop writes.
                            float[] widths = new float[] { 3f, 8f, 5f, 2f, 8f, 2.5f };
                            PdfPTable tableData = new PdfPTable(widths);
                            tableData.WidthPercentage = 100;

                            // Arial is loaded from the Windows fonts folder and embedded with
                            // Identity-H encoding; the file must exist at that path.
                            Font fontNormal = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 10, iTextSharp.text.Font.NORMAL, BaseColor.Black);

                            for (j = rows; j < CurPos; j++)
                            {
                                //2024/06/08 change pigeons mapping code
                                string code = "";
                                if (codeCount > 0)
                                {
                                    code = V9_ChkCode(dt.Rows[j]["RingNo"].ToString());
                                }
                                else
                                {
                                    code = (j + 1).ToString();
                                }

                                DateTime tmpdatetime = Convert.ToDateTime(dt.Rows[j]["MarkTime"].ToString());
                                // Same display shift as loadListView, so printed times equal those
                                // in the list.
                                if (tmpMarkedDeviceTimezone == "-" || tmpMarkedDeviceTimezone == "")
                                {
                                    if (sysDST == "Y")
                                    {
                                        tmpdatetime = tmpdatetime.AddHours(Convert.ToInt32(sysTimeZone) + 1);
                                    }
                                    else
                                    {
                                        tmpdatetime = tmpdatetime.AddHours(Convert.ToInt32(sysTimeZone));
                                    }
                                }
                                else
                                {
                                    tmpdatetime = tmpdatetime.AddMinutes(Convert.ToInt16(tmpMarkedDeviceTimezone));
                                }

                                // Even rows are white and odd rows light grey (224, 224, 224).
                                // Alignments 3 and 2 are iText's justified and right constants.
                                if (j % 2 == 0)
                                {
                                    DoAddCell(tableData, fontNormal, code, top, 3, BaseColor.White);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["PRingNo"].ToString(), top, 3, BaseColor.White);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["RingNo"].ToString(), top, 3, BaseColor.White);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["Sex"].ToString(), top, 3, BaseColor.White);
                                    DoAddCell(tableData, fontNormal, tmpdatetime.ToString("yyyy/MM/dd HH:mm:ss.fff"), top, 3, BaseColor.White);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["NOM"].ToString(), top, 2, BaseColor.White);
                                }
                                else
                                {
                                    System.Drawing.Color gread = System.Drawing.Color.FromArgb(224, 224, 224);
                                    BaseColor cc = new BaseColor(gread.R, gread.G, gread.B);
                                    DoAddCell(tableData, fontNormal, code, top, 3, cc);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["PRingNo"].ToString(), top, 3, cc);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["RingNo"].ToString(), top, 3, cc);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["Sex"].ToString(), top, 3, cc);
                                    DoAddCell(tableData, fontNormal, tmpdatetime.ToString("yyyy/MM/dd HH:mm:ss.fff"), top, 3, cc);
                                    DoAddCell(tableData, fontNormal, dt.Rows[j]["NOM"].ToString(), top, 2, cc);
                                }
                            }
                            // Each page waits half a second and pumps the message loop before its
                            // table is added.
                            Thread.Sleep(500);
                            Application.DoEvents();
                            document.Add(tableData);
                            // The footer is drawn at an absolute position on the current page and
                            // numbered page/total.
                            SetFooter(document, writer, _CurPage.ToString(), totalPages.ToString());
                            _CurPage++;
                            #endregion
                        }
                    }

                    // The signature block follows the last page's table.
                    document.Add(new Paragraph("\n"));
                    SetEnd(document, writer);
                    #endregion
                }
                else
                {
                    document.Add(new Paragraph("\n"));
                }
                document.Close();
            }
        }

        /// <summary>
        /// Draws the page header and returns the per-row height for Rows data rows. The logo and
        /// blue title bar are placed at absolute positions. The info table and the column header
        /// table then flow into the document, and the return value subtracts their assumed heights
        /// from the space below top1.
        /// </summary>
        private float SetTop(Document document, PdfWriter writer, int Rows)
        {
            //Add LOGO
            float left = 35;
            float top = 772;
            string StrLogo = @"logo-frontend.png";
            // A relative path, resolved against the process's current directory here: the
            // library takes a bare file name for a host name.
            Image logo = Image.GetInstance(Path.GetFullPath(StrLogo));
            // The logo keeps its aspect ratio within 193 × 58 points. The title bar beside it
            // takes the logo's scaled height and the rest of the width between the margins.
            logo.ScaleToFit(193, 58);
            logo.SetAbsolutePosition(left, top);
            document.Add(logo);

            PdfPTable table = new PdfPTable(1);
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("BASKETING LIST", FontFactory.GetFont("Helvetica-Bold", 20, BaseColor.White)));
            System.Drawing.Color gread = System.Drawing.Color.FromArgb(28, 91, 175);
            BaseColor cc = new BaseColor(gread.R, gread.G, gread.B);
            cell.Border = 0;
            cell.VerticalAlignment = PdfPCell.ALIGN_CENTER;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            cell.PaddingTop = 13;
            cell.PaddingRight = 5;
            cell.BackgroundColor = cc;
            cell.FixedHeight = logo.ScaledHeight;
            table.AddCell(cell);
            table.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin - logo.ScaledWidth });
            table.LockedWidth = true;
            float left1 = left + logo.ScaledWidth;
            float top1 = top + cell.FixedHeight;
            // WriteSelectedRows places the bar with its top edge at top1, level with the logo's
            // top, to the right of the logo.
            table.WriteSelectedRows(0, -1, left1, top1, writer.DirectContent);


            //檔頭
            document.Add(new Paragraph("\n"));
            // Absolute content does not move the flowing text position, so blank paragraphs push
            // the info table down below the logo.
            document.Add(new Paragraph("\n"));

            float[] widths = new float[] { 50f, 50f };
            PdfPTable table2 = new PdfPTable(widths);
            table2.WidthPercentage = 100;

            float heightB = 20;
            Font fontB = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12, iTextSharp.text.Font.BOLD, BaseColor.Black);

            string Club = "";
            string strSql = "";

            // The club name shown comes from the Sys row whose ClubNo equals tmpClubNo, and is
            // empty when none matches.
            strSql = "Select * From Sys where ClubNo = '" + SqlText(tmpClubNo) + "'";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(strSql);
            if (dt.Rows.Count > 0)
            {
                Club = dt.Rows[0]["ClubName"].ToString();
            }

            string tdatetime = "";
            if (tmpMarkedDeviceTimezone == "-" || tmpMarkedDeviceTimezone == "")
            {
                tdatetime = "-";
            }
            else
            {
                // Converts minutes to hours with an explicit sign: "480" gives "+8", "330" gives
                // "+5.5", "-300" gives "-5" and "0" gives "+0".
                tdatetime = (Convert.ToInt16(tmpMarkedDeviceTimezone) / 60.0).ToString();
                if (tdatetime.Contains('-'))
                {
                    tdatetime = tdatetime.ToString();
                }
                else
                {
                    tdatetime = "+" + tdatetime.ToString();
                }
            }

            int chkRows = 0;
            int num = 0;
            // Without a selected feed, the last two label/value pairs (the feed and a trailing
            // blank) are dropped, leaving ten cells instead of twelve.
            if (cbxFeed.Text == "")
            {
                num = 2;
            }
            // Arr holds labels and Arr2 the matching values at the same index. Several labels
            // reuse the form's own label texts with colons removed, so they follow the loaded
            // language.
            string[] Arr = new string[] { lblClubNo.Text, lblClubName.Text, lblLiberSite.Text, lblLoft.Text.Replace(":", ""), "FOB KEY", "S/N Clock", "TIME SET(GPS)", "MEMBER'S CLOCK", label1.Text.Replace(":", ""), "UTC", lblFeed.Text.Replace(":", ""), "" };
            string[] Arr2 = new string[] { tmpClubNo, Club, tmpLiberName, tmpLoftNo, "", tmpDeviceId, tmpMarkedReaderTime, tmpMarkedDeviceTime, lblMarkNum.Text, tdatetime, cbxFeed.Text, "" };

            // Cells fill the two-column table left to right; chkRows counts those with a label and
            // is used to size the table in the return value.
            for (int i = 0; i < Arr.Length - num; i++)
            {
                if (Arr[i] != "")
                {
                    DoAddCell(table2, fontB, Arr[i] + ": " + Arr2[i], heightB, 3, BaseColor.White);
                    chkRows = chkRows + 1;
                }
                else
                {
                    DoAddCell(table2, fontB, Arr[i] + Arr2[i], heightB, 3, BaseColor.White);
                }
            }
            document.Add(table2);

            //header
            float[] widths1 = new float[] { 3f, 8f, 5f, 2f, 8f, 2.5f };
            PdfPTable table1 = new PdfPTable(widths1);
            table1.WidthPercentage = 100;

            float height = 18;
            Font font1 = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12, iTextSharp.text.Font.BOLD, BaseColor.White);
            // The ring-number column heading reuses lblEring's text; the last heading is
            // right-aligned.
            string[] HeaderText = new string[] { "Code", columnHead1.Text, lblEring.Text, columnHead2.Text, columnHead3.Text, columnHeader4.Text };
            int HeaderTextLen = HeaderText.Length;
            for (int i = 0; i < HeaderTextLen; i++)
            {
                if (i == HeaderTextLen - 1)
                {
                    DoAddCell(table1, font1, HeaderText[i], height, 2, cc);
                }
                else
                {
                    DoAddCell(table1, font1, HeaderText[i], height, 3, cc);
                }

            }
            document.Add(table1);

            // Worked example: a logo scaled to 58 high gives top1 = 830. With ten labelled cells,
            // (10 + 1) / 2 = 5 in integer division, so 830 − 20 − 24 − 100 − 36 − 80 = 570, and
            // 570 / 35 ≈ 16.3 points per row. With eleven, (11 + 1) / 2 = 6, giving 550 / 35 ≈
            // 15.7.
            return (top1 - 20 - 24 - heightB * ((chkRows + 1) / 2) - height * 2 - 80) / Rows;
        }

        /// <summary>
        /// Adds a three-column row with the signature, competitor and commission label texts, then
        /// a single borderless cell with only a bottom border, drawn as a line across the page.
        /// </summary>
        private void SetEnd(Document document, PdfWriter writer)
        {
            float[] widths = new float[] { 160f, 160f, 130f };
            PdfPTable table = new PdfPTable(widths);
            table.WidthPercentage = 100;

            float height = 18;
            Font font = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            DoAddCell(table, font, lblSignature.Text, height, 3, BaseColor.White);
            DoAddCell(table, font, lblCompetitor.Text, height, 3, BaseColor.White);
            DoAddCell(table, font, lblCommission.Text, height, 3, BaseColor.White);

            document.Add(table);

            PdfPTable table1 = new PdfPTable(1);
            table1.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("", FontFactory.GetFont("Helvetica-Bold")));
            cell.Border = 0;
            cell.BorderWidthBottom = 1;
            table1.AddCell(cell);


            document.Add(table1);
        }

        /// <summary>
        /// Writes "race-loft | page/total", for example ending in "1/3", right-aligned across the
        /// width between the margins. left works out to the left margin, and top puts the table
        /// just above the bottom margin.
        /// </summary>
        private void SetFooter(Document document, PdfWriter writer, string strnumPage, string strtotalPages)
        {
            //Add Page Number
            PdfPTable tableFooter = new PdfPTable(1);
            tableFooter.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase(tmpRaceCode + "-" + tmpLoftNo + " | " + strnumPage + "/" + strtotalPages, FontFactory.GetFont("Helvetica", 10)));
            cell.Border = 0;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            tableFooter.AddCell(cell);
            tableFooter.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin });
            tableFooter.LockedWidth = true;
            float left = (document.PageSize.Width - document.RightMargin - tableFooter.TotalWidth);
            float top = (document.Bottom + tableFooter.TotalHeight);
            tableFooter.WriteSelectedRows(0, -1, left, top, writer.DirectContent);
        }

        /// <summary>
        /// Adds one borderless, top-aligned cell of fixed height; horizontalAlignment takes iText's
        /// alignment constants as integers.
        /// </summary>
        private void DoAddCell(PdfPTable table, Font font, string text, float height, int horizontalAlignment, BaseColor backgroundColor)
        {
            var _cell = new PdfPCell(new Phrase(text, font))
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = PdfPCell.ALIGN_TOP,
                FixedHeight = height
            };
            _cell.Border = 0;
            _cell.BackgroundColor = backgroundColor;
            table.AddCell(_cell);
        }

        /// <summary>
        /// Hides the feed controls first; loadcbxFeed shows them again only if the new loft has
        /// non-empty feeds. item is null for the blank entry and is read only when the text is not
        /// empty. The blank entry sets tmpLoftNo to "", and since every query filters by LoftNo,
        /// the list then holds only rows with an empty loft.
        /// </summary>
        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblFeed.Visible = false;
            cbxFeed.Visible = false;

            var item = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
            if (cbxLoft.Text != "")
            {
                tmpLoftNo = item.Value.ToString();
                loadcbxFeed();
                loadListView("");
            }
            else
            {
                tmpLoftNo = "";
                loadcbxFeed();
                loadListView("");
            }
        }

        /// <summary>
        /// Filters by the chosen feed only when a loft is set and the item value is non-empty; the
        /// blank item, or no loft, reloads the unfiltered list.
        /// </summary>
        private void cbxFeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = cbxFeed.Items[cbxFeed.SelectedIndex] as ComboboxItem;
            if (tmpLoftNo != "" && item.Value.ToString() != "")
            {
                loadListView(item.Value.ToString());
            }
            else
            {
                loadListView("");
            }
        }

        /// <summary>
        /// Shows the message for device result codes "1" to "7"; any other code, including "0",
        /// shows nothing. For "3", version "0" gives the bare unsupported message, and any other
        /// value is formatted into the supported-version text appended to it.
        /// </summary>
        private void DeviceV9_Result_result(string result, string version)
        {
            switch (result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "3":
                    if (version == "0")
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_Transfer_Notsupported", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmDownloadMarkedV9_Support_Version", this), version), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
                case "4":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_DeviceError_MD5", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "6":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_DeviceError_TimeOut", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "7":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV9_DeviceError_Para", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Reverses the order of the first four two-character pairs: "12345678" becomes "78563412".
        /// Characters past the eighth are dropped. A null or shorter value makes the call throw,
        /// and the method then returns "".
        /// </summary>
        internal static string ChangeERingNo(string value)//2021/11/09
        {
            try
            {
                return value.Substring(6, 2) + value.Substring(4, 2) + value.Substring(2, 2) + value.Substring(0, 2);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal: it's becomes
        /// it''s. null is returned as null, which string concatenation treats as empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region V9_ChkCode

        /// <summary>
        /// Returns the Code of a Pigeons row whose first eight RingNo characters equal strValue, or
        /// "" when none matches; a strValue longer than eight characters never matches. LIMIT 1
        /// without ORDER BY means that with several matches, the row used is whichever SQLite
        /// returns first.
        /// </summary>
        private string V9_ChkCode(string strValue)
        {
            string strchkCode = "";
            string strSql = "";

            strSql = "Select * From Pigeons where SUBSTR(RingNo, 1, 8) = '" + SqlText(strValue) + "' LIMIT 1";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(strSql);
            if (dt.Rows.Count > 0)
            {
                strchkCode = dt.Rows[0]["Code"].ToString();
            }

            return strchkCode;
        }
        #endregion
    }
}
