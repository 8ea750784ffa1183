/*
 * Downloads a race's basketing (mark) records from a V10 device over a serial port into the local
 * SQLite Markeds table, then shows, exports and prints the marks for one loft. Loft and feed
 * choices drive tmpLoftNo and tmpFeed, which loadListView, DoPrint and DownloadMarked all read. In
 * non-LOFT mode, picking a loft locks the UI and runs a chain: Req_DevInfoGet10 sends a request,
 * port_whenGetNew_V10 receives each reply on the UI thread, DevInfoV10_Confirm checks club and
 * loft, Req_MarkedRecords10 asks for the records, and DownloadMarked inserts the missing ones.
 * timer10 is a watchdog that each reply resets, and it closes the device if replies stop;
 * ReceivingLock(false) ends every path and unlocks the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Newtonsoft.Json;
using System.Data.SQLite;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace BrivaRen.Race
{
    public partial class frmDownloadMarkedV10 : Form
    {
        //-------------------- V10.1 Init Sources --------------------//
        V10_.DeviceV10 _DeviceV10;
        /// <summary>
        /// Holds the latest DevInfoGet10 reply; Req_DevInfoGet10 replaces it with a fresh empty
        /// instance before each request, so old device data can't pass the check in
        /// DevInfoV10_Confirm.
        /// </summary>
        V10_.DeviceV10.DevInfoGet10_Params _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
        string loftNum;
        string deviceId;
        string pwd;
        /// <summary>
        /// Counts watchdog ticks since the last device reply; port_whenGetNew_V10 sets it to 0 on
        /// every reply and timer1_Tick closes the device once it passes DeviceV10.tCountMax.
        /// </summary>
        public int tCountV10 = 0;
        //---------------------- V10.1 Params ------------------------//

        // Form Params
        private ListViewColumnSorter lvwColumnSorter; // ListView 列排序實例化

        // Race Params
        private string tmpLoftNo;
        /// <summary>
        /// Feed filter for the list, PDF and feed query; null or empty means all feeds of the loft.
        /// </summary>
        private string tmpFeed;
        /// <summary>
        /// The caller must fill this before the form loads, because Load shows its RaceCode and
        /// loadSys compares its ClubNo; every Markeds query here filters on its RaceCode, LiberCode
        /// and LiberDate.
        /// </summary>
        public frmRace.Race_MarkedParams Race_MarkedParamsV10 = new frmRace.Race_MarkedParams();

        // Sys Params
        private string sysClockCOM;
        private string sysReaderCOM;
        private string sysClockMode;
        private string sysAssociationCode;
        private string sysClubNo;
        /// <summary>
        /// Stays "" unless the Sys club number matches the race's club, and in that case the PDF
        /// prints an empty club name.
        /// </summary>
        private string sysClubName = "";
        private string sysUsername;
        private string sysTimeZone;
        private string sysDST;
        private string sysLoftNo;

        /// <summary>
        /// The sorter is attached once here, and listView1_ColumnClick only changes its column and
        /// order before calling Sort.
        /// </summary>
        public frmDownloadMarkedV10()
        {
            InitializeComponent();
            // ListView 列排序實例化
            lvwColumnSorter = new ListViewColumnSorter();
            this.listView1.ListViewItemSorter = lvwColumnSorter;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Hara
        /// becomes O''Hara; null stays null, and string concatenation turns that into an empty
        /// literal ''.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Order matters: loadSys must run before loadcbxLoft, because LOFT mode filters the loft
        /// list by sysLoftNo, and the device must exist before a loft selection can trigger a
        /// request.
        /// </summary>
        private void frmDownloadMarkedV10_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            function.ResizeColumns(listView1);
            lblRaceCodeTmp.Text = Race_MarkedParamsV10.RaceCode;
            loadSys(); // 填入系統設定參數
            _DeviceV10 = new V10_.DeviceV10();
            // Removing the handler before adding it keeps port_whenGetNew_V10 from being attached
            // twice to the same device event.
            _DeviceV10.whenGetNew -= new V10_.WhenGetNew(port_whenGetNew_V10);
            _DeviceV10.whenGetNew += new V10_.WhenGetNew(port_whenGetNew_V10);
            // Sets the watchdog's tick length; with tCountMax ticks allowed, the device gets about
            // (tCountMax + 2) × 500 ms without a reply before timer1_Tick gives up.
            timer10.Interval = 500;
            // In LOFT mode the user can't change loft: the combo is disabled and filled only with
            // the configured loft, which also skips the device download in
            // cbxLoft_SelectedIndexChanged.
            if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                cbxLoft.Enabled = false;
                loadcbxLoft(sysLoftNo);
            }
            else
            {
                cbxLoft.Enabled = true;
                loadcbxLoft("");
            }
        }

        /// <summary>
        /// 讀取系統參數
        /// </summary>
        private void loadSys()
        {
            string strSql = "";
            strSql = "SELECT * FROM Sys WHERE id=1;";
            DataTable dtSys = new DataTable();
            dtSys = cnndb.GetSQLiteDataTable(strSql);
            // If the Sys row with id 1 is missing, every sys field stays null, and the device
            // check in DevInfoV10_Confirm compares against null.
            if (dtSys.Rows.Count > 0)
            {
                sysAssociationCode = dtSys.Rows[0]["AssociationCode"].ToString();
                sysClockCOM = dtSys.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM = dtSys.Rows[0]["ReaderCOM"].ToString();
                sysClockMode = dtSys.Rows[0]["ClockMode"].ToString();
                sysClubNo = dtSys.Rows[0]["ClubNo"].ToString();
                sysUsername = dtSys.Rows[0]["Username"].ToString();
                sysTimeZone = dtSys.Rows[0]["TimeZone"].ToString();
                sysDST = dtSys.Rows[0]["DST"].ToString();
                sysLoftNo = dtSys.Rows[0]["LoftNo"].ToString();
                // 當sysClubNo 和 Race_MarkedParams.ClubNo相同時，才讀取sysClubName，否則為""
                if (sysClubNo == Race_MarkedParamsV10.ClubNo)
                {
                    sysClubName = dtSys.Rows[0]["ClubName"].ToString();
                }
            }
        }

        /// <summary>
        /// 讀取飼養場於下拉選單
        /// </summary>
        private void loadcbxFeed()
        {
            cbxFeed.Items.Clear();
            // The blank first entry means "no feed filter"; setting SelectedIndex to 0 at the end
            // selects it and fires cbxFeed_SelectedIndexChanged, which reloads the list.
            cbxFeed.Items.Add(new ComboboxItem("", ""));
            string strSql = "";
            strSql = "SELECT DISTINCT Feed FROM Markeds WHERE RaceCode = '" + SqlEscape(Race_MarkedParamsV10.RaceCode) + "' AND LiberCode = '" + SqlEscape(Race_MarkedParamsV10.LiberCode) + "' AND LiberDate = '" + SqlEscape(Race_MarkedParamsV10.LiberDate) + "'";
            if (!string.IsNullOrEmpty(tmpLoftNo))
            {
                strSql += " AND LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
            }
            // Only real feed values are listed; the feed label and combo become visible only when
            // at least one exists, and cbxLoft_SelectedIndexChanged hides them first.
            strSql += " AND Feed IS NOT NULL AND Feed <> ''";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(strSql);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cbxFeed.Items.Add(new ComboboxItem(dt.Rows[i]["Feed"].ToString(), dt.Rows[i]["Feed"].ToString()));
                }
                lblFeed.Visible = true;
                cbxFeed.Visible = true;
            }
            cbxFeed.SelectedIndex = 0;
        }

        /// <summary>
        /// 讀取公鴿舍於下拉選單
        /// </summary>
        private void loadcbxLoft(string strloft)
        {
            cbxLoft.Items.Clear();
            string strSql = "";
            strSql = "SELECT * FROM Lofts WHERE 1=1";
            if (!string.IsNullOrEmpty(strloft))
            {
                strSql += " AND LoftNo = '" + SqlEscape(strloft) + "'";
            }
            strSql += " ORDER BY autoinx";
            DataTable dtLofts = new DataTable();
            dtLofts = cnndb.GetSQLiteDataTable(strSql);
            // With no matching loft, the combo stays empty and no selection event fires, so the
            // list is never loaded.
            if (dtLofts.Rows.Count == 0) return;

            if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                // LOFT mode adds only the first matching row and no blank entry, so index 0
                // selects that loft straight away.
                cbxLoft.Items.Add(new ComboboxItem(dtLofts.Rows[0]["LoftNo"].ToString(), dtLofts.Rows[0]["LoftName"].ToString()));
            }
            else
            {
                cbxLoft.Items.Add(new ComboboxItem("", ""));
                for (int i = 0; i < dtLofts.Rows.Count; i++)
                {
                    cbxLoft.Items.Add(new ComboboxItem(dtLofts.Rows[i]["LoftNo"].ToString(), dtLofts.Rows[i]["LoftName"].ToString()));
                }
            }
            
            // Items.Clear left the index at -1, so this change fires cbxLoft_SelectedIndexChanged;
            // in non-LOFT mode index 0 is the blank entry, which only clears the list.
            cbxLoft.SelectedIndex = 0;
        }

        /// <summary>
        /// 修改後依公鴿舍查詢
        /// </summary>
        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo stays disabled after a real loft is picked; in non-LOFT mode
            // ReceivingLock(false) enables it again at the end of the device exchange, and in LOFT
            // mode it stays disabled.
            cbxLoft.Enabled = false; // 鎖定下拉選單
            lblFeed.Visible = false;
            cbxFeed.Visible = false;
            // Looks up the item by index rather than by text, because ComboboxItem holds the loft
            // number as Value while the shown text may be the loft name.
            ComboboxItem cboitem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
            if (cbxLoft.Text != "")
            {
                tmpLoftNo = cboitem.Value.ToString();
                // loadcbxFeed selects its blank entry, which fires cbxFeed_SelectedIndexChanged
                // and loads the list from the database before any device download starts.
                loadcbxFeed();
                if (!Properties.Settings.Default.rulevalue.Equals("LOFT")) Req_DevInfoGet10();
            }
            else
            {
                tmpLoftNo = "";
                loadListView();

                cbxLoft.Enabled = true;
            }
        }
        
        /// <summary>
        /// 修改後依勾目場查詢
        /// </summary>
        private void cbxFeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboboxItem cboitem = cbxFeed.Items[cbxFeed.SelectedIndex] as ComboboxItem;
            // A feed filter applies only when a loft is chosen and a non-blank feed is selected;
            // otherwise it is cleared so the list shows all feeds.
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
        /// 依公鴿舍查詢出公鴿舍鴿資
        /// </summary>
        private void loadListView()
        {
            listView1.Items.Clear();
            btnExcel.Visible = false; // Loft無匯出功能
            btnPrint.Visible = false;

            // With no loft chosen the list stays empty, and the mark count label keeps its last
            // value.
            if (string.IsNullOrEmpty(tmpLoftNo)) return;
            // The Colors LEFT JOIN keeps marks whose colour code has no match, leaving ColorName
            // empty; rows are ordered by MarkTime, and the NOM fallback below relies on that
            // order.
            string strSql = "SELECT T1.*,(SELECT COUNT(*) FROM Markeds T2 WHERE T1.LoftNo = T2.LoftNo AND T1.MarkTime >= T2.MarkTime) AS RankNo, b.ColorName FROM Markeds T1 LEFT JOIN Colors b ON b.colorcode = T1.ColorCode " +
                            "WHERE T1.RaceCode = '" + SqlEscape(Race_MarkedParamsV10.RaceCode) + "' AND T1.LiberDate = '" + SqlEscape(Race_MarkedParamsV10.LiberDate) + "' " +
                            "AND T1.LiberCode = '" + SqlEscape(Race_MarkedParamsV10.LiberCode) + "' AND T1.LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
            if (!string.IsNullOrEmpty(tmpFeed))
            {
                strSql += " AND T1.Feed = '" + SqlEscape(tmpFeed) + "'";
            }
            strSql += " ORDER BY T1.MarkTime";
            DataTable dtMarked = new DataTable();
            dtMarked = cnndb.GetSQLiteDataTable(strSql);
            lblMarkNum.Text = dtMarked.Rows.Count.ToString();
            if (dtMarked.Rows.Count > 0)
            {
                for (int i = 0; i < dtMarked.Rows.Count; i++)
                {
                    ListViewItem item = new ListViewItem();
                    // The Tag keeps the row's autoinx so a list row can be traced back to its
                    // Markeds record.
                    item.Tag = dtMarked.Rows[i]["autoinx"].ToString();
                    item.Text = dtMarked.Rows[i]["LoftNo"].ToString();
                    item.SubItems.Add(dtMarked.Rows[i]["PRingNo"].ToString());
                    item.SubItems.Add(dtMarked.Rows[i]["Sex"].ToString());
                    item.SubItems.Add(dtMarked.Rows[i]["ColorName"].ToString());
                    item.SubItems.Add(Race_MarkedParamsV10.LiberCode);
                    item.SubItems.Add(Race_MarkedParamsV10.LiberDate);
                    //-----裝置時區時間-----//
                    DateTime dtMarkTime = Convert.ToDateTime(dtMarked.Rows[i]["MarkTime"].ToString());
                    // MarkDeviceTimeZone is in minutes and is added as minutes, so +330 gives
                    // +5.5 hours. The PDF header and page rows apply the same rule, so all three
                    // places must change together.
                    dtMarkTime = dtMarkTime.AddMinutes(Convert.ToInt16(Race_MarkedParamsV10.MarkDeviceTimeZone));
                    item.SubItems.Add(dtMarkTime.ToString("yyyy/MM/dd HH:mm:ss.fff"));
                    // A stored NOM of "0" is replaced by the row's position in MarkTime order,
                    // e.g. the third row shows "3"; any other value is shown as stored.
                    if (dtMarked.Rows[i]["NOM"].ToString().Equals("0"))
                    {
                        item.SubItems.Add(Convert.ToString((i + 1)));
                    }
                    else
                    {
                        item.SubItems.Add(dtMarked.Rows[i]["NOM"].ToString());
                    }
                    listView1.Items.Add(item);
                }

                // Export and print are offered only when marks exist and the rule is not LOFT;
                // loadListView hid both at its start.
                if (!Properties.Settings.Default.rulevalue.Equals("LOFT"))
                {
                    btnExcel.Visible = true; // Loft無匯出功能
                    btnPrint.Visible = true;
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        #region Export Excel
        /// <summary>
        /// 匯出Excel檔
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            // Saves the list currently on screen, with the same filters and column order, as an
            // .xls workbook through DoExport.
            SaveFileDialog save = new SaveFileDialog();
            save.DefaultExt = "xls";
            save.Filter = "Excel Document(*.xls)|*.xls";
            if (save.ShowDialog() == DialogResult.OK)
            {
                DoExport(listView1, save.FileName);
            }
        }

        /// <summary>
        /// Also writes the results lists (frmDownloadResultsV9/V10); the message is the one of the
        /// list's own form.
        /// </summary>
        internal static void DoExport(ListView listView, string strFileName)
        {
            // Other forms' lists use this method as well; the success message key is built from
            // the owning form's Name plus "_Export_Excel_Success", so each calling form needs that
            // entry.
            Form form = listView.FindForm();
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
                var workbook = new HSSFWorkbook();
                var sheet = workbook.CreateSheet("sheet");
                // Attr: Header 混和置中，背景藍色字白色
                var cellstyleHeader = workbook.CreateCellStyle();
                var fontHeader = workbook.CreateFont();

                cellstyleHeader.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;//水平靠左
                cellstyleHeader.VerticalAlignment = VerticalAlignment.Center; //垂直置中
                fontHeader.FontName = "Arial";
                fontHeader.Color = (short)NPOI.HSSF.Util.HSSFColor.White.Index;

                cellstyleHeader.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleHeader.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleHeader.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleHeader.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleHeader.FillForegroundColor = (short)NPOI.HSSF.Util.HSSFColor.RoyalBlue.Index;
                cellstyleHeader.FillPattern = FillPattern.SolidForeground;
                cellstyleHeader.SetFont(fontHeader);
                // Attr: Body 混和置中，背景白色字黑色
                var cellstyleBody = workbook.CreateCellStyle();
                var fontBody = workbook.CreateFont();

                cellstyleBody.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;//水平靠左
                cellstyleBody.VerticalAlignment = VerticalAlignment.Center; //垂直置中
                fontBody.FontName = "Arial";

                cellstyleBody.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleBody.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleBody.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleBody.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                cellstyleBody.SetFont(fontBody);

                // Row 0 holds the column header texts in the blue header style, and list rows
                // start at sheet row 1.
                sheet.CreateRow(0);
                foreach (ColumnHeader ch in listView.Columns) {
                    if (columnIndex == 0)
                    {
                        sheet.CreateRow(rowIndex).CreateCell(columnIndex).SetCellValue(ch.Text);
                        sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = cellstyleHeader;
                    } else {
                        sheet.GetRow(rowIndex).CreateCell(columnIndex).SetCellValue(ch.Text);
                        sheet.GetRow(rowIndex).GetCell(columnIndex).CellStyle = cellstyleHeader;
                    }
                    columnIndex++;
                }
                rowIndex++;

                for (int k = 0; k < rowNum; k++)
                {
                    sheet.CreateRow(rowIndex).CreateCell(0).SetCellValue(listView.Items[k].SubItems[0].Text);
                    sheet.GetRow(rowIndex).GetCell(0).CellStyle = cellstyleBody;
                    for (int j = 1; j < columnNum; j++)
                    {
                        columnIndex++;
                        // Every body cell except the first gets a trailing tab added to its text.
                        sheet.GetRow(rowIndex).CreateCell(j).SetCellValue(listView.Items[k].SubItems[j].Text + "\t");
                        sheet.GetRow(rowIndex).GetCell(j).CellStyle = cellstyleBody;
                    }
                    rowIndex++;
                }
                // 寫入檔案
                MemoryStream ms = new MemoryStream();
                workbook.Write(ms);
                var buf = ms.ToArray();
                using (FileStream fs = new FileStream(strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    fs.Write(buf, 0, buf.Length);
                    fs.Flush();
                }
                MessageBox.Show(form, ReadXMLAlert.Read(form.Name + "_Export_Excel_Success", form), ReadXMLAlert.Read("MessageboxTitle", form), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region ListView 列排序
        /// <summary>
        /// ListView 列排序
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again flips its direction; clicking another column makes
            // it the sort column in ascending order.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // 顛倒現時的排序方向
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // 設置行序排列為默認升序
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // 進行自定義排序實例化
            listView1.Sort();
        }
        #endregion

        #region Print

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The button stays disabled during the save dialog and PDF build, and both the cancel
            // path and the success path enable it again.
            btnPrint.Enabled = false; // 防連點

            SaveFileDialog save = new SaveFileDialog();
            save.DefaultExt = "pdf";
            save.Filter = "PDF Files (*.pdf)|*.pdf";
            save.FileName = "MarkedReportV10";
            if (save.ShowDialog() != DialogResult.OK)
            {
                btnPrint.Enabled = true; // 防連點
                return;
            }

            string filePath = save.FileName;
            DoPrint(filePath);
            // Opens the finished PDF with function.OpenFile before showing the success message.
            function.OpenFile(filePath);
            MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV10_ExportPDF_Marked_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            btnPrint.Enabled = true; // 防連點
        }

        private void DoPrint(string filePath)
        {
            // Builds an A4 report from the database, not from the list on screen, using the same
            // race, loft and feed filters and MarkTime order as loadListView.
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                Document doc = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                doc.Open();

                // Query
                string strSql = "";
                strSql = "SELECT T1.*,(SELECT COUNT(*) FROM Markeds T2 WHERE T1.LoftNo = T2.LoftNo AND T1.MarkTime >= T2.MarkTime) AS RankNo,";
                strSql += " b.ColorName FROM Markeds T1 LEFT JOIN Colors b ON b.colorcode = T1.ColorCode WHERE T1.RaceCode = '" + SqlEscape(Race_MarkedParamsV10.RaceCode) + "'";
                strSql += " AND T1.LiberCode = '" + SqlEscape(Race_MarkedParamsV10.LiberCode) + "' AND T1.LiberDate = '" + SqlEscape(Race_MarkedParamsV10.LiberDate) + "'";
                strSql += " AND T1.LoftNo = '" + SqlEscape(tmpLoftNo) + "'";
                if (!string.IsNullOrEmpty(tmpFeed))
                {
                    strSql += " AND T1.Feed = '" + SqlEscape(tmpFeed) + "'";
                }
                strSql += " ORDER BY T1.MarkTime";
                DataTable dtMarked = new DataTable();
                dtMarked = cnndb.GetSQLiteDataTable(strSql);

                // With no rows, the document gets only a blank paragraph, so the file is still a
                // valid, nearly empty PDF.
                if (dtMarked.Rows.Count > 0)
                {
                    // Init & Set PDF_Params
                    function.PDF_Params PDFParams = new function.PDF_Params("BASKETING LIST", dtMarked.Rows.Count)
                    {
                        Signature = new[] { lblSignature.Text, lblCompetitor.Text, lblCommission.Text },
                        SignatureTable = new[] { 160f, 160f, 130f },
                        RaceParams = new Dictionary<string, object>
                        {
                            {lblClubNo.Text, Race_MarkedParamsV10.ClubNo},
                            {lblClubName.Text, sysClubName},
                            {lblLoft.Text.Replace(":", ""), tmpLoftNo},
                            {label1.Text.Replace(":", ""), lblMarkNum.Text},
                            {"UTC", (Convert.ToInt16(Race_MarkedParamsV10.MarkDeviceTimeZone)/60.0).ToString("+0.##;-0.##;+0")}
                        },
                        ListViewTitle = new[] { "", columnHead1.Text, lblEring.Text, columnHead2.Text, columnHead3.Text, columnHeader4.Text },
                        ListViewTable = new[] { 0f, 8f, 5f, 2f, 8f, 2.5f }
                    };
                    // The feed appears in the header only when the report is filtered by feed.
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

                        // Each page covers PageSize rows starting at (j - 1) × PageSize; e.g. with
                        // a PageSize of 30 and 45 rows, page 2 covers rows 30–44 and skips indexes
                        // 45–59 because of the rowCount check.
                        int firstRowNumber = (j - 1) * PDFParams.PageSize;
                        int rowCount = Math.Min(firstRowNumber + PDFParams.PageSize, dtMarked.Rows.Count);
                        for (int i = firstRowNumber; i < firstRowNumber + PDFParams.PageSize; i++)
                        {
                            if (i >= rowCount) continue; // 跳過超出 dtMarked 範圍的項目
                            // Mark times get the same device time-zone shift in minutes as in
                            // loadListView, so the report and the screen show the same time.
                            PDFParams.ListViewData = new[] {
                                "",
                                dtMarked.Rows[i]["PRingNo"].ToString(),
                                dtMarked.Rows[i]["RingNo"].ToString(),
                                dtMarked.Rows[i]["Sex"].ToString(),
                                Convert.ToDateTime(dtMarked.Rows[i]["MarkTime"].ToString()).AddMinutes(Convert.ToInt16(Race_MarkedParamsV10.MarkDeviceTimeZone)).ToString("yyyy/MM/dd HH:mm:ss.fff"),
                                dtMarked.Rows[i]["NOM"].ToString()
                            };
                            function.DrawDataRow(doc, writer, i, ListViewTable, PDFParams);
                        }
                        doc.Add(ListViewTable);
                        Application.DoEvents();
                        // The footer reads race code, a dash, the loft, then the page as "2/3"
                        // style page of total.
                        function.DrawPageFooter(doc, writer, Race_MarkedParamsV10.RaceCode + "-" + tmpLoftNo + " | " + j.ToString() + "/" + PDFParams.PageTotal.ToString());
                    }
                    doc.Add(new Paragraph("\n"));
                    function.DrawSignatureSection(doc, writer, PDFParams);
                }
                else
                {
                    doc.Add(new Paragraph("\n"));
                }
                doc.Close();
            }
        }
        #endregion

        private void port_whenGetNew_V10()
        {
            // Runs once for each device message: echoes the raw JSON to txtResult, resets the
            // watchdog count, then either goes to error handling or stores the data and moves the
            // exchange on.
            V10_.WhenGetNew _dg = () =>
            {
                tCountV10 = 0;
                txtResult.AppendText(_DeviceV10.buff + "\r\n");
                JObject r = JObject.Parse(_DeviceV10.buff);
                string method = (string)r["method"];
                JToken result = r["params"];
                // A failed result ends the exchange in DeviceV10_Result_result, which closes the
                // device and shows a message, so neither switch below runs.
                if (function.ResultFail(r))
                {
                    DeviceV10_Result_result(method, (string)r["result"]);
                    return;
                }
                switch (method)
                {
                    case "DevInfoGet10":
                        _DeviceV10Info = result.ToObject<V10_.DeviceV10.DevInfoGet10_Params>();
                        break;
                    case "MarkRecords10":
                    case "MarkedRecords10":
                        // Each record message with params is kept as raw JSON in lsbPigeon for
                        // DownloadMarked; a message without params marks the end of the list and
                        // sets the progress range to the number of records gathered.
                        if (result != null)
                        {
                            lsbPigeon.Items.Add(_DeviceV10.buff);
                        }
                        else
                        {
                            progressBar1.Minimum = 0;
                            progressBar1.Maximum = lsbPigeon.Items.Count;
                        }
                        break;
                }
                // The next step is picked from the device's success flag rather than from the
                // message name, and is scheduled with a short delay through
                // function.ExecuteDelayed instead of being called inside this handler.
                switch (_DeviceV10.method_Success)
                {
                    case V10_.DeviceV10.Method.Method_DevInfoGet:
                        function.ExecuteDelayed(this, new Action(() => DevInfoV10_Confirm(_DeviceV10Info)), 10);
                        break;
                    case V10_.DeviceV10.Method.Method_MarkedRecords:
                        // The watchdog stops before the database work so a long insert run can't
                        // time out the device.
                        timer10.Enabled = false;
                        function.ExecuteDelayed(this, new Action(() => DownloadMarked()), 10);
                        break;
                }
            };
            try
            {
                // The handler runs on the UI thread through Invoke because it touches controls;
                // any exception raised during the Invoke is caught and discarded.
                if (this.InvokeRequired) this.Invoke(_dg);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// True from the device request until ReceivingLock(false); FormClosing reads it to decide
        /// whether the device must be closed.
        /// </summary>
        public bool IsReceiving = false;
        /// <summary>
        /// 請求等地鴿資
        /// </summary>
        private void Req_DevInfoGet10()
        {
            ReceivingLock(true);
            _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
            string protocol;
            // If the request can't be sent, the UI is unlocked at once and the watchdog is never
            // started.
            if (!_DeviceV10.V10_DevInfoGet(sysClockCOM, true, out protocol, true)) {
                ReceivingLock(false);
                return;
            }
            txtProtocol.AppendText(protocol + "\r\n");
            timer10.Enabled = true;
        }

        /// <summary>
        /// 確認是否是屬於本會鴿資
        /// </summary>
        /// <param name="devInfo"></param>
        private void DevInfoV10_Confirm(V10_.DeviceV10.DevInfoGet10_Params devInfo)
        {
            // The watchdog stops here; Req_MarkedRecords10 starts it again for the next request.
            timer10.Enabled = false;

            // 從轉盤回傳資料中比對本會與公鴿舍資訊
            if (devInfo.Sysid != sysClubNo || devInfo.LoftNo != tmpLoftNo || !function.IsExists_Loft(devInfo.LoftNo)) {
                DeviceV10Close();

                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV10_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            //請求遙控器閉合數據
            Req_MarkedRecords10();
        }

        /// <summary>
        /// 請求全部入鴿資料
        /// </summary>
        private void Req_MarkedRecords10()
        {
            // Clears records left from an earlier download so DownloadMarked handles only this
            // reply.
            lsbPigeon.Items.Clear();
            txtProtocol.AppendText(_DeviceV10.V10_MarkedRecords(sysClockCOM, false, Race_MarkedParamsV10.RaceCode, "0", "9999") + "\r\n");
            timer10.Enabled = true;
        }

        /// <summary>
        /// 裝置關閉
        /// </summary>
        private void DeviceV10Close()
        {
            // Every path that ends an exchange comes through here or calls ReceivingLock(false),
            // so the UI is always unlocked afterwards.
            _DeviceV10.DisconnectDevice(false);
            ReceivingLock(false);
        }

        /// <summary>
        /// 通訊過程禁止操作UI
        /// </summary>
        private void ReceivingLock(bool isLocked)
        {
            IsReceiving = isLocked;
            // Unlocking also stops the watchdog, resets its count and clears the wait cursor set
            // by timer1_Tick.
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
        /// 下載雛鴿閉合資料
        /// </summary>
        private void DownloadMarked()
        {
            try
            {
                progressBar1.Visible = true;
                // 讀取每筆記錄
                for (int i = 0; i < lsbPigeon.Items.Count; i++)
                {
                    //下載dgPigeons進度條設置
                    progressBar1.Value = i;
                    // Each stored line is the whole reply JSON, so it is deserialized as
                    // MarkRecords10 and only its params are used.
                    V10_.DeviceV10.MarkRecords10_Params MarkRecords10Data = JsonConvert.DeserializeObject<V10_.DeviceV10.MarkRecords10>(lsbPigeon.Items[i].ToString()).@params;
                    #region 寫入當前Markeds
                    Dictionary<string, object> paramsData = new Dictionary<string, object>
                    {
                        {"Sysid", MarkRecords10Data.Sysid},
                        {"LoftNo", MarkRecords10Data.LoftNo},
                        {"PRingNo", MarkRecords10Data.PRingNo},
                        {"RingNo", MarkRecords10Data.RingNo},
                        {"UID", MarkRecords10Data.UID},
                        {"LiberCode", Race_MarkedParamsV10.LiberCode},
                        {"LiberDate", Race_MarkedParamsV10.LiberDate},
                        {"RaceCode", Race_MarkedParamsV10.RaceCode},
                        {"MarkTime", MarkRecords10Data.MarkTime},
                        {"SID", (DateTime.Now.ToString() + i.ToString()).ToMD5()},

                        {"Sex", MarkRecords10Data.Sex},
                        {"ColorCode", MarkRecords10Data.ColorCode},
                        {"Random", MarkRecords10Data.Random},
                        {"NOM", MarkRecords10Data.NOM},
                        {"RegNumber", ""},
                        {"LoftName", MarkRecords10Data.LoftName},
                        {"Feed", MarkRecords10Data.Feed}
                    };
                    // Adds "@" to each key so the names match the placeholders built in secondPart
                    // below.
                    Dictionary<string, object> paramsStr = paramsData
                        .ToDictionary(item => "@" + item.Key, item => item.Value);
                    // A record counts as a duplicate when Sysid, loft, PRingNo and race code
                    // match; it matches on tmpLoftNo, which DevInfoV10_Confirm made sure equals
                    // the device's loft.
                    string strSql = "SELECT * FROM Markeds WHERE Sysid = '" + SqlEscape(paramsData["Sysid"]?.ToString()) + "' AND LoftNo = '" + SqlEscape(tmpLoftNo) + "' AND PRingNo = '" + SqlEscape(paramsData["PRingNo"].ToString()) + "' AND RaceCode = '" + SqlEscape(Race_MarkedParamsV10.RaceCode) + "' LIMIT 1";
                    DataTable dtMarked = new DataTable();
                    dtMarked = cnndb.GetSQLiteDataTable(strSql);
                    // Only new records are inserted; existing ones are left unchanged and are not
                    // updated from the device.
                    if (dtMarked.Rows.Count == 0)
                    {
                        string firstPart = string.Join(", ", paramsData.Keys);
                        string secondPart = string.Join(", ", paramsData.Keys.Select(key => "@" + key));
                        // BuildDate is filled by SQLite with the local time when the row is
                        // inserted.
                        string strSql2 = "Insert Into Markeds (" + firstPart + ", BuildDate) Values (" + secondPart + ", strftime('%Y/%m/%d %H:%M:%S','now','localtime'))";
                        cnndb.SQLiteInsertUpdateDelete_1(strSql2, paramsStr);
                        // Passes the table and the new row's SID to sub.AddTask, only for rows
                        // that were actually inserted.
                        sub.AddTask("Insert", "Markeds", paramsData["SID"].ToString());
                    }

                    // Processes pending UI messages on rows 0, 10, 20 and so on, so the progress
                    // bar repaints during long downloads.
                    if (i % 10 == 0) Application.DoEvents(); // 每10筆處理執行一次
                    #endregion
                }
                Application.DoEvents();
            }
            finally
            {
                // The finally block unlocks the UI and reloads the list even if deserializing or
                // inserting a record throws partway through.
                progressBar1.Visible = false;
                ReceivingLock(false);
                Application.DoEvents();
                loadListView();
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the tick runs and started again only while the limit
            // isn't passed, so ticks can't pile up.
            timer10.Enabled = false;
            if (tCountV10 <= V10_.DeviceV10.tCountMax)
            {
                tCountV10++;
                // Sets the wait cursor on each tick while a reply is pending; ReceivingLock(false)
                // clears it.
                if (this.Cursor != Cursors.WaitCursor) this.Cursor = Cursors.WaitCursor;
                timer10.Enabled = true;
            }
            else
            {
                // After more than tCountMax ticks with no device reply, the exchange is dropped
                // and the user is told the device is not connected.
                tCountV10 = 0;

                DeviceV10Close();

                MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV10_V10Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// 裝置回傳錯誤處理
        /// </summary>
        /// <param name="Method"></param>
        /// <param name="Result"></param>
        private void DeviceV10_Result_result(string Method, string Result)
        {
            timer10.Enabled = false;
            DeviceV10Close();
            string supportV10 = "V10.1.0.0";
            // Result codes 1 to 5 each show a message, and 4 and 5 share one; any other code shows
            // nothing, but the device is still closed above.
            switch (Result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV10_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV10_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "3":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV10_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmDownloadMarkedV10_Support_Version", this), supportV10), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                case "4":
                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmDownloadMarkedV10_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
            }
        }

        private void frmDownloadMarkedV10_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A transfer in progress is stopped so the port isn't left open after the form closes.
            if (IsReceiving) DeviceV10Close();

            // 恢復鴿活動列表同步
            frmRace f8 = (frmRace)Owner;
            f8.startSync();
        }

        /// <summary>
        /// One property for each Markeds column that DownloadMarked writes, with the same names as
        /// the keys in its paramsData.
        /// </summary>
        public class Marked_Params
        {
            public string Sysid { get; set; }
            public string LoftNo { get; set; }
            public string PRingNo { get; set; }
            public string RingNo { get; set; }
            public string UID { get; set; }
            public string LiberCode { get; set; }
            public string LiberDate { get; set; }
            public string RaceCode { get; set; }
            public string MarkTime { get; set; }
            public string SID { get; set; }
            public string Sex { get; set; }
            public string ColorCode { get; set; }
            public string Random { get; set; }
            public string NOM { get; set; }
            public string RegNumber { get; set; }
            public string LoftName { get; set; }
            public string Feed { get; set; }

            /// <summary>
            /// Gives each field name a length limit: 45 for Sex, ColorCode, NOM, RegNumber and
            /// Feed, and 50 for every other field.
            /// </summary>
            public static readonly Dictionary<string, int> V10LengthRules = new Dictionary<string, int>
            {
                {"Sysid", 50},
                {"LoftNo", 50},
                {"PRingNo", 50},
                {"RingNo", 50},
                {"UID", 50},
                {"LiberCode", 50},
                {"LiberDate", 50},
                {"RaceCode", 50},
                {"MarkTime", 50},
                {"SID", 50},
                {"Sex", 45},
                {"ColorCode", 45},
                {"Random", 50},
                {"NOM", 45},
                {"RegNumber", 45},
                {"LoftName", 50},
                {"Feed", 45}
            };
        }
    }
}
