/*
 * Shows the race list and moves race data between the local SQLite Races table and a pigeon clock
 * whose protocol is chosen by the ClockMode column of the Sys row (V8, V9 or V10). A button
 * handler sets up the transfer and sends a device-info request. The clock's replies reach the UI
 * thread through the whenGetNew handlers, and each confirmed step sends the next request until a
 * download form takes the data. Each V9 or V10 request arms a 500 ms timer whose counter any reply
 * resets; too many silent ticks close the port. stopSync and ReceivingLock(true) disable the
 * transfer buttons during a transfer, and the ending paths re-enable them through startSync or
 * ReceivingLock(false), while changed Races rows are passed to sub.AddTask by SID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.IO.Ports;
namespace BrivaRen
{
     public partial class frmRace : System.Windows.Forms.Form
     {
        /// <summary>
        /// Attached to listView1 in the constructor, so column sorting of the race list goes
        /// through this sorter.
        /// </summary>
        ListViewColumnSorter lvwColumnSorter;
        //Main
        private frmMain frmM;
        /// <summary>
        /// Holds an autoinx value; loadListView selects and scrolls to the rebuilt item whose Tag
        /// equals it.
        /// </summary>
        private string selectitem = "";

        //V9
        private V9_.DeviceV9 _DeviceV9;
        /// <summary>
        /// Replaced on each DevInfoGet9 reply and reset before each V9 request, so
        /// chkDownloadRace's Club test and DownloadRaceV9's device number come from the clock that
        /// answered last.
        /// </summary>
        private V9_.DeviceV9.DeviceInfo _DeviceV9Info = new V9_.DeviceV9.DeviceInfo();
        public readonly static int tCountMaxV9 = 6;     //Max Timeout bit.
        /// <summary>
        /// Count of silent timer9 ticks; each V9 reply sets it back to 0, and timer9_Tick compares
        /// it with tCountMaxV9.
        /// </summary>
        public int tCountV9;
        /// <summary>
        /// "Y" while a V9 basketing download is running, otherwise empty; the V9 buttons set
        /// exactly one of this and DownloadResult to "Y".
        /// </summary>
        private string DownloadMarked = "";
        /// <summary>
        /// "Y" while a V9 results download is running; chkDownloadRace clears it just before
        /// opening the results form.
        /// </summary>
        private string DownloadResult = "";

        //V10
        private V10_.DeviceV10 _DeviceV10;
        /// <summary>
        /// Filled from the DevInfoGet10 reply; UpdateRaceV10 copies its DeviceNo into the race row.
        /// </summary>
        private V10_.DeviceV10.DevInfoGet10_Params _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
        /// <summary>
        /// Its Mode decides which request DevInfoV10_Confirm sends after the clock is confirmed;
        /// its MarkedList and ArriveList flags drive the two-step results download.
        /// </summary>
        private TransferRace _TransferRaceV10 = new TransferRace();
        /// <summary>
        /// Count of silent timer10 ticks, reset by every V10 reply and by ReceivingLock(false).
        /// </summary>
        public int tCountV10;
        /// <summary>
        /// The race to be sent by Req_CreateRace10, built from the selected Races row in
        /// btnUploadRace_Click.
        /// </summary>
        private Race_Params Race_ParamsV10 = new Race_Params();
        /// <summary>
        /// Built per basketing download and filled with the clock's basketing times before
        /// UpdateRaceV10 writes them and the basketing form reads them.
        /// </summary>
        private Race_MarkedParams _Race_MarkedParamsV10;
        /// <summary>
        /// Built per results download; it collects the basketing times and then the arrival times
        /// before UpdateRaceV10 and the results form use it.
        /// </summary>
        private Race_ResultParams _Race_ResultParamsV10;

        //V8
        private PigeonEuropeanVersion.PigeonDevice _pigeonDevice;
        /// <summary>
        /// Set from column 7 of the selected item before a V8 upload; chkDownloadRace's parameter
        /// of the same name hides this field inside that method.
        /// </summary>
        private string strRaceCode;
        private string loftNum;
        private string deviceId;
        private string pwd;

        //DB SYS
        private string sysClockCOM;
        /// <summary>
        /// One of "V8", "V9" or "V10" selects the device object, its events and the branch each
        /// button takes; any other value, or no Sys row, leaves all of them unused.
        /// </summary>
        private string sysClockMode;
        private string sysClubNo;
        private string sysUsername;

        /// <summary>
        /// The caller's frmMain is kept in frmM because startSync and stopSync pass it to
        /// frmPigeon.
        /// </summary>
        public frmRace(frmMain frm1)
        {
            InitializeComponent();
            lvwColumnSorter = new ListViewColumnSorter();
            listView1.ListViewItemSorter = lvwColumnSorter;
            frmM = frm1;
        }

        /// <summary>
        /// Loads the texts and the Sys settings first, because the device set up below depends on
        /// sysClockMode.
        /// </summary>
        private void frmRace_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            loadSys();
            switch (sysClockMode)
            {
                case "V8":
                    _pigeonDevice = new PigeonEuropeanVersion.PigeonDevice();
                    _pigeonDevice.OnSendCmd += OnSendCmd;
                    _pigeonDevice.OnReceived += OnReceived;
                    _pigeonDevice.OnJsonCreated += OnJsonCreated;
                    _pigeonDevice.OnJsonReceived += OnJsonReceived;
                    break;
                case "V9":
                    _DeviceV9 = new V9_.DeviceV9();
                    // Removing the handler before adding it keeps a single subscription if the
                    // form loads again; delegates on the same method and target compare equal, so
                    // the removal finds the earlier one.
                    _DeviceV9.whenGetNew -= new V9_.WhenGetNew(port_whenGetNew);
                    _DeviceV9.whenGetNew += new V9_.WhenGetNew(port_whenGetNew);
                    timer9.Interval = 500;
                    // Each V9 request arms timer9, and this handler turns its ticks into the
                    // timeout.
                    timer9.Tick -= timer9_Tick;
                    timer9.Tick += timer9_Tick;
                    break;
                case "V10":
                    _DeviceV10 = new V10_.DeviceV10();
                    _DeviceV10.whenGetNew -= new V10_.WhenGetNew(port_whenGetNew_V10);
                    _DeviceV10.whenGetNew += new V10_.WhenGetNew(port_whenGetNew_V10);
                    // The V10 timer gets the same 500 ms period, so one tick of timer2_Tick counts
                    // half a second of silence.
                    timer10.Interval = 500;
                    break;
            }
            // Under the LOFT rule the race list is read-only here: adding, editing, deleting and
            // Excel export are hidden.
            if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                btnAdd.Visible = false;
                btnEdit.Visible = false;
                btnDel.Visible = false;
                btnExcel.Visible = false;
            }
            loadData();
        }

        /// <summary>
        /// Reads only the Sys row with id 1; when it is missing, the four sys fields stay null and
        /// no clock mode matches.
        /// </summary>
        private void loadSys()
        {
            string strSql = "Select * From Sys where id=1;";
            DataTable dtSys = cnndb.GetSQLiteDataTable(strSql);
            if (dtSys.Rows.Count > 0)
            {
                sysClockCOM = dtSys.Rows[0]["ClockCOM"].ToString();
                sysClockMode = dtSys.Rows[0]["ClockMode"].ToString();
                sysClubNo = dtSys.Rows[0]["ClubNo"].ToString();
                sysUsername = dtSys.Rows[0]["username"].ToString();
            }
        }

        /// <summary>
        /// Public entry that rebuilds the race list; after a delete it is called to show the
        /// change.
        /// </summary>
        public void loadData()
        {
            loadListView();
        }

        /// <summary>
        /// Lists every race; the columns are the ones TransferRaceInfo and chkDownloadRace read
        /// (0 club no, 2 LiberCode, 3 release site, 4 date, 5 time, 7 RaceCode), Tag = autoinx.
        /// The race chosen last (selectitem) stays chosen.
        /// </summary>
        public void loadListView()
        {
            // The list is rebuilt from scratch on every call, so edits made elsewhere show up
            // after a reload.
            listView1.Items.Clear();
            DataTable dtRaces = cnndb.GetSQLiteDataTable("Select * From Races Order by autoinx");
            foreach (DataRow row in dtRaces.Rows)
            {
                ListViewItem item = new ListViewItem();
                // autoinx is stored as text in Tag; delete, edit, V10_SelectedRace and the V8
                // results path look the row up with it.
                item.Tag = row["autoinx"].ToString();
                item.Text = row["Sysid"].ToString();
                item.SubItems.Add(row["RaceName"].ToString());
                item.SubItems.Add(row["LiberCode"].ToString());
                item.SubItems.Add(row["LiberSite"].ToString());
                item.SubItems.Add(row["LiberDate"].ToString());
                item.SubItems.Add(row["LiberTime"].ToString());
                item.SubItems.Add(row["Season"].ToString());
                item.SubItems.Add(row["RaceCode"].ToString());
                listView1.Items.Add(item);
                // Matching the string Tag against selectitem restores the selection after a
                // rebuild, because the cleared items lost their selected state.
                if (item.Tag.ToString() == selectitem)
                {
                    item.Selected = true;
                    item.EnsureVisible();
                }
            }
            // Export needs at least one row, since DoExport takes its column count from the first
            // item.
            btnExcel.Enabled = dtRaces.Rows.Count > 0;
        }

        /// <summary>
        /// Re-enables the transfer buttons and resets the timers and counters before calling
        /// frmPigeon.startSync with the main form.
        /// </summary>
        public void startSync()
        {
            ReceivingLock(false);
            frmPigeon.startSync(frmM);
        }

        /// <summary>
        /// Disables the transfer buttons before calling frmPigeon.stopSync, so no second transfer
        /// can start while one runs.
        /// </summary>
        public void stopSync()
        {
            ReceivingLock(true);
            frmPigeon.stopSync(frmM);
        }

        /// <summary>
        /// Locking only disables the buttons, and the callers arm their timers after sending.
        /// Unlocking also stops both timers and zeroes both counters, so a late tick cannot report
        /// a timeout after the transfer ended.
        /// </summary>
        private void ReceivingLock(bool isLocked)
        {
            if (!isLocked)
            {
                // Only the timer of the clock in use (sysClockMode) ever runs.
                tCountV9 = tCountV10 = 0;
                timer9.Enabled = timer10.Enabled = false;
                // timer2_Tick shows a wait cursor while a V10 request is pending, so unlocking
                // puts the normal cursor back.
                if (sysClockMode == "V10") this.Cursor = Cursors.Default;
            }
            // The four transfer buttons are always switched together, enabled exactly when the
            // form is unlocked.
            btnUploadRace.Enabled = !isLocked;
            btnDownloadRace.Enabled = !isLocked;
            btnDownloadMarked.Enabled = !isLocked;
            btnDownloadResult.Enabled = !isLocked;
        }

        /// <summary>
        /// Opens the V9 basketing or results form for the race once the Races row holds the clock
        /// data it needs. Missing data is first fetched by DownloadRaceV9 after the user agrees. A
        /// selected item in listView1 is required, and every path ends in startSync.
        /// </summary>
        private void chkDownloadRace(string strRaceCode, string strSeq, string strLoftNo, bool chkRaceDate)
        {

            string strSQL = "";
            // Apostrophes are doubled so that a race code containing one stays inside the SQL
            // literal; a null code becomes an empty literal.
            strSQL = "Select * From Races where RaceCode = '" + (strRaceCode ?? "").Replace("'", "''") + "'";
            DataTable dtSel = new DataTable();
            dtSel = cnndb.GetSQLiteDataTable(strSQL);
            string RelayID = "";
            string strMarkedTmp_date = "";
            string strMarkedTmp_to = "";
            string MarkReaderTime = "";
            string ArriveDeviceTime = "";
            string ClubArriveTime = "";
            // When the race has no row, all six values stay empty, so the download question below
            // is asked.
            if (dtSel.Rows.Count > 0)
            {
                RelayID = dtSel.Rows[0]["DeviceNo"].ToString();
                strMarkedTmp_date = dtSel.Rows[0]["MarkDeviceTime"].ToString();
                strMarkedTmp_to = dtSel.Rows[0]["MarkDeviceTimeZone"].ToString();
                MarkReaderTime = dtSel.Rows[0]["MarkReaderTime"].ToString();
                ArriveDeviceTime = dtSel.Rows[0]["DeviceArriveTime"].ToString();
                ClubArriveTime = dtSel.Rows[0]["ClubArriveTime"].ToString();
            }
            // Lets pending window messages run before the dialogs below are shown.
            Application.DoEvents();
            // "Y" means the stored data is complete; DownloadRaceV9 returns "N" when the clock
            // could not fill it, and then no form opens.
            string ctrlFlag = "Y";
            // A clock whose firmware text contains "Club" only takes the results path and needs
            // only its device number. With such a clock a basketing request skips both forms and
            // goes straight to startSync.
            if (_DeviceV9Info.FwVersion.IndexOf("Club") != -1)
            {
                if (DownloadResult != "" && DownloadResult != null)
                {
                    // For a Club clock only DeviceNo is checked; an empty one means this race was
                    // never read from this clock.
                    if (RelayID == "")
                    {
                        if (chkRaceDate)
                        {
                            // The timeout timer is stopped while the question waits for the user,
                            // so silence during the dialog does not count as a device timeout.
                            timer9.Enabled = false;
                            if (MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                timer9.Enabled = true;
                                // Writes the clock's data for this race into Races and reports
                                // whether the columns this download needs are now filled.
                                ctrlFlag = DownloadRaceV9();
                            }
                            else
                            {
                                // When the user refuses, the transfer ends without a download and
                                // the buttons come back.
                                startSync();
                                return;
                            }
                        }
                        else
                        {
                            // When chkRaceDate is false, the missing data is not fetched: the
                            // buffered clock replies are dropped and the user is told there is no
                            // data.
                            lsbPigeon.Items.Clear();
                            lsbRaceList.Items.Clear();
                            startSync();
                            MessageBox.Show(this, ReadXMLAlert.Read("frmRace_NoData", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                    // Reached with "Y" either because the row already held the data or because
                    // DownloadRaceV9 filled it.
                    if (ctrlFlag.Equals("Y"))
                    {
                        timer9.Enabled = false;

                        // Read again because DownloadRaceV9 may just have written the device
                        // number.
                        dtSel = cnndb.GetSQLiteDataTable(strSQL);
                        if (dtSel.Rows.Count > 0)
                        {
                            RelayID = dtSel.Rows[0]["DeviceNo"].ToString();
                        }
                        // The flag is cleared before the dialog so that a later call does not
                        // repeat this download.
                        DownloadResult = "";
                        BrivaRen.Race.frmDownloadResultsV9 fDR = new BrivaRen.Race.frmDownloadResultsV9();
                        fDR.Owner = this;
                        // These reads assume a selected item; the V9 buttons check that before the
                        // transfer starts. Tag gives autoinx and the sub-items follow the column
                        // order set in loadListView.
                        fDR.tmpautoinx = listView1.SelectedItems[0].Tag.ToString();
                        fDR.tmpsysid = listView1.SelectedItems[0].SubItems[0].Text;
                        fDR.tmpRaceCode = listView1.SelectedItems[0].SubItems[7].Text;
                        fDR.tmpLiberCode = listView1.SelectedItems[0].SubItems[2].Text;
                        fDR.tmpLiberDate = listView1.SelectedItems[0].SubItems[4].Text;
                        fDR.tmpSeq = strSeq;
                        fDR.tmpLoftNo = strLoftNo;
                        fDR.tmpLiberName = listView1.SelectedItems[0].SubItems[3].Text;
                        fDR.tmpLiberTime = listView1.SelectedItems[0].SubItems[4].Text + " " + listView1.SelectedItems[0].SubItems[5].Text;
                        fDR.tmpDeviceId = RelayID;
                        fDR.tmpMarkedDeviceTimezone = strMarkedTmp_to;
                        // The Club results form receives "-" for all four times, and the zone is
                        // passed on unshifted.
                        fDR.tmpMarkedDeviceTime = "-";
                        fDR.tmpMarkedReaderTime = MarkReaderTime;
                        fDR.tmpDeviceArriveTime = "-";
                        fDR.tmpClubArriveTime = "-";
                        fDR.DeviceConnect = true;
                        fDR.ShowDialog();
                        fDR.Dispose();
                    }
                }
            }
            else
            {
                // The basketing download needs the device number, the zone, the clock's basketing
                // time and the reader time; if any of them is empty, the data is fetched from the
                // clock first.
                if (DownloadMarked != "" && DownloadMarked != null)
                {
                    //下載放飛名單
                    if (RelayID == ""
                        || strMarkedTmp_to == ""
                        || strMarkedTmp_date == ""
                        || MarkReaderTime == ""
                        )
                    {
                        // Same question-and-fetch step as the Club branch, with the four basketing
                        // columns checked by DownloadRaceV9.
                        if (chkRaceDate)
                        {
                            timer9.Enabled = false;
                            if (MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                timer9.Enabled = true;
                                ctrlFlag = DownloadRaceV9();
                            }
                            else
                            {
                                startSync();
                                return;
                            }
                        }
                        else
                        {
                            lsbPigeon.Items.Clear();
                            lsbRaceList.Items.Clear();
                            startSync();
                            MessageBox.Show(this, ReadXMLAlert.Read("frmRace_NoData", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                    // Only here are the four stored columns known to be filled, so the conversion
                    // below can parse them.
                    if (ctrlFlag.Equals("Y"))
                    {
                        timer9.Enabled = false;

                        // All six columns are read again because DownloadRaceV9 may have
                        // overwritten them.
                        dtSel = cnndb.GetSQLiteDataTable(strSQL);
                        if (dtSel.Rows.Count > 0)
                        {
                            RelayID = dtSel.Rows[0]["DeviceNo"].ToString();
                            strMarkedTmp_date = dtSel.Rows[0]["MarkDeviceTime"].ToString();
                            strMarkedTmp_to = dtSel.Rows[0]["MarkDeviceTimeZone"].ToString();
                            MarkReaderTime = dtSel.Rows[0]["MarkReaderTime"].ToString();
                            ArriveDeviceTime = dtSel.Rows[0]["DeviceArriveTime"].ToString();
                            ClubArriveTime = dtSel.Rows[0]["ClubArriveTime"].ToString();
                        }
                        // Clearing the flag makes the basketing branch inactive for the next call
                        // until the button sets it again.
                        DownloadMarked = "";
                        //將放飛時間、讀腳環時間與時區轉換成手錶時間
                        DateTime t1 = Convert.ToDateTime(strMarkedTmp_date);
                        // The zone is stored in minutes and is added as minutes, so a zone of
                        // 330 minutes adds 5 hours 30 minutes and -90 adds -1 hour 30 minutes. A
                        // non-numeric zone throws FormatException, and an empty zone cannot reach
                        // this line if the row was read before the check.
                        t1 = t1.AddMinutes(Convert.ToInt16(strMarkedTmp_to));
                        // After the shift, 20:00 with zone 480 becomes 04:00 of the next day,
                        // because AddMinutes rolls the date. In this custom format "/" is the
                        // current culture's date separator.
                        strMarkedTmp_date = t1.ToString("yyyy/MM/dd HH:mm:ss");

                        // The reader time gets the same zone shift, so it stays comparable with
                        // the shifted basketing time.
                        t1 = Convert.ToDateTime(MarkReaderTime);
                        t1 = t1.AddMinutes(Convert.ToInt16(strMarkedTmp_to));
                        MarkReaderTime = t1.ToString("yyyy/MM/dd HH:mm:ss");

                        // The basketing form gets the shifted times while tmpMarkedDeviceTimezone
                        // keeps the raw zone in minutes.
                        BrivaRen.Race.frmDownloadMarkedV9 fDM = new BrivaRen.Race.frmDownloadMarkedV9();
                        fDM.Owner = this;
                        fDM.tmpRaceCode = strRaceCode;
                        fDM.tmpLiberCode = listView1.SelectedItems[0].SubItems[2].Text;
                        fDM.tmpLiberDate = listView1.SelectedItems[0].SubItems[4].Text;
                        fDM.tmpSeq = strSeq;
                        fDM.tmpLoftNo = strLoftNo;
                        fDM.tmpClubNo = listView1.SelectedItems[0].SubItems[0].Text;
                        fDM.tmpLiberName = listView1.SelectedItems[0].SubItems[3].Text;
                        fDM.tmpDeviceId = RelayID;
                        fDM.tmpMarkedDeviceTimezone = strMarkedTmp_to;
                        fDM.tmpMarkedDeviceTime = strMarkedTmp_date;
                        fDM.tmpMarkedReaderTime = MarkReaderTime;
                        fDM.DeviceConnect = true;
                        fDM.ShowDialog();
                        fDM.Dispose();
                    }
                }
                else if (DownloadResult != "" && DownloadResult != null)
                {
                    // A non-Club results download needs all six columns: the four basketing values
                    // plus the clock's and the club's arrival times.
                    if (RelayID == ""
                        || strMarkedTmp_to == ""
                        || strMarkedTmp_date == ""
                        || MarkReaderTime == ""
                        || ArriveDeviceTime == ""
                        || ClubArriveTime == ""
                        )
                    {
                        if (chkRaceDate)
                        {
                            timer9.Enabled = false;
                            if (MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                ctrlFlag = DownloadRaceV9();
                            }
                            else
                            {
                                startSync();
                                return;
                            }
                        }
                        else
                        {
                            lsbPigeon.Items.Clear();
                            lsbRaceList.Items.Clear();
                            startSync();
                            MessageBox.Show(this, ReadXMLAlert.Read("frmRace_NoData", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                    if (ctrlFlag.Equals("Y"))
                    {
                        timer9.Enabled = false;

                        // Read again for the same reason as in the basketing branch, since
                        // DownloadRaceV9 rewrites all six columns.
                        dtSel = cnndb.GetSQLiteDataTable(strSQL);
                        if (dtSel.Rows.Count > 0)
                        {
                            RelayID = dtSel.Rows[0]["DeviceNo"].ToString();
                            strMarkedTmp_date = dtSel.Rows[0]["MarkDeviceTime"].ToString();
                            strMarkedTmp_to = dtSel.Rows[0]["MarkDeviceTimeZone"].ToString();
                            MarkReaderTime = dtSel.Rows[0]["MarkReaderTime"].ToString();
                            ArriveDeviceTime = dtSel.Rows[0]["DeviceArriveTime"].ToString();
                            ClubArriveTime = dtSel.Rows[0]["ClubArriveTime"].ToString();
                        }
                        // Cleared before the form opens, as in the Club branch.
                        DownloadResult = "";
                        //將放飛時間、讀腳環時間與時區轉換成手錶時間
                        DateTime t1 = Convert.ToDateTime(strMarkedTmp_date);
                        // This uses the same minute shift as the basketing branch, so an
                        // offset of 480 minutes adds 8 hours. All four times in this branch must
                        // use the same zone value so that they stay comparable to each other in
                        // the results form.
                        t1 = t1.AddMinutes(Convert.ToInt16(strMarkedTmp_to));
                        strMarkedTmp_date = t1.ToString("yyyy/MM/dd HH:mm:ss");

                        t1 = Convert.ToDateTime(MarkReaderTime);
                        t1 = t1.AddMinutes(Convert.ToInt16(strMarkedTmp_to));
                        MarkReaderTime = t1.ToString("yyyy/MM/dd HH:mm:ss");

                        // Both arrival times take the basketing zone as well; the clock reports no
                        // separate zone for arrivals.
                        t1 = Convert.ToDateTime(ArriveDeviceTime);
                        t1 = t1.AddMinutes(Convert.ToInt16(strMarkedTmp_to));
                        ArriveDeviceTime = t1.ToString("yyyy/MM/dd HH:mm:ss");

                        // With zone 480, an arrival of 09:15 becomes 17:15.
                        t1 = Convert.ToDateTime(ClubArriveTime);
                        t1 = t1.AddMinutes(Convert.ToInt16(strMarkedTmp_to));
                        ClubArriveTime = t1.ToString("yyyy/MM/dd HH:mm:ss");

                        // Unlike the Club form, this one receives the four shifted times instead
                        // of "-".
                        BrivaRen.Race.frmDownloadResultsV9 fDR = new BrivaRen.Race.frmDownloadResultsV9();
                        fDR.Owner = this;
                        fDR.tmpautoinx = listView1.SelectedItems[0].Tag.ToString();
                        fDR.tmpsysid = listView1.SelectedItems[0].SubItems[0].Text;
                        fDR.tmpRaceCode = listView1.SelectedItems[0].SubItems[7].Text;
                        fDR.tmpLiberCode = listView1.SelectedItems[0].SubItems[2].Text;
                        fDR.tmpLiberDate = listView1.SelectedItems[0].SubItems[4].Text;
                        fDR.tmpSeq = strSeq;
                        fDR.tmpLoftNo = strLoftNo;
                        fDR.tmpLiberName = listView1.SelectedItems[0].SubItems[3].Text;
                        fDR.tmpLiberTime = listView1.SelectedItems[0].SubItems[4].Text + " " + listView1.SelectedItems[0].SubItems[5].Text;
                        fDR.tmpDeviceId = RelayID;
                        fDR.tmpMarkedDeviceTimezone = strMarkedTmp_to;
                        fDR.tmpMarkedDeviceTime = strMarkedTmp_date;
                        fDR.tmpMarkedReaderTime = MarkReaderTime;
                        fDR.tmpDeviceArriveTime = ArriveDeviceTime;
                        fDR.tmpClubArriveTime = ClubArriveTime;
                        fDR.DeviceConnect = true;
                        fDR.ShowDialog();
                        fDR.Dispose();
                    }
                }
            }

            // Reached after a form closes or when ctrlFlag is "N". It puts the buttons back and
            // calls frmPigeon.startSync.
            startSync();

        }

        #region V9_

        /// <summary>
        /// The V9 receive handler, run on the UI thread. The clock's device info and race list are
        /// kept; the request answered last decides the next step, as in frmPigeon.
        /// </summary>
        private void port_whenGetNew()
        {
            // Any reply first zeroes tCountV9, so even a reply that fails to parse holds off the
            // timeout. The JSON "method" field decides what is stored, and the raw response text
            // decides the next step.
            V9_.WhenGetNew handler = new V9_.WhenGetNew(() =>
            {
                tCountV9 = 0;
                // Every raw reply is logged in txtResult before it is parsed.
                txtResult.AppendText(_DeviceV9.buff + "\r\n");
                // A reply that is not valid JSON throws here; the exception comes back through
                // Invoke and is shown by the catch below.
                JObject json = JObject.Parse(_DeviceV9.buff);
                switch ((string)json["method"])
                {
                    case "DevInfoGet9":
                        // The whole DeviceInfo is replaced, so a reply without a field leaves that
                        // field null, not the old value.
                        _DeviceV9Info = new V9_.DeviceV9.DeviceInfo()
                        {
                            FwVersion = (string)json["params"]["FwVer"],
                            Sysid = (string)json["params"]["clubCode"],
                            LoftNo = (string)json["params"]["loftCode"],
                            DeviceNo = (string)json["params"]["deviceId"]
                        };
                        break;
                    case "RaceList9":
                        // Each race comes as its own reply and is kept as raw JSON; DownloadRaceV9
                        // later parses every entry and looks for the chosen race code.
                        lsbRaceList.Items.Add(_DeviceV9.buff);
                        break;
                    case "result9":
                        // A result of "0" is ignored; any other code goes to
                        // DeviceV9_Result_result together with a fixed label.
                        if ((string)json["result"] != "0")
                        {
                            DeviceV9_Result_result((string)json["result"], "V9.5.50_20");
                        }
                        break;
                }
                // The next step is chosen by exact string equality with the response text,
                // including its spacing and line break, so a reply that differs in one character
                // starts no step.
                switch (_DeviceV9.response)
                {
                    case "DevInfoGet9 OK!\r\n":
                        function.ExecuteDelayed(this, () => DevInfoV9_Confirm());
                        break;
                    case "RaceList OK ! \r\n":
                        function.ExecuteDelayed(this, () => RaceListV9_Confirm());
                        break;
                }
            });
            // The handler runs through Invoke only when InvokeRequired is true; Invoke waits until
            // it has run on the UI thread, and any exception it throws is shown in a message box.
            try
            {
                if (InvokeRequired) Invoke(handler);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// First step of a V9 download: it locks the form, clears the state of the previous clock
        /// and asks the clock on sysClockCOM for its device info.
        /// </summary>
        private void Req_DevInfoGet9()
        {
            stopSync();
            // Cleared so that the checks after the reply cannot see data from an earlier clock.
            _DeviceV9Info = new V9_.DeviceV9.DeviceInfo();
            lsbRaceList.Items.Clear();
            // The raw request result is logged in txtProtocol, whatever it is.
            string strResult = _DeviceV9.V9_DevInfoGet(sysClockCOM, false);
            txtProtocol.AppendText(strResult + "\r\n");
            // "0" ends the attempt at once and unlocks the form; any other result arms the timeout
            // and waits for the reply.
            if (strResult != "0")
            {
                timer9.Enabled = true;
            }
            else
            {
                startSync();
            }
        }

        /// <summary>
        /// The clock must belong to this club; then its race list is fetched.
        /// </summary>
        private void DevInfoV9_Confirm()
        {
            // Runs after the DevInfoGet9 reply and stops the timeout, because the awaited reply
            // has arrived.
            timer9.Enabled = false;
            // A clock whose clubCode differs from the ClubNo in Sys is refused, the form is
            // unlocked, and no race list is requested.
            if (_DeviceV9Info.Sysid != sysClubNo)
            {
                startSync();
                MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The race list request is logged and the timeout is armed; its replies fill
            // lsbRaceList until the "RaceList OK" response.
            txtProtocol.AppendText(_DeviceV9.V9_RaceList(sysClockCOM, false) + "\r\n");
            timer9.Enabled = true;
        }

        /// <summary>
        /// The race chosen in the list is looked up in the clock's race list (seq "99" = not on
        /// the clock) and its basketing or results are downloaded.
        /// </summary>
        private void RaceListV9_Confirm()
        {
            // Runs after the last race list reply; the timer is stopped before any dialog opens.
            timer9.Enabled = false;
            // Column 7 of the selected item holds the race code.
            string strRaceCode = listView1.SelectedItems[0].SubItems[7].Text;
            // "99" means the race's loft is not here; the download forms take "" for that.
            string strLoftNo = V9_ChkLoftNo(strRaceCode);
            chkDownloadRace(strRaceCode, V9_ChkRace(strRaceCode), strLoftNo == "99" ? "" : strLoftNo, true);
        }

        /// <summary>
        /// Writes the clock data of the chosen race from the clock's race list into its Races row
        /// and queues the row's update. Returns "Y" when the columns the requested download needs
        /// are filled (a Club clock needs only its device number).
        /// </summary>
        private string DownloadRaceV9()
        {
            // Stops the timeout, because the work here does not wait for the clock.
            timer9.Enabled = false;
            string strRaceCode = listView1.SelectedItems[0].SubItems[7].Text;
            JToken race = null;
            // Every entry is checked, so when two entries have the same race code, the later one
            // is used.
            foreach (object item in lsbRaceList.Items)
            {
                JObject job = JObject.Parse(item.ToString());
                if ((string)job["params"]["raceCode"] == strRaceCode)
                {
                    race = job["params"];
                }
            }
            // The six Races columns the V9 download fills, in the order that lets Take select the
            // needed ones.
            string[] columns = new string[] { "DeviceNo", "MarkDeviceTime", "MarkDeviceTimeZone", "MarkReaderTime", "DeviceArriveTime", "ClubArriveTime" };
            // A Club clock needs 1 column (DeviceNo), a basketing download the first 4 (up to
            // MarkReaderTime), and a results download all 6.
            string[] needed = _DeviceV9Info.FwVersion.IndexOf("Club") != -1 ? columns.Take(1).ToArray() : columns.Take(DownloadMarked != "" ? 4 : 6).ToArray();
            if (race != null)
            {
                // A field missing from the clock's JSON becomes "", so the needed-columns check
                // counts it as not filled.
                Dictionary<string, object> values = new Dictionary<string, object>
                {
                    { "DeviceNo", _DeviceV9Info.DeviceNo },
                    { "MarkDeviceTime", (string)race["markDeviceTime"] ?? "" },
                    { "MarkDeviceTimeZone", (string)race["markTimezone"] ?? "" },
                    { "MarkReaderTime", (string)race["markReaderTime"] ?? "" },
                    { "DeviceArriveTime", (string)race["arriveDeviceTime"] ?? "" },
                    { "ClubArriveTime", (string)race["clubArriveTime"] ?? "" },
                    { "RaceCode", strRaceCode }
                };
                // The statement becomes "Update Races set DeviceNo = @DeviceNo, ... where RaceCode
                // = @RaceCode" and writes all six columns, even those this download does not need,
                // with "" for fields the clock left out.
                cnndb.SQLiteInsertUpdateDelete("Update Races set " + string.Join(", ", columns.Select(c => c + " = @" + c)) + " where RaceCode = @RaceCode", values);
                // The SIDs of the updated rows are read so that each update can be passed to
                // sub.AddTask.
                DataTable dtRace = cnndb.GetSQLiteDataTable("Select SID From Races where RaceCode = @RaceCode", values);
                foreach (DataRow row in dtRace.Rows)
                {
                    // Each matching row is passed with its SID, so a race code on several rows
                    // gives one task per row.
                    sub.AddTask("Update", "Races", row["SID"].ToString());
                }
                // "Y" only when every needed value is non-empty; a basketing download without
                // markReaderTime, for example, returns "N" even though the row was updated.
                if (needed.All(c => (string)values[c] != ""))
                {
                    return "Y";
                }
            }
            // Reached when the race code is not in the clock's list or a needed value is empty;
            // the caller then opens no form.
            MessageBox.Show(this, ReadXMLAlert.Read("frmRace_NoData", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return "N";
        }

        /// <summary>
        /// The timer is stopped first and restarted only while the count allows, so a tick that
        /// ends the wait cannot fire again.
        /// </summary>
        private void timer9_Tick(object sender, EventArgs e)
        {
            timer9.Enabled = false;
            // With tCountMaxV9 = 6, ticks 1 to 7 raise the count from 0 to 7 and re-arm the timer,
            // and tick 8 times out, about 4 seconds after the last reply.
            if (tCountV9 <= tCountMaxV9)
            {
                tCountV9++;
                timer9.Enabled = true;
            }
            else
            {
                tCountV9 = 0;
                // On timeout the port is closed before the form is unlocked and the user is told.
                _DeviceV9.DisconnectDevice(false);
                startSync();
                MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_TimeOut", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion
		
		 #region V10_


        /// <summary>
        /// Runs each V10 reply on the UI thread. It zeroes the timeout count, stores list replies
        /// and device info, and moves to the next step named by the device's method_Success. A
        /// reply that fails function.ResultFail is passed to DeviceV10_Result_result and starts no
        /// step.
        /// </summary>
        private void port_whenGetNew_V10()
        {
            V10_.WhenGetNew whenGetNew = () =>
            {
                // Any reply, even a failed one, holds off the timeout.
                tCountV10 = 0;
                txtResult.AppendText(_DeviceV10.buff + "\r\n");
                JObject objRcmd = JObject.Parse(_DeviceV10.buff);
                string method = (string)objRcmd["method"];
                JToken parameters = objRcmd["params"];
                // When the result check fails, neither storing nor the next step is reached for
                // this reply.
                if (function.ResultFail(objRcmd))
                {
                    DeviceV10_Result_result(method, (string)objRcmd["result"]);
                }
                else
                {
                    switch (method)
                    {
                        case "DevInfoGet10":
                            // The params object is mapped onto DevInfoGet10_Params, replacing the
                            // info reset before the request.
                            _DeviceV10Info = parameters.ToObject<V10_.DeviceV10.DevInfoGet10_Params>();
                            break;
                        case "RaceList10":
                        case "MarkedList10":
                        case "ArriveList10":
                            // A list reply without params is not stored, so RaceList10_Confirm
                            // finds an empty list and reports no data. Each stored reply goes to
                            // both list boxes: race lists are read from lsbRaceList, basketing and
                            // arrival lists from lsbPigeon.
                            if (parameters != null)
                            {
                                lsbPigeon.Items.Add(_DeviceV10.buff);
                                lsbRaceList.Items.Add(_DeviceV10.buff);
                            }
                            break;
                        default: break;
                    }
                    // method_Success names the request that completed, and each case hands the
                    // next step to function.ExecuteDelayed.
                    switch (_DeviceV10.method_Success)
                    {
                        case V10_.DeviceV10.Method.Method_DevInfoGet: //鎖定鴿環器
                            function.ExecuteDelayed(this, () => DevInfoV10_Confirm(_DeviceV10Info)); break;
                        case V10_.DeviceV10.Method.Method_CreateRace: //發送競賽成功
                            // The upload path never called stopSync, so only the buttons are
                            // unlocked here, before the success message.
                            ReceivingLock(false);
                            function.ExecuteDelayed(this, () => MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Upload_Race_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information));
                            break;
                        case V10_.DeviceV10.Method.Method_RaceList: //下載競賽成功 > 詢問是否要下載名單
                            function.ExecuteDelayed(this, () => RaceList10_Confirm());
                            break;
                        case V10_.DeviceV10.Method.Method_MarkedList: //下載放飛名單成功 > 執行寫入資料
                            function.ExecuteDelayed(this, () => MarkedList10_Confirm());
                            break;
                        case V10_.DeviceV10.Method.Method_ArriveList: //下載回饋結果成功 > 執行寫入資料
                            function.ExecuteDelayed(this, () => ArriveList10_Confirm());
                            break;
                    }
                }
            };
            try
            {
                if (InvokeRequired) Invoke(whenGetNew);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// First step of every V10 transfer: it locks the form and clears the transfer views and
        /// the old device info, then asks the clock for its device info. It returns false, with the
        /// form unlocked again, when the request could not be sent.
        /// </summary>
        private bool Req_DevInfoGet10(bool showMsg = true) //鎖定鴿環器
        {
            ReceivingLock(true);
            ResetTransferUI();
            _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
            string rcmd;
            // showMsg is passed on to V10_DevInfoGet; rcmd is only logged when the request
            // succeeds.
            if (!_DeviceV10.V10_DevInfoGet(sysClockCOM, false, out rcmd, showMsg))
            {
                ReceivingLock(false);
                return false;
            }
            txtProtocol.AppendText(rcmd + "\r\n");
            // The timer runs until the DevInfoGet10 reply or until timer2_Tick times out.
            timer10.Enabled = true;
            return true;
        }
        /// <summary>
        /// Runs after the DevInfoGet10 reply. The clock's loft must be known locally; the transfer
        /// mode then decides the next request.
        /// </summary>
        private void DevInfoV10_Confirm(V10_.DeviceV10.DevInfoGet10_Params devInfo)
        {
            timer10.Enabled = false;
            // When function.IsExists_Loft rejects the clock's LoftNo, the transfer ends here with
            // a message chosen by mode.
            if (!function.IsExists_Loft(devInfo.LoftNo))
            {
                // Upload and race list download did not call stopSync, so only the buttons are
                // unlocked; the basketing and results downloads did, so the last branch calls
                // startSync.
                if (_TransferRaceV10.Mode == TransferMode.Upload)
                {
                    ReceivingLock(false);
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (_TransferRaceV10.Mode == TransferMode.DownloadList)
                {
                    ReceivingLock(false);
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Loft_NoMatch", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    startSync();
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Loft_NoMatch", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }
            // Each case sends one request and arms timer10, except that a refused upload question
            // unlocks the form.
            switch (_TransferRaceV10.Mode)
            {
                case TransferMode.Upload: //1.1.1 上傳競賽
                    Req_CreateRace10();
                    break;
                case TransferMode.DownloadList: //1.1.2.1.1 下載競賽
                    Req_RaceList10();
                    break;
                case TransferMode.DownloadMarked: //1.1.2.1.2 下載放飛名單
                    Req_MarkedList10();
                    break;
                case TransferMode.DownloadResult: //1.1.2.1.3 下載回饋結果
                    // A results download reads basketing first when MarkedList is set, otherwise
                    // it goes straight to the arrival list.
                    if (_TransferRaceV10.MarkedList)
                        Req_MarkedList10();
                    else if (_TransferRaceV10.ArriveList)
                        Req_ArriveList10();
                    break;
            }
        }

        /// <summary>
        /// Asks before sending; a refusal unlocks the form without contacting the clock again.
        /// </summary>
        private void Req_CreateRace10() //1.1.1 上傳競賽
        {
            DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Upload_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                ReceivingLock(false);
                return;
            }
            // Sends the race built in btnUploadRace_Click, with LiberTime already turned into the
            // clock's timestamp and Lo and La rewritten; the reply is handled under
            // Method_CreateRace.
            txtProtocol.AppendText(_DeviceV10.V10_CreateRace(sysClockCOM, false, Race_ParamsV10.RaceCode, Race_ParamsV10.RaceName, Race_ParamsV10.LiberCode, Race_ParamsV10.Lo, Race_ParamsV10.La, Race_ParamsV10.LiberTime, Race_ParamsV10.nomination) + "\r\n");//1.1.1.1 創建競賽
            timer10.Enabled = true;
        }

        /// <summary>
        /// The RaceList10 replies are collected in lsbRaceList until Method_RaceList arrives and
        /// RaceList10_Confirm runs.
        /// </summary>
        private void Req_RaceList10() //1.1.2.1.1 下載競賽
        {
            txtProtocol.AppendText(_DeviceV10.V10_RaceList(sysClockCOM, false) + "\r\n"); //發送下載競賽封包
            timer10.Enabled = true;
        }
        /// <summary>
        /// Ends the race list download: it stops the timeout and, when the clock sent at least one
        /// race and the user agrees, writes the races into Races.
        /// </summary>
        private void RaceList10_Confirm()
        {
            timer10.Enabled = false;
            // An empty list means no RaceList10 reply carried params.
            if (lsbRaceList.Items.Count == 0)
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmRace_NoData", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                ReceivingLock(false);
                return;
            }
            DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                DownloadRaceV10();
            }
            // Reached whether the user said yes or no, so the transfer always ends unlocked.
            ResetTransferUI();
            ReceivingLock(false);
        }

        /// <summary>
        /// Writes each race the clock listed into Races: a race code not known here becomes a new
        /// race, a known one takes the clock's device number. Both are queued for sync.
        /// </summary>
        private void DownloadRaceV10()
        {
            // Each item is one raw RaceList10 reply, turned into its params object.
            foreach (object item in lsbRaceList.Items)
            {
                // Every field of the race goes into one parameter set, which serves both the
                // update and the insert below.
                V10_.DeviceV10.RaceList10_Params race = JsonConvert.DeserializeObject<V10_.DeviceV10.RaceList10>(item.ToString()).@params;
                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    { "RaceCode", race.RaceCode }, { "RaceName", race.RaceName }, { "LiberCode", race.LiberCode },
                    { "LiberDate", race.LiberDate }, { "LiberTime", race.LiberTime }, { "Lo", race.Lo }, { "La", race.La },
                    { "nomination", race.nomination }, { "DeviceNo", race.DeviceNo }, { "Season", race.Season },
                    { "Sysid", race.Sysid }, { "AssociationCode", race.AssociationCode }, { "username", sysUsername },
                    { "UpdateDate", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") }
                };
                // The race code decides between updating the existing race and inserting a new
                // one.
                DataTable dtRace = cnndb.GetSQLiteDataTable("Select SID From Races where RaceCode = @RaceCode", parameters);
                if (dtRace.Rows.Count > 0)
                {
                    // A known race only takes the clock's DeviceNo and a new UpdateDate; its name,
                    // release data and other columns keep their local values.
                    cnndb.SQLiteInsertUpdateDelete("Update Races Set DeviceNo=@DeviceNo, UpdateDate=@UpdateDate where RaceCode=@RaceCode", parameters);
                    sub.AddTask("Update", "Races", dtRace.Rows[0]["SID"].ToString());
                }
                else
                {
                    // The new SID is the MD5 of the current time in ten-millionths of a second
                    // plus the race code, so two races written in the same pass still get
                    // different SIDs.
                    parameters.Add("SID", MD5Extensions.ToMD5(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fffffff") + race.RaceCode));
                    // BuildDate and UpdateDate both take @UpdateDate, so a new row starts with
                    // equal build and update times.
                    cnndb.SQLiteInsertUpdateDelete("Insert Into Races (RaceCode,RaceName,LiberCode,LiberDate,LiberTime,Lo,La,nomination,DeviceNo,Season,Sysid,AssociationCode,username,BuildDate,UpdateDate,SID) " +
                        "Values (@RaceCode,@RaceName,@LiberCode,@LiberDate,@LiberTime,@Lo,@La,@nomination,@DeviceNo,@Season,@Sysid,@AssociationCode,@username,@UpdateDate,@UpdateDate,@SID)", parameters);
                    sub.AddTask("Insert", "Races", parameters["SID"].ToString());
                }
            }
            // The list is rebuilt so that new races and changed device numbers show at once.
            loadListView();
        }

        /// <summary>
        /// Asks for the basketing list of the transfer's race; its reply ends up in lsbPigeon and
        /// is handled by MarkedList10_Confirm.
        /// </summary>
        private void Req_MarkedList10() //1.1.2.1.2 下載放飛名單
        {
            txtProtocol.AppendText(_DeviceV10.V10_MarkedList(sysClockCOM, false, _TransferRaceV10.RaceCode) + "\r\n");
            timer10.Enabled = true;
        }
        /// <summary>
        /// Stores in the race's Races row the clock's device number and the times the clock gave
        /// for basketing (and, for results, for arrivals); false when the race is not here.
        /// </summary>
        private bool UpdateRaceV10()
        {
            // Results mode writes through the results object, any other mode through the basketing
            // object. A Race_ResultParams is also a Race_MarkedParams, which the type test below
            // depends on.
            Race_MarkedParams race = _TransferRaceV10.Mode == TransferMode.DownloadResult ? _Race_ResultParamsV10 : _Race_MarkedParamsV10;
            DataTable dtRace = cnndb.GetSQLiteDataTable("Select SID From Races where RaceCode = @RaceCode", new Dictionary<string, object> { { "RaceCode", race.RaceCode } });
            if (dtRace.Rows.Count == 0)
            {
                return false;
            }
            // Set on the shared object, so the form opened afterwards sees the clock's device
            // number too.
            race.DeviceNo = _DeviceV10Info.DeviceNo;
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "RaceCode", race.RaceCode }, { "DeviceNo", race.DeviceNo }, { "MarkDeviceTime", race.MarkDeviceTime },
                { "MarkDeviceTimeZone", race.MarkDeviceTimeZone }, { "MarkReaderTime", race.MarkReaderTime },
                { "UpdateDate", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") }
            };
            string strSql = "Update Races Set DeviceNo=@DeviceNo, MarkDeviceTime=@MarkDeviceTime, MarkDeviceTimeZone=@MarkDeviceTimeZone, MarkReaderTime=@MarkReaderTime, UpdateDate=@UpdateDate";
            // Only a results object adds the two arrival columns to the SET list; a basketing
            // download leaves them as they are.
            if (race is Race_ResultParams result)
            {
                parameters.Add("DeviceArriveTime", result.DeviceArriveTime);
                parameters.Add("ClubArriveTime", result.ClubArriveTime);
                strSql += ", DeviceArriveTime=@DeviceArriveTime, ClubArriveTime=@ClubArriveTime";
            }
            cnndb.SQLiteInsertUpdateDelete(strSql + " where RaceCode=@RaceCode", parameters);
            // The update is passed to sub.AddTask under the SID found above, only after the row
            // has been written.
            sub.AddTask("Update", "Races", dtRace.Rows[0]["SID"].ToString());
            return true;
        }

        /// <summary>
        /// Runs after the basketing list arrives. In basketing mode it stores the times and opens
        /// the basketing form; in results mode it keeps the times and goes on to the arrival list.
        /// </summary>
        private void MarkedList10_Confirm()
        {
            timer10.Enabled = false;
            // Reads the first reply kept in lsbPigeon, which is the basketing reply of this
            // transfer.
            V10_.DeviceV10.MarkedList_Params markedList = JsonConvert.DeserializeObject<V10_.DeviceV10.MarkedList>(lsbPigeon.Items[0].ToString()).@params;

            // Num of 0 means the clock holds no basketing for the race, and the transfer ends with
            // a no-data message.
            if (markedList.Num > 0)
            {
                DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    switch (_TransferRaceV10.Mode)
                    {
                        case TransferMode.DownloadMarked:
                            // The clock's zone and times replace the values built from the list
                            // item and row, before they are written.
                            _Race_MarkedParamsV10.MarkDeviceTimeZone = markedList.MarkDeviceTimeZone;
                            _Race_MarkedParamsV10.MarkDeviceTime = markedList.MarkDeviceTime;
                            _Race_MarkedParamsV10.MarkReaderTime = markedList.MarkReaderTime;
                            // The form opens only when the race has a Races row; otherwise nothing
                            // is written and the flow goes on to the list refresh.
                            if (UpdateRaceV10())
                            {
                                using (BrivaRen.Race.frmDownloadMarkedV10 fDM = new BrivaRen.Race.frmDownloadMarkedV10()) //1.1.2.2.1 執行寫入資料
                                {
                                    fDM.Owner = this;
                                    fDM.Race_MarkedParamsV10 = _Race_MarkedParamsV10;
                                    fDM.ShowDialog();
                                }
                            }
                            break;
                        case TransferMode.DownloadResult:
                            // In results mode the basketing times are only kept on the results
                            // object; UpdateRaceV10 writes them together with the arrivals.
                            _Race_ResultParamsV10.MarkDeviceTimeZone = markedList.MarkDeviceTimeZone;
                            _Race_ResultParamsV10.MarkDeviceTime = markedList.MarkDeviceTime;
                            _Race_ResultParamsV10.MarkReaderTime = markedList.MarkReaderTime;
                            // The return skips ResetTransferUI and startSync, so the form stays
                            // locked until ArriveList10_Confirm ends the transfer.
                            Req_ArriveList10();
                            return;
                    }
                }
                // Runs after the basketing form closes or when the user says no, so the list shows
                // the stored state.
                loadListView();
            }
            else
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmRace_NoData", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Every non-returning path of this method ends the transfer and unlocks the form.
            ResetTransferUI();
            startSync();
        }

        /// <summary>
        /// Clears lsbPigeon first, so ArriveList10_Confirm finds the arrival reply at index 0
        /// instead of the earlier basketing reply.
        /// </summary>
        private void Req_ArriveList10() //1.1.2.1.3 下載回饋結果
        {
            lsbPigeon.Items.Clear();
            txtProtocol.AppendText(_DeviceV10.V10_ArriveList(sysClockCOM, false, _TransferRaceV10.RaceCode) + "\r\n");
            timer10.Enabled = true;
        }
        /// <summary>
        /// Runs after the arrival list arrives: it stores the arrival times with the basketing
        /// times already held, writes the row and opens the V10 results form.
        /// </summary>
        private void ArriveList10_Confirm()
        {
            timer10.Enabled = false;
            // Items[0] is the arrival reply, because Req_ArriveList10 cleared the box before
            // sending.
            V10_.DeviceV10.ArriveList_Params arriveList = JsonConvert.DeserializeObject<V10_.DeviceV10.ArriveList>(lsbPigeon.Items[0].ToString()).@params;

            if (arriveList.Num > 0)
            {
                // When the basketing list was read first, the user already agreed in
                // MarkedList10_Confirm, so there is no second question.
                if (!_TransferRaceV10.MarkedList)
                {
                    DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result != DialogResult.Yes)
                    {
                        loadListView();
                        ResetTransferUI();
                        startSync();
                        return;
                    }
                }
                // The arrival times join the basketing times kept on the same object, so
                // UpdateRaceV10 writes all of them in one update.
                _Race_ResultParamsV10.DeviceArriveTime = arriveList.DeviceArriveTime;
                _Race_ResultParamsV10.ClubArriveTime = arriveList.ClubArriveTime;
                // The results form opens only when the race row exists and the update has been
                // made.
                if (UpdateRaceV10())
                {
                    using (BrivaRen.Race.frmDownloadResultsV10 fDR = new BrivaRen.Race.frmDownloadResultsV10()) //1.1.2.2.3 執行寫入資料
                    {
                        fDR.Owner = this;
                        fDR.Race_ResultParamsV10 = _Race_ResultParamsV10;
                        fDR.ShowDialog();
                    }
                }
                loadListView();
            }
            else
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmRace_NoData", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Ends the transfer on both the download path and the no-data path.
            ResetTransferUI();
            startSync();
        }

        /// <summary>
        /// Used on timeout; the port is closed before the sync starts again.
        /// </summary>
        private void DeviceV10Close()
        {
            _DeviceV10.DisconnectDevice(false);
            startSync();
        }

        /// <summary>
        /// Waits for the clock: a reply resets tCountV10; after tCountMax silent ticks of 500 ms
        /// the port is closed and the user told.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first and re-armed only while waiting continues, as in
            // timer9_Tick.
            timer10.Enabled = false;
            // The timeout comes on the tick that finds the count above tCountMax, tCountMax + 2
            // ticks after the last reply, with each tick 500 ms.
            if (tCountV10 <= V10_.DeviceV10.tCountMax)
            {
                tCountV10++;
                // The wait cursor stays while the clock is silent; ReceivingLock(false) puts the
                // default cursor back for V10.
                if (this.Cursor != Cursors.WaitCursor)
                {
                    this.Cursor = Cursors.WaitCursor;
                }
                timer10.Enabled = true;
            }
            else
            {
                // The count is zeroed before closing so a later transfer starts from 0.
                tCountV10 = 0;
                DeviceV10Close();
                MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_TimeOut", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The Races row of the race chosen in listView1, or null when none is chosen.
        /// </summary>
        private DataRow V10_SelectedRace()
        {
            // Without a selection the V10 buttons do nothing, because they test for null.
            if (listView1.SelectedItems.Count == 0)
            {
                return null;
            }
            // The row is found through the autoinx held in the item's Tag; Rows[0] assumes the row
            // still exists.
            return cnndb.GetSQLiteDataTable("Select * From Races where autoinx = @autoinx", new Dictionary<string, object> { { "autoinx", listView1.SelectedItems[0].Tag } }).Rows[0];
        }
        #endregion
		 
        /// <summary>
        /// Sends the selected race to the clock: V8 writes it at once, V10 starts with a
        /// device-info request and continues in DevInfoV10_Confirm.
        /// </summary>
        private void btnUploadRace_Click(object sender, EventArgs e)
        {
            switch (sysClockMode)
            {
                case "V8":
                    // The birds basketed for the chosen race go to the clock.
                    if (listView1.SelectedItems.Count > 0)
                    {
                        // The race code is taken from column 7 before the transfer starts.
                        strRaceCode = listView1.SelectedItems[0].SubItems[7].Text;
                        stopSync();
                        try
                        {
                            CreatePigeon();
                            MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Upload_Race_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception)
                        {
                            // Any exception in the transfer closes the port and hides the progress
                            // bar before the failure message.
                            COMClose();
                            progressBar1.Visible = false;
                            MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        // Runs after success and after failure alike, so the form is unlocked
                        // either way.
                        startSync();
                    }
                    break;
                case "V10":
                    {
                        // A null row means no race is selected, and the upload does not start.
                        DataRow race = V10_SelectedRace();
                        if (race == null) break;
                        // LiberTime joins the LiberDate and LiberTime columns with a space and
                        // turns the result into the clock's timestamp; text that
                        // Convert.ToDateTime cannot read throws. In Lo and La every apostrophe
                        // becomes ':' before every '°' becomes an apostrophe, so 121°30'15 turns
                        // into 121'30:15; in the opposite order, the apostrophes made from '°'
                        // would become ':' too.
                        Race_ParamsV10 = new Race_Params
                        {
                            RaceCode = race["RaceCode"].ToString(),
                            RaceName = race["RaceName"].ToString(),
                            LiberCode = race["LiberCode"].ToString(),
                            LiberTime = V10_.DeviceV10.V10_DatetoTimeStamp(Convert.ToDateTime(race["LiberDate"] + " " + race["LiberTime"])).ToString(),
                            Lo = race["Lo"].ToString().Replace('\'', ':').Replace('°', '\''),
                            La = race["La"].ToString().Replace('\'', ':').Replace('°', '\''),
                            nomination = race["nomination"].ToString()
                        };
                        // Mode Upload makes DevInfoV10_Confirm send CreateRace once the clock is
                        // confirmed.
                        _TransferRaceV10 = new TransferRace { Mode = TransferMode.Upload, RaceCode = Race_ParamsV10.RaceCode };
                        // Unlike the basketing and results downloads, stopSync is not called, so
                        // on failure Req_DevInfoGet10 only unlocks the buttons.
                        Req_DevInfoGet10();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only V10 can download a clock's race list; in the other modes this button does nothing.
        /// </summary>
        private void btnDownloadRace_Click(object sender, EventArgs e)
        {
            switch (sysClockMode)
            {
                case "V10":
                    // No race code is set, because the whole race list of the clock is read.
                    _TransferRaceV10 = new TransferRace { Mode = TransferMode.DownloadList };
                    Req_DevInfoGet10();
                    break;
            }
        }

        /// <summary>
        /// Starts a basketing download for the selected race: V9 through the device-info and race
        /// list steps of port_whenGetNew, V10 through DevInfoV10_Confirm.
        /// </summary>
        private void btnDownloadMarked_Click(object sender, EventArgs e)
        {
            switch (sysClockMode)
            {
                case "V9":
                    if (listView1.SelectedItems.Count > 0)
                    {
                        // These flags make chkDownloadRace take its basketing branch once the V9
                        // race list has arrived.
                        DownloadMarked = "Y";
                        DownloadResult = "";
                        Req_DevInfoGet9();
                    }
                    break;
                case "V10":
                    {
                        DataRow race = V10_SelectedRace();
                        if (race == null) break;
                        // The basketing object is built from the selected item and its Races row,
                        // and its RaceCode becomes the transfer's race.
                        _Race_MarkedParamsV10 = new Race_MarkedParams(listView1.SelectedItems[0], race);
                        _TransferRaceV10 = new TransferRace { Mode = TransferMode.DownloadMarked, RaceCode = _Race_MarkedParamsV10.RaceCode };
                        // If the request cannot be sent, Req_DevInfoGet10 already unlocked the
                        // buttons, and startSync also restarts frmPigeon's sync stopped here.
                        stopSync();
                        if (!Req_DevInfoGet10()) startSync();
                    }
                    break;
            }
        }

        private void btnDownloadResult_Click(object sender, EventArgs e)
        {
            switch (sysClockMode)
            {
                // Opens the results download for the selected race: V8 through a form filled from
                // the stored row, V9 and V10 through the clock request steps.
                case "V8":
                    // The results form reads the chosen race's arrivals from the clock when a loft
                    // is chosen in it; closing it restarts the sync (startSync).
                    if (listView1.SelectedItems.Count > 0)
                    {
                        ListViewItem race = listView1.SelectedItems[0];
                        // The full row is read by autoinx, because the form needs the stored clock
                        // columns that the list does not show.
                        DataTable dtRace = cnndb.GetSQLiteDataTable("Select * From Races where autoinx = @autoinx", new Dictionary<string, object> { { "autoinx", race.Tag } });
                        stopSync();
                        using (BrivaRen.Race.frmDownloadResults fDR = new BrivaRen.Race.frmDownloadResults())
                        {
                            fDR.Owner = this;
                            fDR.tmpautoinx = race.Tag.ToString();
                            fDR.tmpsysid = race.SubItems[0].Text;
                            fDR.tmpRaceCode = race.SubItems[7].Text;
                            fDR.tmpLiberCode = race.SubItems[2].Text;
                            fDR.tmpLiberDate = race.SubItems[4].Text;
                            fDR.tmpLiberName = race.SubItems[3].Text;
                            fDR.tmpLiberTime = race.SubItems[4].Text + " " + race.SubItems[5].Text;
                            // The V8 form gets the six stored values as they are, with none of the
                            // zone shift the V9 results path applies.
                            fDR.tmpDeviceId = dtRace.Rows[0]["DeviceNo"].ToString();
                            fDR.tmpMarkedDeviceTimezone = dtRace.Rows[0]["MarkDeviceTimeZone"].ToString();
                            fDR.tmpMarkedDeviceTime = dtRace.Rows[0]["MarkDeviceTime"].ToString();
                            fDR.tmpMarkedReaderTime = dtRace.Rows[0]["MarkReaderTime"].ToString();
                            fDR.tmpDeviceArriveTime = dtRace.Rows[0]["DeviceArriveTime"].ToString();
                            fDR.tmpClubArriveTime = dtRace.Rows[0]["ClubArriveTime"].ToString();
                            fDR.ShowDialog();
                        }
                    }
                    break;
                // These flags make chkDownloadRace take its results branch.
                case "V9":
                    if (listView1.SelectedItems.Count > 0)
                    {
                        DownloadResult = "Y";
                        DownloadMarked = "";
                        Req_DevInfoGet9();
                    }
                    break;
                case "V10":
                    {
                        DataRow race = V10_SelectedRace();
                        if (race == null) break;
                        // Basketing is read first only when the race has no basketing times yet.
                        _Race_ResultParamsV10 = new Race_ResultParams(listView1.SelectedItems[0], race);
                        // MarkedList picks the first request in DevInfoV10_Confirm, and
                        // ArriveList10_Confirm uses it to decide whether to ask the user.
                        _TransferRaceV10 = new TransferRace { Mode = TransferMode.DownloadResult, RaceCode = _Race_ResultParamsV10.RaceCode, MarkedList = _Race_ResultParamsV10.NonMarkTime, ArriveList = true };
                        stopSync();
                        if (!Req_DevInfoGet10()) startSync();
                    }
                    break;
            }
        }

		 /// <summary>
		 /// Opens the add form as a modal dialog owned by this form; the list is not reloaded here
		 /// after it closes.
		 /// </summary>
		 private void btnAdd_Click(object sender, EventArgs e)
            {

                BrivaRen.Race.frmRace_Add fra = new BrivaRen.Race.frmRace_Add();
                fra.Owner = this;
                fra.ShowDialog();
                // Disposed here: under Mono the finalizer of an undisposed dialog lays out its
                // owner and the message boxes it owned, and crashes the program.
                fra.Dispose();

            }

            /// <summary>
            /// Edits the first selected race; nothing happens without a selection.
            /// </summary>
            private void btnEdit_Click(object sender, EventArgs e)
            {

                if (listView1.SelectedItems.Count > 0)
                {
                    BrivaRen.Race.frmRace_Edit fre = new BrivaRen.Race.frmRace_Edit();
                    fre.Owner = this;
                    // The Tag text holds autoinx and is turned back into an int for the edit form.
                    fre.autoinxRace = Convert.ToInt32(listView1.SelectedItems[0].Tag.ToString());
                    fre.ShowDialog();
                    fre.Dispose();

                }

            }

            /// <summary>
            /// Deletes every selected race after one confirmation and passes each deletion to
            /// sub.AddTask.
            /// </summary>
            private void btnDel_Click(object sender, EventArgs e)
            {

                if (listView1.SelectedItems.Count > 0)
                {

                    if (MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Del_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {

                        // Each selected item is looked up and deleted by its own autoinx.
                        for (int i = 0; i < listView1.SelectedItems.Count; i++)
                        {

                            string strSID = "";
                            string tmpSQL = "";
                            // The SID must be read before the delete, because after the Delete
                            // statement the row no longer exists.
                            tmpSQL = "Select * From Races where 1=1 and autoinx = " + listView1.SelectedItems[i].Tag.ToString() + " LIMIT 1";
                            DataTable dt1 = cnndb.GetSQLiteDataTable(tmpSQL);
                            if (dt1.Rows.Count > 0)
                            {
                                strSID = dt1.Rows[0]["SID"].ToString();

                            }

                            string dSQL = "";
                            dSQL = "Delete From Races where autoinx = " + listView1.SelectedItems[i].Tag.ToString() + "";
                            cnndb.SQLiteInsertUpdateDelete(dSQL);
                            // The deletion is passed with the SID read above; when no row was
                            // found, strSID stays as it was set before the lookup.
                            sub.AddTask("Delete", "Races", strSID);

                        }

                        MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Del_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The list is rebuilt only after all deletions and the success message.
                        loadData();

                    }

                }

            }

            /// <summary>
            /// Exports the race list as shown, in its current sort order, to a file the user picks.
            /// </summary>
            private void btnExcel_Click(object sender, EventArgs e)
            {

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = "xls";
                // The filter matches the old binary Excel format that NPOI's HSSFWorkbook writes.
                saveFileDialog.Filter = "Excel Document(*.xls)|*.xls";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {

                    // A cancelled dialog writes nothing.
                    DoExport(this.listView1, saveFileDialog.FileName);
                }
            }

            /// <summary>
            /// Writes the ListView to an .xls file: a header row from the column headers, then one
            /// row per item with its sub-item texts.
            /// </summary>
            private void DoExport(System.Windows.Forms.ListView listView, string strFileName)
            {
                int rowNum = listView.Items.Count;
                // The column count comes from the first item; loadListView gives each item 8
                // cells, its text plus 7 sub-items.
                int columnNum = rowNum > 0 ? listView.Items[0].SubItems.Count : 0;
                int rowIndex = 0;
                int columnIndex = 0;

                // With no rows or an empty file name, nothing is written and no message is shown.
                if (rowNum == 0 || string.IsNullOrEmpty(strFileName))
                {
                }
                else if (rowNum > 0)
                {
                    // The workbook is built in memory first and written to the file only at the
                    // end.
                    NPOI.HSSF.UserModel.HSSFWorkbook book = new NPOI.HSSF.UserModel.HSSFWorkbook();

                    NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("sheet");

                    //写入数据标题栏样式
                    NPOI.SS.UserModel.ICellStyle tStyle = book.CreateCellStyle();
                    tStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                    tStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

                    NPOI.SS.UserModel.IFont ttFont = book.CreateFont();
                    ttFont.FontName = "Arial";
                    tStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                    tStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    tStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    tStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;

                    // The header style uses a solid royal blue fill, with the white Arial font set
                    // below.
                    tStyle.FillForegroundColor = NPOI.HSSF.Util.HSSFColor.RoyalBlue.Index;

                    tStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;

                    //白色字
                    ttFont.Color = NPOI.HSSF.Util.HSSFColor.White.Index;
                    tStyle.SetFont(ttFont);

                    //数据样式


                    NPOI.SS.UserModel.ICellStyle dataStyleOrange = book.CreateCellStyle();
                    // dataStyleOrange and dataStyle get the same settings here: left and centre
                    // alignment, thin borders and Arial.
                    dataStyleOrange.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                    dataStyleOrange.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

                    NPOI.SS.UserModel.IFont cttFontOrange = book.CreateFont();
                    cttFontOrange.FontName = "Arial";

                    dataStyleOrange.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                    dataStyleOrange.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    dataStyleOrange.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    dataStyleOrange.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;

                    dataStyleOrange.SetFont(cttFontOrange);


                    // The style for every data cell after the first column.
                    NPOI.SS.UserModel.ICellStyle dataStyle = book.CreateCellStyle();
                    dataStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                    dataStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

                    NPOI.SS.UserModel.IFont cttFont = book.CreateFont();
                    cttFont.FontName = "Arial";

                    dataStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                    dataStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    dataStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    dataStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;


                    dataStyle.SetFont(cttFont);




                    //添加内容
                    sheet.CreateRow(0);


                    #region 處理表列欄位名稱
                    // Each column header fills one cell of row 0 in header order; the first header
                    // creates the row.
                    foreach (System.Windows.Forms.ColumnHeader header in listView.Columns)
                    {
                        if (columnIndex == 0)
                        {
                            // For column 0 the row is created before its first cell; the other
                            // columns reuse the row through GetRow.
                            sheet.CreateRow(rowIndex).CreateCell(columnIndex).SetCellValue(header.Text);
                            sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = tStyle;

                        }
                        else
                        {
                            sheet.GetRow(rowIndex).CreateCell(columnIndex).SetCellValue(header.Text);
                            sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = tStyle;
                        }

                        columnIndex++;
                    }


                    #endregion

                    #region 處理資料
                    // Data rows start at row 1, under the header row.
                    rowIndex++;

                    for (int j = 0; j < rowNum; j++)
                    {
                        // The first cell of each row gets the item's own text and dataStyleOrange.
                        sheet.CreateRow(rowIndex).CreateCell(0).SetCellValue(listView.Items[j].SubItems[0].Text);
                        sheet.GetRow(rowIndex).GetCell(0).CellStyle = dataStyleOrange;

                        for (int i = 1; i < columnNum; i++)
                        {
                            columnIndex++;
                            // Columns 1 to columnNum - 1 take the sub-item text with a trailing
                            // tab character and the dataStyle style.
                            sheet.GetRow(rowIndex).CreateCell(i).SetCellValue(listView.Items[j].SubItems[i].Text + "\t");
                            sheet.GetRow(rowIndex).GetCell(i).CellStyle = dataStyle;

                        }
                        rowIndex++;
                    }


                    #endregion

                    // book.Write fills a MemoryStream whose bytes are then written in one call.
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {

                        book.Write(ms);
                        byte[] content = ms.ToArray();
                        // FileMode.Create replaces an existing file of the same name.
                        using (System.IO.FileStream fs1 = new System.IO.FileStream(strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                        {
                            fs1.Write(content, 0, content.Length);
                            fs1.Flush();
                        }
                    }
                    // The success message comes only after the file stream has been flushed and
                    // closed.
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Export_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }//rowNum > 0
            }

            /// <summary>
            /// Opens the speed form as a modal dialog and disposes it when it closes, like the
            /// other dialogs here.
            /// </summary>
            private void btnWinSpeed_Click(object sender, EventArgs e)
            {

                BrivaRen.Race.frmWinSpeed fws = new BrivaRen.Race.frmWinSpeed();
                fws.Owner = this;
                fws.ShowDialog();
                fws.Dispose();


            }
    }
}
