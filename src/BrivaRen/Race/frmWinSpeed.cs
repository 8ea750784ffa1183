/*
 * Lets the user pick a date range and export the race results within it as a fixed-width text file
 * with a .d00 extension. The export button opens a save dialog, and DoExportD00 then queries the
 * races in range, the distinct lofts of each race, each loft's results and its earliest mark time.
 * It writes one line per record type. Each race gives a date line, and each loft with results
 * gives a header line, an optional start-time line, one line per result and a blank line. DoExport
 * separately copies a ListView's headers and rows into an Excel workbook through NPOI.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using Newtonsoft.Json.Linq;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

namespace BrivaRen.Race
{
    /// <summary>
    /// フォームクラス
    /// </summary>
    public class frmWinSpeed : System.Windows.Forms.Form
    {

        //メンバ変数
        private DateTimePicker dtpStartDate;
        private Label lblRaceRange;
        private Label label2;
        private DateTimePicker dtpEndDate;
        private Button btnD00;
        private Button btnClose;
        /// <summary>
        /// Container for designer components; InitializeComponent never assigns it, so Dispose
        /// skips it while it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //メソッド

        /// <summary>
        /// コンストラクタ:コンポーネント初期化を実行する
        /// </summary>
        public frmWinSpeed()
        {
            // Windows フォーム デザイナ サポートの呼び出し
            InitializeComponent();
        }
        private void btnD00_Click(object sender, EventArgs e)
        {
            // DefaultExt adds .d00 when the user types a name without an extension.
            SaveFileDialog csv = new SaveFileDialog();
            csv.DefaultExt = "d00";
            csv.Filter = "D00 Document(*.d00)|*.d00";
            if (csv.ShowDialog() == DialogResult.OK)
            {
                // Export runs only on OK; cancelling writes nothing.
                DoExportD00(csv.FileName);
            }
        }

        //D00書き出し
        private void DoExportD00(string strFileName)
        {
            string FileName;
            FileName = strFileName;

            // The false argument means an existing file at this path is overwritten, not appended
            // to.
            StreamWriter sw = new StreamWriter(FileName, false);

            // Both bounds are inclusive and compared as text, so a race matches by date only when
            // LiberDate is stored in the same zero-padded yyyy/MM/dd form.
            string str = "Select * From Races where 1=1 and LiberDate >= '" + DateTime.Parse(dtpStartDate.Text).ToString("yyyy/MM/dd") + "' and LiberDate <= '" + DateTime.Parse(dtpEndDate.Text).ToString("yyyy/MM/dd") + "'";

            DataTable dtRaces = new DataTable();
            dtRaces = cnndb.GetSQLiteDataTable(str);

            // With no races in range, the file is still created empty and the success message is
            // still shown.
            if (dtRaces.Rows.Count > 0)
            {
                for (int i = 0; i < dtRaces.Rows.Count; i++)
                {
                    //Liber書き出し
                    string strLoft = "Select LoftNo From Results where RaceCode = '" + dtRaces.Rows[i]["RaceCode"].ToString().Replace("'", "''") + "' Group by LoftNo Order by LoftNo";
                    // Grouping by LoftNo gives each loft once, in ascending order, so each loft
                    // gets one block per race.
                    DataTable dtLoft = new DataTable();
                    dtLoft = cnndb.GetSQLiteDataTable(strLoft);

                    // Appending midnight lets a date-only value parse. The next line writes "0"
                    // followed by two-digit day, two-digit month and the last two digits of the
                    // year.
                    DateTime LiberDate = Convert.ToDateTime(dtRaces.Rows[i]["LiberDate"].ToString() + " 0:00:00");

                    //02登録データ
                    sw.WriteLine("0"+ LiberDate.Day.ToString().PadLeft(2, '0') + LiberDate.Month.ToString().PadLeft(2, '0') + LiberDate.Year.ToString().Substring(2,2));

                    if (dtLoft.Rows.Count > 0)
                    {
                        for (int loft = 0; loft < dtLoft.Rows.Count; loft++)
                        {
                            //03
                            string strResult = "Select * From Results where RaceCode = '" + dtRaces.Rows[i]["RaceCode"].ToString().Replace("'", "''") + "' and LoftNo = '" + dtLoft.Rows[loft]["LoftNo"].ToString().Replace("'", "''") + "'";
                            DataTable dtResult = new DataTable();
                            dtResult = cnndb.GetSQLiteDataTable(strResult);
                            // A loft with no results writes no block. The header line is
                            // "1000000", the result count padded to three digits (7 becomes
                            // "007"), the loft number right-padded with spaces to 20, LiberCode, a
                            // space, month/day, a space, the race code padded to 9, and a constant
                            // suffix.
                            if (dtResult.Rows.Count > 0)
                            {
                                //03登録データ
                                sw.WriteLine("1000000" + dtResult.Rows.Count.ToString().PadLeft(3,'0') + dtResult.Rows[0]["LoftNo"].ToString().PadRight(20,' ') + dtRaces.Rows[i]["LiberCode"]?.ToString() +" " + LiberDate.Month.ToString().PadLeft(2, '0')  + "/" + LiberDate.Day.ToString().PadLeft(2, '0') + " " + dtRaces.Rows[i]["RaceCode"].ToString().PadRight(9,' ') + "1-1.55.6-3.34-1.5");

                                //04スタート時間登録部
                                string strMark = "Select * From Markeds where 1=1 and Sysid = '" + dtRaces.Rows[i]["Sysid"].ToString().Replace("'", "''") + "' and LoftNo = '" + dtResult.Rows[0]["LoftNo"].ToString().Replace("'", "''") + "' and RaceCode = '" + dtRaces.Rows[i]["RaceCode"].ToString().Replace("'", "''") + "' Order by MarkTime LIMIT 1";
                                DataTable dtMark = new DataTable();
                                dtMark = cnndb.GetSQLiteDataTable(strMark);
                                // The LIMIT 1 query sorted by MarkTime picks the earliest mark for
                                // this race, Sysid and loft. Without one, the "2" start-time line
                                // is left out. Otherwise the line is "20000000", then day, month,
                                // hour, minute and second as two digits each, then 16 zeros.
                                if (dtMark.Rows.Count > 0)
                                {
                                    DateTime MarkTime = Convert.ToDateTime(dtMark.Rows[0]["MarkTime"].ToString());
                                    //04登録データ
                                    sw.WriteLine("20000000" + MarkTime.Day.ToString().PadLeft(2, '0') + MarkTime.Month.ToString().PadLeft(2, '0') + MarkTime.Hour.ToString().PadLeft(2, '0') + MarkTime.Minute.ToString().PadLeft(2, '0') + MarkTime.Second.ToString().PadLeft(2, '0') + "0000000000000000");
                                }

                                // Each result line is "3000000" plus the ring number with '-' and
                                // '_' removed and right-padded with '0' to 14 characters
                                // ("12-345_6" becomes "12345600000000"; longer numbers stay
                                // whole). Then come Sex, "001", the arrival as day, month, hour,
                                // minute and second, 28 zeros and ColorCode.
                                for (int res = 0; res < dtResult.Rows.Count; res++)
                                {
                                    //05
                                    DateTime Arrival = Convert.ToDateTime(dtResult.Rows[res]["Arrival"].ToString());
                                    sw.WriteLine("3000000" + dtResult.Rows[res]["PRingNo"].ToString().Replace("-","").Replace("_","").PadRight(14, '0') + dtResult.Rows[res]["Sex"].ToString() + "001" + Arrival.Day.ToString().PadLeft(2, '0') + Arrival.Month.ToString().PadLeft(2, '0') + Arrival.Hour.ToString().PadLeft(2, '0') + Arrival.Minute.ToString().PadLeft(2, '0') + Arrival.Second.ToString().PadLeft(2, '0') + "0000000000000000000000000000" + dtResult.Rows[res]["ColorCode"].ToString());
                                }
                                // The blank line separates one loft's block from the next.
                                sw.WriteLine("");
                            }
                        }
                    }
                }
            }
            // Closing flushes the writer before the success message appears; the message texts are
            // looked up by key through ReadXMLAlert.
            sw.Close();
            MessageBox.Show(this, ReadXMLAlert.Read("frmWinSpeed_Success",this), ReadXMLAlert.Read("MessageboxTitle",this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 入線者データをExcelへ書き出す
        /// </summary>
        private void DoExport(ListView listView, string strFileName)
        {
            int iRow = listView.Items.Count;
            // The column count comes from the first item only, so every later item needs at least
            // that many subitems or the index at the inner loop throws.
            int iCol = iRow > 0 ? listView.Items[0].SubItems.Count : 0;
            int iRowNum = 0;
            int iColNum = 0;

            // An empty list or empty path returns before any file is created.
            if (iRow == 0 || string.IsNullOrEmpty(strFileName)) { return; }

            if (iRow > 0)
            {

                // HSSFWorkbook produces the binary .xls format.
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet1 = workbook.CreateSheet("sheet");

                // The header style uses white Arial text on a solid royal-blue fill, left-aligned,
                // vertically centred and with thin borders.
                ICellStyle cs1 = workbook.CreateCellStyle();
                IFont f1 = workbook.CreateFont();
                //水平具合
                cs1.Alignment = HorizontalAlignment.Left;        //左寄せ
                cs1.VerticalAlignment = VerticalAlignment.Center;  //上下中央
                //フォント
                f1.FontName = "Arial";
                //色
                f1.Color = NPOI.HSSF.Util.HSSFColor.White.Index;
                //罫線関係
                cs1.BorderTop = BorderStyle.Thin;                     //上線
                cs1.BorderLeft = BorderStyle.Thin;                     //左線
                cs1.BorderRight = BorderStyle.Thin;                     //右線
                cs1.BorderBottom = BorderStyle.Thin;                     //下線
                cs1.FillForegroundColor = NPOI.HSSF.Util.HSSFColor.RoyalBlue.Index;
                cs1.FillPattern = FillPattern.SolidForeground;

                cs1.SetFont(f1);

                //Style設定
                ICellStyle cs2 = workbook.CreateCellStyle();
                // The body style has the same alignment, font and borders as the header but no
                // fill.
                IFont f2 = workbook.CreateFont();
                //水平具合
                cs2.Alignment = HorizontalAlignment.Left;        //左寄せ
                cs2.VerticalAlignment = VerticalAlignment.Center;  //上下中央
                //フォント
                f2.FontName = "Arial";
                //罫線関係
                cs2.BorderTop = BorderStyle.Thin;                     //上線
                cs2.BorderLeft = BorderStyle.Thin;                     //左線
                cs2.BorderRight = BorderStyle.Thin;                     //右線
                cs2.BorderBottom = BorderStyle.Thin;                     //下線

                cs2.SetFont(f2);

                //行作成　ヘッダー部書き込み
                sheet1.CreateRow(0);

                // The first header cell creates row 0, and later headers add cells to that same
                // row in column order.
                foreach (ColumnHeader field in listView.Columns)
                {
                    //文字列列を追記
                    if (iColNum == 0)
                    {
                        sheet1.CreateRow(iRowNum).CreateCell(iColNum).SetCellValue(field.Text);
                        sheet1.GetRow(iRowNum).GetCell(iColNum).CellStyle = cs1;
                    }
                    else
                    {
                        sheet1.GetRow(iRowNum).CreateCell(iColNum).SetCellValue(field.Text);
                        sheet1.GetRow(iRowNum).GetCell(iColNum).CellStyle = cs1;
                    }
                    iColNum = iColNum + 1;
                }
                iRowNum = iRowNum + 1;

                //データ書き込み
                for (int i = 0; i < iRow; i++)
                {
                    // Each item becomes one sheet row, starting below the header row.
                    sheet1.CreateRow(iRowNum).CreateCell(0).SetCellValue(listView.Items[i].SubItems[0].Text);
                    sheet1.GetRow(iRowNum).GetCell(0).CellStyle = cs2;

                    for (int j = 1; j < iCol; j++)
                    {
                        iColNum = iColNum + 1;
                        // Cells after the first get a trailing tab appended to their text.
                        sheet1.GetRow(iRowNum).CreateCell(j).SetCellValue(listView.Items[i].SubItems[j].Text + "\t");
                        sheet1.GetRow(iRowNum).GetCell(j).CellStyle = cs2;
                    }
                    iRowNum = iRowNum + 1;
                }
                // The workbook is serialised to memory first and the bytes are then written in one
                // call; FileMode.Create replaces any existing file.
                using (var exportData = new MemoryStream())
                {
                    workbook.Write(exportData);

                    //保存場所
                    byte[] data = exportData.ToArray();
                    using (FileStream file = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        file.Write(data, 0, data.Length);
                        file.Flush();
                    }
                }
            }
        }

        //Close処理
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmWinSpeed_Load(object sender, EventArgs e)
        {
            // After the language is loaded, both pickers are set to today, so the default range
            // covers a single day.
            MultiLanguage.LoadLanguage(this);
            dtpStartDate.Value = DateTime.Now;
            dtpEndDate.Value = DateTime.Now;
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only during explicit disposal, then lets the base
            // form release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size dialog, which cannot be maximised or minimised. It wires the
        /// export button to btnD00_Click, the close button to button1_Click and the Load event to
        /// frmWinSpeed_Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWinSpeed));
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblRaceRange = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.btnD00 = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.CustomFormat = "yyyy/MM/dd";
            this.dtpStartDate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStartDate.Location = new System.Drawing.Point(128, 35);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(131, 25);
            this.dtpStartDate.TabIndex = 7;
            this.dtpStartDate.Value = new System.DateTime(2021, 9, 9, 0, 0, 0, 0);
            // 
            // lblRaceRange
            // 
            this.lblRaceRange.AutoSize = true;
            this.lblRaceRange.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceRange.Location = new System.Drawing.Point(22, 39);
            this.lblRaceRange.Name = "lblRaceRange";
            this.lblRaceRange.Size = new System.Drawing.Size(98, 17);
            this.lblRaceRange.TabIndex = 8;
            this.lblRaceRange.Text = "Races Range";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(274, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 17);
            this.label2.TabIndex = 9;
            this.label2.Text = "~";
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.CustomFormat = "yyyy/MM/dd";
            this.dtpEndDate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEndDate.Location = new System.Drawing.Point(304, 35);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(147, 25);
            this.dtpEndDate.TabIndex = 10;
            this.dtpEndDate.Value = new System.DateTime(2021, 9, 9, 0, 0, 0, 0);
            // 
            // btnD00
            // 
            this.btnD00.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnD00.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnD00.Location = new System.Drawing.Point(200, 83);
            this.btnD00.Name = "btnD00";
            this.btnD00.Size = new System.Drawing.Size(147, 36);
            this.btnD00.TabIndex = 25;
            this.btnD00.Text = "Export .D00";
            this.btnD00.UseVisualStyleBackColor = true;
            this.btnD00.Click += new System.EventHandler(this.btnD00_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(353, 83);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(98, 36);
            this.btnClose.TabIndex = 26;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.button1_Click);
            // 
            // frmWinSpeed
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(495, 131);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnD00);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblRaceRange);
            this.Controls.Add(this.dtpStartDate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWinSpeed";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export D00";
            this.Load += new System.EventHandler(this.frmWinSpeed_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
