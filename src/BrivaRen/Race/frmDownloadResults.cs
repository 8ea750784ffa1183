/*
 * Downloads pigeon arrival records for one loft from a clock device over a serial port and stores
 * the new ones in the SQLite Results table, registering each insert with sub.AddTask. It also
 * lists, prints to PDF and exports to Excel the stored results for the race, liberation and loft
 * that the owning form passes in. On load the Sys settings row is read first, because displayed
 * arrival times are shifted from stored UTC by its TimeZone and DST values. Choosing a loft drives
 * the main flow: the feed list is rebuilt, and loadResults opens the port, reads the device number
 * and password, and queries each of the loft's pigeons on the device. It then inserts arrivals not
 * yet stored and reloads the list from the database. The PDF path builds pages of thirty rows,
 * each with a header from SetTop and a footer, while the Excel path copies the ListView as shown.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PigeonEuropeanVersion;
using NPOI.HSSF.UserModel;
using System.Diagnostics;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Linq;
using System.Security.Cryptography;
using BrivaRen.Properties;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrivaRen.Race
{
    public partial class frmDownloadResults : Form
    {
        // For DataBase
        private ListViewColumnSorter lvwColumnSorter;

        // Define Class or method
        public static string _data;
        /// <summary>
        /// Created in the Load handler after the lists are filled, not in the constructor;
        /// loadResults and the COM helpers use it, so they can only run once Load has finished.
        /// </summary>
        private PigeonDevice _pigeonDevice;

        // SYS Data
        private string sysClockCOM;
        /// <summary>
        /// These settings are copied from the Sys row with id 1 by loadSys; sysClockCOM names the
        /// serial port COMOpen uses and sysClubNo is passed to the device when its number is read.
        /// </summary>
        private string sysReaderCOM;
        private string sysClockMode;
        private string sysAssociationCode;
        private string sysClubNo;
        private string sysUsername;
        /// <summary>
        /// Every use parses sysTimeZone with Convert.ToInt32, so it must hold a whole number of
        /// hours; sysDST equal to "Y" adds one more hour wherever a time is shifted.
        /// </summary>
        private string sysTimeZone;
        private string sysDST;

        // 傳入參數 Global variable
        private string tmpLoftNo;
        /// <summary>
        /// Race code, liberation code and liberation date pick out the Results rows that belong to
        /// this form; the owner sets them before showing it, and tmpRaceCode is copied into
        /// lblRaceCodeTmp on load, which the queries then read.
        /// </summary>
        public string tmpRaceCode;
        public string tmpLiberDate;
        public string tmpLiberCode;
        // 比對結果明細調整
        public string tmpautoinx;
        /// <summary>
        /// tmpsysid is matched against Sys.ClubNo for the club name and against Markeds.Sysid for
        /// the mark code; the remaining tmp fields are printed verbatim as values in the PDF
        /// header.
        /// </summary>
        public string tmpsysid;
        public string tmpLiberTime;
        public string tmpLiberName;
        public string tmpDeviceId;
        public string tmpMarkedDeviceTimezone;
        public string tmpMarkedReaderTime;
        public string tmpMarkedDeviceTime;
        public string tmpClubArriveTime;
        public string tmpDeviceArriveTime;
        /// <summary>
        /// loftNum, deviceId and pwd are written through ref by ClockDeviceNo; deviceId goes into
        /// each inserted result row and pwd is handed to GetRandom, so they are filled in that
        /// order before any per-pigeon query.
        /// </summary>
        private string loftNum;
        private string deviceId;
        private string pwd;

        /// <summary>
        /// 初始化
        /// </summary>
        public frmDownloadResults()
        {
            InitializeComponent();

            lvwColumnSorter = new ListViewColumnSorter();
            
            // The sorter holds the current sort column and direction; listView1_ColumnClick
            // changes them and then calls Sort.
            this.listView1.ListViewItemSorter = lvwColumnSorter;
        }

        /// <summary>
        /// 啟動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDownloadResults_Load(object sender, EventArgs e)
        {
            // Load order matters: the race code label is set before loaddata because loadListView
            // filters on lblRaceCodeTmp.Text, and the Sys settings are read before any arrival
            // time is converted.
            MultiLanguage.LoadLanguage(this);
            lblRaceCodeTmp.Text = tmpRaceCode;

            // CheckForIllegalCrossThreadCalls is static on Control, so this turns off the
            // cross-thread check for every control in the process and lets code on other threads
            // touch controls without an exception.
            CheckForIllegalCrossThreadCalls = false;

            //load sys
            loadSys();

            // Default SearchData
            loaddata();

            // Define Class or method
            _pigeonDevice = new PigeonDevice();

            #region Define event
            // All four device callbacks are attached once here and go to the empty handlers in the
            // Tip region.
            _pigeonDevice.OnSendCmd += new PigeonDevice.OnSendCmdCallbace(this.OnSendCmd);
            _pigeonDevice.OnReceived += new PigeonDevice.OnReceivedCallbace(this.OnReceived);
            _pigeonDevice.OnJsonCreated += new PigeonDevice.OnJsonCreatedCallbace(this.OnJsonCreated);
            _pigeonDevice.OnJsonReceived += new PigeonDevice.OnJsonReceivedCallbace(this.OnJsonReceived);
            #endregion

        }

        #region 表單 Function

        /// <summary>
        /// Selecting a loft rebuilds the feed list and immediately downloads from the clock through
        /// loadResults; the blank entry instead clears tmpLoftNo and shows only result rows whose
        /// LoftNo is empty.
        /// </summary>
        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblFeed.Visible = false;
            cbxFeed.Visible = false;
            // Index 0 of cbxLoft is the plain string added by loadcbxLoft, so the as-cast yields
            // null for it; the Text check below sends that case to the branch that never reads
            // cbbLoft.
            ComboboxItem cbbLoft = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
            if (this.cbxLoft.Text != "")
            {
                // The loft number, not its display name, becomes tmpLoftNo, which every later
                // query and the PDF footer use.
                tmpLoftNo = cbbLoft.Value.ToString();
                loadcbxFeed();
                // 離線
                loadResults();
            }
            else
            {
                tmpLoftNo = "";
                loadcbxFeed();
                // 離線
                loadListView("");
            }
        }

        /// <summary>
        /// 讀取資料
        /// </summary>
        private void loaddata()
        {
            //載入
            loadcbxLoft("");
            loadcbxFeed();

            //搜尋
            loadListView("");
        }

        /// <summary>
        /// 讀取 Feed 清單
        /// </summary>
        private void loadcbxFeed()
        {
            // Collects the distinct non-empty Feed values of the current loft's pigeons, in
            // autoinx order of first appearance, behind a blank entry that means no filter.
            this.cbxFeed.Items.Clear();
            String strSQL = "";
            strSQL = "Select * From Pigeons where 1=1";
            // tmpLoftNo is null until a loft is chosen; null is not equal to "", so this filter is
            // still added and SqlEscape turns null into an empty LoftNo, matching only pigeons
            // stored with an empty loft.
            if (tmpLoftNo != "")
            {
                strSQL = strSQL + " and LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
            }
            strSQL = strSQL + "  Order by autoinx";
            DataTable dataObject = new DataTable();
            dataObject = cnndb.GetSQLiteDataTable(strSQL);

            // Hashset
            HashSet<string> iDs;
            // The set drops repeats: three pigeons with Feed A, B and A give the entries blank, A,
            // B.
            iDs = new HashSet<string>();

            if (dataObject.Rows.Count > 0)
            {
                // The blank first entry here is a ComboboxItem with empty text and value, unlike
                // the plain blank string in the loft list, so cbxFeed_SelectedIndexChanged can
                // always cast its selection.
                this.cbxFeed.Items.Add(new ComboboxItem("", ""));
                for (int i = 0; i < dataObject.Rows.Count; i++)
                {
                    string strback = dataObject.Rows[i]["Feed"].ToString();
                    if (strback != "")
                    {
                        if (!iDs.Contains(strback))
                        {
                            this.cbxFeed.Items.Add(new ComboboxItem(dataObject.Rows[i]["Feed"].ToString(), dataObject.Rows[i]["Feed"].ToString()));
                            iDs.Add(dataObject.Rows[i]["Feed"].ToString());
                        }
                        // The feed controls hidden by cbxLoft_SelectedIndexChanged come back only
                        // when some pigeon has a feed; the first SelectedIndex assignment after
                        // Clear moves the index from -1 and so raises
                        // cbxFeed_SelectedIndexChanged, reloading the list unfiltered, while later
                        // assignments leave it unchanged.
                        lblFeed.Visible = true;
                        cbxFeed.Visible = true;
                        this.cbxFeed.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 讀取 sys
        /// </summary>
        private void loadSys()
        {
            String strSQL = "";
            // Only the row with id 1 is read; when it is absent the sys fields keep their previous
            // values, null on first load, and Convert.ToInt32 reads a null time zone as 0.
            strSQL = "Select * From Sys where id = 1;";
            DataTable dataObject = new DataTable();
            dataObject = cnndb.GetSQLiteDataTable(strSQL);
            if (dataObject.Rows.Count > 0)
            {
                sysAssociationCode = dataObject.Rows[0]["AssociationCode"].ToString();
                sysClockCOM = dataObject.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM = dataObject.Rows[0]["ReaderCOM"].ToString();
                sysClockMode = dataObject.Rows[0]["ClockMode"].ToString();
                sysClubNo = dataObject.Rows[0]["ClubNo"].ToString();
                sysUsername = dataObject.Rows[0]["Username"].ToString();
                sysTimeZone = dataObject.Rows[0]["TimeZone"].ToString();
                sysDST = dataObject.Rows[0]["DST"].ToString();
            }
        }

        /// <summary>
        /// 讀取 Loft 資料表
        /// </summary>
        private void loadcbxLoft(string strloft)
        {
            // Fills the loft list with a blank string first and then one ComboboxItem per loft
            // with LoftNo as value and LoftName as text; loaddata passes "", so every loft is
            // listed.
            this.cbxLoft.Items.Clear();
            String strSQL = "";
            strSQL = "Select * From Lofts where 1=1";
            if (strloft != "")
            {
                strSQL = strSQL + "  and LoftNo = '" + SqlEscape(strloft) + "'";
            }
            strSQL = strSQL + " Order by autoinx";
            DataTable dataObject = new DataTable();
            dataObject = cnndb.GetSQLiteDataTable(strSQL);
            if (dataObject.Rows.Count > 0)
            {
                // The blank is a plain string rather than a ComboboxItem, which
                // cbxLoft_SelectedIndexChanged relies on to detect the empty choice.
                this.cbxLoft.Items.Add("");
                for (int i = 0; i < dataObject.Rows.Count; i++)
                {
                    this.cbxLoft.Items.Add(new ComboboxItem(dataObject.Rows[i]["LoftNo"].ToString(), dataObject.Rows[i]["LoftName"].ToString()));
                }
            }
        }

        /// <summary>
        /// 查詢
        /// </summary>
        private void loadListView(string strfeed)
        {
            // Shows stored results for the current race, liberation and loft joined to the pigeon
            // table, optionally narrowed to one feed, ordered by the stored arrival text.
            listView1.Items.Clear();
            //載入lisiview
            String strSQL = "Select * From Results r Left Join Pigeons p ON p.LoftNo = r.LoftNo and p.RingNo = r.RingNo where r.LiberCode = '" + SqlEscape(tmpLiberCode) + "' and r.LiberDate = '" + SqlEscape(tmpLiberDate) + "' and r.RaceCode = '" + SqlEscape(lblRaceCodeTmp.Text) + "' and r.LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
            // Feed lives on Pigeons, so the filter uses the p alias from the left join; results
            // without a matching pigeon drop out once a feed is chosen.
            if (strfeed != "")
            {
                strSQL = strSQL + " and p.Feed = '" + SqlEscape(strfeed) + "'";
            }
            strSQL = strSQL + " Order by r.Arrival";
            DataTable dataObject = new DataTable();
            dataObject = cnndb.GetSQLiteDataTable(strSQL);
            // lblResultsNum shows the number of rows after the feed filter.
            lblResultsNum.Text = dataObject.Rows.Count.ToString();
            if (dataObject.Rows.Count > 0)
            {
                for (int i = 0; i < dataObject.Rows.Count; i++)
                {
                    ListViewItem itm = new ListViewItem();
                    // Tag keeps the joined row's autoinx; column 0 is LoftNo, followed by PRingNo,
                    // RingNo, arrival, Lo and La, the same order loadResults uses for its rows.
                    itm.Tag = dataObject.Rows[i]["autoinx"].ToString();
                    itm.Text = dataObject.Rows[i]["LoftNo"].ToString();
                    itm.SubItems.Add(dataObject.Rows[i]["PRingNo"].ToString());
                    itm.SubItems.Add(dataObject.Rows[i]["RingNo"].ToString());
                    //time
                    if (dataObject.Rows[i]["Arrival"].ToString() != "2000/00/00 00:00:00.000")
                    {
                        // Arrival is stored in UTC and the display adds the Sys time zone in whole
                        // hours, plus one when DST is Y: with 08:15:00.250 stored, TimeZone 2 and
                        // DST Y, the list shows 11:15:00.250.
                        DateTime Backstring = Convert.ToDateTime(dataObject.Rows[i]["Arrival"].ToString());
                        if (sysDST == "Y")
                        {
                            Backstring = Backstring.AddHours((Convert.ToInt32(sysTimeZone) + 1));
                        }
                        else
                        {
                            Backstring = Backstring.AddHours(Convert.ToInt32(sysTimeZone));
                        }

                        itm.SubItems.Add(Backstring.ToString("yyyy/MM/dd HH:mm:ss.fff"));
                    }
                    else
                    {
                        // The value 2000/00/00 00:00:00.000 is a no-arrival marker with month 00;
                        // it is shown as stored instead of being parsed.
                        itm.SubItems.Add(dataObject.Rows[i]["Arrival"].ToString());
                    }

                    itm.SubItems.Add(dataObject.Rows[i]["Lo"].ToString());
                    itm.SubItems.Add(dataObject.Rows[i]["La"].ToString());

                    listView1.Items.Add(itm);
                }
                // The Excel and print buttons appear only when rows exist, which DoExport relies
                // on when it reads Items[0].
                this.btnExcel.Visible = true;
                this.btnPrint.Visible = true;
            }
            else
            {
                this.btnExcel.Visible = false;
                this.btnPrint.Visible = false;
            }
        }

        /// <summary>
        /// 加入明細 - 離線
        /// </summary>
        private void loadResults()
        {
            // Runs on the UI thread and blocks it; the Application.DoEvents calls below keep the
            // progress bar and list repainting between device queries.
            _pigeonDevice.SendTip("Connect...");

            // Order is required: the port must be open for every device call, and GetRandom needs
            // the pwd that ClockDeviceNo writes.
            COMOpen();
            ClockDeviceNo();
            GetRandom();

            String strRaceCode = lblRaceCodeTmp.Text;
            // 產生鴿子檔
            String strSQLF = "";
            // Every pigeon of the loft is queried on the device one at a time by PRingNo, in
            // autoinx order.
            strSQLF = "Select * From Pigeons where 1=1";
            strSQLF = strSQLF + " and LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
            strSQLF = strSQLF + " Order by autoinx";
            _pigeonDevice.SendTip("Start Download Results...");
            DataTable dataObjectF = new DataTable();
            dataObjectF = cnndb.GetSQLiteDataTable(strSQLF);
            // The bar's range is 0 to 100, but it is stepped through 10, 50 and 80 again for every
            // pigeon, so it shows activity rather than overall progress.
            progressBar1.Maximum = 100; //設置進度條最大值
            progressBar1.Visible = true;

            if (dataObjectF.Rows.Count > 0)
            {
                for (int i = 0; i < dataObjectF.Rows.Count; i++)
                {
                    try
                    {
                        // Field names requested from the device record; each is read as a key from
                        // the returned dictionary, and a missing key throws into the catch below,
                        // which skips that pigeon.
                        List<string> _list;
                        _list = new List<string>();
                        _list.Add("RaceCode");
                        _list.Add("BackTimeEring");
                        _list.Add("BackTimeUid");
                        _list.Add("BackHomeLat");
                        _list.Add("BackHomeLon");

                        Dictionary<string, object> _dictionary = new Dictionary<string, object>(_pigeonDevice.QueryRaceRecord(dataObjectF.Rows[i]["PRingNo"].ToString(), _list));

                        // A record counts only when BackTimeEring is not "0" and the device's
                        // RaceCode, trimmed, equals this race code, so "R01 " on the device
                        // matches R01 here.
                        if (_dictionary["BackTimeEring"].ToString() != "0" && (_dictionary["RaceCode"].ToString().Trim() == strRaceCode.Trim().ToString()))
                        {
                            //檢查該記錄時間
                            String strSQL = "";
                            // An existing Results row with the same Sysid, loft, race code and
                            // PRingNo means this arrival was stored before, so only the progress
                            // bar moves and nothing is inserted or listed; liberation code and
                            // date are not part of this match.
                            strSQL = "Select * From Results where Sysid = '" + SqlEscape(dataObjectF.Rows[i]["Sysid"].ToString()) + "' and LoftNo = '" + SqlEscape(tmpLoftNo) + "' and RaceCode = '" + SqlEscape(lblRaceCodeTmp.Text) + "' and PRingNo = '" + SqlEscape(dataObjectF.Rows[i]["PRingNo"].ToString()) + "' LIMIT 1";
                            DataTable dataObject = new DataTable();
                            dataObject = cnndb.GetSQLiteDataTable(strSQL);
                            if (dataObject.Rows.Count > 0)
                            {
                                progressBar1.Value = 10;  //設置進度條第一階段進度
                                Application.DoEvents();  //立即執行
                                progressBar1.Value = 50;  //設置進度條第一階段進度
                                Application.DoEvents();  //立即執行
                                progressBar1.Value = 80;  //設置進度條第一階段進度
                                Application.DoEvents();  //立即執行
                            }
                            else
                            {
                                // Template with @@name@ placeholders filled by the Replace calls
                                // below; SQLite sets BuildDate to local now, Lo and La get inline
                                // quote doubling, DeviceNo is inserted as deviceId holds it, and
                                // the other values pass through SqlEscape or are produced here.
                                string strAdd = "Insert Into Results (Sysid,LoftNo,PRingNo,RingNo,UID,LiberCode,LiberDate,RaceCode,Arrival,BuildDate,SID,Sex,ColorCode,Lo,La,RegNumber,TimeZone,DeviceNo) " +
                                   "Values ('@@strSysid@','@@strLoftNo@','@@strPRingNo@','@@strRingNo@','@@strUID@','@@strLiberCode@','@@strLiberDate@','@@strRaceCode@','@@strArrival@',strftime('%Y/%m/%d %H:%M:%S','now','localtime'),'@@strSID@','@@strSex@','@@strColorCode@','@@strLo@','@@strLa@','@@strRegNumber@','@@strTimeZone@','@@strDeviceNo@')";
                                // tmpTime is only for the list row added below; the database gets
                                // the unshifted UTC string from TimeCal_UTC, and loadListView
                                // applies the offset when reading it back.
                                DateTime tmpTime = Convert.ToDateTime(function.TimeCal_UTC(_dictionary["BackTimeEring"].ToString()));
                                if (sysDST == "Y")
                                {
                                    tmpTime = tmpTime.AddHours(Convert.ToInt32(sysTimeZone) + 1);
                                }
                                else
                                {
                                    tmpTime = tmpTime.AddHours(Convert.ToInt32(sysTimeZone));
                                }
                                strAdd = strAdd.Replace("@@strSysid@", SqlEscape(dataObjectF.Rows[i]["Sysid"].ToString()));
                                strAdd = strAdd.Replace("@@strLoftNo@", SqlEscape(dataObjectF.Rows[i]["LoftNo"].ToString()));
                                strAdd = strAdd.Replace("@@strArrival@", SqlEscape(function.TimeCal_UTC(_dictionary["BackTimeEring"].ToString())));
                                strAdd = strAdd.Replace("@@strSex@", SqlEscape(dataObjectF.Rows[i]["Sex"].ToString()));
                                strAdd = strAdd.Replace("@@strColorCode@", SqlEscape(dataObjectF.Rows[i]["ColorCode"].ToString()));
                                strAdd = strAdd.Replace("@@strPRingNo@", SqlEscape(dataObjectF.Rows[i]["PRingNo"].ToString()));
                                strAdd = strAdd.Replace("@@strRingNo@", SqlEscape(dataObjectF.Rows[i]["RingNo"].ToString()));
                                strAdd = strAdd.Replace("@@strUID@", SqlEscape(dataObjectF.Rows[i]["UID"].ToString()));
                                strAdd = strAdd.Replace("@@strLiberCode@", SqlEscape(tmpLiberCode));
                                strAdd = strAdd.Replace("@@strLiberDate@", SqlEscape(tmpLiberDate));
                                strAdd = strAdd.Replace("@@strRaceCode@", SqlEscape(tmpRaceCode));
                                // TimeZone is stored in minutes. With DST both sign branches give
                                // hours × 60 + 60, since subtracting −60 adds 60: zone 8 gives 540
                                // and zone −5 gives −240; without DST, zone 8 gives 480.
                                if (sysDST == "Y")
                                {
                                    //多1小時
                                    if (Math.Sign(Convert.ToInt32(sysTimeZone)) >= 0)
                                    {
                                        strAdd = strAdd.Replace("@@strTimeZone@", (Convert.ToInt32(sysTimeZone) * 60 + 60).ToString());
                                    }
                                    else if (Math.Sign(Convert.ToInt32(sysTimeZone)) < 0)
                                    {
                                        strAdd = strAdd.Replace("@@strTimeZone@", (Convert.ToInt32(sysTimeZone) * 60 - (-60)).ToString());
                                    }
                                }
                                else
                                {
                                    strAdd = strAdd.Replace("@@strTimeZone@", (Convert.ToInt32(sysTimeZone) * 60).ToString());
                                }
                                // Coordinates are converted by GPSCal_lon and GPSCal_lat and
                                // quote-doubled inline; the same converted text is shown in the
                                // new list row.
                                strAdd = strAdd.Replace("@@strLo@", function.GPSCal_lon(_dictionary["BackHomeLon"].ToString()).Replace("'", "''"));
                                strAdd = strAdd.Replace("@@strLa@", function.GPSCal_lat(_dictionary["BackHomeLat"].ToString()).Replace("'", "''"));
                                strAdd = strAdd.Replace("@@strRegNumber@", SqlEscape(dataObjectF.Rows[i]["RegNumber"].ToString()));
                                strAdd = strAdd.Replace("@@strDeviceNo@", deviceId.ToString());
                                // 加密
                                String strstrHash256MD5S = MD5Extensions.ToMD5(DateTime.Now.ToString() + i);
                                // SID is the MD5 of the current time text plus the loop index, so
                                // two pigeons inserted within the same clock second still hash
                                // different inputs; the same SID is then passed to sub.AddTask.
                                strAdd = strAdd.Replace("@@strSID@", strstrHash256MD5S);
                                // The row is written first and then registered with sub.AddTask
                                // under the Results table and its SID.
                                cnndb.SQLiteInsertUpdateDelete(strAdd);
                                //Add Sub
                                sub.AddTask("Insert", "Results", strstrHash256MD5S);

                                // Unlike rows from loadListView, this row's Tag holds LoftNo; the
                                // whole list is replaced by loadListView after the loop.
                                ListViewItem itm = new ListViewItem();
                                itm.Tag = dataObjectF.Rows[i]["LoftNo"].ToString();
                                itm.Text = dataObjectF.Rows[i]["LoftNo"].ToString();
                                itm.SubItems.Add(dataObjectF.Rows[i]["PRingNo"].ToString());
                                itm.SubItems.Add(dataObjectF.Rows[i]["RingNo"].ToString());
                                // The shown time is tmpTime to the second, a dot, and the last
                                // three characters of the raw BackTimeEring text; a value shorter
                                // than three characters makes Substring throw and sends the pigeon
                                // to the catch.
                                itm.SubItems.Add(tmpTime.ToString("yyyy/MM/dd HH:mm:ss") + "." + _dictionary["BackTimeEring"].ToString().Substring((_dictionary["BackTimeEring"].ToString().Length - 3), 3));
                                itm.SubItems.Add(function.GPSCal_lon(_dictionary["BackHomeLon"].ToString()).Replace("'", "''"));
                                itm.SubItems.Add(function.GPSCal_lat(_dictionary["BackHomeLat"].ToString()).Replace("'", "''"));
                                listView1.Items.Add(itm);
                                TSSL_Count.Text = listView1.Items.Count.ToString();

                                // Focus and EnsureVisible scroll to the newest row, while
                                // TSSL_Count shows how many rows are listed so far.
                                listView1.Focus();
                                listView1.Items[listView1.Items.Count - 1].EnsureVisible();

                                progressBar1.Value = 10;  //設置進度條第一階段進度
                                Application.DoEvents();  //立即執行
                                progressBar1.Value = 50;  //設置進度條第一階段進度
                                Application.DoEvents();  //立即執行
                                progressBar1.Value = 80;  //設置進度條第一階段進度
                                Application.DoEvents();  //立即執行
                                // The bar reaches 100 only on this insert path; skipped and failed
                                // pigeons stop at 80.
                                progressBar1.Value = 100;  //設置進度條第一階段進度
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception for one pigeon, from the device query, a missing key or an
                        // unparsable value, is swallowed and the loop moves on to the next pigeon
                        // without a message.
                        progressBar1.Value = 10;  //設置進度條第一階段進度
                        Application.DoEvents();  //立即執行
                        progressBar1.Value = 50;  //設置進度條第一階段進度
                        Application.DoEvents();  //立即執行
                        progressBar1.Value = 80;  //設置進度條第一階段進度
                        Application.DoEvents();  //立即執行

                        continue;
                    }
                }
            }
            Application.DoEvents();  //立即執行

            // The one-second pause comes before the Finish tip; the tip is emptied again right
            // after the bar is hidden.
            System.Threading.Thread.Sleep(1000);
            _pigeonDevice.SendTip("Finish");

            progressBar1.Visible = false;
            Application.DoEvents();  //立即執行

            _pigeonDevice.SendTip("");

            //查詢
            loadListView("");

            // The list has just been reloaded unfiltered from the database, so its rows carry
            // autoinx tags again; the port is closed here and FormClosing closes it once more.
            COMClose();
        }

        /// <summary>
        /// 常駐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer switches itself off while DoEvents pumps messages, so a pending tick
            // cannot re-enter this handler, then switches back on.
            timer1.Enabled = false;
            Application.DoEvents();  //立即執行
            timer1.Enabled = true;
        }

        /// <summary>
        /// 關閉視窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDownloadResults_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing releases the device, closes the port and calls startSync on the owner; the
            // form must be shown with a frmRace as Owner, since the cast and the call depend on
            // it.
            _pigeonDevice.Clear();
            COMClose();
            frmRace _frmRace = (frmRace)this.Owner;
            _frmRace.startSync();
        }

        private void cbxFeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every cbxFeed item is a ComboboxItem, the first with an empty value; an empty value,
            // or tmpLoftNo equal to "", shows the loft's results without a feed filter.
            ComboboxItem cbbLoft = cbxFeed.Items[cbxFeed.SelectedIndex] as ComboboxItem;
            if (tmpLoftNo != "" && cbbLoft.Value.ToString() != "")
            {
                loadListView(cbbLoft.Value.ToString());
            }
            else
            {
                loadListView("");
            }
        }

        #endregion

        #region Clock

        private void COMOpen()
        {
            // Opens the serial port named by the Sys ClockCOM setting for the device; loadResults
            // calls this first and COMClose undoes it.
            function.V8_COMOpen(_pigeonDevice, sysClockCOM);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            //產生鴿子明細
            String strSQLF = "";
            // Writes one Results row per pigeon of loft 0613 for the current race and liberation,
            // with the current time as arrival, 0 for both coordinates and 00000000 as device
            // number, each registered with sub.AddTask; no existing-row lookup precedes the insert
            // as in loadResults.
            strSQLF = "Select * From Pigeons where 1=1";
            strSQLF = strSQLF + " and LoftNo = '0613'";
            strSQLF = strSQLF + " Order by autoinx";

            DataTable dataObjectF = new DataTable();
            dataObjectF = cnndb.GetSQLiteDataTable(strSQLF);

            if (dataObjectF.Rows.Count > 0)
            {
                for (int i = 0; i < dataObjectF.Rows.Count; i++)
                {
                    string strAdd = "Insert Into Results (Sysid,LoftNo,PRingNo,RingNo,UID,LiberCode,LiberDate,RaceCode,Arrival,BuildDate,SID,Sex,ColorCode,Lo,La,RegNumber,TimeZone,DeviceNo) " +
                       "Values ('@@strSysid@','@@strLoftNo@','@@strPRingNo@','@@strRingNo@','@@strUID@','@@strLiberCode@','@@strLiberDate@','@@strRaceCode@','@@strArrival@',strftime('%Y/%m/%d %H:%M:%S','now','localtime'),'@@strSID@','@@strSex@','@@strColorCode@','@@strLo@','@@strLa@','@@strRegNumber@','@@strTimeZone@','@@strDeviceNo@')";
                    DateTime tmpTime = DateTime.Now;
                    if (sysDST == "Y")
                    {
                        tmpTime = tmpTime.AddHours(1);
                    }
                    else
                    {
                        tmpTime = tmpTime.AddHours(Convert.ToInt32(sysTimeZone));
                    }
                    strAdd = strAdd.Replace("@@strSysid@", SqlEscape(dataObjectF.Rows[i]["Sysid"].ToString()));
                    strAdd = strAdd.Replace("@@strLoftNo@", SqlEscape(dataObjectF.Rows[i]["LoftNo"].ToString()));
                    strAdd = strAdd.Replace("@@strArrival@", tmpTime.ToString("yyyy/MM/dd HH:mm:sss"));
                    strAdd = strAdd.Replace("@@strSex@", SqlEscape(dataObjectF.Rows[i]["Sex"].ToString()));
                    strAdd = strAdd.Replace("@@strColorCode@", SqlEscape(dataObjectF.Rows[i]["ColorCode"].ToString()));
                    strAdd = strAdd.Replace("@@strPRingNo@", SqlEscape(dataObjectF.Rows[i]["PRingNo"].ToString()));
                    strAdd = strAdd.Replace("@@strRingNo@", SqlEscape(dataObjectF.Rows[i]["RingNo"].ToString()));
                    strAdd = strAdd.Replace("@@strUID@", SqlEscape(dataObjectF.Rows[i]["UID"].ToString()));
                    strAdd = strAdd.Replace("@@strLiberCode@", SqlEscape(tmpLiberCode));
                    strAdd = strAdd.Replace("@@strLiberDate@", SqlEscape(tmpLiberDate));
                    strAdd = strAdd.Replace("@@strRaceCode@", SqlEscape(tmpRaceCode));
                    if (sysDST == "Y")
                    {
                        //多1小時
                        if (Math.Sign(Convert.ToInt32(sysTimeZone)) >= 0)
                        {
                            strAdd = strAdd.Replace("@@strTimeZone@", (Convert.ToInt32(sysTimeZone) * 60 + 60).ToString());
                        }
                        else if (Math.Sign(Convert.ToInt32(sysTimeZone)) < 0)
                        {
                            strAdd = strAdd.Replace("@@strTimeZone@", (Convert.ToInt32(sysTimeZone) * 60 - (-60)).ToString());
                        }
                    }
                    else
                    {
                        strAdd = strAdd.Replace("@@strTimeZone@", (Convert.ToInt32(sysTimeZone) * 60).ToString());
                    }
                    strAdd = strAdd.Replace("@@strLo@", "0");
                    strAdd = strAdd.Replace("@@strLa@", "0");
                    strAdd = strAdd.Replace("@@strRegNumber@", SqlEscape(dataObjectF.Rows[i]["RegNumber"].ToString()));
                    strAdd = strAdd.Replace("@@strDeviceNo@", "00000000");
                    // 加密
                    String strstrHash256MD5S = MD5Extensions.ToMD5(DateTime.Now.ToString() + i);
                    strAdd = strAdd.Replace("@@strSID@", strstrHash256MD5S);
                    cnndb.SQLiteInsertUpdateDelete(strAdd);
                    //Add Sub
                    sub.AddTask("Insert", "Results", strstrHash256MD5S);
                }
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The button stays disabled while the save dialog and the PDF build run, and both
            // dialog outcomes enable it again.
            this.btnPrint.Enabled = false;
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.DefaultExt = "pdf";
            dlg.Filter = "PDF Files (*.pdf)|*.pdf";
            dlg.FileName = "ResultsReportV8"; // Default file name

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filePath = dlg.FileName;
                // The chosen feed's text filters the PDF rows; once written, the file is opened
                // with function.OpenFile before the success message.
                DoPrint(filePath, cbxFeed.Text);
                function.OpenFile(filePath);
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResults_ExportPDF_Results_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.btnPrint.Enabled = true;
            }
            else
            {
                this.btnPrint.Enabled = true;
            }
        }

        /// <summary>
        /// 建立PDF檔
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="strfeed"></param>
        private void DoPrint(string filePath, string strfeed)
        {
            // Builds an A4 PDF of the stored results for the current race, liberation and loft:
            // each page gets the SetTop header, up to thirty rows and a footer, and a signature
            // block follows the last page's rows. The using block disposes the stream after
            // document.Close.
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
            {
                Document document = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(document, fs);
                document.Open();

                String strSQLF = "";
                // This query reads Results only, without the Pigeons join that loadListView uses,
                // and orders by the stored arrival; the feed filter here names a Feed column on
                // Results itself.
                strSQLF = "Select * From Results where LiberCode = '" + SqlEscape(tmpLiberCode) + "' and LiberDate = '" + SqlEscape(tmpLiberDate) + "' and RaceCode = '" + SqlEscape(lblRaceCodeTmp.Text) + "' and LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
                if (strfeed != "")
                {
                    strSQLF = strSQLF + " and Feed = '" + SqlEscape(strfeed) + "'";
                }
                strSQLF = strSQLF + "  Order by Arrival";
                DataTable dataObjectF = new DataTable();
                dataObjectF = cnndb.GetSQLiteDataTable(strSQLF);

                // 多少數量開始分頁
                int _Rows;
                // _Rows is rows per page and _topage the page count rounded up: 65 rows give 65 /
                // 30 = 2, plus 1 for the remainder of 5, so 3 pages.
                int _numPage;
                int _Max;
                _Rows = 30;
                _numPage = 1;
                int _i;
                _Max = _Rows;
                int _topage;
                _topage = (dataObjectF.Rows.Count / _Rows);
                if (dataObjectF.Rows.Count % _Rows != 0)
                {
                    _topage = _topage + 1;
                }

                if (dataObjectF.Rows.Count > 0)
                {
                    // The outer loop runs once per row, but only its first _topage passes emit a
                    // page, each covering rows _i to _Max − 1; with 65 rows the passes give 0–29,
                    // 30–59 and 60–64, and passes 3 to 64 do nothing.
                    for (int i = 0; i < dataObjectF.Rows.Count; i++)
                    {
                        // Page 1 keeps the initial _Max of 30, cut to the row count when there are
                        // fewer rows; later pages start at (page − 1) × 30 and end 30 rows on or
                        // at the last row.
                        if (_numPage == 1) // 2018/06/06 修改為第二頁開始計算分頁，第一頁從上方計算。
                        {
                            _i = 0;
                            if (dataObjectF.Rows.Count < _Max)
                            {
                                _Max = dataObjectF.Rows.Count;
                            }
                        }
                        else
                        {
                            _i = ((_numPage - 1) * _Rows);
                            _Max = _i + _Rows;
                            if (dataObjectF.Rows.Count < _Max)
                            {
                                _Max = dataObjectF.Rows.Count;
                            }
                        }

                        if (_numPage < _topage + 1)
                        {
                            // Each page starts with NewPage and redraws the header, because SetTop
                            // places the logo and title at fixed coordinates on the current page;
                            // its return value sets the height of every row on that page.
                            document.NewPage();
                            // 設置頁面
                            #region 設置頁面
                            // 1. Top
                            float _height = SetTop(document, writer, _Rows, strfeed, dataObjectF.Rows.Count);
                            // 2. Content
                            //Add content
                            float[] widths = new float[] { 0f, 8f, 5f, 2f, 8f, 0f, 0f };
                            // Seven relative widths identical to the header table in SetTop, so
                            // body cells line up under their headers.
                            PdfPTable table = new PdfPTable(widths);
                            table.WidthPercentage = 100;
                            // Arial is loaded from the fixed Windows font path and embedded with
                            // Identity-H encoding.
                            Font chineseSontS = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 10f, iTextSharp.text.Font.NORMAL, BaseColor.Black);
                            for (int x = _i; x < _Max; x++)
                            {
                                // strBackTime, strCode and ssta all end up empty, so the first and
                                // sixth cells are blank and the last cell holds the mark code from
                                // ChkMarkRand followed by two spaces.
                                string strBackTime = "";
                                string strArrival = dataObjectF.Rows[x]["Arrival"].ToString();
                                // Arrival is shifted from UTC the same way as in loadListView, and
                                // the no-arrival marker is printed as stored.
                                if (strArrival != "2000/00/00 00:00:00.000")
                                {
                                    DateTime Backstring = Convert.ToDateTime(strArrival);
                                    if (sysDST == "Y")
                                    {
                                        Backstring = Backstring.AddHours((Convert.ToInt32(sysTimeZone) + 1));
                                    }
                                    else
                                    {
                                        Backstring = Backstring.AddHours(Convert.ToInt32(sysTimeZone));
                                    }
                                    strArrival = Backstring.ToString("yyyy/MM/dd HH:mm:ss.fff");
                                }

                                string strRandom = "";
                                string strCode = "";
                                // One Markeds lookup per printed row fetches that pigeon's Random
                                // value, or an empty string when no mark matches.
                                strRandom = ChkMarkRand(dataObjectF.Rows[x]["PRingNo"].ToString(), dataObjectF.Rows[x]["RingNo"].ToString());

                                string ssta = "NO";
                                ssta = "";

                                // Rows alternate white and light gray (E0E0E0) by absolute row
                                // index, so the shading carries across pages; alignment 3 is
                                // iTextSharp's justified and 2 its right alignment.
                                if (x % 2 == 0)
                                {
                                    DoAddCell(table, chineseSontS, strBackTime, _height, 3, BaseColor.White);
                                    DoAddCell(table, chineseSontS, dataObjectF.Rows[x]["PRingNo"].ToString(), _height, 3, BaseColor.White);
                                    DoAddCell(table, chineseSontS, dataObjectF.Rows[x]["RingNo"].ToString(), _height, 3, BaseColor.White);
                                    DoAddCell(table, chineseSontS, dataObjectF.Rows[x]["Sex"].ToString(), _height, 3, BaseColor.White);
                                    DoAddCell(table, chineseSontS, strArrival, _height, 3, BaseColor.White);
                                    DoAddCell(table, chineseSontS, strCode, _height, 2, BaseColor.White);
                                    DoAddCell(table, chineseSontS, strRandom + " " + strCode + " " + ssta, _height, 2, BaseColor.White);
                                }
                                else
                                {
                                    System.Drawing.Color backgroundColor = System.Drawing.Color.FromArgb(0xe0, 0xe0, 0xe0);
                                    BaseColor backgroundColorOne = new BaseColor(backgroundColor.R, backgroundColor.G, backgroundColor.B);
                                    DoAddCell(table, chineseSontS, strBackTime, _height, 3, backgroundColorOne);
                                    DoAddCell(table, chineseSontS, dataObjectF.Rows[x]["PRingNo"].ToString(), _height, 3, backgroundColorOne);
                                    DoAddCell(table, chineseSontS, dataObjectF.Rows[x]["RingNo"].ToString(), _height, 3, backgroundColorOne);
                                    DoAddCell(table, chineseSontS, dataObjectF.Rows[x]["Sex"].ToString(), _height, 3, backgroundColorOne);
                                    DoAddCell(table, chineseSontS, strArrival, _height, 3, backgroundColorOne);
                                    DoAddCell(table, chineseSontS, strCode, _height, 2, backgroundColorOne);
                                    DoAddCell(table, chineseSontS, strRandom + " " + strCode + " " + ssta, _height, 2, backgroundColorOne);
                                }
                            }
                            // The half-second sleep and DoEvents run once per page before the
                            // table is added, letting the UI repaint between pages while the build
                            // blocks the thread.
                            System.Threading.Thread.Sleep(500);

                            Application.DoEvents();  //立即執行
                            document.Add(table);
                            #endregion

                            // The footer is drawn at an absolute position, so it takes no space
                            // from the row table.
                            SetFooter(document, writer, _numPage.ToString(), _topage.ToString());

                            _numPage = _numPage + 1;
                        }
                    }
                    // 3. Bottom
                    document.Add(new Paragraph("\n"));
                    // The signature block comes after the last page's rows and a blank paragraph.
                    SetEnd(document, writer);
                }
                else
                {
                    // 3. Bottom
                    document.Add(new Paragraph("\n"));
                }
                // With no rows the document holds only the blank paragraph: no header, rows,
                // footer or signature block.
                document.Close();
            }
        }

        /// <summary>
        /// 設置基礎內容
        /// </summary>
        /// <param name="document"></param>
        /// <param name="writer"></param>
        /// <param name="Rows"></param>
        /// <param name="strfeed"></param>
        /// <param name="strResultNum"></param>
        private float SetTop(Document document, PdfWriter writer, int Rows, string strfeed, int strResultNum)
        {
            // Side, Top
            float fX = 35;
            // Start position in points from the page's bottom-left corner, near the top of A4; the
            // logo's lower edge sits at this height.
            float fY = 772;

            // LOGO
            string sText = "logo-frontend.png";
            // A relative name is read as a Windows path by iTextSharp under Mono; a full path reads everywhere.
            Image gif = Image.GetInstance(Path.GetFullPath(sText));
            // ScaleToFit keeps the logo's proportions within 193 × 58 points, and its scaled size
            // then sets the title's height, width and position.
            gif.ScaleToFit(193f, 58f);
            gif.SetAbsolutePosition(fX, fY);
            document.Add(gif);

            // 1.1. Top - Title
            PdfPTable table = new PdfPTable(1);
            table.WidthPercentage = 100;
            // The title bar is a single right-aligned white-on-blue cell whose height equals the
            // logo's scaled height, written at an absolute position to the right of the logo.
            PdfPCell cell = new PdfPCell(new Phrase("FINAL RESULT LIST", FontFactory.GetFont("Helvetica-Bold", 20, BaseColor.White)));
            System.Drawing.Color backgroundColor = System.Drawing.Color.FromArgb(0x1C, 0x5B, 0xAF);
            BaseColor backgroundColorOne = new BaseColor(backgroundColor.R, backgroundColor.G, backgroundColor.B);
            cell.Border = Rectangle.NO_BORDER;
            cell.VerticalAlignment = PdfPCell.ALIGN_CENTER;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            cell.PaddingTop = 13;
            cell.PaddingRight = 5;
            cell.BackgroundColor = backgroundColorOne;
            cell.FixedHeight = gif.ScaledHeight;
            table.AddCell(cell);
            // The width fills what remains between the margins after the logo; LockedWidth makes
            // WriteSelectedRows use this total width.
            table.SetTotalWidth(new float[] { (document.PageSize.Width - document.LeftMargin - document.RightMargin - gif.ScaledWidth) });
            table.LockedWidth = true;

            // Coordinate is the bottom left corner   
            float fW = fX + gif.ScaledWidth;
            // WriteSelectedRows takes the table's top-left corner, so the top is the logo's bottom
            // plus its height, putting the title level with the logo.
            float fT = fY + cell.FixedHeight;
            //第一页的文字位置没按四个参数确定的位置为起始点，向外扩张
            table.WriteSelectedRows(0, -1, fW, fT, writer.DirectContent);

            // Absolutely placed content does not move the text flow, so two blank paragraphs push
            // the tables that follow down below the logo and title.
            document.Add(new Paragraph("\n"));
            document.Add(new Paragraph("\n"));

            // 1.2. Top - Content
            float[] widths = new float[] { 50, 50 };
            PdfPTable table2 = new PdfPTable(widths);
            table2.WidthPercentage = 100;
            float _height = 20;
            Font chineseSont = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12f, iTextSharp.text.Font.BOLD, BaseColor.Black);
            // ClubName
            string _sysClubName = "";
            string strSQLF = "";
            // The club name comes from the Sys row whose ClubNo equals tmpsysid and stays empty if
            // none matches.
            strSQLF = "Select * From Sys where ClubNo = '" + SqlEscape(tmpsysid) + "'";
            DataTable dataObjectF = new DataTable();
            dataObjectF = cnndb.GetSQLiteDataTable(strSQLF);
            if (dataObjectF.Rows.Count > 0)
            {
                _sysClubName = dataObjectF.Rows[0]["ClubName"].ToString();
            }
            // set timezone
            string _Timeone = "";
            // The time zone label gets a leading plus unless it already has a minus: 8 becomes +8,
            // −5 stays −5 and 0 becomes +0; DST is not added here.
            _Timeone = sysTimeZone;
            // check
            if (_Timeone.Contains('-'))
            {
                _Timeone = _Timeone.ToString();
            }
            else
            {
                _Timeone = "+" + _Timeone.ToString();
            }

            string _MarkReaderTime = "";
            string strSQLD = "";
            // Only the number of matching Markeds rows is used, as the Total Basketed figure; the
            // feed filter narrows it like the result rows.
            strSQLD = "Select T1.*,(SELECT COUNT(*) From Markeds T2 where T1.LoftNo = T2.LoftNo AND T1.MarkTime >= T2.MarkTime) AS RankNo, b.ColorName From Markeds T1 Left Join Colors b on b.colorcode = T1.ColorCode where T1.LiberCode = '" + SqlEscape(tmpLiberCode) + "' and T1.LiberDate = '" + SqlEscape(tmpLiberDate) + "' and T1.RaceCode = '" + SqlEscape(lblRaceCodeTmp.Text) + "' and T1.LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
            if (strfeed != "")
            {
                strSQLD = strSQLD + " and T1.Feed = '" + SqlEscape(strfeed) + "'";
            }
            strSQLD = strSQLD + " Order by T1.MarkTime";
            DataTable dataObjectD = cnndb.GetSQLiteDataTable(strSQLD);
            _MarkReaderTime = dataObjectD.Rows.Count.ToString();
            // Labels and values are parallel arrays of 14 entries paired by index; the nine
            // labelled entries print as label: value with height 20, and the five empty labels add
            // the bare value with height 0 instead.
            string[] tmpstr = new string[] { lblLoft.Text.Replace(":", ""), lblClubName.Text, lblClubNo.Text, lblRaceCode.Text.Replace(":", ""), lblLiberTime.Text, lblLiberSite.Text, "UTC", "Total Basketed", label1.Text.Replace(":", ""), "", "", "", "", "" };
            string[] tmpstr2 = new string[] { tmpLoftNo, _sysClubName, tmpsysid, lblRaceCodeTmp.Text, tmpLiberTime, tmpLiberName, _Timeone, _MarkReaderTime, strResultNum.ToString(), tmpDeviceId, tmpMarkedReaderTime, tmpMarkedDeviceTime, tmpClubArriveTime, tmpDeviceArriveTime };
            // numline counts the labelled lines, nine with these arrays, and feeds the row-height
            // calculation in the return value.
            int numline = 0;
            for (int i = 0; i < tmpstr.Length; i++)
            {
                if (tmpstr[i] != "")
                {
                    DoAddCell(table2, chineseSont, tmpstr[i] + ": " + tmpstr2[i], _height, 3, BaseColor.White);
                    numline++;
                }
                else
                {
                    DoAddCell(table2, chineseSont, tmpstr[i] + tmpstr2[i], 0, 3, BaseColor.White);
                }
            }

            document.Add(table2);

            // 1.3. Top - Table Headers
            //Add content
            float[] widthstr2 = new float[] { 0, 8, 5, 2, 8, 0, 0 };
            PdfPTable table3 = new PdfPTable(widthstr2);
            table3.WidthPercentage = 100;
            float _height3 = 18;
            Font chineseSont3 = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12f, iTextSharp.text.Font.BOLD, BaseColor.White);
            // Most header texts come from form controls, so they follow the loaded language; only
            // the last header is right-aligned (2), the others use 3, iTextSharp's justified.
            string[] tmpstr3 = new string[] { "Code", columnHead1.Text, columnHead2.Text, lblSex.Text, columnHead3.Text, lblNom.Text, lblSecret.Text };
            for (int i = 0; i < tmpstr3.Length; i++)
            {
                if (i == tmpstr3.Length - 1)
                {
                    DoAddCell(table3, chineseSont3, tmpstr3[i], _height3, 2, backgroundColorOne);
                }
                else
                {
                    DoAddCell(table3, chineseSont3, tmpstr3[i], _height3, 3, backgroundColorOne);
                }
            }

            document.Add(table3);

            // Returns the height of each body row: the space from the title top, less fixed gaps,
            // the info lines at two per table row ((numline + 1) / 2 in integer division, 5 here),
            // two header heights and a bottom reserve, divided by the rows per page. With fT at
            // 830 and 30 rows: (830 − 20 − 24 − 100 − 36 − 80) / 30 = 19 points.
            return ((fT - 20 - 24 - (_height * ((numline + 1) / 2)) - (_height3 * 2) - 80) / Rows);
        }

        /// <summary>
        /// Setup Bottom Stopping
        /// </summary>
        /// <param name="document"></param>
        /// <param name="writer"></param>
        private void SetEnd(Document document, PdfWriter writer)
        {
            //Add content
            float[] widthstr = new float[] { 160, 160, 130 };
            // Three signature captions in one row with relative widths 160:160:130, followed by a
            // one-cell table whose only border is a 1-point bottom edge, giving a full-width rule
            // below them.
            PdfPTable table = new PdfPTable(widthstr);
            table.WidthPercentage = 100;
            float _height = 18;
            Font chineseSont = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12f, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            DoAddCell(table, chineseSont, lblSignature.Text, _height, 3, BaseColor.White);
            DoAddCell(table, chineseSont, lblCompetitor.Text, _height, 3, BaseColor.White);
            DoAddCell(table, chineseSont, lblCommission.Text, _height, 3, BaseColor.White);

            document.Add(table);

            // 1.1. Top - Title
            PdfPTable tableLine = new PdfPTable(1);
            tableLine.WidthPercentage = 100;
            PdfPCell cell2 = new PdfPCell(new Phrase("", FontFactory.GetFont("Helvetica-Bold")));
            cell2.Border = Rectangle.NO_BORDER;
            cell2.BorderWidthBottom = 1f;
            tableLine.AddCell(cell2);
            document.Add(tableLine);
        }

        /// <summary>
        /// 分頁 Footer
        /// </summary>
        /// <param name="document"></param>
        /// <param name="writer"></param>
        private void SetFooter(Document document, PdfWriter writer, string strnumPage, string strtotalPages)
        {
            PdfPTable table = new PdfPTable(1);
            table.WidthPercentage = 100;
            // The text is race code, loft and page of total, such as R01-0613 | 2/3, right-aligned
            // in a cell as wide as the text area.
            PdfPCell cell = new PdfPCell(new Phrase(tmpRaceCode + "-" + tmpLoftNo + " | " + strnumPage + "/" + strtotalPages, FontFactory.GetFont("Helvetica", 10)));
            cell.Border = Rectangle.NO_BORDER;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell);
            table.SetTotalWidth(new float[] { (document.PageSize.Width - document.LeftMargin - document.RightMargin) });
            table.LockedWidth = true;

            // x works out to the left margin because the table spans exactly margin to margin; y
            // is the bottom margin line plus the table height, since WriteSelectedRows positions
            // by the top edge, so the footer's lower edge rests on the margin.
            float fX = (document.PageSize.Width - document.RightMargin) - table.TotalWidth;
            float fY = document.Bottom + table.TotalHeight;
            //第一页的文字位置没按四个参数确定的位置为起始点，向外扩张
            table.WriteSelectedRows(0, -1, fX, fY, writer.DirectContent);
        }

        /// <summary>
        /// 新增 Table 欄位內容
        /// </summary>
        /// <param name="table"></param>
        /// <param name="font"></param>
        /// <param name="text"></param>
        /// <param name="height"></param>
        /// <param name="horizontalAlignment"></param>
        /// <param name="backgroundColor"></param>
        private void DoAddCell(PdfPTable table, Font font, string text, float height, int horizontalAlignment, BaseColor backgroundColor)
        {
            // Shared cell builder for every PDF table here: no border, top-aligned text, the given
            // fixed height, alignment and background.
            var cell = new PdfPCell(new Phrase(text, font))
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = Element.ALIGN_TOP,
                FixedHeight = height
            };
            cell.Border = Rectangle.NO_BORDER;
            cell.BackgroundColor = backgroundColor;
            table.AddCell(cell);
        }

        #endregion

        /// <summary>
        /// Closes the device port; it runs at the end of loadResults and again on FormClosing.
        /// </summary>
        private void COMClose()
        {
            function.V8_COMClose(_pigeonDevice);
        }

        #region excel

        //ListView 栏位排序
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {

            // Determine if the clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {

                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    // Clicking the column already sorted flips its direction, while clicking a
                    // different column starts it ascending.
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listView1.Sort();
        }

        /// <summary>
        /// 匯出Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            // Only .xls is offered, the format HSSFWorkbook writes.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "xls";
            dlg.Filter = "Excel Document(*.xls)|*.xls";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DoExport(listView1, dlg.FileName);
            }
        }

        /// <summary>
        /// 匯出至Excel
        /// </summary>
        /// <param name="listView"></param>
        /// <param name="strFileName"></param>
        private void DoExport(ListView listView, string strFileName)
        {
            // Items[0] is read before the empty check, so this depends on the export button being
            // shown only after loadListView found rows.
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
                // Sheet layout: row 0 holds the ListView column headers in white Arial on a solid
                // royal blue fill, then one row per list item, all cells with thin borders and
                // left alignment.
                HSSFWorkbook workbook = new HSSFWorkbook();
                NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("sheet");
                // Header
                NPOI.SS.UserModel.ICellStyle cellStyleHeader = workbook.CreateCellStyle();
                NPOI.SS.UserModel.IFont fontHeader = workbook.CreateFont();
                cellStyleHeader.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                cellStyleHeader.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                fontHeader.FontName = "Arial";
                fontHeader.Color = NPOI.SS.UserModel.IndexedColors.White.Index;
                cellStyleHeader.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyleHeader.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyleHeader.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyleHeader.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyleHeader.FillForegroundColor = NPOI.SS.UserModel.IndexedColors.RoyalBlue.Index;
                cellStyleHeader.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                cellStyleHeader.SetFont(fontHeader);

                // Content
                NPOI.SS.UserModel.ICellStyle cellStyle = workbook.CreateCellStyle();
                NPOI.SS.UserModel.IFont font = workbook.CreateFont();
                cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                font.FontName = "Arial";
                cellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle.SetFont(font);
                sheet.CreateRow(0);

                // Add header fields
                foreach (ColumnHeader ch in listView.Columns)
                {
                    // add data
                    if (columnIndex == 0)
                    {
                        // The first header creates row 0 and the other headers add cells to that
                        // same row.
                        sheet.CreateRow(rowIndex).CreateCell(columnIndex).SetCellValue(ch.Text);
                        sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = cellStyleHeader;
                    }
                    else
                    {
                        sheet.GetRow(rowIndex).CreateCell(columnIndex).SetCellValue(ch.Text);
                        sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = cellStyleHeader;
                    }
                    columnIndex++;
                }
                rowIndex++;

                //Add content
                for (int i = 0; i < rowNum; i++)
                {
                    sheet.CreateRow(rowIndex).CreateCell(0).SetCellValue(listView.Items[i].SubItems[0].Text);
                    sheet.GetRow(rowIndex).GetCell(0).CellStyle = cellStyle;
                    for (int j = 1; j < columnNum; j++)
                    {
                        columnIndex++;
                        // Cells after the first get a tab appended to the list text, and all
                        // values are written as strings.
                        sheet.GetRow(rowIndex).CreateCell(j).SetCellValue(listView.Items[i].SubItems[j].Text + "\t");
                        sheet.GetRow(rowIndex).GetCell(j).CellStyle = cellStyle;
                    }
                    rowIndex++;
                }

                //Write excel
                MemoryStream ms = new MemoryStream();
                // The workbook is written to memory first and then copied to the file, which
                // FileMode.Create overwrites if it exists.
                workbook.Write(ms);
                byte[] bytes = ms.ToArray();
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Flush();
                }

                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResults_Export_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        //Verify
        private void ClockDeviceNo()
        {
            // Reads the device's loft number, device id and password for the club into the ref
            // fields; GetRandom must follow, since it uses pwd.
            function.V8_ClockDeviceNo(_pigeonDevice, sysClubNo, ref loftNum, ref deviceId, ref pwd);
        }

        private void GetRandom()
        {
            // Uses the password from ClockDeviceNo; loadResults calls it before any per-pigeon
            // query.
            function.V8_GetRandom(_pigeonDevice, pwd);
        }

        #region Tip

        /// <summary>
        /// These four handlers receive the PigeonDevice callbacks wired in Load and do nothing with
        /// them.
        /// </summary>
        private void OnJsonCreated(string cmdJson)
        {
        }

        private void OnJsonReceived(string cmdJson)
        {
        }

        private void OnSendCmd()
        {
        }

        private void OnReceived()
        {
        }

        #endregion

        #region Function

        //檢查Random
        private String ChkMarkRand(String strPRingNo, String strRingNo)
        {
            // Returns the Random column of the first Markeds row that matches club, loft, race,
            // PRingNo and RingNo, or an empty string when no mark was recorded.
            String _back = "";
            // Check
            String strSQL = "";
            strSQL = "Select * From Markeds where Sysid = '" + SqlEscape(tmpsysid) + "' and LoftNo = '" + SqlEscape(tmpLoftNo) + "' and PRingNo = '" + SqlEscape(strPRingNo) + "' and RaceCode = '" + SqlEscape(lblRaceCodeTmp.Text) + "' and RingNo = '" + SqlEscape(strRingNo) + "' LIMIT 1";
            DataTable dataObject = new DataTable();
            dataObject = cnndb.GetSQLiteDataTable(strSQL);
            if (dataObject.Rows.Count > 0)
            {
                _back = dataObject.Rows[0]["Random"].ToString();
            }
            return _back;
        }

        /// <summary>
        /// SQL 字串值跳脫
        /// </summary>
        /// <param name="value"></param>
        private static string SqlEscape(string value)
        {
            // Doubles single quotes for SQLite string literals, so a'b becomes a''b; null becomes
            // an empty string, which is how a null tmpLoftNo turns into LoftNo = ''.
            return value == null ? "" : value.Replace("'", "''");
        }

        #region Class
        /// <summary>
        /// Pairs a display text with an integer id, and ToString returns the text so a list control
        /// shows it.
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
        /// Shape for JSON with a top-level result object holding race, liberation, association and
        /// club fields; in JSONData, LiberTime is a 64-bit integer and every other field is a
        /// string.
        /// </summary>
        public class JSONFormat
        {
            public JSONData result { get; set; }
        }

        public class JSONData
        {
            public String raceCode { get; set; }
            public string RaceName { get; set; }
            public string LiberCode { get; set; }
            public Int64 LiberTime { get; set; }
            public string LiberName { get; set; }
            public string LiberLon { get; set; }
            public string LiberLat { get; set; }
            public string AssocCode { get; set; }
            public string ClubCode { get; set; }
        }
        #endregion

        #endregion


    }
}
