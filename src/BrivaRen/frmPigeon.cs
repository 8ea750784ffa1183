/*
 * Shows the pigeon records kept in the local SQLite database and lets the user add, edit, delete,
 * match, export and import them. It also moves pigeon lists between the database and a clock
 * device in three modes: V8 opens dialogs directly, while V9 and V10 talk to the device first.
 * Load and Shown read the single Sys row, create the V9 or V10 device object and lay out the
 * controls for the clock mode, session mode and loft rule. A device transfer runs in steps: a
 * button stores a TransferPigeon request, Req_DevInfoGet9 or Req_DevInfoGet10 asks the device for
 * its info and starts a timeout timer, and the reply arrives through Invoke as JSON. The Confirm
 * methods then check the club and loft and open the upload or download dialog. stopSync and
 * startSync wrap each operation: they pause the main window's sync timers and navigation and lock
 * this form's device buttons.
 */
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BrivaRen.Pigeon;

namespace BrivaRen
{
    /// <summary>
    /// Pigeon list window; the frmMain passed to the constructor is the window whose sync timers,
    /// navigation buttons and status label stopSync and startSync switch off and on.
    /// </summary>
    public class frmPigeon : Form
    {
        /// <summary>
        /// Comparer installed as listView1.ListViewItemSorter in the constructor;
        /// listView1_ColumnClick changes its SortColumn and Order and then calls Sort.
        /// </summary>
        ListViewColumnSorter lvwColumnSorter;
        //Main
        private frmMain frmM;

        /// <summary>
        /// Win32 import that returns the id of the thread that created hWnd and writes the owning
        /// process id to lpdwProcessId.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        /// <summary>
        /// Create Transfer Request
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="itemLoft"></param>
        /// <param name="UploadError"></param>
        /// <param name="DownloadError"></param>
        /// <param name="DownloadData"></param>
        private void V9_SetTransferRequest(TransferMode mode, string itemLoft = "", int UploadError = 0, int DownloadError = 0, string DownloadData = "")
        {
            // Replaces the whole V9 request, so error counts and text from an earlier transfer
            // never carry over; DevInfoV9_Confirm later reads Mode and itemLoftNo, and
            // UploadPigeonV9 and DownloadPigeonV9 read the counts after their dialogs close.
            _TransferPigeonV9 = new TransferPigeon()
            {
                Mode = mode
                ,itemLoftNo = itemLoft
                ,UploadErrorCount = UploadError
                ,DownloadErrorCount = DownloadError
                ,DownloadErrorText = DownloadData
            };
        }
        /// <summary>
        /// Create Transfer Request
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="itemLoft"></param>
        /// <param name="UploadError"></param>
        private void V10_SetTransferRequest(TransferMode mode, string itemLoft = "", int UploadError = 0)
        {
            // The V10 request carries no download error fields; DevInfoV10_Confirm reads Mode and
            // itemLoftNo, and UploadPigeonV10 reads UploadErrorCount after its dialog.
            _TransferPigeonV10 = new TransferPigeon()
            {
                Mode = mode
                , itemLoftNo = itemLoft
                , UploadErrorCount = UploadError
                
            };
        }

        //V9
        public readonly static int tCountMaxV9 = 6;     //Max Timeout bit.
        /// <summary>
        /// Created in frmPigeon_Load only when ClockMode is "V9"; the V9 request, reply and timeout
        /// paths are reached only from V9 switch cases, so they find it set.
        /// </summary>
        private V9_.DeviceV9 _DeviceV9;
        /// <summary>
        /// Filled from the params of a DevInfoGet9 reply in port_whenGetNew and passed to
        /// DevInfoV9_Confirm; Req_DevInfoGet9 resets it before each request so values from an
        /// earlier reply are not reused.
        /// </summary>
        private V9_.DeviceV9.DeviceInfo _DeviceV9Info = new V9_.DeviceV9.DeviceInfo();
        /// <summary>
        /// Current V9 transfer request; it stays null until a Download or Upload button press in V9
        /// mode calls V9_SetTransferRequest.
        /// </summary>
        public TransferPigeon _TransferPigeonV9;
        /// <summary>
        /// Number of timer9 ticks since the last V9 reply; each reply resets it to 0, and
        /// timer1_Tick gives up once it passes tCountMaxV9.
        /// </summary>
        public int tCountV9;

        //V10
        private V10_.DeviceV10 _DeviceV10;
        /// <summary>
        /// Device info deserialized from a DevInfoGet10 reply; Req_DevInfoGet10 replaces it with an
        /// empty instance before each request.
        /// </summary>
        private V10_.DeviceV10.DevInfoGet10_Params _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
        /// <summary>
        /// Current V10 transfer request, set by V10_SetTransferRequest and read by
        /// DevInfoV10_Confirm and UploadPigeonV10.
        /// </summary>
        public TransferPigeon _TransferPigeonV10;
        /// <summary>
        /// Number of timer10 ticks since the last V10 reply, reset by each reply and by
        /// ReceivingLock(false).
        /// </summary>
        public int tCountV10;

        //DB SYS
        private string sysClockCOM;
        private string sysReaderCOM;
        /// <summary>
        /// Clock mode string from Sys; "V8", "V9" and "V10" pick the device paths, and any other
        /// value takes the default layout branch with no device transfer.
        /// </summary>
        private string sysClockMode;
        private string sysAssociationCoide;
        /// <summary>
        /// Club id from Sys; it is compared with the club id the device reports, written as Sysid
        /// on every imported row, and passed to the server sync before an import.
        /// </summary>
        private string sysClubNo;
        /// <summary>
        /// Session mode from Sys; the value "Club" changes which buttons show, which import layout
        /// is accepted and whether a loft must be chosen before upload.
        /// </summary>
        private string sysSMode;
        private string sysUsername;
        /// <summary>
        /// Loft number from Sys; under the LOFT rule it filters both the list and the loft combo
        /// box, and it is also passed to the server sync on import.
        /// </summary>
        private string sysLoftNo;
        //Label
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnExcel;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnAdd;
        /// <summary>
        /// Column order here must match the SubItems order built in loadListView; loadData2 and the
        /// V8 match search address items by index (3 public ring, 7 e-ring, 10 assign date, 12
        /// UID).
        /// </summary>
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeadSex;
        private System.Windows.Forms.ColumnHeader columnHeadERing;
        private System.Windows.Forms.ColumnHeader columnHeadCreateDate;
        private System.Windows.Forms.ColumnHeader columnHeadAssignDate;
        private System.Windows.Forms.ColumnHeader columnHeadLastUpdate;
        private System.Windows.Forms.Label lblLoft;
        private System.Windows.Forms.ColumnHeader columnHeadLiftRingNumber;
        private System.Windows.Forms.ColumnHeader columnHeadColor;
        private System.Windows.Forms.ColumnHeader columnHeadLoft;
        private System.Windows.Forms.Button btnMatch;
        private System.Windows.Forms.Button btnDownloadPigeon;
        /// <summary>
        /// Shows the number of rows the last loadListView query returned.
        /// </summary>
        private System.Windows.Forms.Label lblTT;
        private System.Windows.Forms.Label lblCountLofts;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        /// <summary>
        /// Label and text box for the ring search; pressing Enter in the box runs
        /// txbPRingMatch_KeyDown.
        /// </summary>
        private System.Windows.Forms.Label lblPRingMatch;
        private System.Windows.Forms.TextBox txbPRingMatch;
        private System.Windows.Forms.Button btnUploadPigeon;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnImport;
        /// <summary>
        /// Shared progress bar for list loading, deletion and import; it is hidden again when each
        /// of these ends.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// Loft filter; each item is a ComboboxItem whose Value is the LoftNo, and the first item
        /// has an empty value that stands for all lofts.
        /// </summary>
        public System.Windows.Forms.ComboBox cbxLoft;
        /// <summary>
        /// Hidden text box that ShowtextBox1 reveals with a given text.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Export chooser opened by btnExcel; it holds the New Format, old nine-column, txt and
        /// close buttons.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_OldExcel;
        private System.Windows.Forms.Button btn_NewExcel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_ExportClose;
        private System.Windows.Forms.ColumnHeader columnHeadCode;
        private System.Windows.Forms.ColumnHeader columnHeadNOM;
        private System.Windows.Forms.Button btn_txt;
        private System.Windows.Forms.CheckBox cbxDD;
        /// <summary>
        /// Hidden log of raw device replies, appended to by both reply handlers.
        /// </summary>
        private System.Windows.Forms.TextBox txtResult;
        /// <summary>
        /// Hidden log of requests sent to the device.
        /// </summary>
        private System.Windows.Forms.TextBox txtProtocol;
        /// <summary>
        /// Reply timeout for V9; its Tick handler is timer1_Tick, and Load sets a 500 ms interval.
        /// </summary>
        private System.Windows.Forms.Timer timer9;
        /// <summary>
        /// Hidden label whose text begins the error shown when an exported longitude is rejected;
        /// lblLatitude does the same for latitude.
        /// </summary>
        private Label lblLongitude;
        private Label lblLatitude;
        /// <summary>
        /// Reply timeout for V10; its Tick handler is timer2_Tick, with a 500 ms interval set in
        /// Load.
        /// </summary>
        private System.Windows.Forms.Timer timer10;

        /// <summary>
        /// The two timers are created with this container, so Dispose releases them with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Takes the main window so that stopSync and startSync can pause and resume its sync while
        /// a dialog or device transfer runs.
        /// </summary>
        public frmPigeon(frmMain frm1)
        {
            // Must run before the sorter is assigned, because listView1 does not exist until
            // InitializeComponent creates it.
            InitializeComponent();
            lvwColumnSorter = new ListViewColumnSorter();
            listView1.ListViewItemSorter = lvwColumnSorter;
            frmM = frm1;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, for example
        /// A'B becomes A''B; null gives an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Load reads the settings and creates only the device object for the configured clock
        /// mode; V8 and other modes create none.
        /// </summary>
        private void frmPigeon_Load(object sender, EventArgs e)
        {
            // The switch below depends on sysClockMode, so the Sys row must be read first.
            loadSys();
            switch (sysClockMode)
            {
                case "V9":
                    _DeviceV9 = new V9_.DeviceV9();
                    // Removing the handler before adding it leaves exactly one subscription; on a
                    // freshly created object the removal does nothing.
                    _DeviceV9.whenGetNew -= new V9_.WhenGetNew(port_whenGetNew);
                    _DeviceV9.whenGetNew += new V9_.WhenGetNew(port_whenGetNew);
                    // With a 500 ms tick and tCountMaxV9 of 6, timer1_Tick re-arms for counts 0
                    // through 6 and gives up on the eighth tick, about 4 seconds without a reply.
                    timer9.Interval = 500;
                    break;
                case "V10":
                    _DeviceV10 = new V10_.DeviceV10();
                    _DeviceV10.whenGetNew -= new V10_.WhenGetNew(port_whenGetNew_V10);
                    _DeviceV10.whenGetNew += new V10_.WhenGetNew(port_whenGetNew_V10);
                    // The V10 timeout works the same way and gives up after
                    // V10_.DeviceV10.tCountMax + 2 ticks of 500 ms.
                    timer10.Interval = 500;
                    break;
            }
        }

        /// <summary>
        /// Shown applies translated texts, lays out the buttons for the current modes and then
        /// fills the list and the loft combo box.
        /// </summary>
        private void frmPigeon_Shown(object sender, EventArgs e)
        {
            // Loading the language can change button texts, so the buttons are resized and chained
            // again afterwards.
            MultiLanguage.LoadLanguage(this);
            function.ResizeButtons(new Button[] { btnAdd, btnEdit, btnDel, btnExcel, btnImport });
            // Each button is placed 5 pixels to the right of the previous one, in the order Add,
            // Edit, Del, Export, Import, and the match label follows Import.
            btnEdit.Location = new Point(btnAdd.Right + 5, btnEdit.Location.Y);
            btnDel.Location = new Point(btnEdit.Right + 5, btnDel.Location.Y);
            btnExcel.Location = new Point(btnDel.Right + 5, btnExcel.Location.Y);
            btnImport.Location = new Point(btnExcel.Right + 5, btnImport.Location.Y);
            lblPRingMatch.Location = new Point(btnImport.Right + 5, lblPRingMatch.Location.Y);
            // Shrinks the search box so its right edge ends 5 pixels before lblLoft. Example:
            // label right 700 and width 164 give 874; with lblLoft.Left at 860 the overflow is 14,
            // so the width becomes 145 and the box ends at 855.
            if (lblPRingMatch.Right + 10 + txbPRingMatch.Width > lblLoft.Location.X)
            {
                txbPRingMatch.Width = txbPRingMatch.Width - (lblPRingMatch.Right + 10 + txbPRingMatch.Width - lblLoft.Left) - 5;
            }
            txbPRingMatch.Location = new Point(lblPRingMatch.Right + 10, txbPRingMatch.Location.Y);
            function.ResizeColumns(listView1);

            // Every mode-specific control is hidden first; the switch below shows only those its
            // mode uses.
            lblPRingMatch.Visible = false;
            txbPRingMatch.Visible = false;
            btnMatch.Visible = false;
            btnDownloadPigeon.Visible = false;
            btnUploadPigeon.Visible = false;

            // Reads the Sys row again, so the layout uses the values stored at the time the form
            // is shown.
            loadSys();
            switch (sysClockMode)
            {
                // V8 and V10 share a layout. In Club mode only the two transfer buttons show,
                // stacked from btnMatch's top; otherwise the match controls show too and the
                // transfer buttons stack 10 pixels below btnMatch.
                case "V8":
                case "V10":
                    if (sysSMode.Equals("Club"))
                    {
                        btnDownloadPigeon.Visible = true;
                        btnDownloadPigeon.Location = new Point(btnDownloadPigeon.Location.X, btnMatch.Top);
                        btnUploadPigeon.Visible = true;
                        btnUploadPigeon.Location = new Point(btnUploadPigeon.Location.X, btnDownloadPigeon.Location.Y + btnDownloadPigeon.Height + 10);
                    }
                    else
                    {
                        lblPRingMatch.Visible = true;
                        txbPRingMatch.Visible = true;
                        btnMatch.Visible = true;
                        btnDownloadPigeon.Visible = true;
                        btnDownloadPigeon.Location = new Point(btnDownloadPigeon.Location.X, btnMatch.Top + btnMatch.Height + 10);
                        btnUploadPigeon.Visible = true;
                        btnUploadPigeon.Location = new Point(btnUploadPigeon.Location.X, btnDownloadPigeon.Location.Y + btnDownloadPigeon.Height + 10);
                    }
                    break;
                // In V9 mode the search and match controls always show; the transfer buttons
                // appear only in Club mode.
                case "V9":
                    lblPRingMatch.Visible = true;
                    txbPRingMatch.Visible = true;
                    if (sysSMode == "Club")
                    {
                        btnDownloadPigeon.Visible = true;
                        btnUploadPigeon.Visible = true;
                        // Column 0 (Code) and column 8 (NOM) are 0 wide in the designer; V9 Club
                        // widens them to 60 so those values are visible.
                        listView1.Columns[0].Width = 60;
                        listView1.Columns[8].Width = 60;
                    }
                    btnMatch.Visible = true;
                    break;
                // Modes without device transfer keep only the search and match controls; in Club
                // mode the txt export button inside the export panel becomes available.
                default:
                    lblPRingMatch.Visible = true;
                    txbPRingMatch.Visible = true;
                    btnDownloadPigeon.Visible = false;
                    btnUploadPigeon.Visible = false;
                    btnMatch.Visible = true;
                    if (sysSMode == "Club")
                    {
                        btn_txt.Visible = true;
                    }
                    txbPRingMatch.Focus();
                    break;
            }

            // Under the LOFT rule the loft filter is locked and the add, edit, delete, export,
            // import and match controls are hidden; btnUploadPigeon keeps whatever visibility the
            // mode switch gave it.
            if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                cbxLoft.Enabled = false;
                btnAdd.Visible = false;
                btnEdit.Visible = false;
                btnDel.Visible = false;
                btnExcel.Visible = false;
                btnImport.Visible = false;
                lblPRingMatch.Visible = false;
                txbPRingMatch.Visible = false;
                btnMatch.Visible = false;
                btnDownloadPigeon.Visible = false;
                // Moves the upload button up to btnMatch's top, since the controls above it are
                // hidden under this rule.
                btnUploadPigeon.Location = new Point(btnUploadPigeon.Location.X, btnMatch.Top);
                lblTitle.Location = new Point(lblTitle.Location.X, btnAdd.Location.Y);
            }
            else
            {
                cbxLoft.Enabled = true;
                btnAdd.Visible = true;
                btnEdit.Visible = true;
                btnDel.Visible = true;
                btnImport.Visible = true;
                btnExcel.Visible = true;
            }
            // Import starts a server sync before reading the file, so it is disabled while
            // offline.
            if (function.IsOffline)
            {
                btnImport.Enabled = false;
            }
            // Processes pending window messages so the new layout paints before the possibly long
            // list load.
            Application.DoEvents();
            loadData();
        }

        /// <summary>
        /// Reads the Sys row with id 1 into the sys fields; if that row is absent, every field
        /// keeps its earlier value, which is null on the first call.
        /// </summary>
        private void loadSys()
        {
            string strSql = "Select * From Sys where id=1;";
            DataTable dtSys = cnndb.GetSQLiteDataTable(strSql);
            if (dtSys.Rows.Count > 0)
            {
                sysAssociationCoide = dtSys.Rows[0]["AssociationCode"].ToString();
                sysClockCOM = dtSys.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM = dtSys.Rows[0]["ReaderCOM"].ToString();
                sysClockMode = dtSys.Rows[0]["ClockMode"].ToString();
                sysClubNo = dtSys.Rows[0]["ClubNo"].ToString();
                sysSMode = dtSys.Rows[0]["SMode"].ToString();
                sysUsername = dtSys.Rows[0]["username"].ToString();
                sysLoftNo = dtSys.Rows[0]["LoftNo"].ToString();
            }
        }

        /// <summary>
        /// Under the LOFT rule both the list and the combo box are limited to sysLoftNo; otherwise
        /// an empty filter loads every loft.
        /// </summary>
        public void loadData()
        {
            if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                loadListView(sysLoftNo);
                loadcbxLoft(sysLoftNo);
            }
            else
            {
                loadListView("");
                loadcbxLoft("");
            }
        }

        /// <summary>
        /// Maps the stored sex code to a display word; "H" gives Hen, "C" gives Cock, and anything
        /// else, including the "U" that import writes, gives "N/A".
        /// </summary>
        private static string SexText(string strSex)
        {
            switch (strSex)
            {
                case "H":
                    return "Hen";
                case "C":
                    return "Cock";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// An empty date passes through unchanged; any other text is parsed with
        /// Convert.ToDateTime, which throws if it can't parse it, and is shown as yyyy/MM/dd
        /// HH:mm:ss.
        /// </summary>
        private static string FormatDate(string strDate)
        {
            if (strDate != "")
            {
                return Convert.ToDateTime(strDate).ToString("yyyy/MM/dd HH:mm:ss");
            }
            return strDate;
        }

        /// <summary>
        /// Rebuilds listView1 from Pigeons in autoinx order, optionally limited to one loft, and
        /// updates the count label and the export and upload buttons.
        /// </summary>
        public void loadListView(string strLoftNo)
        {
            listView1.Items.Clear();
            // The "1=1" base lets an optional "and LoftNo = ..." condition be appended without
            // checking for an existing WHERE.
            string strSql = "Select * From Pigeons where 1=1";
            if (strLoftNo != "")
            {
                strSql = strSql + " and LoftNo = '" + EscapeSql(strLoftNo) + "'";
            }
            strSql += "  Order by autoinx";
            DataTable dtPigeons = cnndb.GetSQLiteDataTable(strSql);
            // The bar is scaled to the row count and advances once per row.
            progressBar1.Maximum = dtPigeons.Rows.Count;
            progressBar1.Visible = true;
            if (dtPigeons.Rows.Count > 0)
            {
                for (int i = 0; i < dtPigeons.Rows.Count; i++)
                {
                    DataRow row = dtPigeons.Rows[i];
                    ListViewItem item = new ListViewItem();
                    // Tag holds autoinx as a string; edit, delete, match and selectlistviewitem
                    // find the database row through it.
                    item.Tag = row["autoinx"].ToString();
                    item.Text = row["Code"].ToString();
                    item.SubItems.Add(row["LoftNo"].ToString());
                    item.SubItems.Add(row["Feed"].ToString());
                    item.SubItems.Add(row["PRingNo"].ToString());
                    item.SubItems.Add(row["ColorCode"].ToString());
                    item.SubItems.Add(row["BirthYear"].ToString());
                    item.SubItems.Add(SexText(row["Sex"].ToString()));
                    string strRingNo = row["RingNo"].ToString();
                    // Only the first 8 characters of RingNo are shown, so a 12-character ring
                    // shows its first 8 characters, while shorter values show whole; loadData2
                    // compares against this shown text.
                    if (strRingNo.Length >= 8)
                    {
                        item.SubItems.Add(strRingNo.Substring(0, 8));
                    }
                    else
                    {
                        item.SubItems.Add(strRingNo);
                    }
                    item.SubItems.Add(row["NOM"].ToString());
                    // CreateDate is converted without an empty check, unlike AssignDate and
                    // LastUpdate, so every row is expected to carry a parseable CreateDate.
                    item.SubItems.Add(Convert.ToDateTime(row["CreateDate"].ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                    item.SubItems.Add(FormatDate(row["AssignDate"].ToString()));
                    item.SubItems.Add(FormatDate(row["LastUpdate"].ToString()));
                    item.SubItems.Add(row["UID"].ToString());
                    item.SubItems.Add(row["Delimiter1"].ToString());
                    item.SubItems.Add(row["Delimiter2"].ToString());
                    item.SubItems.Add(row["AssociationCode"].ToString());
                    item.SubItems.Add(row["ColorCode"].ToString());
                    item.SubItems.Add(row["RegNumber"].ToString());
                    listView1.Items.Add(item);
                    progressBar1.Value = i;
                }
                // Upload and export need at least one row, so both are disabled when the query
                // returns none.
                btnUploadPigeon.Enabled = true;
                btnExcel.Enabled = true;
            }
            else
            {
                btnUploadPigeon.Enabled = false;
                btnExcel.Enabled = false;
            }
            // Shows the row count for the current filter.
            lblTT.Text = dtPigeons.Rows.Count.ToString();
            progressBar1.Visible = false;
        }

        /// <summary>
        /// Fills the loft combo box, either with every loft or with just the given one, and selects
        /// that loft under the LOFT rule.
        /// </summary>
        private void loadcbxLoft(string strloft)
        {
            cbxLoft.Items.Clear();
            cbxLoft.Text = "";
            string strSql = "Select * From Lofts where 1=1";
            if (strloft != "")
            {
                strSql = strSql + "  and LoftNo = '" + EscapeSql(strloft) + "'";
            }
            strSql += " Order by autoinx";
            DataTable dtLofts = cnndb.GetSQLiteDataTable(strSql);
            if (dtLofts.Rows.Count > 0)
            {
                // The empty first item is added only when at least one loft exists; choosing it
                // makes cbxLoft_SelectedIndexChanged load every loft.
                cbxLoft.Items.Add(new ComboboxItem("", ""));
                for (int i = 0; i < dtLofts.Rows.Count; i++)
                {
                    cbxLoft.Items.Add(new ComboboxItem(dtLofts.Rows[i]["LoftNo"].ToString(), dtLofts.Rows[i]["LoftName"].ToString()));
                }
                // Under the LOFT rule, selecting the item whose Value equals strloft raises
                // cbxLoft_SelectedIndexChanged, which reloads the list for that loft.
                if (Properties.Settings.Default.rulevalue.Equals("LOFT"))
                {
                    for (int i = 0; i < cbxLoft.Items.Count; i++)
                    {
                        ComboboxItem loftItem = cbxLoft.Items[i] as ComboboxItem;
                        if (loftItem != null && loftItem.Value.ToString() == strloft)
                        {
                            cbxLoft.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the list for the chosen item's LoftNo; the empty first item reloads every loft.
        /// </summary>
        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboboxItem loftItem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
            loadListView(loftItem.Value.ToString());
        }

        /// <summary>
        /// Sync is paused and the add form opens modeless, so sync stays paused when this method
        /// returns; a loft other than the empty item is passed on as the default.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            stopSync();
            frmPigeon_Add frmAdd = new frmPigeon_Add();
            // cbxLoft.Text is empty when the empty item is chosen or nothing is typed, so no
            // default loft is given then.
            if (cbxLoft.Text != "" && cbxLoft.SelectedIndex != -1)
            {
                ComboboxItem loftItem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
                frmAdd.tmpLoft = loftItem.Value.ToString();
            }
            frmAdd.Owner = this;
            frmAdd.Show();
        }

        /// <summary>
        /// One selected row opens the single edit form modeless with its autoinx. Several rows open
        /// the multi-edit form modally with a comma list; tags 3, 7 and 9 give "3,7,9" once the
        /// trailing comma is cut off.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            stopSync();
            if (listView1.SelectedItems.Count > 0)
            {
                if (listView1.SelectedItems.Count == 1)
                {
                    frmPigeon_Edit frmEdit = new frmPigeon_Edit();
                    frmEdit.Owner = this;
                    frmEdit.autoinxPigeon = Convert.ToInt32(listView1.SelectedItems[0].Tag.ToString());
                    frmEdit.Show();
                }
                else
                {
                    string strAutoinx = "";
                    for (int i = 0; i < listView1.SelectedItems.Count; i++)
                    {
                        strAutoinx = strAutoinx + listView1.SelectedItems[i].Tag.ToString() + ",";
                    }
                    frmPigeon_Edit_Muti frmEditMulti = new frmPigeon_Edit_Muti();
                    frmEditMulti.Owner = this;
                    frmEditMulti.tmpauotinx = strAutoinx.Substring(0, strAutoinx.Length - 1);
                    frmEditMulti.tmpClockMode = sysClockMode;
                    frmEditMulti.tmpSMode = sysSMode;
                    frmEditMulti.ShowDialog();
                }
            }
            // Sync resumes in every case, including when no row was selected.
            startSync();
        }

        /// <summary>
        /// Deletes every selected row after one confirmation and queues a Delete task with each
        /// row's SID, then reloads the list with the current loft filter.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            stopSync();
            // Only the first selected row's Tag is checked for empty or "0" before any row is
            // deleted.
            if (listView1.SelectedItems.Count > 0 && listView1.SelectedItems[0].Tag.ToString() != "" && listView1.SelectedItems[0].Tag.ToString() != "0")
            {
                DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Del_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    progressBar1.Maximum = listView1.SelectedItems.Count;
                    progressBar1.Visible = true;
                    for (int i = 0; i < listView1.SelectedItems.Count; i++)
                    {
                        string strSID = "";
                        // Tag holds the numeric autoinx, which is put into the SQL without quotes.
                        string strSql = "Select * From Pigeons where 1=1 and autoinx = " + listView1.SelectedItems[i].Tag.ToString() + " LIMIT 1";
                        DataTable dtPigeon = cnndb.GetSQLiteDataTable(strSql);
                        if (dtPigeon.Rows.Count > 0)
                        {
                            // The SID must be read before the delete, because the row is gone
                            // afterwards and the queued task needs it.
                            strSID = dtPigeon.Rows[0]["SID"].ToString();
                        }
                        string strDelete = "Delete From Pigeons where autoinx = " + listView1.SelectedItems[i].Tag.ToString();
                        cnndb.SQLiteInsertUpdateDelete(strDelete);
                        // If no row matched the autoinx, the task is queued with an empty SID.
                        sub.AddTask("Delete", "Pigeons", strSID);
                        progressBar1.Value = i;
                        Application.DoEvents();
                    }
                    // Reloading rebuilds listView1, so it happens only after the loop has finished
                    // reading SelectedItems.
                    if (cbxLoft.SelectedIndex != -1)
                    {
                        ComboboxItem loftItem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
                        loadListView(loftItem.Value.ToString());
                    }
                    else
                    {
                        loadListView("");
                    }
                    progressBar1.Visible = false;
                    Application.DoEvents();
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Del_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            startSync();
        }

        /// <summary>
        /// Opens the export chooser; each export button hides the panel again when it finishes.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            panel1.Visible = true;
        }

        private void btn_ExportClose_Click(object sender, EventArgs e)
        {
            panel1.Visible = false;
        }

        /// <summary>
        /// Writes the rows for the current loft filter to an .xls file, using the same columns as
        /// the list and adding Code and NOM only in V9 Club mode.
        /// </summary>
        private void btn_NewExcel_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.DefaultExt = "xls";
            saveFile.Filter = "Excel Document(*.xls)|*.xls";
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                string strLoftNo = "";
                if (cbxLoft.SelectedIndex != -1)
                {
                    ComboboxItem loftItem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
                    strLoftNo = loftItem.Value.ToString();
                }
                // V9 Club exports 18 columns, starting with Code and with NOM after E_Ring; other
                // modes export 16. Import tells these layouts apart by the Code, NOM, Feed and
                // Delimiter1 column names.
                bool isV9Club = sysClockMode.Equals("V9") && sysSMode.Equals("Club");
                ListView exportView = new ListView();
                exportView.View = View.Details;
                if (isV9Club)
                {
                    exportView.Columns.Add("Code");
                    exportView.Columns.Add("Loft");
                    exportView.Columns.Add("Feed");
                    exportView.Columns.Add("Public Ring No.");
                    exportView.Columns.Add("Color");
                    exportView.Columns.Add("Birth Year");
                    exportView.Columns.Add("Sex of bird");
                    exportView.Columns.Add("E_Ring No.");
                    exportView.Columns.Add("NOM");
                    exportView.Columns.Add("Create Date");
                    exportView.Columns.Add("Assign Date");
                    exportView.Columns.Add("Last Update");
                    exportView.Columns.Add("UID");
                    exportView.Columns.Add("Delimiter1");
                    exportView.Columns.Add("Delimiter2");
                    exportView.Columns.Add("AssociationCode");
                    exportView.Columns.Add("ColorCode");
                    exportView.Columns.Add("RegNumber");
                }
                else
                {
                    exportView.Columns.Add("Loft");
                    exportView.Columns.Add("Feed");
                    exportView.Columns.Add("Public Ring No.");
                    exportView.Columns.Add("Color");
                    exportView.Columns.Add("Birth Year");
                    exportView.Columns.Add("Sex of bird");
                    exportView.Columns.Add("E_Ring No.");
                    exportView.Columns.Add("Create Date");
                    exportView.Columns.Add("Assign Date");
                    exportView.Columns.Add("Last Update");
                    exportView.Columns.Add("UID");
                    exportView.Columns.Add("Delimiter1");
                    exportView.Columns.Add("Delimiter2");
                    exportView.Columns.Add("AssociationCode");
                    exportView.Columns.Add("ColorCode");
                    exportView.Columns.Add("RegNumber");
                }
                // Uses the same query as loadListView, so the file follows the on-screen loft
                // filter.
                string strSql = "Select * From Pigeons where 1=1";
                if (strLoftNo != "")
                {
                    strSql = strSql + " and LoftNo = '" + EscapeSql(strLoftNo) + "'";
                }
                strSql += "  Order by autoinx";
                DataTable dtPigeons = cnndb.GetSQLiteDataTable(strSql);
                if (dtPigeons.Rows.Count > 0)
                {
                    for (int i = 0; i < dtPigeons.Rows.Count; i++)
                    {
                        DataRow row = dtPigeons.Rows[i];
                        ListViewItem item = new ListViewItem();
                        item.Tag = row["autoinx"].ToString();
                        // The first cell is Code in V9 Club mode and LoftNo otherwise, which keeps
                        // each SubItem under the header added above.
                        if (isV9Club)
                        {
                            item.Text = row["Code"].ToString();
                            item.SubItems.Add(row["LoftNo"].ToString());
                        }
                        else
                        {
                            item.Text = row["LoftNo"].ToString();
                        }
                        item.SubItems.Add(row["Feed"].ToString());
                        item.SubItems.Add(row["PRingNo"].ToString());
                        item.SubItems.Add(row["ColorCode"].ToString());
                        item.SubItems.Add(row["BirthYear"].ToString());
                        item.SubItems.Add(SexText(row["Sex"].ToString()));
                        // The full RingNo is exported, unlike the list, which shows only 8
                        // characters.
                        item.SubItems.Add(row["RingNo"].ToString());
                        if (isV9Club)
                        {
                            item.SubItems.Add(row["NOM"].ToString());
                        }
                        item.SubItems.Add(Convert.ToDateTime(row["CreateDate"].ToString()).ToString("yyyy/MM/dd HH:mm:ss"));
                        item.SubItems.Add(FormatDate(row["AssignDate"].ToString()));
                        item.SubItems.Add(FormatDate(row["LastUpdate"].ToString()));
                        item.SubItems.Add(row["UID"].ToString());
                        item.SubItems.Add(row["Delimiter1"].ToString());
                        item.SubItems.Add(row["Delimiter2"].ToString());
                        item.SubItems.Add(row["AssociationCode"].ToString());
                        item.SubItems.Add(row["ColorCode"].ToString());
                        item.SubItems.Add(row["RegNumber"].ToString());
                        exportView.Items.Add(item);
                    }
                }
                // DoExport writes nothing and shows no message when there are no rows.
                DoExport(exportView, saveFile.FileName);
            }
            // The panel closes whether the save dialog was confirmed or cancelled.
            panel1.Visible = false;
        }

        /// <summary>
        /// Writes a single-sheet .xls from a detail ListView: a styled header row from the column
        /// texts, then one row per item with the same number of cells as the first item.
        /// </summary>
        private void DoExport(ListView listView, string strFileName)
        {
            int rowCount = listView.Items.Count;
            // The column count comes from the first item's SubItems, so every item is expected to
            // have at least that many.
            int columnCount = rowCount > 0 ? listView.Items[0].SubItems.Count : 0;
            int rowIndex = 0;
            int cellIndex = 0;
            // Nothing is written and no message appears when there are no rows or no file name.
            if (rowCount > 0 && !string.IsNullOrEmpty(strFileName))
            {
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet("sheet");

                ICellStyle headerStyle = workbook.CreateCellStyle();
                IFont headerFont = workbook.CreateFont();
                headerStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                headerStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                headerFont.FontName = "Arial";
                // NPOI palette indexes are used for the header font colour and fill.
                headerFont.Color = 9;
                headerStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                headerStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                headerStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                headerStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                headerStyle.FillForegroundColor = 30;
                headerStyle.FillPattern = FillPattern.SolidForeground;
                headerStyle.SetFont(headerFont);

                ICellStyle dataStyle = workbook.CreateCellStyle();
                IFont dataFont = workbook.CreateFont();
                dataStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                dataStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                dataFont.FontName = "Arial";
                dataStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.SetFont(dataFont);

                IRow headerRow = sheet.CreateRow(rowIndex);
                foreach (ColumnHeader header in listView.Columns)
                {
                    // Header cells follow listView.Columns order, so the header texts line up with
                    // SubItems only when both were added in the same order.
                    headerRow.CreateCell(cellIndex).SetCellValue(header.Text);
                    headerRow.GetCell(cellIndex).CellStyle = headerStyle;
                    cellIndex++;
                }
                rowIndex++;
                for (int i = 0; i < rowCount; i++)
                {
                    IRow dataRow = sheet.CreateRow(rowIndex);
                    // The first cell holds the plain text; every later cell gets a tab appended,
                    // which the import code removes again with Trim.
                    dataRow.CreateCell(0).SetCellValue(listView.Items[i].SubItems[0].Text);
                    dataRow.GetCell(0).CellStyle = dataStyle;
                    for (int j = 1; j < columnCount; j++)
                    {
                        // Row i of the list becomes sheet row i + 1, because row 0 holds the
                        // headers.
                        dataRow.CreateCell(j).SetCellValue(listView.Items[i].SubItems[j].Text + "\t");
                        dataRow.GetCell(j).CellStyle = dataStyle;
                    }
                    rowIndex++;
                }
                // The workbook is built in memory and then written in one go; FileMode.Create
                // replaces any existing file.
                MemoryStream stream = new MemoryStream();
                workbook.Write(stream);
                byte[] data = stream.ToArray();
                using (FileStream fileStream = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                {
                    fileStream.Write(data, 0, data.Length);
                    fileStream.Flush();
                }
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Export_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Exports every row of Pigeons_view, with no loft filter, in a fixed nine-column layout;
        /// import reads this same layout when the file has neither a Feed nor a Delimiter1 column.
        /// </summary>
        private void btn_OldExcel_Click(object sender, EventArgs e)
        {
            ListView exportView = new ListView();
            exportView.View = View.Details;
            exportView.Columns.Add("LoftNo", 100);
            exportView.Columns.Add("RCountry", 100);
            exportView.Columns.Add("RYear", 100);
            exportView.Columns.Add("RRegletter", 100);
            exportView.Columns.Add("RRegNum", 100);
            exportView.Columns.Add("Sex", 100);
            exportView.Columns.Add("ColorType", 100);
            exportView.Columns.Add("PRingNo", 100);
            exportView.Columns.Add("E_Ring", 100);
            // The query and the list are built before the save dialog opens, so they run even if
            // the user cancels.
            string strSql = "Select * From Pigeons_view where 1=1";
            DataTable dtPigeons = cnndb.GetSQLiteDataTable(strSql);
            if (dtPigeons.Rows.Count > 0)
            {
                for (int i = 0; i < dtPigeons.Rows.Count; i++)
                {
                    DataRow row = dtPigeons.Rows[i];
                    ListViewItem item = new ListViewItem();
                    item.Tag = row["autoinx"].ToString();
                    item.Text = row["LoftNo"].ToString();
                    item.SubItems.Add(row["AssociationCode"].ToString());
                    item.SubItems.Add(row["BirthYear"].ToString());
                    // Hyphens are removed from Delimiter2, so "-AB-" is exported as "AB".
                    item.SubItems.Add(row["Delimiter2"].ToString().Replace("-", ""));
                    item.SubItems.Add(row["RegNumber"].ToString());
                    item.SubItems.Add(SexText(row["Sex"].ToString()));
                    item.SubItems.Add(row["ColorCode"].ToString());
                    item.SubItems.Add(row["PRingNo"].ToString());
                    item.SubItems.Add(row["RingNo"].ToString());
                    exportView.Items.Add(item);
                }
            }
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.DefaultExt = "xls";
            saveFile.Filter = "Excel Document(*.xls)|*.xls";
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                DoExport_none(exportView, saveFile.FileName);
            }
            panel1.Visible = false;
        }

        /// <summary>
        /// Same layout as DoExport but with no cell styles; the header and first-cell texts are
        /// trimmed and the other cells are written unchanged, without a tab.
        /// </summary>
        private void DoExport_none(ListView listView, string strFileName)
        {
            int rowCount = listView.Items.Count;
            int columnCount = rowCount > 0 ? listView.Items[0].SubItems.Count : 0;
            int rowIndex = 0;
            int cellIndex = 0;
            if (rowCount > 0 && !string.IsNullOrEmpty(strFileName))
            {
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet("sheet");
                IRow headerRow = sheet.CreateRow(rowIndex);
                foreach (ColumnHeader header in listView.Columns)
                {
                    // Header texts are trimmed before writing.
                    headerRow.CreateCell(cellIndex).SetCellValue(header.Text.Trim());
                    cellIndex++;
                }
                rowIndex++;
                for (int i = 0; i < rowCount; i++)
                {
                    IRow dataRow = sheet.CreateRow(rowIndex);
                    dataRow.CreateCell(0).SetCellValue(listView.Items[i].SubItems[0].Text.Trim());
                    for (int j = 1; j < columnCount; j++)
                    {
                        dataRow.CreateCell(j).SetCellValue(listView.Items[i].SubItems[j].Text);
                    }
                    rowIndex++;
                }
                MemoryStream stream = new MemoryStream();
                workbook.Write(stream);
                byte[] data = stream.ToArray();
                using (FileStream fileStream = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                {
                    fileStream.Write(data, 0, data.Length);
                    fileStream.Flush();
                }
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Export_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds a comma-separated text file for the current loft with the loft's coordinates; the
        /// data starts at SubItem 1, because txtExport skips index 0.
        /// </summary>
        private void btn_txt_Click(object sender, EventArgs e)
        {
            ListView exportView = new ListView();
            exportView.View = View.Details;
            exportView.Columns.Add("LoftNo");
            exportView.Columns.Add("LoftName");
            exportView.Columns.Add("PRingNo");
            exportView.Columns.Add("ColorCode");
            exportView.Columns.Add("BirthYear");
            exportView.Columns.Add("Sex");
            exportView.Columns.Add("RingNo");
            exportView.Columns.Add("UID");
            exportView.Columns.Add("Lo");
            exportView.Columns.Add("La");
            exportView.Columns.Add("Feed");
            // Uses the same loft filter as the list; the empty item exports every loft.
            string strLoftNo = "";
            if (cbxLoft.SelectedIndex != -1)
            {
                ComboboxItem loftItem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
                strLoftNo = loftItem.Value.ToString();
            }
            string strSql = "Select * From Pigeons_view where 1=1";
            if (strLoftNo != "")
            {
                strSql = strSql + " and LoftNo = '" + EscapeSql(strLoftNo) + "'";
            }
            strSql += "  Order by autoinx";
            DataTable dtPigeons = cnndb.GetSQLiteDataTable(strSql);
            if (dtPigeons.Rows.Count > 0)
            {
                for (int i = 0; i < dtPigeons.Rows.Count; i++)
                {
                    DataRow row = dtPigeons.Rows[i];
                    // item.Text stays empty, so SubItems are 0 empty, 1 LoftNo, 2 LoftName, 3
                    // PRingNo, 4 ColorCode, 5 BirthYear, 6 Sex, 7 RingNo, 8 UID, 9 Lo, 10 La, 11
                    // Feed, which is the index plan txtExport expects.
                    ListViewItem item = new ListViewItem();
                    item.Tag = row["autoinx"].ToString();
                    item.SubItems.Add(row["LoftNo"].ToString());
                    item.SubItems.Add(function.Select_Lofts_Name(row["LoftNo"].ToString()));
                    item.SubItems.Add(row["PRingNo"].ToString());
                    item.SubItems.Add(row["ColorCode"].ToString());
                    item.SubItems.Add(row["BirthYear"].ToString());
                    item.SubItems.Add(SexText(row["Sex"].ToString()));
                    item.SubItems.Add(row["RingNo"].ToString());
                    item.SubItems.Add(row["UID"].ToString());
                    // Looks up the loft's coordinates by number and name; both values have quotes
                    // doubled before they go into the literals.
                    string strLoftSql = "Select * From Lofts_view where LoftNo = '" + EscapeSql(row["LoftNo"].ToString()) + "' and LoftName = '" + EscapeSql(function.Select_Lofts_Name(row["LoftNo"].ToString())) + "' LIMIT 1";
                    DataTable dtLoft = cnndb.GetSQLiteDataTable(strLoftSql);
                    if (dtLoft.Rows.Count > 0)
                    {
                        item.SubItems.Add(dtLoft.Rows[0]["Lo"].ToString());
                        item.SubItems.Add(dtLoft.Rows[0]["La"].ToString());
                    }
                    else
                    {
                        // Without a loft row, zero coordinates are used; ChkGPS rejects them, so
                        // txtExport stops with a longitude format message and writes no file.
                        item.SubItems.Add("E000°00'00.000");
                        item.SubItems.Add("N000°00'00.000");
                    }
                    item.SubItems.Add(row["Feed"].ToString());
                    exportView.Items.Add(item);
                }
            }
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.DefaultExt = "txt";
            saveFile.Filter = "txt Document(*.txt)|*.txt";
            // Offers "Ring" as the default file name.
            saveFile.FileName = "Ring";
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                txtExport(exportView, saveFile.FileName);
                string strFile = saveFile.FileName;
                // Opens the file with function.OpenFile if it exists after the export.
                if (File.Exists(strFile))
                {
                    function.OpenFile(strFile);
                }
            }
            panel1.Visible = false;
        }

        /// <summary>
        /// Builds the whole text in memory, one line per item, separated by "\n" with no trailing
        /// newline, and writes it only after every row has passed the coordinate check.
        /// </summary>
        private void txtExport(ListView listView, string strFileName)
        {
            int rowCount = listView.Items.Count;
            int columnCount = rowCount > 0 ? listView.Items[0].SubItems.Count : 0;
            if (rowCount > 0 && !string.IsNullOrEmpty(strFileName))
            {
                // Example line: L1,Loft A,R123,BB,21,Cock,ABCD1234,00000000,<lon>,<lat>,5. Fields
                // 1 to 8 end with a comma, the converted coordinates follow, and Feed ends the
                // line.
                string strText = "";
                for (int i = 0; i < rowCount; i++)
                {
                    if (i != 0)
                    {
                        strText += "\n";
                    }
                    // Index 0 is skipped and indexes above 11 are ignored, so only the eleven
                    // columns from LoftNo to Feed are written.
                    for (int j = 1; j < columnCount; j++)
                    {
                        if (j < 9)
                        {
                            strText = strText + listView.Items[i].SubItems[j].Text.Trim() + ",";
                        }
                        else if (j == 9)
                        {
                            // ChkGPS returns "0" for an all-zero coordinate, and the export treats
                            // that as invalid.
                            string strLongitude = ChkGPS(listView.Items[i].SubItems[j].Text);
                            if (strLongitude != "0")
                            {
                                strText = strText + strLongitude + ",";
                            }
                            else
                            {
                                MessageBox.Show(this, lblLongitude.Text + " " + ReadXMLAlert.Read("frmPigeon_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                // Returning here leaves the target file untouched, because nothing
                                // has been written yet.
                                return;
                            }
                        }
                        else if (j == 10)
                        {
                            string strLatitude = ChkGPS(listView.Items[i].SubItems[j].Text);
                            if (strLatitude != "0")
                            {
                                strText = strText + strLatitude + ",";
                            }
                            else
                            {
                                MessageBox.Show(this, lblLatitude.Text + " " + ReadXMLAlert.Read("frmPigeon_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                        else if (j == 11)
                        {
                            // Feed is the last field and gets no trailing comma.
                            strText += listView.Items[i].SubItems[j].Text.Trim();
                        }
                    }
                }
                // File.WriteAllText replaces any existing file with the same name.
                File.WriteAllText(strFileName, strText);
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Export_txt_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Returns "0" when the coordinate has no non-zero digits, otherwise returns
        /// function.GPSToDMS of the trimmed input; callers treat "0" as invalid.
        /// </summary>
        private string ChkGPS(string strGPS)
        {
            string strResult = "0";
            // Spaces and the hemisphere letters E, W, N and S, in either case once upper-cased,
            // become '0', so "E000°00'00.000" becomes "0000°00'00.000" and matches the first zero
            // pattern.
            string strCheck = strGPS.Replace(" ", "0").ToUpper();
            strCheck = strCheck.Replace("E", "0");
            strCheck = strCheck.Replace("W", "0");
            strCheck = strCheck.Replace("N", "0");
            strCheck = strCheck.Replace("S", "0");
            // Three all-zero spellings are recognised; any other text, including malformed text,
            // goes on to GPSToDMS.
            if (strCheck != "0000°00'00.000" && strCheck != "0000." && strCheck != "0000.00000000")
            {
                strResult = function.GPSToDMS(strGPS.Trim());
            }
            return strResult;
        }

        private string ImportLoftNo(string strSql, string strLoftNo, ref string strOK)
        {
            // V8 and V9 Club accept any loft number that passed the caller's 10-character check.
            if (sysClockMode.Equals("V8"))
            {
                return strSql.Replace("@@strLoftNo@", strLoftNo);
            }
            if (sysClockMode.Equals("V9") && sysSMode.Equals("Club"))
            {
                return strSql.Replace("@@strLoftNo@", strLoftNo);
            }
            // Other modes accept at most 4 characters, so "12345" in V10 fails the row while
            // "1234" passes.
            if (strLoftNo.Length <= 4)
            {
                return strSql.Replace("@@strLoftNo@", strLoftNo);
            }
            // strOK is passed by ref, so one rejected loft makes the import stop at this row and
            // report it.
            strOK = "N";
            return strSql;
        }

        /// <summary>
        /// Imports pigeons from an .xls or .xlsx file after a server sync. Each row is inserted, or
        /// updated when its public ring already exists and the user agreed to overwrite, and every
        /// change is queued for sync.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            stopSync();
            // The button stays disabled until the end of the method, so a second import can't
            // start while this one pumps messages.
            btnImport.Enabled = false;
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Multiselect = false;
            openFile.Title = "Select Pigeon .xls File";
            openFile.Filter = "Excel file(*.xls)|*.xls|Excel file(*.xlsx)|*.xlsx";
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                frmM.labServerStatus.Text = "State:Sync Server..(Download Pigeons)";
                // The sync runs on a worker thread while this loop polls it every 100 ms and
                // processes window messages, so the window keeps painting; the import starts only
                // after the thread has stopped.
                Thread syncThread = new Thread(new ThreadStart(() => sub.sync_pigeons3(sysClubNo.ToString(), sysLoftNo.ToString())));
                syncThread.Start();
                // The loop returns to the dialog code only after the worker thread's state is
                // Stopped.
                while (syncThread.ThreadState != ThreadState.Stopped)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }

                string strOK = "Y";
                string strErrorRow = "";
                try
                {
                    // One answer applies to every row whose PRingNo already exists; No skips those
                    // rows without reporting them.
                    DialogResult overwrite = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_IsOverwrite", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    string strFileName = openFile.FileName;
                    DataTable dtExcel = function.ExcelImport(strFileName);
                    // Doubles single quotes in every string cell once, before any checks, so later
                    // SQL building uses the cells as they are; length limits then count the
                    // doubled quote, so "O'B" counts as 4 characters.
                    foreach (DataRow excelRow in dtExcel.Rows)
                    {
                        foreach (DataColumn column in dtExcel.Columns)
                        {
                            string cellText = excelRow[column] as string;
                            if (cellText != null)
                            {
                                excelRow[column] = cellText.Replace("'", "''");
                            }
                        }
                    }
                    // The progress bar advances once per processed row, including rows that are
                    // skipped.
                    progressBar1.Maximum = dtExcel.Rows.Count;
                    progressBar1.Visible = true;
                    if (dtExcel.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtExcel.Rows.Count; i++)
                        {
                            DataRow row = dtExcel.Rows[i];
                            // The layout is chosen from the column names: with neither Feed nor
                            // Delimiter1 the file is read as the nine-column layout btn_OldExcel
                            // writes (LoftNo, country, year, letters, number, Sex, ColorType,
                            // PRingNo, E_Ring).
                            if (!dtExcel.Columns.Contains("Feed") && !dtExcel.Columns.Contains("Delimiter1"))
                            {
                                string strPRingNo;
                                // The public ring comes from column 7 when it is filled, otherwise
                                // from columns 1 to 4 joined together.
                                if (row[7].ToString().Trim() != "")
                                {
                                    strPRingNo = row[7].ToString().Trim();
                                }
                                else
                                {
                                    strPRingNo = row[1].ToString().Trim() + row[2].ToString().Trim() + row[3].ToString().Trim() + row[4].ToString().Trim();
                                }
                                // A ring longer than 20 characters fails the row; non-ASCII text
                                // is caught later by the check on the whole SQL.
                                if (strPRingNo.Length > 20 && function.IsASCII_Text(strPRingNo))
                                {
                                    strOK = "N";
                                }
                                // The ring was quote-doubled by the earlier pass, so it can sit
                                // inside this literal.
                                DataTable dtPigeon = cnndb.GetSQLiteDataTable("Select * From Pigeons where PRingNo = '" + strPRingNo + "' LIMIT 1");
                                string strLoftNo = row[0].ToString().Trim();
                                string strAssociationCode = row[1].ToString().Trim();
                                string strColorCode = row[6].ToString().Trim();
                                // Example: PRingNo "TW21AB12345" with code "TW" and year "21"
                                // leaves "AB12345"; CleanInput removes the letters to give
                                // RegNumber "12345", and removing that leaves Delimiter2 "AB".
                                string strDelimiter2 = strPRingNo.Replace(row[1].ToString() + row[2].ToString(), "");
                                string strRegNumber = CleanInput(strDelimiter2);
                                strDelimiter2 = strDelimiter2.Replace(strRegNumber, "");
                                // Existing rows change only when the user chose to overwrite;
                                // otherwise the row is skipped.
                                if (dtPigeon.Rows.Count > 0)
                                {
                                    if (overwrite == DialogResult.Yes)
                                    {
                                        // The update is a template whose @@...@ placeholders are
                                        // replaced one by one; a placeholder that a failed check
                                        // leaves in place is harmless, because strOK is then "N"
                                        // and the SQL never runs.
                                        string strSql = "Update Pigeons Set Sysid='@@strSysid@', LoftNo='@@strLoftNo@', AssociationCode='@@strAssociationCode@', BirthYear='@@strBirthYear@', Delimiter2='@@strDelimiter2@', Sex='@@strSex@', ColorCode='@@strColorCode@', LastUpdate=strftime('%Y/%m/%d %H:%M:%S','now','localtime'), RegNumber='@@strRegNumber@', RingNo='@@strRingNo@', YearMode='@@strYearMode@', UID='@@strUID@' where PRingNo = '" + strPRingNo + "'";
                                        strSql = strSql.Replace("@@strSysid@", sysClubNo);
                                        // The loft must be non-empty, at most 10 characters and
                                        // ASCII before ImportLoftNo applies its mode rule.
                                        if (strLoftNo != "" && strLoftNo.Length <= 10 && function.IsASCII_Text(strLoftNo))
                                        {
                                            strSql = ImportLoftNo(strSql, strLoftNo, ref strOK);
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                        if (strAssociationCode != "" && strAssociationCode.Length <= 15 && function.IsASCII_Text(strAssociationCode))
                                        {
                                            strSql = strSql.Replace("@@strAssociationCode@", strAssociationCode);
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                        // A 4-digit year sets YearMode "0000" and a 2-digit year
                                        // sets "00"; an empty year or any other length fails the
                                        // row.
                                        string strBirthYear = row[2].ToString().Trim();
                                        if (strBirthYear != "")
                                        {
                                            if (function.IsNumber(strBirthYear) && strBirthYear.Length == 4)
                                            {
                                                strSql = strSql.Replace("@@strBirthYear@", strBirthYear);
                                                strSql = strSql.Replace("@@strYearMode@", "0000");
                                            }
                                            else if (function.IsNumber(strBirthYear) && strBirthYear.Length == 2)
                                            {
                                                strSql = strSql.Replace("@@strBirthYear@", strBirthYear);
                                                strSql = strSql.Replace("@@strYearMode@", "00");
                                            }
                                            else
                                            {
                                                strOK = "N";
                                            }
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                        // Sex is stored as H for "Hen", C for "Cock" and U for
                                        // anything else; SexText later shows U as "N/A".
                                        strSql = strSql.Replace("@@strDelimiter2@", strDelimiter2);
                                        if (row[5].ToString().Trim().Equals("Hen"))
                                        {
                                            strSql = strSql.Replace("@@strSex@", "H");
                                        }
                                        else if (row[5].ToString().Trim().Equals("Cock"))
                                        {
                                            strSql = strSql.Replace("@@strSex@", "C");
                                        }
                                        else
                                        {
                                            strSql = strSql.Replace("@@strSex@", "U");
                                        }
                                        // Colour codes may be at most 5 characters and must be
                                        // ASCII.
                                        if (strColorCode.Length <= 5 && function.IsASCII_Text(strColorCode))
                                        {
                                            strSql = strSql.Replace("@@strColorCode@", strColorCode);
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                        strSql = strSql.Replace("@@strRegNumber@", strRegNumber);
                                        strSql = strSql.Replace("@@strRingNo@", row[8].ToString().Trim());
                                        // A UID column is optional; without it, eight zeros are
                                        // stored.
                                        if (dtExcel.Columns.Contains("UID"))
                                        {
                                            strSql = strSql.Replace("@@strUID@", row["UID"].ToString().Trim());
                                        }
                                        else
                                        {
                                            strSql = strSql.Replace("@@strUID@", "00000000");
                                        }
                                        // Any non-ASCII character anywhere in the finished SQL
                                        // fails the row.
                                        if (!function.IsASCII_Text(strSql))
                                        {
                                            strOK = "N";
                                        }
                                        // On success the statement runs and an Update task with
                                        // the existing row's SID is queued for sync.
                                        if (strOK.Equals("Y"))
                                        {
                                            cnndb.SQLiteInsertUpdateDelete(strSql);
                                            sub.AddTask("Update", "Pigeons", dtPigeon.Rows[0]["SID"].ToString());
                                            Application.DoEvents();
                                        }
                                        else
                                        {
                                            // The reported row number is i + 2, because the
                                            // sheet's first row holds the headers; the first data
                                            // row (i = 0) is reported as "(2)". Rows processed
                                            // before it stay written.
                                            strErrorRow = "(" + (i + 2).ToString() + ")";
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Insert template for a new pigeon; CreateDate and BuildDate
                                    // are set by SQLite to the current local time.
                                    string strSql = "Insert Into Pigeons (Sysid,LoftNo,AssociationCode,Delimiter2,BirthYear,YearMode,Sex,ColorCode,CreateDate,PRingNo,RingNo,RegNumber,BuildDate,SID,UID) ";
                                    strSql += "Values ('@@strSysid@','@@strLoftNo@', '@@strAssociationCode@', '@@strDelimiter2@', '@@strBirthYear@', '@@strYearMode@','@@strSex@', '@@strColorCode@', strftime('%Y/%m/%d %H:%M:%S','now','localtime'), '@@strPRingNo@','@@strRingNo@', '@@strRegNumber@', strftime('%Y/%m/%d %H:%M:%S','now','localtime'), '@@strSID@','@@strUID@')";
                                    strSql = strSql.Replace("@@strSysid@", sysClubNo);
                                    if (strLoftNo != "" && strLoftNo.Length <= 10 && function.IsASCII_Text(strLoftNo))
                                    {
                                        strSql = ImportLoftNo(strSql, strLoftNo, ref strOK);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    if (strAssociationCode != "" && strAssociationCode.Length <= 15 && function.IsASCII_Text(strAssociationCode))
                                    {
                                        strSql = strSql.Replace("@@strAssociationCode@", strAssociationCode);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    // The year cell is checked untrimmed for emptiness, and the
                                    // untrimmed cell text is what gets inserted.
                                    if (row[2].ToString() != "")
                                    {
                                        string strBirthYear = row[2].ToString().Trim();
                                        if (function.IsNumber(strBirthYear) && strBirthYear.Length == 4)
                                        {
                                            strSql = strSql.Replace("@@strBirthYear@", row[2].ToString());
                                            strSql = strSql.Replace("@@strYearMode@", "0000");
                                        }
                                        else if (function.IsNumber(strBirthYear) && strBirthYear.Length == 2)
                                        {
                                            strSql = strSql.Replace("@@strBirthYear@", row[2].ToString());
                                            strSql = strSql.Replace("@@strYearMode@", "00");
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    strSql = strSql.Replace("@@strDelimiter2@", strDelimiter2);
                                    if (row[5].ToString().Trim().Equals("Hen"))
                                    {
                                        strSql = strSql.Replace("@@strSex@", "H");
                                    }
                                    else if (row[5].ToString().Trim().Equals("Cock"))
                                    {
                                        strSql = strSql.Replace("@@strSex@", "C");
                                    }
                                    else
                                    {
                                        strSql = strSql.Replace("@@strSex@", "U");
                                    }
                                    if (strColorCode.Length <= 5 && function.IsASCII_Text(strColorCode))
                                    {
                                        strSql = strSql.Replace("@@strColorCode@", strColorCode);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    strSql = strSql.Replace("@@strRegNumber@", strRegNumber);
                                    strSql = strSql.Replace("@@strRingNo@", row[8].ToString().Trim());
                                    if (dtExcel.Columns.Contains("UID"))
                                    {
                                        strSql = strSql.Replace("@@strUID@", row["UID"].ToString().Trim());
                                    }
                                    else
                                    {
                                        strSql = strSql.Replace("@@strUID@", "00000000");
                                    }
                                    // PRingNo and SID placeholders exist only in the insert
                                    // template.
                                    strSql = strSql.Replace("@@strPRingNo@", strPRingNo);
                                    // The new SID is the MD5 of the current time text plus the row
                                    // index, so two rows in the same second still get different
                                    // SIDs.
                                    string strSID = MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString());
                                    strSql = strSql.Replace("@@strSID@", strSID);
                                    if (!function.IsASCII_Text(strSql))
                                    {
                                        strOK = "N";
                                    }
                                    if (strOK.Equals("Y"))
                                    {
                                        cnndb.SQLiteInsertUpdateDelete(strSql);
                                        sub.AddTask("Insert", "Pigeons", strSID);
                                        Application.DoEvents();
                                    }
                                    else
                                    {
                                        strErrorRow = "(" + (i + 2).ToString() + ")";
                                        break;
                                    }
                                }
                                progressBar1.Value = i;
                                Application.DoEvents();
                            }
                            else if (!dtExcel.Columns.Contains("Code") && !dtExcel.Columns.Contains("NOM"))
                            {
                                // When column 2 is empty, the ring is rebuilt as association code
                                // + Delimiter1 + year + Delimiter2 + RegNumber; Trim also removes
                                // the tab DoExport appends.
                                string strPRingNo;
                                if (row[2].ToString().Trim() != "")
                                {
                                    strPRingNo = row[2].ToString().Trim();
                                }
                                else
                                {
                                    strPRingNo = row[13].ToString().Trim() + row[11].ToString().Trim() + row[4].ToString().Trim() + row[12].ToString().Trim() + row[15].ToString().Trim();
                                }
                                // Longer than 20 characters fails the row; this layout has no
                                // separate ASCII test for the ring.
                                if (strPRingNo.Length > 20)
                                {
                                    strOK = "N";
                                }
                                DataTable dtPigeon = cnndb.GetSQLiteDataTable("Select * From Pigeons where PRingNo = '" + strPRingNo + "' LIMIT 1");
                                bool isUpdate = dtPigeon.Rows.Count > 0;
                                // New rings are always inserted; existing ones are updated only
                                // after a Yes to overwrite.
                                if (!isUpdate || overwrite == DialogResult.Yes)
                                {
                                    string strSql;
                                    // A single template is chosen and then filled by the shared
                                    // replacement steps below.
                                    if (isUpdate)
                                    {
                                        strSql = "Update Pigeons Set Sysid='@@strSysid@', LoftNo='@@strLoftNo@', AssociationCode='@@strAssociationCode@', BirthYear='@@strBirthYear@', Delimiter1='@@strDelimiter1@', Delimiter2='@@strDelimiter2@', Sex='@@strSex@', ColorCode='@@strColorCode@', LastUpdate=strftime('%Y/%m/%d %H:%M:%S','now','localtime'), RegNumber='@@strRegNumber@', RingNo='@@strRingNo@', YearMode='@@strYearMode@', UID='@@strUID@', Feed='@@strFeed@' where PRingNo = '" + strPRingNo + "'";
                                    }
                                    else
                                    {
                                        strSql = "Insert Into Pigeons (Sysid,LoftNo,AssociationCode,Delimiter1,Delimiter2,BirthYear,YearMode,Sex,ColorCode,CreateDate,PRingNo,RingNo,RegNumber,BuildDate,SID,UID,Feed) ";
                                        strSql += "Values ('@@strSysid@','@@strLoftNo@', '@@strAssociationCode@', '@@strDelimiter1@','@@strDelimiter2@', '@@strBirthYear@', '@@strYearMode@','@@strSex@', '@@strColorCode@', strftime('%Y/%m/%d %H:%M:%S','now','localtime'), '@@strPRingNo@','@@strRingNo@', '@@strRegNumber@', strftime('%Y/%m/%d %H:%M:%S','now','localtime'), '@@strSID@','@@strUID@','@@strFeed@')";
                                    }
                                    strSql = strSql.Replace("@@strSysid@", sysClubNo);
                                    // The loft is read from column 0 and goes through ImportLoftNo
                                    // with its mode rule.
                                    string strLoftNo = row[0].ToString().Trim();
                                    if (strLoftNo != "" && strLoftNo.Length <= 10)
                                    {
                                        strSql = ImportLoftNo(strSql, strLoftNo, ref strOK);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    string strAssociationCode = row[13].ToString().Trim();
                                    if (strAssociationCode != "" && strAssociationCode.Length <= 15)
                                    {
                                        strSql = strSql.Replace("@@strAssociationCode@", strAssociationCode);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    if (row[4].ToString() != "")
                                    {
                                        string strBirthYear = row[4].ToString().Trim();
                                        if (function.IsNumber(strBirthYear) && strBirthYear.Length == 4)
                                        {
                                            strSql = strSql.Replace("@@strBirthYear@", strBirthYear);
                                            strSql = strSql.Replace("@@strYearMode@", "0000");
                                        }
                                        else if (function.IsNumber(strBirthYear) && strBirthYear.Length == 2)
                                        {
                                            strSql = strSql.Replace("@@strBirthYear@", strBirthYear);
                                            strSql = strSql.Replace("@@strYearMode@", "00");
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    // The delimiters are taken straight from their columns rather
                                    // than derived from the ring.
                                    strSql = strSql.Replace("@@strDelimiter1@", row[11].ToString().Trim());
                                    strSql = strSql.Replace("@@strDelimiter2@", row[12].ToString().Trim());
                                    if (row[5].ToString().Trim().Equals("Hen"))
                                    {
                                        strSql = strSql.Replace("@@strSex@", "H");
                                    }
                                    else if (row[5].ToString().Trim().Equals("Cock"))
                                    {
                                        strSql = strSql.Replace("@@strSex@", "C");
                                    }
                                    else
                                    {
                                        strSql = strSql.Replace("@@strSex@", "U");
                                    }
                                    // Colour code from column 14, at most 5 characters.
                                    if (row[14].ToString().Trim().Length <= 5)
                                    {
                                        strSql = strSql.Replace("@@strColorCode@", row[14].ToString().Trim());
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    strSql = strSql.Replace("@@strRegNumber@", row[15].ToString().Trim());
                                    strSql = strSql.Replace("@@strRingNo@", row[6].ToString().Trim());
                                    strSql = strSql.Replace("@@strUID@", row[10].ToString().Trim());
                                    // Feed must be at most 20 characters and pass
                                    // function.IsNatural_Number_Null.
                                    string strFeed = row[1].ToString().Trim();
                                    if (strFeed.Length <= 20 && function.IsNatural_Number_Null(strFeed))
                                    {
                                        strSql = strSql.Replace("@@strFeed@", strFeed);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    string strSID = "";
                                    // The update finds its row by PRingNo in the WHERE clause, so
                                    // only an insert fills the PRingNo and a new SID.
                                    if (!isUpdate)
                                    {
                                        strSql = strSql.Replace("@@strPRingNo@", strPRingNo);
                                        strSID = MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString());
                                        strSql = strSql.Replace("@@strSID@", strSID);
                                    }
                                    if (!function.IsASCII_Text(strSql))
                                    {
                                        strOK = "N";
                                    }
                                    if (strOK.Equals("Y"))
                                    {
                                        cnndb.SQLiteInsertUpdateDelete(strSql);
                                        // An update queues the existing row's SID; an insert
                                        // queues the new one.
                                        if (isUpdate)
                                        {
                                            sub.AddTask("Update", "Pigeons", dtPigeon.Rows[0]["SID"].ToString());
                                        }
                                        else
                                        {
                                            sub.AddTask("Insert", "Pigeons", strSID);
                                        }
                                        Application.DoEvents();
                                    }
                                    else
                                    {
                                        strErrorRow = "(" + (i + 2).ToString() + ")";
                                        break;
                                    }
                                }
                                progressBar1.Value = i;
                                Application.DoEvents();
                            }
                            else if (sysClockMode.Equals("V9") && sysSMode.Equals("Club") && dtExcel.Columns.Contains("Code") && dtExcel.Columns.Contains("NOM"))
                            {
                                // When column 3 is empty, the ring is rebuilt from columns 15, 13,
                                // 5, 14 and 17.
                                string strPRingNo;
                                if (row[3].ToString().Trim() != "")
                                {
                                    strPRingNo = row[3].ToString().Trim();
                                }
                                else
                                {
                                    strPRingNo = row[15].ToString().Trim() + row[13].ToString().Trim() + row[5].ToString().Trim() + row[14].ToString().Trim() + row[17].ToString().Trim();
                                }
                                if (strPRingNo.Length > 20)
                                {
                                    strOK = "N";
                                }
                                DataTable dtPigeon = cnndb.GetSQLiteDataTable("Select * From Pigeons where PRingNo = '" + strPRingNo + "' LIMIT 1");
                                bool isUpdate = dtPigeon.Rows.Count > 0;
                                if (!isUpdate || overwrite == DialogResult.Yes)
                                {
                                    string strSql;
                                    if (isUpdate)
                                    {
                                        strSql = "Update Pigeons Set Sysid='@@strSysid@', LoftNo='@@strLoftNo@', AssociationCode='@@strAssociationCode@', BirthYear='@@strBirthYear@', Delimiter1='@@strDelimiter1@', Delimiter2='@@strDelimiter2@', Sex='@@strSex@', ColorCode='@@strColorCode@', LastUpdate=strftime('%Y/%m/%d %H:%M:%S','now','localtime'), RegNumber='@@strRegNumber@', RingNo='@@strRingNo@', YearMode='@@strYearMode@', UID='@@strUID@', Feed='@@strFeed@', Code='@@strCode@', NOM='@@strNOM@' where PRingNo = '" + strPRingNo + "'";
                                    }
                                    else
                                    {
                                        strSql = "Insert Into Pigeons (Sysid,LoftNo,AssociationCode,Delimiter1,Delimiter2,BirthYear,YearMode,Sex,ColorCode,CreateDate,PRingNo,RingNo,RegNumber,BuildDate,SID,UID,Feed,Code,NOM) Values ('@@strSysid@','@@strLoftNo@', '@@strAssociationCode@', '@@strDelimiter1@', '@@strDelimiter2@', '@@strBirthYear@', '@@strYearMode@', '@@strSex@', '@@strColorCode@', strftime('%Y/%m/%d %H:%M:%S','now','localtime'), '@@strPRingNo@', '@@strRingNo@', '@@strRegNumber@', strftime('%Y/%m/%d %H:%M:%S','now','localtime'), '@@strSID@', '@@strUID@', '@@strFeed@', '@@strCode@', '@@strNOM@')";
                                    }
                                    strSql = strSql.Replace("@@strSysid@", sysClubNo);
                                    // This layout writes the loft directly after the 10-character
                                    // check, without ImportLoftNo.
                                    string strLoftNo = row[1].ToString().Trim();
                                    if (strLoftNo != "" && strLoftNo.Length <= 10)
                                    {
                                        strSql = strSql.Replace("@@strLoftNo@", strLoftNo);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    string strAssociationCode = row[15].ToString().Trim();
                                    if (strAssociationCode != "" && strAssociationCode.Length <= 15)
                                    {
                                        strSql = strSql.Replace("@@strAssociationCode@", strAssociationCode);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    string strBirthYear = row[5].ToString().Trim();
                                    if (strBirthYear != "")
                                    {
                                        if (function.IsNumber(strBirthYear) && strBirthYear.Length == 4)
                                        {
                                            strSql = strSql.Replace("@@strBirthYear@", strBirthYear);
                                            strSql = strSql.Replace("@@strYearMode@", "0000");
                                        }
                                        else if (function.IsNumber(strBirthYear) && strBirthYear.Length == 2)
                                        {
                                            strSql = strSql.Replace("@@strBirthYear@", strBirthYear);
                                            strSql = strSql.Replace("@@strYearMode@", "00");
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    strSql = strSql.Replace("@@strDelimiter1@", row[13].ToString().Trim());
                                    strSql = strSql.Replace("@@strDelimiter2@", row[14].ToString().Trim());
                                    if (row[6].ToString().Trim().Equals("Hen"))
                                    {
                                        strSql = strSql.Replace("@@strSex@", "H");
                                    }
                                    else if (row[6].ToString().Trim().Equals("Cock"))
                                    {
                                        strSql = strSql.Replace("@@strSex@", "C");
                                    }
                                    else
                                    {
                                        strSql = strSql.Replace("@@strSex@", "U");
                                    }
                                    if (row[16].ToString().Trim().Length <= 5)
                                    {
                                        strSql = strSql.Replace("@@strColorCode@", row[16].ToString().Trim());
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    strSql = strSql.Replace("@@strRegNumber@", row[17].ToString().Trim());
                                    strSql = strSql.Replace("@@strRingNo@", row[7].ToString().Trim());
                                    strSql = strSql.Replace("@@strUID@", row[12].ToString().Trim());
                                    string strFeed = row[2].ToString().Trim();
                                    if (strFeed.Length <= 20 && function.IsNatural_Number_Null(strFeed))
                                    {
                                        strSql = strSql.Replace("@@strFeed@", strFeed);
                                    }
                                    else
                                    {
                                        strOK = "N";
                                    }
                                    // An empty Code stores an empty string. A filled Code must be
                                    // digits, at most 3 characters, and unused by another pigeon
                                    // in the same loft; an update leaves its own SID out of that
                                    // search.
                                    string strCode = row[0].ToString().Trim();
                                    if (strCode != "")
                                    {
                                        if (function.IsNumber(strCode) && strCode.Length <= 3)
                                        {
                                            string strCodeSql = "Select * From Pigeons where LoftNo = '" + row[1].ToString().Trim() + "'";
                                            strCodeSql = strCodeSql + " and Code = '" + strCode + "'";
                                            if (isUpdate)
                                            {
                                                strCodeSql = strCodeSql + " and SID != '" + dtPigeon.Rows[0]["SID"].ToString() + "'";
                                            }
                                            DataTable dtCode = cnndb.GetSQLiteDataTable(strCodeSql);
                                            if (dtCode.Rows.Count == 0)
                                            {
                                                // Spaces are removed and the value goes through an
                                                // unsigned integer, so "007" is stored as "7".
                                                strSql = strSql.Replace("@@strCode@", Convert.ToUInt32(row[0].ToString().Replace(" ", "")).ToString());
                                            }
                                            else
                                            {
                                                strOK = "N";
                                            }
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                    }
                                    else
                                    {
                                        strSql = strSql.Replace("@@strCode@", "");
                                    }
                                    // NOM may be empty; if filled, it must be a natural number of
                                    // at most 3 characters.
                                    string strNOM = row[8].ToString().Trim();
                                    if (strNOM != "")
                                    {
                                        if (function.IsNatural_Number(strNOM) && strNOM.Length <= 3)
                                        {
                                            strSql = strSql.Replace("@@strNOM@", strNOM);
                                        }
                                        else
                                        {
                                            strOK = "N";
                                        }
                                    }
                                    else
                                    {
                                        strSql = strSql.Replace("@@strNOM@", "");
                                    }
                                    string strSID = "";
                                    if (!isUpdate)
                                    {
                                        strSql = strSql.Replace("@@strPRingNo@", strPRingNo);
                                        strSID = MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString());
                                        strSql = strSql.Replace("@@strSID@", strSID);
                                    }
                                    if (!function.IsASCII_Text(strSql))
                                    {
                                        strOK = "N";
                                    }
                                    if (strOK.Equals("Y"))
                                    {
                                        cnndb.SQLiteInsertUpdateDelete(strSql);
                                        if (isUpdate)
                                        {
                                            sub.AddTask("Update", "Pigeons", dtPigeon.Rows[0]["SID"].ToString());
                                        }
                                        else
                                        {
                                            sub.AddTask("Insert", "Pigeons", strSID);
                                        }
                                        Application.DoEvents();
                                    }
                                    else
                                    {
                                        strErrorRow = "(" + (i + 2).ToString() + ")";
                                        break;
                                    }
                                }
                                progressBar1.Value = i;
                                Application.DoEvents();
                            }
                            else
                            {
                                progressBar1.Visible = false;
                                // The layout depends only on the columns and the mode, so this
                                // throw happens on the first row, before anything is written; the
                                // catch shows the import failure message.
                                throw new Exception();
                            }
                        }
                        // The list is reloaded after the loop, both on success and after a break
                        // on a bad row.
                        loadData();
                        progressBar1.Visible = false;
                        // strOK is "N" only when a row failed, and then the message names that
                        // row.
                        if (strOK.Equals("Y"))
                        {
                            MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Import_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show(this, strErrorRow + " " + ReadXMLAlert.Read("frmPigeon_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception, such as an unreadable file or a failed conversion, ends the
                    // import with this message and a reload; rows written before it stay.
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Import_Excel_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    progressBar1.Visible = false;
                    loadData();
                }
            }
            // Sync resumes and the button is enabled again whether the import ran, failed or was
            // cancelled.
            startSync();
            btnImport.Enabled = true;
        }

        /// <summary>
        /// Strips ASCII letters, '@' and '-' from the text, so "AB-12345" gives "12345"; digits and
        /// other characters stay.
        /// </summary>
        private static string CleanInput(string strIn)
        {
            try
            {
                return Regex.Replace(strIn, "[ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz\\@\\-]", "", RegexOptions.None);
            }
            catch (Exception)
            {
                // Regex.Replace throws on null input, and that case returns an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Enter runs the search and every key returns focus to the box.
        /// </summary>
        private void txbPRingMatch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Outside V8 the text must equal a stored RegNumber exactly, and the first
                // matching row opens the match dialog.
                if (sysClockMode != "V8")
                {
                    // Sync is paused only when a match is found and no resume follows in this
                    // method.
                    string strSql = "Select * From Pigeons where RegNumber = '" + EscapeSql(txbPRingMatch.Text) + "'";
                    DataTable dtPigeon = cnndb.GetSQLiteDataTable(strSql);
                    if (dtPigeon.Rows.Count > 0)
                    {
                        stopSync();
                        // V9 Club uses its own match dialog; every other mode uses frmMatch.
                        if (sysClockMode == "V9" && sysSMode == "Club")
                        {
                            frmMatch_V9 frmMatchV9 = new frmMatch_V9();
                            frmMatchV9.Owner = this;
                            frmMatchV9.autoinxPigeon = Convert.ToInt32(dtPigeon.Rows[0]["autoinx"].ToString());
                            frmMatchV9.ShowDialog();
                        }
                        else
                        {
                            frmMatch frmMatchPigeon = new frmMatch();
                            frmMatchPigeon.Owner = this;
                            frmMatchPigeon.autoinxPigeon = Convert.ToInt32(dtPigeon.Rows[0]["autoinx"].ToString());
                            frmMatchPigeon.ShowDialog();
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Match_Notfound", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    // In V8 the first list row whose public ring (column 3) contains the text is
                    // selected and scrolled into view, so "123" also matches "TW21123".
                    listView1.SelectedItems.Clear();
                    for (int i = 0; i < listView1.Items.Count; i++)
                    {
                        if (listView1.Items[i].SubItems[3].Text.Contains(txbPRingMatch.Text))
                        {
                            listView1.Items[i].Selected = true;
                            listView1.EnsureVisible(i);
                            break;
                        }
                    }
                }
            }
            txbPRingMatch.Focus();
        }

        /// <summary>
        /// Opens the match dialog for the first selected row, or asks the user to select one.
        /// </summary>
        private void btnMatch_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                stopSync();
                if (sysClockMode == "V9" && sysSMode == "Club")
                {
                    frmMatch_V9 frmMatchV9 = new frmMatch_V9();
                    frmMatchV9.Owner = this;
                    frmMatchV9.autoinxPigeon = Convert.ToInt32(listView1.SelectedItems[0].Tag.ToString());
                    frmMatchV9.ShowDialog();
                }
                else
                {
                    frmMatch frmMatchPigeon = new frmMatch();
                    frmMatchPigeon.Owner = this;
                    frmMatchPigeon.autoinxPigeon = Convert.ToInt32(listView1.SelectedItems[0].Tag.ToString());
                    frmMatchPigeon.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Question_Match", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Selects every row whose Tag equals the given autoinx and scrolls to it; rows that are
        /// already selected stay selected.
        /// </summary>
        public void selectlistviewitem(string autoinxPigeon)
        {
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].Tag.ToString() == autoinxPigeon)
                {
                    listView1.Items[i].Selected = true;
                    listView1.EnsureVisible(i);
                }
            }
        }

        /// <summary>
        /// Moves an e-ring to another pigeon in the list without reloading: any row showing this
        /// ring first loses its ring, assign date and UID, and then the target row gets them with
        /// the current time.
        /// </summary>
        public void loadData2(string autoinxPigeon, string strRingNo, string strUID)
        {
            // The comparison uses the shown ring text, which loadListView limits to 8 characters.
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].SubItems[7].Text == strRingNo)
                {
                    listView1.Items[i].SubItems[7].Text = "";
                    listView1.Items[i].SubItems[10].Text = "";
                    listView1.Items[i].SubItems[12].Text = "";
                }
            }
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].Tag.ToString() == autoinxPigeon)
                {
                    listView1.Items[i].SubItems[7].Text = strRingNo;
                    listView1.Items[i].SubItems[10].Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                    listView1.Items[i].SubItems[12].Text = strUID;
                }
            }
        }

        /// <summary>
        /// V8 opens the download dialog after a confirmation; V9 and V10 record a download request
        /// and ask the device for its info, and the dialog opens later when the reply has been
        /// confirmed.
        /// </summary>
        private void btnDownloadPigeon_Click(object sender, EventArgs e)
        {
            stopSync();
            switch (sysClockMode)
            {
                // On Yes the modal download dialog opens and sync is not resumed in this method;
                // on No sync resumes.
                case "V8":
                    DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        frmDownload frmDownloadPigeon = new frmDownload();
                        frmDownloadPigeon.Owner = this;
                        frmDownloadPigeon.ShowDialog();
                    }
                    else
                    {
                        startSync();
                    }
                    break;
                // The V9 request has no loft, because downloads use the loft the device reports.
                case "V9":
                    V9_SetTransferRequest(TransferMode.DownloadPigeon);
                    Req_DevInfoGet9();
                    break;
                case "V10":
                    V10_SetTransferRequest(TransferMode.DownloadPigeon);
                    Req_DevInfoGet10();
                    break;
            }
        }

        /// <summary>
        /// After the confirmed V9 download dialog closes, any download errors recorded in
        /// _TransferPigeonV9 are shown.
        /// </summary>
        private void DownloadPigeonV9(string loftNum, string deviceId)
        {
            DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                frmDownloadV9 frmDownload = new frmDownloadV9();
                frmDownload.Owner = this;
                frmDownload.ploftNum = loftNum;
                frmDownload.pdeviceId = deviceId;
                frmDownload.ShowDialog();
                if (_TransferPigeonV9.DownloadErrorCount > 0)
                {
                    // Past 10 errors the message is prefixed with "TOP 10" ahead of the recorded
                    // error text.
                    if (_TransferPigeonV9.DownloadErrorCount > 10)
                    {
                        MessageBox.Show(this, "TOP 10 " + ReadXMLAlert.Read("frmPigeon_Format", this) + "\n" + columnHeadLiftRingNumber.Text + "\n" + _TransferPigeonV9.DownloadErrorText, ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Format", this) + "\n" + columnHeadLiftRingNumber.Text + "\n" + _TransferPigeonV9.DownloadErrorText, ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            else
            {
                startSync();
            }
        }

        /// <summary>
        /// Asks for confirmation, then opens the V10 download dialog for the loft and device id the
        /// device reported.
        /// </summary>
        private void DownloadPigeonV10(V10_.DeviceV10.DevInfoGet10_Params devInfo)
        {
            DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Download_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                startSync();
            }
            else
            {
                // The using block disposes the modal dialog once it closes.
                using (frmDownloadV10 frmDownload = new frmDownloadV10())
                {
                    frmDownload.Owner = this;
                    frmDownload.ploftNum = devInfo.LoftNo;
                    frmDownload.pdeviceId = devInfo.DeviceNo;
                    frmDownload.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Uploads the chosen loft's pigeons to the clock; in Club mode a loft must be chosen
        /// first.
        /// </summary>
        private void btnUploadPigeon_Click(object sender, EventArgs e)
        {
            stopSync();
            if (sysSMode == "Club" && string.IsNullOrEmpty(cbxLoft.Text))
            {
                startSync();
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Question_Loft", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                ComboboxItem loftItem;
                // Indexing throws when nothing is selected (index -1), and then the first item,
                // the empty value, is used.
                try
                {
                    loftItem = cbxLoft.Items[cbxLoft.SelectedIndex] as ComboboxItem;
                }
                catch
                {
                    loftItem = cbxLoft.Items[0] as ComboboxItem;
                }
                switch (sysClockMode)
                {
                    // V8 Club passes the chosen loft to the upload dialog, while other session
                    // modes pass an empty loft.
                    case "V8":
                        DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Upload_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            frmUpload frmUploadPigeon = new frmUpload();
                            frmUploadPigeon.Owner = this;
                            if (sysSMode == "Club")
                            {
                                frmUploadPigeon.ploftNum = loftItem.Value.ToString();
                            }
                            else
                            {
                                frmUploadPigeon.ploftNum = "";
                            }
                            frmUploadPigeon.ShowDialog();
                        }
                        else
                        {
                            startSync();
                        }
                        break;
                    // V9 and V10 store the chosen loft in the request, and the Confirm methods
                    // reject the upload unless the device reports the same loft.
                    case "V9":
                        V9_SetTransferRequest(TransferMode.UploadPigeon, loftItem.Value.ToString());
                        Req_DevInfoGet9();
                        break;
                    case "V10":
                        V10_SetTransferRequest(TransferMode.UploadPigeon, loftItem.Value.ToString());
                        Req_DevInfoGet10();
                        break;
                }
            }
        }

        /// <summary>
        /// ploftNum gets the loft chosen on this form, while loftNum and deviceId come from the
        /// device reply.
        /// </summary>
        private void UploadPigeonV9(string loftNum, string deviceId, string itemLoftNo)
        {
            DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Upload_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                frmUpload_V9 frmUpload = new frmUpload_V9();
                frmUpload.Owner = this;
                frmUpload.ploftNum = itemLoftNo;
                frmUpload.loftNum = loftNum;
                frmUpload.deviceId = deviceId;
                frmUpload.ShowDialog();
                // Shows the error count formatted into the upload-format message.
                if (_TransferPigeonV9.UploadErrorCount > 0)
                {
                    MessageBox.Show(this, string.Format(ReadXMLAlert.Read("frmPigeon_Upload_Format", this), _TransferPigeonV9.UploadErrorCount), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                startSync();
            }
        }

        /// <summary>
        /// Same flow as UploadPigeonV9, but the loft and device id both come from the V10 device
        /// info.
        /// </summary>
        private void UploadPigeonV10(V10_.DeviceV10.DevInfoGet10_Params devInfo)
        {
            DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Upload_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                startSync();
            }
            else
            {
                using (frmUpload_V10 frmUpload = new frmUpload_V10())
                {
                    frmUpload.Owner = this;
                    frmUpload.ploftNum = devInfo.LoftNo;
                    frmUpload.pdeviceId = devInfo.DeviceNo;
                    frmUpload.ShowDialog();
                }
                if (_TransferPigeonV10.UploadErrorCount > 0)
                {
                    MessageBox.Show(this, string.Format(ReadXMLAlert.Read("frmPigeon_Upload_Format", this), _TransferPigeonV10.UploadErrorCount), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Handles a V9 device reply; the handler runs only through Invoke, that is, only when the
        /// event is raised off the UI thread.
        /// </summary>
        private void port_whenGetNew()
        {
            // The whole reply is processed on the UI thread, because it touches controls and form
            // state.
            V9_.WhenGetNew handler = new V9_.WhenGetNew(() =>
            {
                // Any reply resets the timeout count, so timer1_Tick waits again from zero.
                tCountV9 = 0;
                // JObject.Parse throws on malformed text, and the catch below shows that message.
                JObject json = JObject.Parse(_DeviceV9.buff);
                string strMethod = (string)json["method"];
                switch (strMethod)
                {
                    // Stores the firmware version, club id, loft id and device id that
                    // DevInfoV9_Confirm checks.
                    case "DevInfoGet9":
                        _DeviceV9Info = new V9_.DeviceV9.DeviceInfo()
                        {
                            FwVersion = (string)json["params"]["FwVer"],
                            Sysid = (string)json["params"]["clubCode"],
                            LoftNo = (string)json["params"]["loftCode"],
                            DeviceNo = (string)json["params"]["deviceId"]
                        };
                        break;
                    // A non-zero result goes to DeviceV9_Result_result, which resumes sync and
                    // shows the matching error.
                    case "result9":
                        if ((string)json["result"] != "0")
                        {
                            DeviceV9_Result_result((string)json["result"], "V9.5.50_20");
                        }
                        break;
                }
                // The raw reply is logged to the hidden result box.
                txtResult.AppendText(_DeviceV9.buff);
                txtResult.AppendText("\r\n");
                // When the device reports the info request done, a one-shot 10 ms timer runs
                // DevInfoV9_Confirm after this Invoke returns, so its modal dialogs don't open
                // while the raising thread waits.
                if (_DeviceV9.response == "DevInfoGet9 OK!\r\n")
                {
                    System.Windows.Forms.Timer delayTimer = new System.Windows.Forms.Timer();
                    delayTimer.Interval = 10;
                    delayTimer.Tick += (s, args) =>
                    {
                        delayTimer.Stop();
                        DevInfoV9_Confirm(_DeviceV9Info.FwVersion, _DeviceV9Info.Sysid, _DeviceV9Info.LoftNo, _DeviceV9Info.DeviceNo);
                    };
                    delayTimer.Start();
                }
            });
            // Invoke blocks the calling thread until the handler finishes on the UI thread.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(handler);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the handler, including JSON parse errors, are shown to the user.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sends the V9 device-info request; the reply is handled by port_whenGetNew.
        /// </summary>
        private void Req_DevInfoGet9()
        {
            // Clears the previous device info before the new request.
            _DeviceV9Info = new V9_.DeviceV9.DeviceInfo();
            string strResult = _DeviceV9.V9_DevInfoGet(sysClockCOM, false);
            txtProtocol.Text = txtProtocol.Text + strResult + "\r\n";
            // A result of "0" means the request failed, so sync resumes at once; any other result
            // arms the timeout timer.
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
        /// Stops the timeout timer and lets the transfer go ahead only if the device is supported
        /// and belongs to this club.
        /// </summary>
        private void DevInfoV9_Confirm(string DevVersion, string DevSysid, string DevLoftNo, string DevId)
        {
            timer9.Enabled = false;
            // Firmware whose version contains "Club" is refused; the device's club id must then
            // equal sysClubNo and its loft must exist locally.
            if (DevVersion.IndexOf("Club") != -1)
            {
                startSync();
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Transfer_Notsupported", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (DevSysid != sysClubNo || !function.IsExists_Loft(DevLoftNo))
            {
                // A club or loft mismatch resumes sync and reports the transfer as failed.
                startSync();
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // With Mode None neither case matches, so nothing opens.
                switch (_TransferPigeonV9.Mode)
                {
                    case TransferMode.UploadPigeon:
                        // An upload needs the loft chosen on this form to equal the loft the
                        // device reports.
                        if (_TransferPigeonV9.itemLoftNo != DevLoftNo)
                        {
                            startSync();
                            MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            UploadPigeonV9(DevLoftNo, DevId, _TransferPigeonV9.itemLoftNo);
                        }
                        break;
                    case TransferMode.DownloadPigeon:
                        DownloadPigeonV9(DevLoftNo, DevId);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles a V10 device reply through Invoke, in the same way as the V9 handler.
        /// </summary>
        private void port_whenGetNew_V10()
        {
            V10_.WhenGetNew handler = new V10_.WhenGetNew(() =>
            {
                tCountV10 = 0;
                // The raw reply is logged before parsing, so malformed replies still appear in the
                // log.
                txtResult.AppendText(_DeviceV10.buff + "\r\n");
                JObject json = JObject.Parse(_DeviceV10.buff);
                string strMethod = (string)json["method"];
                JToken parameters = json["params"];
                // function.ResultFail decides on error replies, which go to
                // DeviceV10_Result_result and skip any confirm step.
                if (function.ResultFail(json))
                {
                    DeviceV10_Result_result(strMethod, (string)json["result"]);
                }
                else
                {
                    switch (strMethod)
                    {
                        case "DevInfoGet10":
                            // Deserializes the params object into the V10 device info.
                            _DeviceV10Info = parameters.ToObject<V10_.DeviceV10.DevInfoGet10_Params>();
                            break;
                    }
                    // When the device reports the info request done, DevInfoV10_Confirm runs about
                    // 10 ms later through function.ExecuteDelayed, after this handler returns.
                    if (_DeviceV10.method_Success == V10_.DeviceV10.Method.Method_DevInfoGet)
                    {
                        function.ExecuteDelayed(this, new Action(() => DevInfoV10_Confirm(_DeviceV10Info)), 10);
                    }
                }
            });
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(handler);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sends the V10 device-info request and logs the request text.
        /// </summary>
        private void Req_DevInfoGet10()
        {
            _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();
            string strRequest;
            // A failed send resumes sync at once; a successful one arms the timeout timer.
            if (!_DeviceV10.V10_DevInfoGet(sysClockCOM, false, out strRequest, true))
            {
                startSync();
            }
            else
            {
                txtProtocol.AppendText(strRequest + "\r\n");
                timer10.Enabled = true;
            }
        }

        /// <summary>
        /// Stops the timeout timer and checks club and loft as the V9 version does, without a
        /// firmware check.
        /// </summary>
        private void DevInfoV10_Confirm(V10_.DeviceV10.DevInfoGet10_Params devInfo)
        {
            timer10.Enabled = false;
            // The device's club id must equal sysClubNo and its loft must exist locally.
            if (devInfo.Sysid != sysClubNo || !function.IsExists_Loft(devInfo.LoftNo))
            {
                startSync();
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // With Mode None neither case matches, so nothing opens.
                switch (_TransferPigeonV10.Mode)
                {
                    case TransferMode.UploadPigeon:
                        if (_TransferPigeonV10.itemLoftNo != devInfo.LoftNo)
                        {
                            startSync();
                            MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            UploadPigeonV10(devInfo);
                        }
                        break;
                    case TransferMode.DownloadPigeon:
                        DownloadPigeonV10(devInfo);
                        break;
                }
            }
        }

        /// <summary>
        /// Disconnects the V10 device, then resumes sync and unlocks the buttons.
        /// </summary>
        private void DeviceV10Close()
        {
            _DeviceV10.DisconnectDevice(false);
            startSync();
        }

        /// <summary>
        /// Tick handler for timer9: it stops the timer while it runs and re-arms it until the count
        /// passes tCountMaxV9.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer9.Enabled = false;
            // With a limit of 6 the count goes 0 through 6 over seven re-arms, and the eighth
            // tick, about 4 seconds at 500 ms, disconnects.
            if (tCountV9 <= tCountMaxV9)
            {
                tCountV9++;
                timer9.Enabled = true;
            }
            else
            {
                // On timeout the device is disconnected, sync resumes and the user is told the
                // clock is not connected.
                tCountV9 = 0;
                _DeviceV9.DisconnectDevice(false);
                startSync();
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_V9Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Tick handler for timer10: it shows a wait cursor while waiting and gives up after the
        /// count passes V10_.DeviceV10.tCountMax.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer10.Enabled = false;
            if (tCountV10 <= V10_.DeviceV10.tCountMax)
            {
                tCountV10++;
                // ReceivingLock(false) puts the default cursor back for V10.
                if (this.Cursor != Cursors.WaitCursor)
                {
                    this.Cursor = Cursors.WaitCursor;
                }
                timer10.Enabled = true;
            }
            else
            {
                tCountV10 = 0;
                DeviceV10Close();
                MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_V10Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Clicking the sorted column flips between ascending and descending; clicking another
        /// column sorts it ascending.
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Order is ascending first and then alternates with each click on the same column.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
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
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            listView1.Sort();
        }

        /// <summary>
        /// Double-clicking opens the edit form modally for the first selected row, except under the
        /// LOFT rule.
        /// </summary>
        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (!Properties.Settings.Default.rulevalue.Equals("LOFT"))
            {
                if (listView1.SelectedItems.Count > 0)
                {
                    frmPigeon_Edit frmEdit = new frmPigeon_Edit();
                    frmEdit.Owner = this;
                    frmEdit.autoinxPigeon = Convert.ToInt32(listView1.SelectedItems[0].Tag.ToString());
                    frmEdit.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Any key turns on multi-select; only exactly Ctrl+A, without Shift or Alt, selects every
        /// row.
        /// </summary>
        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            listView1.MultiSelect = true;
            // Comparing KeyData includes the modifier keys, so Ctrl+Shift+A does not match.
            if (e.KeyData == (Keys.A | Keys.Control))
            {
                foreach (ListViewItem item in listView1.Items)
                {
                    item.Selected = true;
                }
            }
        }

        private void frmPigeon_SizeChanged(object sender, EventArgs e)
        {
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the hidden text box with the given text.
        /// </summary>
        public void ShowtextBox1(string showtext)
        {
            textBox1.Visible = true;
            textBox1.Text = showtext;
        }

        /// <summary>
        /// Unlocks this form's device buttons and stops its device timers, then resumes the main
        /// window.
        /// </summary>
        public void startSync()
        {
            ReceivingLock(false);
            startSync(frmM);
        }

        /// <summary>
        /// The main window's part of startSync, shared with frmRace.
        /// </summary>
        internal static void startSync(frmMain frmM)
        {
            // Re-enables the main window's sync and merge timers and navigation buttons, then
            // clears Sync.IsPaused.
            frmM.TIMER_Sync.Enabled = true;
            frmM.TIMER_Merge.Enabled = true;
            frmM.btnHome.Enabled = true;
            frmM.btnLoft.Enabled = true;
            frmM.btnPigeon.Enabled = true;
            frmM.btnRace.Enabled = true;
            frmM.btnSetup.Enabled = true;
            frmM.btnTraining.Enabled = true;
            // The status label reads "Sync Server" when function.PingTest succeeds and "Offline"
            // when it doesn't.
            if (function.PingTest())
            {
                frmM.labServerStatus.Text = "State:Sync Server ....";
            }
            else
            {
                frmM.labServerStatus.Text = "State:Offline";
            }
            Sync.IsPaused = false;
        }

        /// <summary>
        /// Locks this form's device buttons, then pauses the main window.
        /// </summary>
        public void stopSync()
        {
            ReceivingLock(true);
            stopSync(frmM);
        }

        /// <summary>
        /// The main window's part of stopSync, shared with frmRace.
        /// </summary>
        internal static void stopSync(frmMain frmM)
        {
            // Stops the main window's sync and merge timers, disables its navigation, shows a
            // pause status and sets Sync.IsPaused.
            frmM.TIMER_Sync.Enabled = false;
            frmM.TIMER_Merge.Enabled = false;
            frmM.btnHome.Enabled = false;
            frmM.btnLoft.Enabled = false;
            frmM.btnPigeon.Enabled = false;
            frmM.btnRace.Enabled = false;
            frmM.btnSetup.Enabled = false;
            frmM.btnTraining.Enabled = false;
            frmM.labServerStatus.Text = "Pause Task ...";
            Sync.IsPaused = true;
        }

        /// <summary>
        /// Locking disables the match and transfer buttons; unlocking enables them again and also
        /// clears the active mode's timeout count and timer.
        /// </summary>
        private void ReceivingLock(bool isLocked)
        {
            // Only the mode from sysClockMode is reset, and V10 also gets its default cursor back.
            if (!isLocked)
            {
                switch (sysClockMode)
                {
                    case "V9":
                        tCountV9 = 0;
                        timer9.Enabled = false;
                        break;
                    case "V10":
                        tCountV10 = 0;
                        timer10.Enabled = false;
                        this.Cursor = Cursors.Default;
                        break;
                }
            }
            // All three buttons follow the lock state together.
            btnMatch.Enabled = !isLocked;
            btnDownloadPigeon.Enabled = !isLocked;
            btnUploadPigeon.Enabled = !isLocked;
        }

        /// <summary>
        /// Maps a non-zero V9 result code to a message after resuming sync.
        /// </summary>
        private void DeviceV9_Result_result(string Result, string Version)
        {
            // Sync resumes before any message, so an error leaves the form usable.
            startSync();
            // Codes 1 to 8 each have a message, and 4 and 5 share one; any other code resumes sync
            // without a message.
            switch (Result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "3":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmPigeon_Support_Version", this), Version), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                case "4":
                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "6":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_TimeOut", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "7":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_Para", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "8":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_RaceOpen", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
            }
        }

        /// <summary>
        /// Maps a failed V10 result to a message after resuming sync; only codes 1 to 5 have
        /// messages.
        /// </summary>
        private void DeviceV10_Result_result(string Method, string Result)
        {
            startSync();
            // Version text placed into the not-supported message for code 3.
            string strVersion = "V10.1.0.0";
            switch (Result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case "3":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmPigeon_Support_Version", this), strVersion), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                case "4":
                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmPigeon_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
            }
        }

        private void frmPigeon_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the container, which holds both timers, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: Code, NOM, the two delimiters, AssociationCode, Color Code and
        /// RegNumber columns are 0 wide; timer9 fires timer1_Tick and timer10 fires timer2_Tick;
        /// the export panel, logs, coordinate labels, print button and text box start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPigeon));
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnExcel = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeadCode = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLoft = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLiftRingNumber = new System.Windows.Forms.ColumnHeader();
            this.columnHeadColor = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeadSex = new System.Windows.Forms.ColumnHeader();
            this.columnHeadERing = new System.Windows.Forms.ColumnHeader();
            this.columnHeadNOM = new System.Windows.Forms.ColumnHeader();
            this.columnHeadCreateDate = new System.Windows.Forms.ColumnHeader();
            this.columnHeadAssignDate = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLastUpdate = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.lblLoft = new System.Windows.Forms.Label();
            this.cbxLoft = new System.Windows.Forms.ComboBox();
            this.btnMatch = new System.Windows.Forms.Button();
            this.btnDownloadPigeon = new System.Windows.Forms.Button();
            this.lblTT = new System.Windows.Forms.Label();
            this.lblCountLofts = new System.Windows.Forms.Label();
            this.lblPRingMatch = new System.Windows.Forms.Label();
            this.txbPRingMatch = new System.Windows.Forms.TextBox();
            this.btnUploadPigeon = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnPrint = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxDD = new System.Windows.Forms.CheckBox();
            this.btn_txt = new System.Windows.Forms.Button();
            this.btn_ExportClose = new System.Windows.Forms.Button();
            this.btn_OldExcel = new System.Windows.Forms.Button();
            this.btn_NewExcel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.txtProtocol = new System.Windows.Forms.TextBox();
            this.timer9 = new System.Windows.Forms.Timer(this.components);
            this.lblLongitude = new System.Windows.Forms.Label();
            this.lblLatitude = new System.Windows.Forms.Label();
            this.timer10 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(58, 18);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Pigeon";
            // 
            // btnExcel
            // 
            this.btnExcel.FlatAppearance.BorderSize = 0;
            this.btnExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExcel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExcel.ForeColor = System.Drawing.Color.Black;
            this.btnExcel.Image = Properties.Resources.excel;
            this.btnExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExcel.Location = new System.Drawing.Point(327, 52);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(145, 38);
            this.btnExcel.TabIndex = 15;
            this.btnExcel.Text = "Data Export";
            this.btnExcel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // btnDel
            // 
            this.btnDel.FlatAppearance.BorderSize = 0;
            this.btnDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDel.ForeColor = System.Drawing.Color.Black;
            this.btnDel.Image = Properties.Resources.trash;
            this.btnDel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDel.Location = new System.Drawing.Point(226, 52);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(107, 38);
            this.btnDel.TabIndex = 14;
            this.btnDel.Text = "Del";
            this.btnDel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.FlatAppearance.BorderSize = 0;
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEdit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEdit.ForeColor = System.Drawing.Color.Black;
            this.btnEdit.Image = Properties.Resources.edit;
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.Location = new System.Drawing.Point(121, 52);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(122, 38);
            this.btnEdit.TabIndex = 13;
            this.btnEdit.Text = "Edit";
            this.btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.ForeColor = System.Drawing.Color.Black;
            this.btnAdd.Image = Properties.Resources.add;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(16, 52);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(117, 38);
            this.btnAdd.TabIndex = 12;
            this.btnAdd.Text = "Add";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.BackColor = System.Drawing.SystemColors.Window;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeadCode,
            this.columnHeadLoft,
            this.columnHeader2,
            this.columnHeadLiftRingNumber,
            this.columnHeadColor,
            this.columnHeader3,
            this.columnHeadSex,
            this.columnHeadERing,
            this.columnHeadNOM,
            this.columnHeadCreateDate,
            this.columnHeadAssignDate,
            this.columnHeadLastUpdate,
            this.columnHeader1,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8});
            this.listView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.listView1.Font = new System.Drawing.Font("Arial", 10.8F);
            this.listView1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(16, 118);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(1035, 494);
            this.listView1.TabIndex = 16;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            // 
            // columnHeadCode
            // 
            this.columnHeadCode.Text = "Code";
            this.columnHeadCode.Width = 0;
            // 
            // columnHeadLoft
            // 
            this.columnHeadLoft.Text = "Loft";
            this.columnHeadLoft.Width = 115;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Feed";
            this.columnHeader2.Width = 100;
            // 
            // columnHeadLiftRingNumber
            // 
            this.columnHeadLiftRingNumber.Text = "Lift Ring Number";
            this.columnHeadLiftRingNumber.Width = 200;
            // 
            // columnHeadColor
            // 
            this.columnHeadColor.Text = "Color";
            this.columnHeadColor.Width = 120;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Birth Year";
            this.columnHeader3.Width = 120;
            // 
            // columnHeadSex
            // 
            this.columnHeadSex.Text = "Sex of bird";
            this.columnHeadSex.Width = 100;
            // 
            // columnHeadERing
            // 
            this.columnHeadERing.Text = "E_Ring Assignme";
            this.columnHeadERing.Width = 170;
            // 
            // columnHeadNOM
            // 
            this.columnHeadNOM.Text = "NOM";
            this.columnHeadNOM.Width = 0;
            // 
            // columnHeadCreateDate
            // 
            this.columnHeadCreateDate.Text = "Create Date";
            this.columnHeadCreateDate.Width = 200;
            // 
            // columnHeadAssignDate
            // 
            this.columnHeadAssignDate.Text = "Assign Date";
            this.columnHeadAssignDate.Width = 200;
            // 
            // columnHeadLastUpdate
            // 
            this.columnHeadLastUpdate.Text = "Last Update";
            this.columnHeadLastUpdate.Width = 200;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "UID";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Delimiter1";
            this.columnHeader4.Width = 0;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Delimiter2";
            this.columnHeader5.Width = 0;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "AssociationCode";
            this.columnHeader6.Width = 0;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Color Code";
            this.columnHeader7.Width = 0;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "RegNumber";
            this.columnHeader8.Width = 0;
            // 
            // lblLoft
            // 
            this.lblLoft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoft.AutoSize = true;
            this.lblLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoft.Location = new System.Drawing.Point(913, 66);
            this.lblLoft.Name = "lblLoft";
            this.lblLoft.Size = new System.Drawing.Size(36, 17);
            this.lblLoft.TabIndex = 17;
            this.lblLoft.Text = "Loft:";
            // 
            // cbxLoft
            // 
            this.cbxLoft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLoft.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxLoft.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxLoft.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoft.FormattingEnabled = true;
            this.cbxLoft.Location = new System.Drawing.Point(1013, 65);
            this.cbxLoft.Name = "cbxLoft";
            this.cbxLoft.Size = new System.Drawing.Size(146, 23);
            this.cbxLoft.TabIndex = 18;
            this.cbxLoft.SelectedIndexChanged += new System.EventHandler(this.cbxLoft_SelectedIndexChanged);
            // 
            // btnMatch
            // 
            this.btnMatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMatch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnMatch.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMatch.Location = new System.Drawing.Point(1057, 118);
            this.btnMatch.Name = "btnMatch";
            this.btnMatch.Size = new System.Drawing.Size(100, 62);
            this.btnMatch.TabIndex = 22;
            this.btnMatch.Text = "Match";
            this.btnMatch.UseVisualStyleBackColor = true;
            this.btnMatch.Click += new System.EventHandler(this.btnMatch_Click);
            // 
            // btnDownloadPigeon
            // 
            this.btnDownloadPigeon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownloadPigeon.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDownloadPigeon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadPigeon.Location = new System.Drawing.Point(1057, 186);
            this.btnDownloadPigeon.Name = "btnDownloadPigeon";
            this.btnDownloadPigeon.Size = new System.Drawing.Size(100, 90);
            this.btnDownloadPigeon.TabIndex = 23;
            this.btnDownloadPigeon.Text = "Download Pigeon";
            this.btnDownloadPigeon.UseVisualStyleBackColor = true;
            this.btnDownloadPigeon.Click += new System.EventHandler(this.btnDownloadPigeon_Click);
            // 
            // lblTT
            // 
            this.lblTT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTT.AutoSize = true;
            this.lblTT.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTT.Location = new System.Drawing.Point(1054, 46);
            this.lblTT.Name = "lblTT";
            this.lblTT.Size = new System.Drawing.Size(14, 15);
            this.lblTT.TabIndex = 25;
            this.lblTT.Text = "0";
            // 
            // lblCountLofts
            // 
            this.lblCountLofts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCountLofts.AutoSize = true;
            this.lblCountLofts.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCountLofts.Location = new System.Drawing.Point(913, 46);
            this.lblCountLofts.Name = "lblCountLofts";
            this.lblCountLofts.Size = new System.Drawing.Size(117, 15);
            this.lblCountLofts.TabIndex = 24;
            this.lblCountLofts.Text = "Number of Pigeons:";
            // 
            // lblPRingMatch
            // 
            this.lblPRingMatch.AutoSize = true;
            this.lblPRingMatch.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPRingMatch.Location = new System.Drawing.Point(606, 63);
            this.lblPRingMatch.Name = "lblPRingMatch";
            this.lblPRingMatch.Size = new System.Drawing.Size(105, 15);
            this.lblPRingMatch.TabIndex = 26;
            this.lblPRingMatch.Text = "Public Ring Match";
            // 
            // txbPRingMatch
            // 
            this.txbPRingMatch.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.txbPRingMatch.Font = new System.Drawing.Font("Arial", 16.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txbPRingMatch.ForeColor = System.Drawing.Color.Blue;
            this.txbPRingMatch.Location = new System.Drawing.Point(724, 55);
            this.txbPRingMatch.Name = "txbPRingMatch";
            this.txbPRingMatch.Size = new System.Drawing.Size(164, 32);
            this.txbPRingMatch.TabIndex = 27;
            this.txbPRingMatch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txbPRingMatch_KeyDown);
            // 
            // btnUploadPigeon
            // 
            this.btnUploadPigeon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUploadPigeon.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnUploadPigeon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUploadPigeon.Location = new System.Drawing.Point(1057, 282);
            this.btnUploadPigeon.Name = "btnUploadPigeon";
            this.btnUploadPigeon.Size = new System.Drawing.Size(100, 90);
            this.btnUploadPigeon.TabIndex = 28;
            this.btnUploadPigeon.Text = "Upload Pigeon";
            this.btnUploadPigeon.UseVisualStyleBackColor = true;
            this.btnUploadPigeon.Visible = false;
            this.btnUploadPigeon.Click += new System.EventHandler(this.btnUploadPigeon_Click);
            // 
            // btnImport
            // 
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImport.ForeColor = System.Drawing.Color.Black;
            this.btnImport.Image = Properties.Resources.import;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImport.Location = new System.Drawing.Point(465, 52);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(150, 38);
            this.btnImport.TabIndex = 29;
            this.btnImport.Text = "Data Import";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(161, 295);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(758, 60);
            this.progressBar1.TabIndex = 30;
            this.progressBar1.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(371, 19);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(741, 22);
            this.textBox1.TabIndex = 31;
            this.textBox1.Visible = false;
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrint.Location = new System.Drawing.Point(262, 21);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(103, 25);
            this.btnPrint.TabIndex = 32;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(13, 98);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 15);
            this.label1.TabIndex = 33;
            this.label1.Text = "(Ctrl+A Select All Record)";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.cbxDD);
            this.panel1.Controls.Add(this.btn_txt);
            this.panel1.Controls.Add(this.btn_ExportClose);
            this.panel1.Controls.Add(this.btn_OldExcel);
            this.panel1.Controls.Add(this.btn_NewExcel);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(337, 213);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(448, 124);
            this.panel1.TabIndex = 34;
            this.panel1.Visible = false;
            // 
            // cbxDD
            // 
            this.cbxDD.AutoSize = true;
            this.cbxDD.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDD.Location = new System.Drawing.Point(390, 67);
            this.cbxDD.Name = "cbxDD";
            this.cbxDD.Size = new System.Drawing.Size(44, 19);
            this.cbxDD.TabIndex = 13;
            this.cbxDD.Text = "DD";
            this.cbxDD.UseVisualStyleBackColor = true;
            this.cbxDD.Visible = false;
            // 
            // btn_txt
            // 
            this.btn_txt.Font = new System.Drawing.Font("Arial", 9F);
            this.btn_txt.Location = new System.Drawing.Point(306, 53);
            this.btn_txt.Name = "btn_txt";
            this.btn_txt.Size = new System.Drawing.Size(80, 39);
            this.btn_txt.TabIndex = 4;
            this.btn_txt.Text = "txt";
            this.btn_txt.UseVisualStyleBackColor = true;
            this.btn_txt.Visible = false;
            this.btn_txt.Click += new System.EventHandler(this.btn_txt_Click);
            // 
            // btn_ExportClose
            // 
            this.btn_ExportClose.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_ExportClose.Location = new System.Drawing.Point(408, 4);
            this.btn_ExportClose.Name = "btn_ExportClose";
            this.btn_ExportClose.Size = new System.Drawing.Size(37, 28);
            this.btn_ExportClose.TabIndex = 3;
            this.btn_ExportClose.Text = "X";
            this.btn_ExportClose.UseVisualStyleBackColor = true;
            this.btn_ExportClose.Click += new System.EventHandler(this.btn_ExportClose_Click);
            // 
            // btn_OldExcel
            // 
            this.btn_OldExcel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_OldExcel.Location = new System.Drawing.Point(144, 53);
            this.btn_OldExcel.Name = "btn_OldExcel";
            this.btn_OldExcel.Size = new System.Drawing.Size(150, 39);
            this.btn_OldExcel.TabIndex = 2;
            this.btn_OldExcel.Text = "For Wincompanion";
            this.btn_OldExcel.UseVisualStyleBackColor = true;
            this.btn_OldExcel.Click += new System.EventHandler(this.btn_OldExcel_Click);
            // 
            // btn_NewExcel
            // 
            this.btn_NewExcel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_NewExcel.Location = new System.Drawing.Point(28, 53);
            this.btn_NewExcel.Name = "btn_NewExcel";
            this.btn_NewExcel.Size = new System.Drawing.Size(101, 39);
            this.btn_NewExcel.TabIndex = 1;
            this.btn_NewExcel.Text = "New Format";
            this.btn_NewExcel.UseVisualStyleBackColor = true;
            this.btn_NewExcel.Click += new System.EventHandler(this.btn_NewExcel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(25, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "Export File format";
            // 
            // txtResult
            // 
            this.txtResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtResult.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResult.Location = new System.Drawing.Point(788, 350);
            this.txtResult.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(262, 62);
            this.txtResult.TabIndex = 92;
            this.txtResult.Visible = false;
            // 
            // txtProtocol
            // 
            this.txtProtocol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProtocol.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProtocol.Location = new System.Drawing.Point(788, 213);
            this.txtProtocol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtProtocol.Multiline = true;
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProtocol.Size = new System.Drawing.Size(262, 84);
            this.txtProtocol.TabIndex = 91;
            this.txtProtocol.Visible = false;
            // 
            // timer9
            // 
            this.timer9.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblLongitude
            // 
            this.lblLongitude.AutoSize = true;
            this.lblLongitude.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLongitude.Location = new System.Drawing.Point(76, 34);
            this.lblLongitude.Name = "lblLongitude";
            this.lblLongitude.Size = new System.Drawing.Size(62, 15);
            this.lblLongitude.TabIndex = 93;
            this.lblLongitude.Text = "Longitude";
            this.lblLongitude.Visible = false;
            // 
            // lblLatitude
            // 
            this.lblLatitude.AutoSize = true;
            this.lblLatitude.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLatitude.Location = new System.Drawing.Point(76, 14);
            this.lblLatitude.Name = "lblLatitude";
            this.lblLatitude.Size = new System.Drawing.Size(51, 15);
            this.lblLatitude.TabIndex = 94;
            this.lblLatitude.Text = "Latitude";
            this.lblLatitude.Visible = false;
            // 
            // timer10
            // 
            this.timer10.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // frmPigeon
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1171, 624);
            this.Controls.Add(this.lblLongitude);
            this.Controls.Add(this.lblLatitude);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtProtocol);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.lblPRingMatch);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnUploadPigeon);
            this.Controls.Add(this.txbPRingMatch);
            this.Controls.Add(this.lblTT);
            this.Controls.Add(this.lblCountLofts);
            this.Controls.Add(this.btnDownloadPigeon);
            this.Controls.Add(this.btnMatch);
            this.Controls.Add(this.cbxLoft);
            this.Controls.Add(this.lblLoft);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.btnExcel);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmPigeon";
            this.Text = "frmPigeon";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPigeon_FormClosing);
            this.Load += new System.EventHandler(this.frmPigeon_Load);
            this.Shown += new System.EventHandler(this.frmPigeon_Shown);
            this.SizeChanged += new System.EventHandler(this.frmPigeon_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// One pending device transfer: its direction, the loft chosen on this form and the error
        /// details read after the transfer dialog closes.
        /// </summary>
        public class TransferPigeon
        {
            /// <summary>
            /// Defaults to None, which neither Confirm switch handles.
            /// </summary>
            public TransferMode Mode { get; set; } = TransferMode.None;
            /// <summary>
            /// Loft chosen on this form; an upload goes ahead only when it equals the loft the
            /// device reports.
            /// </summary>
            public string itemLoftNo { get; set; } = string.Empty;
            /// <summary>
            /// Checked after the upload dialog closes; any value above 0 is reported to the user.
            /// </summary>
            public int UploadErrorCount { get; set; } = 0;
            public int DownloadErrorCount { get; set; } = 0;
            /// <summary>
            /// Shown under the ring-number header when DownloadErrorCount is above 0.
            /// </summary>
            public string DownloadErrorText { get; set; } = string.Empty;
        }

        /// <summary>
        /// Direction of a device transfer, stored in TransferPigeon.Mode.
        /// </summary>
        public enum TransferMode
        {
            /// <summary>
            /// Default state before any transfer button sets a direction.
            /// </summary>
            None = 0,
            UploadPigeon = 1,
            DownloadPigeon = 2,
        }
    }
}
