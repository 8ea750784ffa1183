/*
 * Downloads one race's arrivals from a V10 clock into the Results table for the chosen loft, lists
 * them, and exports them to Excel or to a PDF result list. Outside the LOFT rule, choosing a loft
 * starts a chain driven by the device's replies: a DevInfoGet10 request, a check that the clock
 * belongs to this club and loft, and a RaceRecords10 request whose replies are buffered in
 * lsbPigeon. DownloadResults then inserts the rows that are new and relists the loft. While a
 * request is open, timer10 counts 500 ms ticks and gives up when no reply comes in time.
 * ReceivingLock disables the loft, feed and export controls for the whole exchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace BrivaRen.Race
{
    /// <summary>
    /// The race's arrivals on a V10 clock (RaceRecords10), downloaded into Results for the loft
    /// chosen, listed, and exported to Excel and PDF; the results counterpart of
    /// frmDownloadMarkedV10.
    /// </summary>
    public partial class frmDownloadResultsV10 : Form
    {
        /// <summary>
        /// The clock connection; its whenGetNew event delivers every reply, and buff and
        /// method_Success are read from it in the reply handler.
        /// </summary>
        V10_.DeviceV10 _DeviceV10;
        /// <summary>
        /// Holds the last DevInfoGet10 reply; it is reset before each request, so a failed request
        /// never leaves an older clock's Sysid or DeviceNo behind.
        /// </summary>
        V10_.DeviceV10.DevInfoGet10_Params _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
        /// <summary>
        /// Ticks of timer10 since the last reply; each reply sets it back to zero.
        /// </summary>
        public int tCountV10 = 0;
        /// <summary>
        /// True from the DevInfoGet10 request until ReceivingLock(false); closing the form
        /// disconnects the clock only while this is set.
        /// </summary>
        public bool IsReceiving = false;

        private ListViewColumnSorter lvwColumnSorter;

        // Race Params
        private string tmpLoftNo;
        /// <summary>
        /// The feed filter for the list and the PDF; empty means all feeds.
        /// </summary>
        private string tmpFeed;
        /// <summary>
        /// Must be set by the owner before the form loads, because Load reads RaceCode from it at
        /// once.
        /// </summary>
        public frmRace.Race_ResultParams Race_ResultParamsV10;

        // Sys Params
        private string sysClockCOM;
        /// <summary>
        /// Serial port name of the clock, passed to every device request.
        /// </summary>
        private string sysClubNo;
        /// <summary>
        /// Stays empty unless the Sys club matches the race's club, so the PDF then shows an empty
        /// club name.
        /// </summary>
        private string sysClubName = "";
        private string sysLoftNo;

        public frmDownloadResultsV10()
        {
            InitializeComponent();
            // Column clicks drive this sorter, and the list view uses it for its order.
            lvwColumnSorter = new ListViewColumnSorter();
            this.listView1.ListViewItemSorter = lvwColumnSorter;
        }

        private void frmDownloadResultsV10_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            function.ResizeColumns(listView1);
            lblRaceCodeTmp.Text = Race_ResultParamsV10.RaceCode;
            loadSys();
            _DeviceV10 = new V10_.DeviceV10();
            _DeviceV10.whenGetNew -= new V10_.WhenGetNew(port_whenGetNew_V10);
            // Every reply from the clock raises this handler, which drives the whole download.
            _DeviceV10.whenGetNew += new V10_.WhenGetNew(port_whenGetNew_V10);
            // One tick every 500 ms; timer1_Tick counts these ticks to time out a silent clock.
            timer10.Interval = 500;
            // Under the LOFT rule the user cannot pick a loft: only the Sys loft is offered and
            // the clock is never read.
            if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                cbxLoft.Enabled = false;
                // Setting SelectedIndex inside loadcbxLoft raises cbxLoft_SelectedIndexChanged, so
                // the loft's list loads during Load.
                loadcbxLoft(sysLoftNo);
            }
            else
            {
                cbxLoft.Enabled = true;
                loadcbxLoft("");
            }
        }

        private void loadSys()
        {
            // Only the row with id 1 is read; with no such row every sys field stays null and the
            // club name stays empty.
            DataTable dtSys = cnndb.GetSQLiteDataTable("SELECT * FROM Sys WHERE id=1;");
            if (dtSys.Rows.Count > 0)
            {
                sysClockCOM = dtSys.Rows[0]["ClockCOM"].ToString();
                sysClubNo = dtSys.Rows[0]["ClubNo"].ToString();
                sysLoftNo = dtSys.Rows[0]["LoftNo"].ToString();
                if (sysClubNo == Race_ResultParamsV10.ClubNo)
                {
                    sysClubName = dtSys.Rows[0]["ClubName"].ToString();
                }
            }
        }

        /// <summary>
        /// The feeds of the race's results for the chosen loft; the feed selector shows only when
        /// there is one.
        /// </summary>
        private void loadcbxFeed()
        {
            cbxFeed.Items.Clear();
            // The blank first item stands for "all feeds".
            cbxFeed.Items.Add(new ComboboxItem("", ""));
            string strSql = "SELECT DISTINCT Feed FROM Results WHERE RaceCode = @RaceCode AND LiberCode = @LiberCode AND LiberDate = @LiberDate";
            // The LoftNo clause is added only when a loft is chosen; RaceValues always supplies
            // all five parameters.
            if (!string.IsNullOrEmpty(tmpLoftNo))
            {
                strSql += " AND LoftNo = @LoftNo";
            }
            strSql += " AND Feed IS NOT NULL AND Feed <> ''";
            DataTable dt = cnndb.GetSQLiteDataTable(strSql, RaceValues());
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cbxFeed.Items.Add(new ComboboxItem(dt.Rows[i]["Feed"].ToString(), dt.Rows[i]["Feed"].ToString()));
                }
                // The feed selector is only ever shown here; cbxLoft_SelectedIndexChanged hides it
                // again before each reload.
                lblFeed.Visible = true;
                cbxFeed.Visible = true;
            }
            // Items.Clear left the index at -1, so this change raises
            // cbxFeed_SelectedIndexChanged, and that handler loads the list view.
            cbxFeed.SelectedIndex = 0;
        }

        private void loadcbxLoft(string strloft)
        {
            cbxLoft.Items.Clear();
            string strSql = "SELECT * FROM Lofts WHERE 1=1";
            if (!string.IsNullOrEmpty(strloft))
            {
                strSql += " AND LoftNo = @LoftNo";
            }
            strSql += " ORDER BY autoinx";
            DataTable dtLofts = cnndb.GetSQLiteDataTable(strSql, new Dictionary<string, object> { { "LoftNo", strloft } });
            // With no matching loft the combo stays empty and no selection event fires, so nothing
            // is listed.
            if (dtLofts.Rows.Count == 0) return;
            if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                // Under the LOFT rule only the first matching row is added, with no blank item, so
                // index 0 is the loft itself.
                cbxLoft.Items.Add(new ComboboxItem(dtLofts.Rows[0]["LoftNo"].ToString(), dtLofts.Rows[0]["LoftName"].ToString()));
            }
            else
            {
                // Outside the LOFT rule the blank item comes first, so the initial selection lists
                // nothing and starts no download.
                cbxLoft.Items.Add(new ComboboxItem("", ""));
                for (int i = 0; i < dtLofts.Rows.Count; i++)
                {
                    cbxLoft.Items.Add(new ComboboxItem(dtLofts.Rows[i]["LoftNo"].ToString(), dtLofts.Rows[i]["LoftName"].ToString()));
                }
            }
            // This raises cbxLoft_SelectedIndexChanged because Items.Clear reset the index to -1.
            cbxLoft.SelectedIndex = 0;
        }

        /// <summary>
        /// Choosing a loft lists its results and, outside the LOFT rule, downloads the loft's
        /// clock.
        /// </summary>
        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Locks the combo while the loft loads; ReceivingLock(false) or the blank-loft branch
            // below enables it again.
            cbxLoft.Enabled = false;
            lblFeed.Visible = false;
            cbxFeed.Visible = false;
            ComboboxItem cboitem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
            if (cbxLoft.Text != "")
            {
                tmpLoftNo = cboitem.Value.ToString();
                // Loading the feeds selects the blank feed, and that selection lists the loft's
                // results before the clock is read.
                loadcbxFeed();
                // The device request keeps the combo locked through ReceivingLock(true) until the
                // download ends or fails.
                if (!Properties.Settings.Default.rulevalue.Equals("LOFT")) Req_DevInfoGet10();
            }
            else
            {
                tmpLoftNo = "";
                loadListView();
                cbxLoft.Enabled = true;
            }
        }

        private void cbxFeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboboxItem cboitem = cbxFeed.Items[cbxFeed.SelectedIndex] as ComboboxItem;
            // A feed counts only when a loft is chosen and a non-blank feed item is selected;
            // anything else clears the filter.
            if (tmpLoftNo != "" && cbxFeed.Text != "")
            {
                tmpFeed = cboitem.Value.ToString();
            }
            else
            {
                tmpFeed = "";
            }
            loadListView();
        }

        /// <summary>
        /// The race's results of the chosen loft (and feed) in order of arrival, in the clock's
        /// time zone.
        /// </summary>
        private DataTable SelectResults()
        {
            // The LEFT JOIN keeps arrivals whose ColorCode has no Colors row; their ColorName is
            // then empty in the list.
            string strSql = "SELECT T1.*, b.ColorName FROM Results T1 LEFT JOIN Colors b ON b.colorcode = T1.ColorCode " +
                            "WHERE T1.RaceCode = @RaceCode AND T1.LiberDate = @LiberDate AND T1.LiberCode = @LiberCode AND T1.LoftNo = @LoftNo";
            if (!string.IsNullOrEmpty(tmpFeed))
            {
                strSql += " AND T1.Feed = @Feed";
            }
            // Ordering by the stored Arrival text gives arrival order only as far as that text
            // sorts chronologically.
            return cnndb.GetSQLiteDataTable(strSql + " ORDER BY T1.Arrival", RaceValues());
        }

        /// <summary>
        /// The race and the chosen loft and feed, as the list queries take them.
        /// </summary>
        private Dictionary<string, object> RaceValues()
        {
            // Every query gets all five values, whether or not its SQL names them, so one
            // dictionary serves the feed, list, basketed and results queries.
            return new Dictionary<string, object>
            {
                { "RaceCode", Race_ResultParamsV10.RaceCode }, { "LiberCode", Race_ResultParamsV10.LiberCode }, { "LiberDate", Race_ResultParamsV10.LiberDate },
                { "LoftNo", tmpLoftNo }, { "Feed", tmpFeed }
            };
        }

        private string ArrivalText(DataRow row)
        {
            // Arrival is shifted by MarkDeviceTimeZone minutes; for example, 06:15:02.500 with
            // "480" shows as 14:15:02.500. Convert.ToInt16 throws when the zone is not a whole
            // number or lies outside the short range.
            return Convert.ToDateTime(row["Arrival"].ToString()).AddMinutes(Convert.ToInt16(Race_ResultParamsV10.MarkDeviceTimeZone)).ToString("yyyy/MM/dd HH:mm:ss.fff");
        }

        private void loadListView()
        {
            listView1.Items.Clear();
            btnExcel.Visible = false;
            btnPrint.Visible = false;
            // Without a loft the list stays empty and both export buttons stay hidden.
            if (string.IsNullOrEmpty(tmpLoftNo)) return;
            DataTable dtResults = SelectResults();
            lblResultsNum.Text = dtResults.Rows.Count.ToString();
            if (dtResults.Rows.Count > 0)
            {
                foreach (DataRow row in dtResults.Rows)
                {
                    ListViewItem item = new ListViewItem();
                    // The row's autoinx is kept on the item, although this form never reads it
                    // back.
                    item.Tag = row["autoinx"].ToString();
                    item.Text = row["LoftNo"].ToString();
                    item.SubItems.Add(row["PRingNo"].ToString());
                    item.SubItems.Add(row["Sex"].ToString());
                    item.SubItems.Add(row["ColorName"].ToString());
                    // Liber code and date come from the race parameters, not from the row.
                    item.SubItems.Add(Race_ResultParamsV10.LiberCode);
                    item.SubItems.Add(Race_ResultParamsV10.LiberDate);
                    item.SubItems.Add(ArrivalText(row));
                    item.SubItems.Add(row["Random"].ToString());
                    listView1.Items.Add(item);
                }
                // The export buttons appear only outside the LOFT rule and only when there is at
                // least one result.
                if (!Properties.Settings.Default.rulevalue.Equals("LOFT"))
                {
                    btnExcel.Visible = true;
                    btnPrint.Visible = true;
                }
            }
        }

        #region Export Excel
        private void btnExcel_Click(object sender, EventArgs e)
        {
            SaveFileDialog save = new SaveFileDialog();
            save.DefaultExt = "xls";
            save.Filter = "Excel Document(*.xls)|*.xls";
            if (save.ShowDialog() == DialogResult.OK)
            {
                // Exports whatever the list view holds, so the current sort order and feed filter
                // apply.
                frmDownloadMarkedV10.DoExport(listView1, save.FileName);
            }
        }

        #endregion

        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again flips the order; clicking another column sorts it
            // ascending.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                lvwColumnSorter.Order = lvwColumnSorter.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            listView1.Sort();
        }

        #region Print
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The button is disabled while the dialog and export run, so a second click cannot
            // start another export.
            btnPrint.Enabled = false;
            SaveFileDialog save = new SaveFileDialog();
            save.DefaultExt = "pdf";
            save.Filter = "PDF Files (*.pdf)|*.pdf";
            save.FileName = "ResultsReportV10";
            if (save.ShowDialog() != DialogResult.OK)
            {
                btnPrint.Enabled = true;
                return;
            }
            DoPrint(save.FileName);
            // The PDF is opened before the success message is shown.
            function.OpenFile(save.FileName);
            MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV10_ExportPDF_Results_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            btnPrint.Enabled = true;
        }

        /// <summary>
        /// "FINAL RESULT LIST": race and clock information, 30 arrivals a page, signatures.
        /// </summary>
        private void DoPrint(string filePath)
        {
            // FileMode.Create overwrites an existing file of the same name.
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                Document doc = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                doc.Open();
                // The query is run again rather than read from the list view, so the PDF follows
                // the table order and the feed filter, whatever column sort is on screen.
                DataTable dtResults = SelectResults();
                if (dtResults.Rows.Count > 0)
                {
                    // "Total Basketed" counts the Markeds rows of this race and loft, whatever
                    // their feed.
                    int basketed = cnndb.GetSQLiteDataTable("SELECT autoinx FROM Markeds WHERE RaceCode = @RaceCode AND LoftNo = @LoftNo", RaceValues()).Rows.Count;
                    // PageSize is set after construction, so the per-page split below always uses
                    // 30 rows.
                    function.PDF_Params PDFParams = new function.PDF_Params("FINAL RESULT LIST", dtResults.Rows.Count)
                    {
                        PageSize = 30,
                        Signature = new[] { lblSignature.Text, lblCompetitor.Text, lblCommission.Text },
                        SignatureTable = new[] { 160f, 160f, 130f },
                        RaceParams = new Dictionary<string, object>
                        {
                            {lblClubNo.Text, Race_ResultParamsV10.ClubNo},
                            {lblClubName.Text, sysClubName},
                            {lblLoft.Text.Replace(":", ""), tmpLoftNo},
                            {lblLiberSite.Text, Race_ResultParamsV10.LiberName},
                            {"Liber Time", Race_ResultParamsV10.LiberTime},
                            {"S/N Clock", Race_ResultParamsV10.DeviceNo},
                            {"Total Basketed", basketed},
                            {label1.Text.Replace(":", ""), lblResultsNum.Text},
                            {"UTC", (Convert.ToInt16(Race_ResultParamsV10.MarkDeviceTimeZone) / 60.0).ToString("+0.##;-0.##;+0")}
                        },
                        ListViewTitle = new[] { "", columnHead1.Text, lblEring.Text, columnHead2.Text, columnHead3.Text, columnHeader4.Text },
                        ListViewTable = new[] { 0f, 8f, 5f, 2f, 8f, 3f }
                    };
                    // The feed line is added to the header only when a feed filter is set.
                    if (!string.IsNullOrEmpty(tmpFeed))
                    {
                        PDFParams.RaceParams.Add(lblFeed.Text.Replace(":", ""), tmpFeed);
                    }
                    for (int j = 1; j <= PDFParams.PageTotal; j++)
                    {
                        if (j > 1) doc.NewPage();
                        function.DrawHeaderInfo(doc, writer, PDFParams);
                        PdfPTable ListViewTable = new PdfPTable(PDFParams.ListViewTable);
                        ListViewTable.WidthPercentage = 100;
                        // Page j covers rows from (j-1)*30 up to the smaller of j*30 and the row
                        // count; with 65 results, page 3 prints rows 60 to 64.
                        int rowCount = Math.Min(j * PDFParams.PageSize, dtResults.Rows.Count);
                        for (int i = (j - 1) * PDFParams.PageSize; i < rowCount; i++)
                        {
                            PDFParams.ListViewData = new[] {
                                "",
                                dtResults.Rows[i]["PRingNo"].ToString(),
                                dtResults.Rows[i]["RingNo"].ToString(),
                                dtResults.Rows[i]["Sex"].ToString(),
                                ArrivalText(dtResults.Rows[i]),
                                dtResults.Rows[i]["Random"].ToString()
                            };
                            // The row index i is passed along with the data.
                            function.DrawDataRow(doc, writer, i, ListViewTable, PDFParams);
                        }
                        doc.Add(ListViewTable);
                        // Keeps the window responsive while long reports are drawn.
                        Application.DoEvents();
                        // The footer reads race code, loft and page, as in "R-L | 2/3".
                        function.DrawPageFooter(doc, writer, Race_ResultParamsV10.RaceCode + "-" + tmpLoftNo + " | " + j.ToString() + "/" + PDFParams.PageTotal.ToString());
                    }
                    doc.Add(new Paragraph("\n"));
                    function.DrawSignatureSection(doc, writer, PDFParams);
                }
                else
                {
                    // With no results the document still gets one paragraph, since iTextSharp
                    // refuses to close a document that has no pages.
                    doc.Add(new Paragraph("\n"));
                }
                doc.Close();
            }
        }
        #endregion

        private void port_whenGetNew_V10()
        {
            // The reply is handled inside a delegate run through Invoke, so the controls and timer
            // are touched on the UI thread.
            V10_.WhenGetNew _dg = () =>
            {
                // Any reply, failed or not, restarts the timeout count.
                tCountV10 = 0;
                txtResult.AppendText(_DeviceV10.buff + "\r\n");
                JObject r = JObject.Parse(_DeviceV10.buff);
                string method = (string)r["method"];
                JToken result = r["params"];
                // A failed reply closes the clock and shows a message chosen by its result code;
                // nothing is recorded.
                if (function.ResultFail(r))
                {
                    DeviceV10_Result_result(method, (string)r["result"]);
                    return;
                }
                switch (method)
                {
                    case "DevInfoGet10":
                        // Stored for DevInfoV10_Confirm and later for the Sysid and DeviceNo
                        // written into each result.
                        _DeviceV10Info = result.ToObject<V10_.DeviceV10.DevInfoGet10_Params>();
                        break;
                    case "RaceRecords10":
                        // One arrival per reply with params; the reply without params ends them.
                        if (result != null)
                        {
                            // The raw JSON is kept and parsed again in DownloadResults.
                            lsbPigeon.Items.Add(_DeviceV10.buff);
                        }
                        else
                        {
                            progressBar1.Minimum = 0;
                            // The progress bar spans the buffered replies, so DownloadResults'
                            // index 0 to count-1 stays in range.
                            progressBar1.Maximum = lsbPigeon.Items.Count;
                        }
                        break;
                }
                // The second switch acts on what the device reports as done, which may differ from
                // the reply's method.
                switch (_DeviceV10.method_Success)
                {
                    case V10_.DeviceV10.Method.Method_DevInfoGet:
                        // Confirmation runs with the stored info after a 10 ms delay, outside this
                        // handler.
                        function.ExecuteDelayed(this, new Action(() => DevInfoV10_Confirm(_DeviceV10Info)), 10);
                        break;
                    case V10_.DeviceV10.Method.Method_GetRecords:
                        // The exchange is finished, so the timeout stops before the inserts start.
                        timer10.Enabled = false;
                        function.ExecuteDelayed(this, new Action(() => DownloadResults()), 10);
                        break;
                }
            };
            // Exceptions from Invoke are caught and dropped.
            try
            {
                if (this.InvokeRequired) this.Invoke(_dg);
            }
            catch (Exception) { }
        }

        private void Req_DevInfoGet10()
        {
            // Locks the controls and sets IsReceiving before anything is sent, so a failed send
            // must unlock them.
            ReceivingLock(true);
            _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
            string protocol;
            // When the request cannot be sent, the lock is released and the timeout never starts.
            if (!_DeviceV10.V10_DevInfoGet(sysClockCOM, true, out protocol, true))
            {
                ReceivingLock(false);
                return;
            }
            txtProtocol.AppendText(protocol + "\r\n");
            // From here timer1_Tick counts toward the timeout until a reply resets it.
            timer10.Enabled = true;
        }

        /// <summary>
        /// The clock must belong to this club and to the chosen loft.
        /// </summary>
        private void DevInfoV10_Confirm(V10_.DeviceV10.DevInfoGet10_Params devInfo)
        {
            timer10.Enabled = false;
            // The clock's Sysid must equal the Sys club, its LoftNo must equal the chosen loft,
            // and that loft must exist; otherwise the clock is closed and the download is refused.
            if (devInfo.Sysid != sysClubNo || devInfo.LoftNo != tmpLoftNo || !function.IsExists_Loft(devInfo.LoftNo))
            {
                DeviceV10Close();
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV10_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Clears replies from an earlier download before asking for this race's records.
            lsbPigeon.Items.Clear();
            // Asks for this race's records in the range "0" to "9999"; the text the call returns
            // is logged.
            txtProtocol.AppendText(_DeviceV10.V10_GetRecords(sysClockCOM, false, Race_ResultParamsV10.RaceCode, "0", "9999") + "\r\n");
            timer10.Enabled = true;
        }

        private void DeviceV10Close()
        {
            // Disconnects and releases the lock; error, timeout and closing paths all use this.
            _DeviceV10.DisconnectDevice(false);
            ReceivingLock(false);
        }

        private void ReceivingLock(bool isLocked)
        {
            IsReceiving = isLocked;
            // Unlocking also stops the timeout, clears the count and restores the cursor that
            // timer1_Tick set to waiting.
            if (!isLocked)
            {
                tCountV10 = 0;
                timer10.Enabled = false;
                this.Cursor = Cursors.Default;
            }
            cbxLoft.Enabled = !isLocked;
            cbxFeed.Enabled = !isLocked;
            btnExcel.Enabled = !isLocked;
            btnPrint.Enabled = !isLocked;
        }

        /// <summary>
        /// Writes each arrival the clock sent into Results, unless the race already has a result
        /// for that pigeon of the loft, and queues it for sync.
        /// </summary>
        private void DownloadResults()
        {
            try
            {
                progressBar1.Visible = true;
                for (int i = 0; i < lsbPigeon.Items.Count; i++)
                {
                    progressBar1.Value = i;
                    // Each buffered reply is parsed again as RaceRecords10, and only its params
                    // are used.
                    V10_.DeviceV10.RaceRecords10_Params record = JsonConvert.DeserializeObject<V10_.DeviceV10.RaceRecords10>(lsbPigeon.Items[i].ToString()).@params;
                    Dictionary<string, object> paramsData = new Dictionary<string, object>
                    {
                        {"Sysid", _DeviceV10Info.Sysid},
                        {"LoftNo", tmpLoftNo},
                        {"PRingNo", record.PRingNo},
                        {"RingNo", record.RingNo},
                        {"UID", record.UID},
                        {"LiberCode", Race_ResultParamsV10.LiberCode},
                        {"LiberDate", Race_ResultParamsV10.LiberDate},
                        {"LiberName", Race_ResultParamsV10.LiberName},
                        {"RaceCode", Race_ResultParamsV10.RaceCode},
                        {"Arrival", record.Arrival},
                        {"UIDScanTime", record.UIDScanTime},
                        {"SID", (DateTime.Now.ToString() + i.ToString()).ToMD5()},
                        {"Sex", record.Sex},
                        {"ColorCode", record.ColorCode},
                        {"Random", record.Random},
                        {"Lo", record.Lo},
                        {"La", record.La},
                        {"TimeZone", record.TimeZone.ToString()},
                        {"DeviceNo", _DeviceV10Info.DeviceNo},
                        {"RegNumber", ""},
                        {"LoftName", function.Select_Lofts_Name(tmpLoftNo)},
                        {"Feed", record.Feed}
                    };
                    // A pigeon already recorded for this Sysid, loft and race is skipped, so
                    // downloading the same clock twice adds no duplicate rows.
                    if (cnndb.GetSQLiteDataTable("SELECT * FROM Results WHERE Sysid = @Sysid AND LoftNo = @LoftNo AND PRingNo = @PRingNo AND RaceCode = @RaceCode LIMIT 1", paramsData).Rows.Count == 0)
                    {
                        // The column list is built from the dictionary keys, so every key must
                        // name a Results column; BuildDate is filled with SQLite's local time.
                        cnndb.SQLiteInsertUpdateDelete("Insert Into Results (" + string.Join(", ", paramsData.Keys) + ", BuildDate) Values (" + string.Join(", ", paramsData.Keys.Select(key => "@" + key)) + ", strftime('%Y/%m/%d %H:%M:%S','now','localtime'))", paramsData);
                        sub.AddTask("Insert", "Results", paramsData["SID"].ToString());
                    }
                    // Lets the window repaint every tenth record (0, 10, 20 and so on).
                    if (i % 10 == 0) Application.DoEvents();
                }
                Application.DoEvents();
            }
            finally
            {
                // Runs whether or not a record fails: the progress bar is hidden, the controls are
                // unlocked and the list is reloaded.
                progressBar1.Visible = false;
                ReceivingLock(false);
                Application.DoEvents();
                loadListView();
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer stays off while the count is checked and is restarted only while the limit
            // is not yet passed.
            timer10.Enabled = false;
            // The clock is given up after tCountMax+2 ticks without a reply, that is (tCountMax+2)
            // times 500 ms.
            if (tCountV10 <= V10_.DeviceV10.tCountMax)
            {
                tCountV10++;
                if (this.Cursor != Cursors.WaitCursor) this.Cursor = Cursors.WaitCursor;
                timer10.Enabled = true;
            }
            else
            {
                tCountV10 = 0;
                DeviceV10Close();
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV10_V10Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void DeviceV10_Result_result(string Method, string Result)
        {
            // Any failed reply ends the exchange before its code is shown.
            timer10.Enabled = false;
            DeviceV10Close();
            // The lowest clock version named in the "not supported" message.
            string supportV10 = "V10.1.0.0";
            switch (Result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV10_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV10_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "3":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV10_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmDownloadResultsV10_Support_Version", this), supportV10), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                // Codes 4 and 5 share one message; any other code closes the clock without a
                // message.
                case "4":
                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV10_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
            }
        }

        private void frmDownloadResultsV10_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disconnects only if a download is still in progress; the owner must be a frmRace,
            // whose startSync is called on every close.
            if (IsReceiving) DeviceV10Close();
            ((frmRace)Owner).startSync();
        }
    }
}
