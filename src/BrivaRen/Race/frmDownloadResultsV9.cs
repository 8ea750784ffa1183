/*
 * Shows one race's arrival results for one loft from the local SQLite Results table, and can fetch
 * new arrivals from a V9 clock. The caller sets the public tmp fields before the form loads; Load
 * reads the Sys row and decides whether the clock path is offered, then loaddata fills the loft
 * combo, the feed combo and the list in that order. On the clock path, btnDownload asks for device
 * info and timer1 counts ticks with no reply. port_whenGetNew parses each JSON line: device info
 * leads to ChkDevInfoV9, which requests records; records are buffered in lsbPigeon until the
 * completion response, and then loadResults stores them and reloads. tmpLoftNo is shared state,
 * used by the query, the clock check and the PDF.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using V9_;
using iTextSharp.text;
using iTextSharp.text.pdf;
using BrivaRen.Properties;

namespace BrivaRen.Race
{
    /// <summary>
    /// Results of a race from the V9 clock: the race's arrival records (GetRecords9 →
    /// RaceRecords9) go into Results, listed by loft and feed, with Excel and PDF lists. Opened
    /// by frmRace.chkDownloadRace, the way frmDownloadMarkedV9 is for basketing.
    /// </summary>
    public partial class frmDownloadResultsV9 : Form
    {
        /// <summary>
        /// Created only in Load's connected branch, which is also the only place btnDownload
        /// becomes visible, so the clock handlers assume it is set.
        /// </summary>
        DeviceV9 _DeviceV9;
        /// <summary>
        /// Counts timer ticks since the last clock line; port_whenGetNew and the give-up branch
        /// reset it to 0.
        /// </summary>
        public int tCount;

        /// <summary>
        /// Filled by the opening form before Show. Load reads tmpRaceCode, tmpSeq, tmpLoftNo and
        /// DeviceConnect; cbxLoft can later replace tmpLoftNo.
        /// </summary>
        public string tmpautoinx;
        public string tmpsysid;
        public string tmpRaceCode;
        public string tmpLiberCode;
        public string tmpLiberDate;
        public string tmpSeq;
        public string tmpLoftNo;
        public string tmpLiberName;
        public string tmpLiberTime;
        public string tmpDeviceId;
        public string tmpMarkedDeviceTimezone;
        public string tmpMarkedDeviceTime;
        public string tmpMarkedReaderTime;
        public string tmpDeviceArriveTime;
        public string tmpClubArriveTime;
        public bool DeviceConnect;

        /// <summary>
        /// Taken from the Sys row with id 1 and left null when that row is missing; sysClockCOM is
        /// passed to every clock call, and sysClubNo must equal the clock's club code.
        /// </summary>
        string sysClockCOM;
        string sysClubNo;
        string sysLoftNo;

        /// <summary>
        /// Set from the DevInfoGet9 reply and compared in ChkDevInfoV9.
        /// </summary>
        string SysidV9;
        string LoftNoV9;

        public frmDownloadResultsV9()
        {
            InitializeComponent();
        }

        private void frmDownloadResultsV9_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            // The label must be set before loaddata, because SelectResults reads the race code
            // from it rather than from tmpRaceCode.
            lblRaceCodeTmp.Text = tmpRaceCode;
            loadSys();

            // Seq "99" (race not on the clock) or no loft: no clock download, the loft is chosen.
            if (DeviceConnect && tmpSeq != "99" && tmpLoftNo != "")
            {
                lblLoftNameTmp.Text = function.Select_Lofts_Name(tmpLoftNo);
                lblLoftNameTmp.Visible = true;
                btnDownload.Visible = true;
                _DeviceV9 = new DeviceV9();
                // Removing the handler before adding it keeps a single subscription, so each clock
                // line is handled once.
                _DeviceV9.whenGetNew -= new WhenGetNew(port_whenGetNew);
                _DeviceV9.whenGetNew += new WhenGetNew(port_whenGetNew);
                // At 500 ms a tick, the seven-tick give-up means about 3.5 seconds without a clock
                // line.
                timer1.Interval = 500;
            }
            else
            {
                cbxLoft.Visible = true;
            }
            loaddata();
        }

        private void loadSys()
        {
            DataTable dt = cnndb.GetSQLiteDataTable("Select * From Sys where id=1;");
            if (dt.Rows.Count > 0)
            {
                sysClockCOM = dt.Rows[0]["ClockCOM"].ToString();
                sysClubNo = dt.Rows[0]["ClubNo"].ToString();
                sysLoftNo = dt.Rows[0]["LoftNo"].ToString();
            }
        }

        private void loaddata()
        {
            cbxLoft.Items.Clear();
            // In "LOFT" mode only the system loft is listed and the combo is locked; otherwise
            // every loft is listed in autoinx order.
            string strloft = Settings.Default.rulevalue.Equals("LOFT") ? sysLoftNo : "";
            cbxLoft.Enabled = strloft == "";
            // "1=1" lets the optional LoftNo clause start with "and"; the LoftNo parameter is
            // supplied in both cases.
            DataTable dt = cnndb.GetSQLiteDataTable("Select * From Lofts where 1=1" + (strloft != "" ? " and LoftNo = @LoftNo" : "") + " Order by autoinx", new Dictionary<string, object> { { "LoftNo", strloft } });
            if (dt.Rows.Count > 0)
            {
                // A blank first entry makes index 0 mean no loft. With a fixed loft and one
                // matching row, the items are ["", loft] and SelectedIndex becomes 1, which fires
                // cbxLoft_SelectedIndexChanged and sets tmpLoftNo.
                cbxLoft.Items.Add("");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cbxLoft.Items.Add(new ComboboxItem(dt.Rows[i]["LoftNo"].ToString(), dt.Rows[i]["LoftName"].ToString()));
                    if (strloft != "")
                    {
                        cbxLoft.SelectedIndex = i + 1;
                    }
                }
            }
            // Both calls filter on the current tmpLoftNo, whether the caller set it or the
            // selection above did.
            loadcbxFeed();
            loadListView("");
        }

        private DataTable SelectResults(string strfeed)
        {
            // The left join adds the basketing Random and NOM for the same race, loft and ring;
            // results with no basketing row are still listed, with those two columns empty.
            string strSql = "Select r.*, m.Random AS MarkRandom, m.NOM From Results r Left Join Markeds m on m.RaceCode = r.RaceCode and m.LoftNo = r.LoftNo and m.PRingNo = r.PRingNo"
                + " where r.LiberCode = @LiberCode and r.LiberDate = @LiberDate and r.RaceCode = @RaceCode and r.LoftNo = @LoftNo";
            if (strfeed != "")
            {
                strSql += " and r.Feed = @Feed";
            }
            // Arrival is stored as fixed-width "yyyy/MM/dd HH:mm:ss.fff" text (see loadResults),
            // so text order is also time order.
            return cnndb.GetSQLiteDataTable(strSql + " Order by r.Arrival", new Dictionary<string, object>
            {
                { "LiberCode", tmpLiberCode }, { "LiberDate", tmpLiberDate }, { "RaceCode", lblRaceCodeTmp.Text }, { "LoftNo", tmpLoftNo }, { "Feed", strfeed }
            });
        }

        private void loadcbxFeed()
        {
            cbxFeed.Items.Clear();
            lblFeed.Visible = false;
            cbxFeed.Visible = false;
            // The HashSet drops repeated feeds, and blank feeds are skipped. The blank "all" entry
            // is added just before the first real feed, so feeds A, A, B give items "", A, B, and
            // the combo stays hidden when no row has a feed.
            HashSet<string> feeds = new HashSet<string>();
            foreach (DataRow row in SelectResults("").Rows)
            {
                if (row["Feed"].ToString() != "" && feeds.Add(row["Feed"].ToString()))
                {
                    if (cbxFeed.Items.Count == 0)
                    {
                        cbxFeed.Items.Add(new ComboboxItem("", ""));
                    }
                    cbxFeed.Items.Add(new ComboboxItem(row["Feed"].ToString(), row["Feed"].ToString()));
                    lblFeed.Visible = true;
                    cbxFeed.Visible = true;
                }
            }
        }

        /// <summary>
        /// Arrival in the clock's zone: Results keep the clock's UTC time and its zone in minutes
        /// (added as minutes, as for the basketing times).
        /// </summary>
        private static string ArrivalText(DataRow row)
        {
            // TryParse leaves zone at 0 when TimeZone is blank or not a number, so the arrival is
            // shown unshifted. For example, 10:15:30.250 with zone 480 shows 18:15:30.250. An
            // Arrival that cannot be parsed throws.
            int zone;
            int.TryParse(row["TimeZone"].ToString(), out zone);
            return Convert.ToDateTime(row["Arrival"].ToString()).AddMinutes(zone).ToString("yyyy/MM/dd HH:mm:ss.fff");
        }

        private void loadListView(string strfeed)
        {
            listView1.Items.Clear();
            DataTable dt = SelectResults(strfeed);
            lblResultsNum.Text = dt.Rows.Count.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                item.Tag = dt.Rows[i]["autoinx"].ToString();
                item.Text = dt.Rows[i]["LoftNo"].ToString();
                item.SubItems.Add(dt.Rows[i]["Feed"].ToString());
                item.SubItems.Add(dt.Rows[i]["PRingNo"].ToString());
                item.SubItems.Add(dt.Rows[i]["RingNo"].ToString());
                item.SubItems.Add(dt.Rows[i]["Sex"].ToString());
                item.SubItems.Add(ArrivalText(dt.Rows[i]));
                item.SubItems.Add(dt.Rows[i]["Lo"].ToString());
                item.SubItems.Add(dt.Rows[i]["La"].ToString());
                listView1.Items.Add(item);
            }
            // Export and print are offered only when rows exist and the form is not in "LOFT"
            // mode; print follows the export button's visibility.
            btnExcel.Visible = dt.Rows.Count > 0 && !Settings.Default.rulevalue.Equals("LOFT");
            btnPrint.Visible = btnExcel.Visible;
        }

        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboboxItem item = cbxLoft.SelectedItem as ComboboxItem;
            // The blank entry is a plain string, so the "as" cast yields null and tmpLoftNo
            // becomes "".
            tmpLoftNo = item != null ? item.Value.ToString() : "";
            loadcbxFeed();
            loadListView("");
        }

        private void cbxFeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every cbxFeed entry is a ComboboxItem, so the direct cast holds; the blank entry's
            // value "" lists all feeds.
            loadListView(((ComboboxItem)cbxFeed.SelectedItem).Value.ToString());
        }

        #region v9
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Gives up after seven ticks without a line from the clock, as frmDownloadMarkedV9.
            timer1.Enabled = false;
            if (tCount > 5)
            {
                tCount = 0;
                _DeviceV9.DisconnectDevice(false);
                btnDownload.Enabled = true;
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_V9Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                tCount = tCount + 1;
                timer1.Enabled = true;
            }
        }

        private void port_whenGetNew()
        {
            WhenGetNew d = delegate
            {
                // Any line from the clock counts as activity and restarts the silence count.
                tCount = 0;
                txtResult.AppendText(_DeviceV9.buff + "\r\n");
                // Each buffered line must be a JSON object; a parse failure inside d comes back
                // out of Invoke and is shown by the catch below.
                JObject json = JObject.Parse(_DeviceV9.buff);
                switch ((string)json["method"])
                {
                    case "DevInfoGet9":
                        SysidV9 = json["params"]["clubCode"].ToString();
                        LoftNoV9 = json["params"]["loftCode"].ToString();
                        break;
                    case "RaceRecords9":
                        // Kept raw and stored together once "GetRecords OK" arrives.
                        lsbPigeon.Items.Add(_DeviceV9.buff);
                        break;
                    case "result9":
                        string code = (string)json["result"];
                        if (code != "0")
                        {
                            timer1.Enabled = false;
                            btnDownload.Enabled = true;
                            // A non-"0" code indexes this alert-key table: "4" shows
                            // "frmDownloadResultsV9_DeviceError_MD5". Index 0 is never reached
                            // because "0" is skipped. Codes of 8 or more show no message, but the
                            // timer still stops and the button is re-enabled. A non-numeric code
                            // throws in Convert.ToInt32.
                            string[] errors = { "", "DeviceError_Busy", "DeviceError_Format", "Transfer_Notsupported", "DeviceError_MD5", "DeviceError_Error", "DeviceError_TimeOut", "DeviceError_Para" };
                            int n = Convert.ToInt32(code);
                            if (n < errors.Length)
                            {
                                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_" + errors[n], this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        break;
                }
                // A separate check on the device's response text, which must match exactly,
                // including spaces and CRLF. The next steps are handed to function.ExecuteDelayed
                // rather than run in this handler.
                switch (_DeviceV9.response)
                {
                    case "DevInfoGet9 OK!\r\n":
                        function.ExecuteDelayed(this, () => ChkDevInfoV9());
                        break;
                    case "GetRecords OK ! \r\n":
                        // The timeout is stopped so that storing the records cannot trigger the
                        // not-connected alert.
                        timer1.Enabled = false;
                        function.ExecuteDelayed(this, () => loadResults());
                        break;
                }
            };
            try
            {
                // Invoke runs d on the form's thread, since it touches controls.
                if (InvokeRequired) Invoke(d);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            btnDownload.Enabled = false;
            // Records from earlier attempts are cleared so that loadResults stores only this
            // download.
            lsbPigeon.Items.Clear();
            // Any result other than "0" starts the silence watch; "0" re-enables the button at
            // once without waiting.
            string result = _DeviceV9.V9_DevInfoGet(sysClockCOM, true);
            txtProtocol.AppendText(result + "\r\n");
            if (result != "0")
            {
                timer1.Enabled = true;
            }
            else
            {
                btnDownload.Enabled = true;
            }
        }

        /// <summary>
        /// The clock must be this club's and set to the race's loft; then the race's arrival
        /// records are asked for.
        /// </summary>
        private void ChkDevInfoV9()
        {
            // The timer is paused during the check and restarted only once records have been
            // requested.
            timer1.Enabled = false;
            if (SysidV9 == sysClubNo && LoftNoV9 == tmpLoftNo)
            {
                timer1.Enabled = true;
                // tmpSeq is passed as the race sequence; the other arguments are passed as they
                // stand, and the returned text is logged to the hidden protocol box.
                txtProtocol.AppendText(_DeviceV9.V9_GetRecords(sysClockCOM, false, tmpSeq, "0", "9999") + "\r\n");
            }
            else
            {
                _DeviceV9.DisconnectDevice(false);
                btnDownload.Enabled = true;
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Stores the arrivals not yet in Results (same club, loft, race and ring) and queues
        /// their upload.
        /// </summary>
        private void loadResults()
        {
            // Each item is a raw RaceRecords9 line buffered by port_whenGetNew.
            for (int i = 0; i < lsbPigeon.Items.Count; i++)
            {
                JToken p = JObject.Parse(lsbPigeon.Items[i].ToString())["params"];
                Dictionary<string, object> values = new Dictionary<string, object>
                {
                    { "Sysid", p["clubCode"].ToString() },
                    { "LoftNo", p["loftCode"].ToString() },
                    { "PRingNo", p["ringName"].ToString() },
                    { "RaceCode", tmpRaceCode }
                };
                // The duplicate check uses the clock's club and loft codes together with the race
                // and ring, so downloading the same records again adds nothing. The same
                // dictionary later becomes the insert's parameters.
                if (cnndb.GetSQLiteDataTable("Select * From Results where Sysid = @Sysid and LoftNo = @LoftNo and RaceCode = @RaceCode and PRingNo = @PRingNo LIMIT 1", values).Rows.Count > 0)
                {
                    continue;
                }
                string arriveTime = p["arriveTime"].ToString();
                // The loop index keeps SIDs distinct within one batch, whose rows share the same
                // second-resolution DateTime.Now text.
                string sid = MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString());
                values.Add("RingNo", frmDownloadMarkedV9.ChangeERingNo(p["ringNo"].ToString()));
                values.Add("UID", frmDownloadMarkedV9.ChangeERingNo(p["uid"].ToString()));
                values.Add("LiberCode", tmpLiberCode);
                values.Add("LiberDate", tmpLiberDate);
                values.Add("LiberName", tmpLiberName);
                // The seconds come from the parsed time, and the milliseconds are the last three
                // characters of the raw text, so an arriveTime ending in ".250" keeps ".250". The
                // raw text must be at least three characters long.
                values.Add("Arrival", Convert.ToDateTime(arriveTime).ToString("yyyy/MM/dd HH:mm:ss") + "." + arriveTime.Substring(arriveTime.Length - 3, 3));
                values.Add("SID", sid);
                values.Add("Sex", p["gender"].ToString());
                values.Add("ColorCode", p["color"].ToString());
                values.Add("Lo", function.GPSCal_lon(p["lo"].ToString()));
                values.Add("La", function.GPSCal_lat(p["la"].ToString()));
                values.Add("TimeZone", p["timezone"].ToString());
                values.Add("DeviceNo", tmpDeviceId);
                values.Add("Feed", p["feed"].ToString());
                values.Add("Random", p["markedRand"].ToString());
                values.Add("LoftName", p["loftName"].ToString());
                // The column list and the parameter names both come from values.Keys, so each key
                // added above becomes a column; BuildDate is SQLite's local current time.
                cnndb.SQLiteInsertUpdateDelete("Insert Into Results (" + string.Join(",", values.Keys) + ",BuildDate) Values (@" + string.Join(",@", values.Keys) + ",strftime('%Y/%m/%d %H:%M:%S','now','localtime'))", values);
                // Only rows actually inserted are queued for upload, keyed by their SID.
                sub.AddTask("Insert", "Results", sid);
            }
            btnDownload.Enabled = true;
            MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_Download_Results_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Reloading rebuilds the lofts, the feeds and an unfiltered list, so the new arrivals
            // appear and any feed filter is cleared.
            loaddata();
        }
        #endregion

        private void btnExcel_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog() { DefaultExt = "xls", Filter = "Excel Document(*.xls)|*.xls" })
            {
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The export takes the list as currently shown, so the active feed filter
                    // applies.
                    frmDownloadMarkedV10.DoExport(listView1, sfd.FileName);
                }
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog nsfd = new SaveFileDialog() { DefaultExt = "pdf", Filter = "PDF Files (*.pdf)|*.pdf", FileName = "ResultsReportV9" })
            {
                if (nsfd.ShowDialog() == DialogResult.OK)
                {
                    // Each feed entry's text equals its value, so the combo text works as the feed
                    // filter; an empty text prints all feeds.
                    DoPrint(nsfd.FileName, cbxFeed.Text);
                    function.OpenFile(nsfd.FileName);
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_ExportPDF_Results_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// "FINAL RESULT LIST" in the shared layout (function_pdf): the race and clock data on top
        /// of every page, then 30 arrivals a page in arrival order with their basketing random
        /// and NOM, signatures at the end.
        /// </summary>
        private void DoPrint(string filePath, string strfeed)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
            {
                Document document = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(document, fs);
                document.Open();
                DataTable dt = SelectResults(strfeed);
                string Club = "";
                // The club name stays blank when no Sys row has tmpsysid as its ClubNo.
                DataTable dtSys = cnndb.GetSQLiteDataTable("Select * From Sys where ClubNo = @ClubNo", new Dictionary<string, object> { { "ClubNo", tmpsysid } });
                if (dtSys.Rows.Count > 0)
                {
                    Club = dtSys.Rows[0]["ClubName"].ToString();
                }
                // The basketed count is every Markeds row for the race and loft, whatever feed
                // filter is active.
                int basketed = cnndb.GetSQLiteDataTable("Select * From Markeds where RaceCode = @RaceCode and LoftNo = @LoftNo", new Dictionary<string, object> { { "RaceCode", tmpRaceCode }, { "LoftNo", tmpLoftNo } }).Rows.Count;
                // The zone is stored in minutes and printed in hours with a sign: 480 gives "+8"
                // and -330 gives "-5.5". "-" or blank prints "-", and other non-numeric text
                // throws in Convert.ToInt16.
                string zone = tmpMarkedDeviceTimezone == "-" || tmpMarkedDeviceTimezone == "" ? "-" : (Convert.ToInt16(tmpMarkedDeviceTimezone) / 60.0).ToString("+0.##;-0.##");
                function.PDF_Params pdf = new function.PDF_Params("FINAL RESULT LIST", dt.Rows.Count)
                {
                    PageSize = 30,
                    Signature = new[] { "Signature", "Competitor", "Commission" },
                    SignatureTable = new[] { 160f, 160f, 130f },
                    RaceParams = new Dictionary<string, object>
                    {
                        { "Club No", tmpsysid }, { "Club Name", Club }, { lblRaceCode.Text.Replace(":", ""), tmpRaceCode },
                        { "Liber Site", tmpLiberName }, { "Liber Time", tmpLiberTime }, { lblLoft.Text.Replace(":", ""), tmpLoftNo },
                        { "S/N Clock", tmpDeviceId }, { "UTC", zone }, { "TIME SET(GPS)", tmpMarkedReaderTime },
                        { "MEMBER'S CLOCK", tmpMarkedDeviceTime }, { "CLUB ARRIVE TIME", tmpClubArriveTime }, { "DEVICE ARRIVE TIME", tmpDeviceArriveTime },
                        { "Total Basketed", basketed }, { label1.Text.Replace(":", ""), dt.Rows.Count }
                    },
                    ListViewTitle = new[] { "#", columnHead2.Text, columnHead3.Text, columnHead4.Text, columnHead5.Text, "Random", "Nom" },
                    ListViewTable = new[] { 2f, 8f, 5f, 2f, 8f, 3f, 2f }
                };
                for (int page = 1; page <= pdf.PageTotal; page++)
                {
                    if (page > 1) document.NewPage();
                    function.DrawHeaderInfo(document, writer, pdf);
                    PdfPTable table = new PdfPTable(pdf.ListViewTable);
                    table.WidthPercentage = 100;
                    // Page p covers rows (p-1)*30 up to min(count, p*30)-1, so with 65 rows page 3
                    // holds rows 60 to 64.
                    for (int j = (page - 1) * pdf.PageSize; j < Math.Min(dt.Rows.Count, page * pdf.PageSize); j++)
                    {
                        // A Random stored with the result is preferred; otherwise the basketing
                        // Random from the join is used.
                        string random = dt.Rows[j]["Random"].ToString() != "" ? dt.Rows[j]["Random"].ToString() : dt.Rows[j]["MarkRandom"].ToString();
                        // The "#" column uses the overall row index plus one, so the numbering
                        // continues across pages.
                        pdf.ListViewData = new[] { (j + 1).ToString(), dt.Rows[j]["PRingNo"].ToString(), dt.Rows[j]["RingNo"].ToString(), dt.Rows[j]["Sex"].ToString(), ArrivalText(dt.Rows[j]), random, dt.Rows[j]["NOM"].ToString() };
                        function.DrawDataRow(document, writer, j, table, pdf);
                    }
                    document.Add(table);
                    function.DrawPageFooter(document, writer, tmpRaceCode + "-" + tmpLoftNo + " | " + page + "/" + pdf.PageTotal);
                }
                // The signature block follows the last page's table only.
                document.Add(new Paragraph("\n"));
                function.DrawSignatureSection(document, writer, pdf);
                document.Close();
            }
        }
    }
}
