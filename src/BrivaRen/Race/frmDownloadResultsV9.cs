using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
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
    /// <summary>
    /// Results of a race from the V9 clock: the race's arrival records (GetRecords9 →
    /// RaceRecords9) go into Results, listed by loft and feed, with Excel and PDF lists. Opened
    /// by frmRace.chkDownloadRace, the way frmDownloadMarkedV9 is for basketing.
    /// </summary>
    public partial class frmDownloadResultsV9 : Form
    {
        DeviceV9 _DeviceV9;
        public int tCount;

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

        string sysClockCOM;
        string sysClubNo;
        string sysLoftNo;

        string SysidV9;
        string LoftNoV9;

        public frmDownloadResultsV9()
        {
            InitializeComponent();
        }

        private void frmDownloadResultsV9_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            lblRaceCodeTmp.Text = tmpRaceCode;
            loadSys();

            // Seq "99" (race not on the clock) or no loft: no clock download, the loft is chosen.
            if (DeviceConnect && tmpSeq != "99" && tmpLoftNo != "")
            {
                lblLoftNameTmp.Text = function.Select_Lofts_Name(tmpLoftNo);
                lblLoftNameTmp.Visible = true;
                btnDownload.Visible = true;
                _DeviceV9 = new DeviceV9();
                _DeviceV9.whenGetNew -= new WhenGetNew(port_whenGetNew);
                _DeviceV9.whenGetNew += new WhenGetNew(port_whenGetNew);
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
            string strloft = Settings.Default.rulevalue.Equals("LOFT") ? sysLoftNo : "";
            cbxLoft.Enabled = strloft == "";
            DataTable dt = cnndb.GetSQLiteDataTable("Select * From Lofts where 1=1" + (strloft != "" ? " and LoftNo = '" + SqlText(strloft) + "'" : "") + " Order by autoinx");
            if (dt.Rows.Count > 0)
            {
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
            loadcbxFeed();
            loadListView("");
        }

        private DataTable SelectResults(string strfeed)
        {
            string strSql = "Select r.*, m.Random AS MarkRandom, m.NOM From Results r Left Join Markeds m on m.RaceCode = r.RaceCode and m.LoftNo = r.LoftNo and m.PRingNo = r.PRingNo"
                + " where r.LiberCode = '" + SqlText(tmpLiberCode) + "' and r.LiberDate = '" + SqlText(tmpLiberDate) + "' and r.RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "' and r.LoftNo = '" + SqlText(tmpLoftNo) + "'";
            if (strfeed != "")
            {
                strSql += " and r.Feed = '" + SqlText(strfeed) + "'";
            }
            return cnndb.GetSQLiteDataTable(strSql + " Order by r.Arrival");
        }

        private void loadcbxFeed()
        {
            cbxFeed.Items.Clear();
            lblFeed.Visible = false;
            cbxFeed.Visible = false;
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
        /// (whole hours added, as for the basketing times).
        /// </summary>
        private static string ArrivalText(DataRow row)
        {
            int zone;
            int.TryParse(row["TimeZone"].ToString(), out zone);
            return Convert.ToDateTime(row["Arrival"].ToString()).AddHours(zone / 60).ToString("yyyy/MM/dd HH:mm:ss.fff");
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
            btnExcel.Visible = dt.Rows.Count > 0 && !Settings.Default.rulevalue.Equals("LOFT");
            btnPrint.Visible = btnExcel.Visible;
        }

        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboboxItem item = cbxLoft.SelectedItem as ComboboxItem;
            tmpLoftNo = item != null ? item.Value.ToString() : "";
            loadcbxFeed();
            loadListView("");
        }

        private void cbxFeed_SelectedIndexChanged(object sender, EventArgs e)
        {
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
                tCount = 0;
                txtResult.AppendText(_DeviceV9.buff + "\r\n");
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
                            string[] errors = { "", "DeviceError_Busy", "DeviceError_Format", "Transfer_Notsupported", "DeviceError_MD5", "DeviceError_Error", "DeviceError_TimeOut", "DeviceError_Para" };
                            int n = Convert.ToInt32(code);
                            if (n < errors.Length)
                            {
                                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_" + errors[n], this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        break;
                }
                switch (_DeviceV9.response)
                {
                    case "DevInfoGet9 OK!\r\n":
                        function.ExecuteDelayed(this, () => ChkDevInfoV9());
                        break;
                    case "GetRecords OK ! \r\n":
                        timer1.Enabled = false;
                        function.ExecuteDelayed(this, () => loadResults());
                        break;
                }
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
            btnDownload.Enabled = false;
            lsbPigeon.Items.Clear();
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
            timer1.Enabled = false;
            if (SysidV9 == sysClubNo && LoftNoV9 == tmpLoftNo)
            {
                timer1.Enabled = true;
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
                if (cnndb.GetSQLiteDataTable("Select * From Results where Sysid = '" + SqlText(p["clubCode"].ToString()) + "' and LoftNo = '" + SqlText(p["loftCode"].ToString()) + "' and RaceCode = '" + SqlText(tmpRaceCode) + "' and PRingNo = '" + SqlText(p["ringName"].ToString()) + "' LIMIT 1").Rows.Count > 0)
                {
                    continue;
                }
                string arriveTime = p["arriveTime"].ToString();
                string sid = MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString());
                values.Add("RingNo", ChangeERingNo(p["ringNo"].ToString()));
                values.Add("UID", ChangeERingNo(p["uid"].ToString()));
                values.Add("LiberCode", tmpLiberCode);
                values.Add("LiberDate", tmpLiberDate);
                values.Add("LiberName", tmpLiberName);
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
                cnndb.SQLiteInsertUpdateDelete("Insert Into Results (" + string.Join(",", values.Keys) + ",BuildDate) Values (@" + string.Join(",@", values.Keys) + ",strftime('%Y/%m/%d %H:%M:%S','now','localtime'))", values);
                sub.AddTask("Insert", "Results", sid);
            }
            btnDownload.Enabled = true;
            MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_Download_Results_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
            loaddata();
        }
        #endregion

        private void btnExcel_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog() { DefaultExt = "xls", Filter = "Excel Document(*.xls)|*.xls" })
            {
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    DoExport(listView1, sfd.FileName);
                }
            }
        }

        private void DoExport(ListView listView, string strFileName)
        {
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("sheet");
            ICellStyle headStyle = workbook.CreateCellStyle();
            IFont font = workbook.CreateFont();
            font.FontName = "Arial";
            font.Color = HSSFColor.White.Index;
            headStyle.FillForegroundColor = HSSFColor.RoyalBlue.Index;
            headStyle.FillPattern = FillPattern.SolidForeground;
            headStyle.SetFont(font);
            ICellStyle cellStyle = workbook.CreateCellStyle();
            IFont cellFont = workbook.CreateFont();
            cellFont.FontName = "Arial";
            cellStyle.SetFont(cellFont);
            foreach (ICellStyle style in new[] { headStyle, cellStyle })
            {
                style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                style.BorderTop = style.BorderLeft = style.BorderRight = style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            }

            IRow head = sheet.CreateRow(0);
            for (int j = 0; j < listView.Columns.Count; j++)
            {
                head.CreateCell(j).SetCellValue(listView.Columns[j].Text);
                head.GetCell(j).CellStyle = headStyle;
            }
            for (int i = 0; i < listView.Items.Count; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < listView.Items[i].SubItems.Count; j++)
                {
                    // Every cell after the first is written with a trailing tab, as in the other lists.
                    row.CreateCell(j).SetCellValue(listView.Items[i].SubItems[j].Text + (j > 0 ? "\t" : ""));
                    row.GetCell(j).CellStyle = cellStyle;
                }
            }
            using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
            MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_Export_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog nsfd = new SaveFileDialog() { DefaultExt = "pdf", Filter = "PDF Files (*.pdf)|*.pdf", FileName = "ResultsReportV9" })
            {
                if (nsfd.ShowDialog() == DialogResult.OK)
                {
                    DoPrint(nsfd.FileName, cbxFeed.Text);
                    function.OpenFile(nsfd.FileName);
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadResultsV9_ExportPDF_Results_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// "FINAL RESULT LIST": the race and clock data on top of every page, then 30 arrivals a
        /// page in arrival order with their basketing random and NOM, signatures at the end.
        /// </summary>
        private void DoPrint(string filePath, string strfeed)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
            {
                Document document = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(document, fs);
                document.Open();
                DataTable dt = SelectResults(strfeed);
                int PerPageSize = 30;
                int totalPages = Math.Max(1, (dt.Rows.Count + PerPageSize - 1) / PerPageSize);
                Font fontNormal = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 10, iTextSharp.text.Font.NORMAL, BaseColor.Black);
                BaseColor grey = new BaseColor(0xe0, 0xe0, 0xe0);
                for (int page = 0; page < totalPages; page++)
                {
                    document.NewPage();
                    float top = SetTop(document, writer, PerPageSize, dt.Rows.Count);
                    PdfPTable table = new PdfPTable(new float[] { 2f, 8f, 5f, 2f, 8f, 3f, 2f });
                    table.WidthPercentage = 100;
                    for (int j = page * PerPageSize; j < Math.Min(dt.Rows.Count, (page + 1) * PerPageSize); j++)
                    {
                        BaseColor back = j % 2 == 0 ? BaseColor.White : grey;
                        string random = dt.Rows[j]["Random"].ToString() != "" ? dt.Rows[j]["Random"].ToString() : dt.Rows[j]["MarkRandom"].ToString();
                        string[] cells = { (j + 1).ToString(), dt.Rows[j]["PRingNo"].ToString(), dt.Rows[j]["RingNo"].ToString(), dt.Rows[j]["Sex"].ToString(), ArrivalText(dt.Rows[j]), random, dt.Rows[j]["NOM"].ToString() };
                        for (int c = 0; c < cells.Length; c++)
                        {
                            DoAddCell(table, fontNormal, cells[c], top, c == cells.Length - 1 ? 2 : 3, back);
                        }
                    }
                    document.Add(table);
                    SetFooter(document, writer, (page + 1).ToString(), totalPages.ToString());
                }
                document.Add(new Paragraph("\n"));
                SetEnd(document);
                document.Close();
            }
        }

        private float SetTop(Document document, PdfWriter writer, int Rows, int ResultNum)
        {
            float left = 35;
            float top = 772;
            Image logo = Image.GetInstance(Path.GetFullPath("logo-frontend.png"));
            logo.ScaleToFit(193, 58);
            logo.SetAbsolutePosition(left, top);
            document.Add(logo);

            BaseColor cc = new BaseColor(28, 91, 175);
            PdfPTable table = new PdfPTable(1);
            PdfPCell cell = new PdfPCell(new Phrase("FINAL RESULT LIST", FontFactory.GetFont("Helvetica-Bold", 20, BaseColor.White)));
            cell.Border = 0;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            cell.PaddingTop = 13;
            cell.PaddingRight = 5;
            cell.BackgroundColor = cc;
            cell.FixedHeight = logo.ScaledHeight;
            table.AddCell(cell);
            table.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin - logo.ScaledWidth });
            table.LockedWidth = true;
            float top1 = top + cell.FixedHeight;
            table.WriteSelectedRows(0, -1, left + logo.ScaledWidth, top1, writer.DirectContent);
            document.Add(new Paragraph("\n"));
            document.Add(new Paragraph("\n"));

            string Club = "";
            DataTable dt = cnndb.GetSQLiteDataTable("Select * From Sys where ClubNo = '" + SqlText(tmpsysid) + "'");
            if (dt.Rows.Count > 0)
            {
                Club = dt.Rows[0]["ClubName"].ToString();
            }
            int basketed = cnndb.GetSQLiteDataTable("Select * From Markeds where RaceCode = '" + SqlText(tmpRaceCode) + "' and LoftNo = '" + SqlText(tmpLoftNo) + "'").Rows.Count;
            string zone = tmpMarkedDeviceTimezone == "-" || tmpMarkedDeviceTimezone == "" ? "-" : (Convert.ToInt16(tmpMarkedDeviceTimezone) / 60).ToString("+0;-0");
            string[] Arr = { "Club No", "Club Name", lblRaceCode.Text.Replace(":", ""), "Liber Site", "Liber Time", lblLoft.Text.Replace(":", ""), "S/N Clock", "UTC", "TIME SET(GPS)", "MEMBER'S CLOCK", "CLUB ARRIVE TIME", "DEVICE ARRIVE TIME", "Total Basketed", label1.Text.Replace(":", "") };
            string[] Arr2 = { tmpsysid, Club, tmpRaceCode, tmpLiberName, tmpLiberTime, tmpLoftNo, tmpDeviceId, zone, tmpMarkedReaderTime, tmpMarkedDeviceTime, tmpClubArriveTime, tmpDeviceArriveTime, basketed.ToString(), ResultNum.ToString() };
            float heightB = 20;
            Font fontB = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12, iTextSharp.text.Font.BOLD, BaseColor.Black);
            PdfPTable table2 = new PdfPTable(new float[] { 50f, 50f });
            table2.WidthPercentage = 100;
            for (int i = 0; i < Arr.Length; i++)
            {
                DoAddCell(table2, fontB, Arr[i] + ": " + Arr2[i], heightB, 3, BaseColor.White);
            }
            document.Add(table2);

            float height = 18;
            Font font1 = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12, iTextSharp.text.Font.BOLD, BaseColor.White);
            PdfPTable table1 = new PdfPTable(new float[] { 2f, 8f, 5f, 2f, 8f, 3f, 2f });
            table1.WidthPercentage = 100;
            string[] HeaderText = { "#", columnHead2.Text, columnHead3.Text, columnHead4.Text, columnHead5.Text, "Random", "Nom" };
            for (int i = 0; i < HeaderText.Length; i++)
            {
                DoAddCell(table1, font1, HeaderText[i], height, i == HeaderText.Length - 1 ? 2 : 3, cc);
            }
            document.Add(table1);
            // Row height: what is left below the header, split over the rows of a page.
            return (top1 - 20 - 24 - heightB * ((Arr.Length + 1) / 2) - height * 2 - 80) / Rows;
        }

        private void SetEnd(Document document)
        {
            PdfPTable table = new PdfPTable(new float[] { 160f, 160f, 130f });
            table.WidthPercentage = 100;
            Font font = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", "Identity-H", BaseFont.EMBEDDED, 12, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            DoAddCell(table, font, "Signature", 18, 3, BaseColor.White);
            DoAddCell(table, font, "Competitor", 18, 3, BaseColor.White);
            DoAddCell(table, font, "Commission", 18, 3, BaseColor.White);
            document.Add(table);
        }

        private void SetFooter(Document document, PdfWriter writer, string strnumPage, string strtotalPages)
        {
            PdfPTable tableFooter = new PdfPTable(1);
            PdfPCell cell = new PdfPCell(new Phrase(tmpRaceCode + "-" + tmpLoftNo + " | " + strnumPage + "/" + strtotalPages, FontFactory.GetFont("Helvetica", 10)));
            cell.Border = 0;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            tableFooter.AddCell(cell);
            tableFooter.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin });
            tableFooter.LockedWidth = true;
            tableFooter.WriteSelectedRows(0, -1, document.LeftMargin, document.Bottom + tableFooter.TotalHeight, writer.DirectContent);
        }

        private void DoAddCell(PdfPTable table, Font font, string text, float height, int horizontalAlignment, BaseColor backgroundColor)
        {
            PdfPCell _cell = new PdfPCell(new Phrase(text, font))
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = PdfPCell.ALIGN_TOP,
                FixedHeight = height
            };
            _cell.Border = 0;
            _cell.BackgroundColor = backgroundColor;
            table.AddCell(_cell);
        }

        private static string ChangeERingNo(string value)
        {
            // The clock's ring bytes pair-swapped, as frmDownloadMarkedV9 stores them.
            try
            {
                return value.Substring(6, 2) + value.Substring(4, 2) + value.Substring(2, 2) + value.Substring(0, 2);
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
