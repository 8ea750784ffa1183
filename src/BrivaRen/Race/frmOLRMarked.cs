/*
 * A WinForms screen for one race's basketing list. It loads system settings and the race's Markeds
 * rows into a list view and, while the race has no results, polls a ring reader through SCReader
 * every 20 ms. Each newly read ring is passed back to the reader with a random byte. A worker
 * thread then finds the pigeon, inserts or updates its Markeds row, queues a sync task, and calls
 * back through Invoke to refresh the list, the counters and the SellaLor result panel. In download
 * mode the form instead lists the stored marks of an earlier race picked from RaceMarkedslist, and
 * queues a Markeds1 task pairing the two races before it closes. The same Markeds query feeds a
 * paged A4 PDF built with iTextSharp, the visible list is exported to .xls with NPOI, and closing
 * releases the port and restarts syncing on the owning frmRace.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO.Ports;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Data.SQLite;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using iTextSharp.text.pdf;
using iTextSharp.text;
using BrivaRen.Properties;
using System.Globalization;

using BrivaRen.Reader;

using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

namespace BrivaRen.Race
{
    public partial class frmOLRMarked : Form
    {
        /// <summary>
        /// Set by the caller before the form is shown, as are the other public fields. It selects
        /// the race for the list, the results check in Load, every new mark, the PDF report and the
        /// download task.
        /// </summary>
        public string RaceCode;
        public string LiberCode;
        public string LiberDate;
        /// <summary>
        /// Minutes added to the stored UTC MarkTime of the current race, both in the SellaLor/OLR
        /// list and in every PDF row. It must parse as an integer wherever it is used; for example
        /// "-300" shifts times back 5 h.
        /// </summary>
        public string tmpMarkedDeviceTimezone;
        /// <summary>
        /// Filled by cbxoldRaceNo_SelectedIndexChanged from the chosen earlier race and cleared
        /// when the blank entry is picked. loadListView reads them only while that combo shows a
        /// race.
        /// </summary>
        public string OldRaceCode;
        public string OldLiberCode;
        public string OldLiberDate;
        public string OldMarkDeviceTimeZone;
        /// <summary>
        /// Race codes offered in cbxoldRaceNo; read only when IsDownloadMarkeds is true.
        /// </summary>
        public string[] RaceMarkedslist;
        /// <summary>
        /// When true in SellaLor, V7 or V6 OLR mode, the form shows stored marks for download
        /// instead of polling the reader. It also hides the export buttons and enables the pigeon
        /// fallback list in loadListView.
        /// </summary>
        public bool IsDownloadMarkeds;
        /// <summary>
        /// Used by SetTop to look up the club name in Sys; also printed as the club number in the
        /// PDF header.
        /// </summary>
        public string tmpClubNo;
        /// <summary>
        /// These three are printed in the PDF header grid, in cells whose label is blank.
        /// </summary>
        public string tmpDeviceId;
        public string tmpMarkedReaderTime;
        public string tmpMarkedDeviceTime;

        /// <summary>
        /// Copied from the Sys row with id 1 by loadSysData; they stay null when no such row
        /// exists. Mode checks across the form compare sysSMode and sysClockMode with fixed
        /// strings, so any other value takes the else branches.
        /// </summary>
        string sysSysid;
        string sysUsername;
        string sysAssociationCode;
        string sysReaderCOM;
        string sysSMode;
        string sysClockMode;
        string sysDST; //Daylight Saving Time
        /// <summary>
        /// Whole hours. It is turned into minutes, with one more hour when sysDST is "Y", for an
        /// earlier race that has no stored device offset.
        /// </summary>
        string sysTimeZone;

        /// <summary>
        /// Count of Markeds rows for the current race and release, refreshed by markedCount.
        /// MarkedData stores NOM + 1 as the bird's number in SellaLor mode.
        /// </summary>
        int NOM;

        /// <summary>
        /// Created only in the Load branches that start timer1. Only that timer leads to DeleMy,
        /// which plays it.
        /// </summary>
        System.Media.SoundPlayer player;

        byte[] m_state;

        /// <summary>
        /// Handle from CommNet.IFD_OpenPort; zero means the port did not open. It is static, so the
        /// class holds a single value, and FormClosing passes it to IFD_ClosePort.
        /// </summary>
        private static uint comPort;

        /// <summary>
        /// The last ring handled and the time it was first handled. Together they let timer1_Tick
        /// skip a ring still held on the reader and accept it again a few seconds later.
        /// </summary>
        string rfidOLD;
        DateTime scanTime;

        /// <summary>
        /// Signature of DeleMy. It carries a marked bird's ring label, loft, sex and feed from the
        /// worker thread to the UI thread.
        /// </summary>
        public delegate void DeleMyDelegate(string str, string strLoft, string strSex, string strFeed);
        public delegate void DeleMyDelegate1(); //no matched bird

        DeleMyDelegate deleMyDelegate;
        DeleMyDelegate1 deleMyDelegate1;

        public frmOLRMarked()
        {
            InitializeComponent();
        }

        #region "Form Event"
        /// <summary>
        /// Runs setup in order. The race labels are set first, because the Results query below
        /// reads lblRaceCodeTmp. Then loadData fills the sys fields and, in download mode,
        /// cbxoldRaceNo, which the checks below read. The reader port opens last.
        /// </summary>
        private void frmOLRMarked_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            lblRaceCodeTmp.Text = RaceCode;
            lblLiberCodeTmp.Text = LiberCode;
            lblLiberDateTmp.Text = LiberDate;

            loadData();
            loadcbxLoft("");

            // Any mode other than Club hides the loft picker, so in those modes the user cannot
            // choose a loft and timer1_Tick takes its no-loft branch.
            if (sysSMode == "Club")
            {

            }
            else //IF OLR
            {
                lblLoft.Visible = false;
                cbxLoft.Visible = false;                
            }

            // Column 1 holds the loft name; width 0 hides it except in SellaLor/OLR.
            if (sysClockMode == "SellaLor" && sysSMode == "OLR")
            {
                listView1.Columns[1].Width = 120;
            }
            else
            {
                listView1.Columns[1].Width = 0;
            }

            // Chains the header labels left to right: each value label sits right after its
            // caption, with a 5 px gap before the next caption. For example, a caption at X 10
            // with width 80 puts its value at X 90.
            lblRaceCodeTmp.Location = new Point(lblRaceCode.Location.X + lblRaceCode.Width, lblRaceCodeTmp.Location.Y);
            lblLiberCode.Location = new Point(lblRaceCodeTmp.Location.X + lblRaceCodeTmp.Width + 5, lblLiberCode.Location.Y);
            lblLiberCodeTmp.Location = new Point(lblLiberCode.Location.X + lblLiberCode.Width, lblLiberCodeTmp.Location.Y);
            lblLiberDate.Location = new Point(lblLiberCodeTmp.Location.X + lblLiberCodeTmp.Width + 5, lblLiberDate.Location.Y);
            lblLiberDateTmp.Location = new Point(lblLiberDate.Location.X + lblLiberDate.Width, lblLiberDateTmp.Location.Y);

            // Right-aligns the export buttons against the client width: btnPrint sits 5 px from
            // the edge and btnExcel 5 px to its left.
            btnPrint.Location = new Point(this.ClientSize.Width - btnPrint.Width - 5, btnPrint.Location.Y);
            btnExcel.Location = new Point(btnPrint.Location.X - btnExcel.Width - 5, btnExcel.Location.Y);

            // Lays out the counters leftward from lblLoftCountTmp, with a 60 px gap between the
            // loft group and the marked group.
            lblLoftCount.Location = new Point(lblLoftCountTmp.Location.X - lblLoftCount.Width - 5, lblLoftCount.Location.Y);
            lblMarkedCountTmp.Location = new Point(lblLoftCount.Location.X - lblMarkedCountTmp.Width - 60, lblMarkedCountTmp.Location.Y);
            lblMarkedCount.Location = new Point(lblMarkedCountTmp.Location.X - lblMarkedCount.Width - 5, lblMarkedCount.Location.Y);
            
            // Any Results row for this club and race closes scanning: the final else branch turns
            // the reader polling off and hides the ring display.
            string mySql = "Select * From Results where Sysid = '" + SqlText(sysSysid) + "' and RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "'";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(mySql);
            if (dt.Rows.Count == 0)
            {
                // No results yet. In OLR mode with these clock modes the form either offers a
                // download or scans; every other mode always scans.
                if ((sysClockMode == "SellaLor" || sysClockMode == "V7" || sysClockMode  == "V6") && sysSMode == "OLR")
                {
                    if (IsDownloadMarkeds == true)
                    {
                        lblTitle.Visible = false;
                        lblTitle1.Location = new Point(lblTitle.Location.X, lblTitle.Location.Y);
                        lblTitle1.Visible = true;
                        // loadcbxRaceNo always adds a blank first entry. Once loadData has run in
                        // download mode this count is therefore at least 1, and the download
                        // controls are placed right to left from the form edge.
                        if (cbxoldRaceNo.Items.Count > 0)
                        {
                            btnDownload.Location = new Point(this.ClientSize.Width - btnDownload.Width - 5, btnDownload.Location.Y);
                            btnDownload.Visible = true;
                            cbxoldRaceNo.Location = new Point(btnDownload.Location.X - cbxoldRaceNo.Width - 5, cbxoldRaceNo.Location.Y);
                            cbxoldRaceNo.Visible = true;
                            lbloldRaceNo.Location = new Point(cbxoldRaceNo.Location.X - lbloldRaceNo.Width, lbloldRaceNo.Location.Y);
                            lbloldRaceNo.Visible = true;
                        }

                        // Download mode never polls the reader.
                        timer1.Enabled = false;
                        pictureBox1.Visible = false;
                        lblShowPRingNo.Visible = false;
                    }
                    else
                    {                        
                        lblTitle1.Visible = false;
                        btnDownload.Visible = false;
                        lbloldRaceNo.Visible = false;
                        cbxoldRaceNo.Visible = false;

                        // Any mark with Random 'FF' for this race blocks scanning. timer1_Tick
                        // draws its random byte with Next(0xFE), which gives 0x00 to 0xFD, so a
                        // mark made by this form never stores 'FF'.
                        string mySql1 = "Select * From Markeds where RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "' and Random = 'FF'";
                        DataTable dt1 = new DataTable();
                        dt1 = cnndb.GetSQLiteDataTable(mySql1);
                        if (dt1.Rows.Count > 0)
                        {
                            timer1.Enabled = false;
                            pictureBox1.Visible = false;
                            lblShowPRingNo.Visible = false;
                            if (sysClockMode == "SellaLor")
                            {
                                btnPrint.Visible = true;
                            }
                        }
                        else
                        {
                            // The player must exist before the timer starts, because DeleMy plays
                            // it after each recorded bird.
                            player = new System.Media.SoundPlayer();
                            player.SoundLocation = "ok.wav";
                            // A 20 ms poll. timer1_Tick stops the timer for the length of its own
                            // pass, so each interval starts only after the previous pass ends.
                            timer1.Interval = 20;
                            timer1.Enabled = true;
                            pictureBox1.Visible = true;
                            lblShowPRingNo.Visible = true;
                        }
                    }                    
                }
                else
                {
                    player = new System.Media.SoundPlayer();
                    player.SoundLocation = "ok.wav";
                    timer1.Interval = 20;
                    timer1.Enabled = true;
                    pictureBox1.Visible = true;
                    lblShowPRingNo.Visible = true;
                }
            }
            else
            {
                timer1.Enabled = false;
                pictureBox1.Visible = false;
                lblShowPRingNo.Visible = false;
            }

            
            // Timer ticks are handled on the UI thread, so no tick can run before this handler
            // returns with comPort set. A zero handle only raises a warning, and the form stays
            // open.
            comPort = CommNet.IFD_OpenPort(sysReaderCOM, "");
            if (comPort != 0)
            {
            }
            else
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmOLRMarked_Reader_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Fills cbxLoft from Lofts in autoinx order, one item per row built from LoftNo and
        /// LoftName. An empty strloft loads every loft; any other value loads only that LoftNo.
        /// </summary>
        private void loadcbxLoft(string strloft)
        {
            cbxLoft.Items.Clear();
            string mySql = "";
            mySql = "Select * From Lofts where 1=1";
            if (strloft != "")
            {
                mySql = mySql + "  and LoftNo = '" + SqlText(strloft) + "'";
            }
            mySql = mySql + " Order by autoinx";

            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(mySql);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cbxLoft.Items.Add(new ComboboxItem(dt.Rows[i]["LoftNo"].ToString(), dt.Rows[i]["LoftName"].ToString()));
                }
            }
        }

        /// <summary>
        /// Called from Load and again by DeleMy after each recorded bird. cbxoldRaceNo is rebuilt
        /// only in download mode.
        /// </summary>
        private void loadData()
        {
            loadSysData();
            if (IsDownloadMarkeds == true)
            {
                loadcbxRaceNo();
            }
            loadListView();
        }

        /// <summary>
        /// Reads the Sys row with id 1. ClubNo becomes sysSysid, which the Results query and every
        /// Markeds insert use.
        /// </summary>
        private void loadSysData()
        {
            string mySql = "";
            mySql = "Select * From Sys where id = 1";

            DataTable dt1 = new DataTable();
            dt1 = cnndb.GetSQLiteDataTable(mySql);
            if (dt1.Rows.Count > 0)
            {
                sysAssociationCode = dt1.Rows[0]["AssociationCode"].ToString();
                sysSysid = dt1.Rows[0]["ClubNo"].ToString();
                sysUsername = dt1.Rows[0]["username"].ToString();
                sysReaderCOM = dt1.Rows[0]["ReaderCOM"].ToString();
                sysSMode = dt1.Rows[0]["SMode"].ToString();
                sysClockMode = dt1.Rows[0]["ClockMode"].ToString();
                sysDST = dt1.Rows[0]["DST"].ToString();
                sysTimeZone = dt1.Rows[0]["TimeZone"].ToString();
            }
        }

        /// <summary>
        /// The blank first item lets the user return to the current race; the combo's change
        /// handler clears the Old* fields when it is chosen.
        /// </summary>
        private void loadcbxRaceNo()
        {
            cbxoldRaceNo.Items.Clear();
            cbxoldRaceNo.Items.Add(new ComboboxItem("", ""));

            if (RaceMarkedslist.Length != 0)
            {
                for (int i = 0; i < RaceMarkedslist.Length; i++)
                {
                    cbxoldRaceNo.Items.Add(new ComboboxItem(RaceMarkedslist[i], RaceMarkedslist[i]));
                }
            }
        }

        /// <summary>
        /// The list is rebuilt whether a loft is chosen or not.
        /// </summary>
        private void loadListView()
        {
            {
                // Clears the list, then fills it from Markeds left-joined to colors for either the
                // chosen earlier race or the current race. When no rows match, it may fall back to
                // listing pigeons.
                listView1.Items.Clear();
                string mySql = "";
                string mySql2 = "";
                mySql = "Select a.*,b.ColorName From Markeds a Left Join colors b on a.ColorCode = b.ColorCode where";
                // Non-empty combo text selects the earlier race's Old* keys. The combo's change
                // handler sets those keys before it calls this method.
                if (cbxoldRaceNo.Text != "")
                {
                    mySql = mySql + " LiberCode = '" + SqlText(OldLiberCode) + "' and LiberDate = '" + SqlText(OldLiberDate) + "' and RaceCode = '" + SqlText(OldRaceCode) + "'";
                }
                else
                {
                    mySql = mySql + " LiberCode = '" + SqlText(LiberCode) + "' and LiberDate = '" + SqlText(LiberDate) + "' and RaceCode = '" + SqlText(RaceCode) + "'";
                }
                

                //Loft
                mySql2 = mySql + " GROUP BY LoftNo";

                // The loft query reuses the same filter with GROUP BY LoftNo, while the list
                // itself is sorted by MarkTime text.
                mySql = mySql + " Order by MarkTime";
                
                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(mySql);
                if (dt.Rows.Count > 0)
                {
                    // The number of distinct lofts is the row count of the grouped query; for
                    // example, 12 marks spread over 4 lofts show 4.
                    lblLoftCountTmp.Text = cnndb.GetSQLiteDataTable(mySql2).Rows.Count.ToString();
                    // i1 counts only rows that have a LiberDate, and that count, not the row
                    // total, becomes the marked counter.
                    int i1 = 0;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ListViewItem listitem = new ListViewItem();
                        // Tag holds the Markeds autoinx. The column order set here is what
                        // selectlistviewitem and DoExport index into: loft no, loft name, ring,
                        // colour, sex, liber code, liber date, mark time.
                        listitem.Tag = dt.Rows[i]["autoinx"].ToString();
                        listitem.Text = dt.Rows[i]["LoftNo"].ToString();

                        listitem.SubItems.Add(dt.Rows[i]["LoftName"].ToString());
                        listitem.SubItems.Add(dt.Rows[i]["PRingNo"].ToString());
                        listitem.SubItems.Add(dt.Rows[i]["ColorName"].ToString());
                        
                        string strSex = "";
                        // Sex code H maps to Hen and C to Cock; anything else, including an empty
                        // value, shows N/A.
                        switch (dt.Rows[i]["Sex"].ToString())
                        {
                            case "H":
                                strSex = "Hen";
                                break;
                            case "C":
                                strSex = "Cock";
                                break;
                            default:
                                strSex = "N/A";
                                break;
                        }

                        listitem.SubItems.Add(strSex);
                        listitem.SubItems.Add(dt.Rows[i]["LiberCode"].ToString());
                        if (dt.Rows[i]["LiberDate"].ToString() != "")
                        {
                            // Convert.ToDateTime parses with the current culture, and the date is
                            // written without zero padding, so month 3 and day 5 show as /3/5.
                            DateTime dt2 = Convert.ToDateTime(dt.Rows[i]["LiberDate"].ToString());
                            listitem.SubItems.Add(dt2.Year.ToString() + "/" + dt2.Month.ToString() + "/" + dt2.Day.ToString());
                            i1++;
                        }
                        else
                        {
                            listitem.SubItems.Add("");
                        }
                        // Only SellaLor/OLR shifts MarkTime; other modes show the stored UTC text
                        // unchanged.
                        if (sysClockMode == "SellaLor" && sysSMode == "OLR")
                        {
                            if (dt.Rows[i]["MarkTime"].ToString() != "")
                            {
                                DateTime dt3 = Convert.ToDateTime(dt.Rows[i]["MarkTime"].ToString());
                                if (cbxoldRaceNo.Text != "")
                                {
                                    // MarkTime is UTC. The device offset is held in minutes and
                                    // added as minutes: "480" adds 8 h and "330" adds 5 h 30 min.
                                    // An empty offset string makes Convert.ToInt32 throw.
                                    dt3 = dt3.AddMinutes(Convert.ToInt32(OldMarkDeviceTimeZone));
                                }
                                else
                                {
                                    dt3 = dt3.AddMinutes(Convert.ToInt32(tmpMarkedDeviceTimezone));
                                }                            
                                listitem.SubItems.Add(dt3.ToString("yyyy/MM/dd HH:mm:ss"));
                            }
                            else
                            {
                                listitem.SubItems.Add(dt.Rows[i]["MarkTime"].ToString());
                            }
                        }
                        else
                        {
                            listitem.SubItems.Add(dt.Rows[i]["MarkTime"].ToString());
                        }
                        listView1.Items.Add(listitem);
                    }
                    lblMarkedCountTmp.Text = i1.ToString();

                    // Sets button visibility after rows were found. SellaLor OLR shows both
                    // exports only outside download mode. V7/V6 OLR changes only Excel. Other
                    // modes always show Excel and leave Print as it was.
                    if (sysClockMode == "SellaLor" && sysSMode == "OLR")
                    {
                        if (IsDownloadMarkeds == true)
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
                    else if ((sysClockMode == "V7" || sysClockMode == "V6") && sysSMode == "OLR")
                    {
                        if (IsDownloadMarkeds == true)
                        {
                            btnExcel.Visible = false;
                        }
                        else
                        {
                            btnExcel.Visible = true;
                        }
                    }
                    else
                    {
                        btnExcel.Visible = true;
                    }
                      
                }
                else
                {
                    // With no marks, both exports are hidden; they stay hidden even if the pigeon
                    // fallback below fills the list.
                    btnExcel.Visible = false;
                    btnPrint.Visible = false;

                    if ((sysClockMode == "SellaLor" || sysClockMode == "V7" || sysClockMode == "V6") && sysSMode == "OLR")
                    {
                        if (IsDownloadMarkeds == true)
                        {
                            // In download mode with no marks for the race, every pigeon with a
                            // ring is listed instead, with blank liber columns and the raw
                            // ColorCode. These rows have no mark time cell, one sub-item fewer
                            // than marked rows.
                            string mySql3 = "";
                            string mySql4 = "";
                            mySql3 = "Select * From Pigeons where RingNo <> ''";                            

                            //Loft
                            mySql4 = mySql3 + " GROUP BY LoftNo";

                            mySql3 = mySql3 + " Order by RingNo";

                            DataTable dt5 = new DataTable();
                            dt5 = cnndb.GetSQLiteDataTable(mySql3);
                            if (dt5.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt5.Rows.Count; i++)
                                {
                                    ListViewItem listitem = new ListViewItem();
                                    listitem.Tag = dt5.Rows[i]["autoinx"].ToString();
                                    listitem.Text = dt5.Rows[i]["LoftNo"].ToString();
                                    listitem.SubItems.Add(function.Select_Lofts_Name(dt5.Rows[i]["LoftNo"].ToString()));
                                    listitem.SubItems.Add(dt5.Rows[i]["PRingNo"].ToString());
                                    listitem.SubItems.Add(dt5.Rows[i]["ColorCode"].ToString());

                                    string strSex = "";
                                    switch (dt5.Rows[i]["Sex"].ToString())
                                    {
                                        case "H":
                                            strSex = "Hen";
                                            break;
                                        case "C":
                                            strSex = "Cock";
                                            break;
                                        default:
                                            strSex = "N/A";
                                            break;
                                    }

                                    listitem.SubItems.Add(strSex);
                                    listitem.SubItems.Add("");
                                    listitem.SubItems.Add("");
                                    listView1.Items.Add(listitem);
                                }
                                // Here the loft counter shows the number of distinct lofts among
                                // ringed pigeons, and the marked counter shows the pigeon count.
                                lblLoftCountTmp.Text = cnndb.GetSQLiteDataTable(mySql4).Rows.Count.ToString();
                                lblMarkedCountTmp.Text = dt5.Rows.Count.ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// COUNT(*) yields one row, so the counter and NOM both take the total marks for the
        /// current race and release. The earlier-race selection plays no part.
        /// </summary>
        private void markedCount()
        {
            string mySql = "";
            mySql = "Select Count(*) as TT From Markeds where RaceCode = '" + SqlText(RaceCode) + "' and LiberCode = '" + SqlText(LiberCode) + "' and LiberDate = '" + SqlText(LiberDate) + "'";

            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(mySql);
            if (dt.Rows.Count > 0)
            {
                lblMarkedCountTmp.Text = dt.Rows[0]["TT"].ToString();
                // The worker lambdas in timer1_Tick pass NOM on to MarkedData. The SellaLor path
                // calls markedCount just before starting its worker; the loft path uses the value
                // left by DeleMy's last call.
                NOM = Convert.ToInt16(dt.Rows[0]["TT"]);
            }
            else
            {
                lblMarkedCountTmp.Text = "0";
            }
        }

        /// <summary>
        /// Counts that loft's pigeons with a non-null RingNo. DeleMy calls it with the loft of the
        /// bird just marked, so after a scan this counter shows that loft's size rather than the
        /// number of lofts.
        /// </summary>
        private void loftCount(string strLoftNo)
        {
            string mySql = "";
            mySql = "Select Count(*) as TT From Pigeons where LoftNo ='" + SqlText(strLoftNo) + "' and RingNo is not null";

            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(mySql);
            if (dt.Rows.Count > 0)
            {
                lblLoftCountTmp.Text = dt.Rows[0]["TT"].ToString();
            }
            else
            {
                lblLoftCountTmp.Text = "0";
            }
        }

        /// <summary>
        /// Compares sub-item 2, the ring column, with the ring last shown. Each matching row is
        /// selected and scrolled into view, and earlier selections are left as they are.
        /// </summary>
        public void selectlistviewitem()
        {
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].SubItems[2].Text == lblShowPRingNo.Text)
                {
                    listView1.Items[i].Selected = true;
                    listView1.EnsureVisible(i);
                }
            }
        }

        /// <summary>
        /// Polls the reader on the UI thread. Only a ring that differs from the last one handled
        /// goes on to be rewritten and recorded. With a loft chosen, every ring is recorded.
        /// Without one, only rings starting AA or AE are, and the SellaLor/OLR result panel is shown
        /// and timed out here.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer restarts at the end of the method, so the next 20 ms is counted from the
            // end of this pass.
            timer1.Enabled = false;

            if (cbxLoft.Text != "") //指定鴿房
            {
                // The first four bytes of the five-byte read, written as eight hex digits, form
                // the ring. That ring is compared with rfidOLD and looked up as Pigeons.RingNo.
                byte[] TTF = new byte[5];
                string strHex = "";

                if (SCReader.TTF_Read(comPort, 0, TTF) == true)
                {
                    strHex = byte2hex(TTF);
                    strHex = strHex.Substring(0, 8);

                    // A ring that differs from the last one is handled once. scanTime is reset
                    // only here, so a ring left on the reader is ignored until the Seconds part of
                    // the elapsed time goes above 2, about 3 s after it was first handled.
                    if (rfidOLD != strHex)
                    {
                        // Next(0xFE) gives 0 to 253. As two hex digits it is appended to the ring,
                        // for example "AB12CD34" plus "2F", and strToHexByte turns the result into
                        // five bytes for HTS_ChangePigeon.
                        Random rnd = new Random();
                        int Rnd = rnd.Next(0xFE);
                        byte[] uid = new byte[4];
                        byte[] snr = new byte[4];

                        // The reader is reset before activation and again after the change. The
                        // bell and the recording follow only when each call reports success and
                        // the UID check passes.
                        SCReader.RF_Reset(comPort, 0);
                        if (SCReader.HTS_Active(comPort, uid) == true)
                        {
                            if (byte2hex(uid) != "00000000")
                            {
                                if (SCReader.HTS_ChangePigeon(comPort, strToHexByte(strHex.Substring(0, 8) + System.Convert.ToString(Rnd.ToString("X2")))) == true)
                                {
                                    SCReader.RF_Reset(comPort, 0);
                                    //成功，嗶嗶3響                            
                                    if (SCReader.SC_DoBell(comPort, 1, 3, 2) == true)
                                    {
                                        // The lambda runs MarkedData on a new thread, so the race
                                        // fields and NOM are read there when it starts. MarkedData
                                        // uses Invoke for all of its UI work.
                                        System.Threading.Thread markedData = new System.Threading.Thread(() => MarkedData(strHex, byte2hex(uid), System.Convert.ToString(Rnd.ToString("X2")), RaceCode, LiberCode, LiberDate, NOM));
                                        markedData.Start();
                                    }
                                }
                                else
                                {
                                }
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }

                        // rfidOLD is set even when a step above failed, so a ring that failed is
                        // not retried until the hold time lapses or another ring is read.
                        rfidOLD = strHex;
                        scanTime = System.DateTime.Now;
                    }
                    else
                    {
                        if (System.DateTime.Now.Subtract(scanTime).Seconds > 2)
                        {
                            rfidOLD = "";
                        }
                    }
                }
                else
                {
                    strHex = "";
                }
            }
            else //未指定鴿房
            {
                // Uses the same read, rewrite and duplicate handling as the loft branch. The
                // differences are the ring prefix filter and the result panel handled below.
                byte[] TTF = new byte[5];
                string strHex = "";
                if (SCReader.TTF_Read(comPort, 0, TTF) == true)
                {
                    strHex = byte2hex(TTF);
                    strHex = strHex.Substring(0, 8);

                    if (rfidOLD != strHex)
                    {
                        Random rnd = new Random();
                        int Rnd = rnd.Next(0xFE);
                        byte[] uid = new byte[4];
                        byte[] snr = new byte[4];

                        SCReader.RF_Reset(comPort, 0);
                        if (SCReader.HTS_Active(comPort, uid) == true)
                        {
                            if (byte2hex(uid) != "00000000")
                            {
                                if (SCReader.HTS_ChangePigeon(comPort, strToHexByte(strHex.Substring(0, 8) + System.Convert.ToString(Rnd.ToString("X2")))) == true)
                                {
                                    SCReader.RF_Reset(comPort, 0);
                                    //成功，嗶嗶3響                            
                                    if (SCReader.SC_DoBell(comPort, 1, 3, 2) == true)
                                    {
                                        // Only rings whose first two hex digits are AA or AE are
                                        // recorded. Other rings are still passed to
                                        // HTS_ChangePigeon and beeped, but produce no mark.
                                        if (strHex.Substring(0, 2).Equals("AA") || strHex.Substring(0, 2).Equals("AE"))
                                        {
                                            if (sysClockMode == "SellaLor" && sysSMode == "OLR")
                                            {
                                                // Refreshes NOM on the UI thread before the worker
                                                // starts. MarkedData stores NOM + 1 as this bird's
                                                // number in SellaLor mode.
                                                markedCount();
                                                // ShowPanel runs only after MarkedData returns true.
                                                // By then the pigeon was found and DeleMy has
                                                // already filled the panel labels through a blocking
                                                // Invoke, so the panel is laid out with this bird's
                                                // text.
                                                System.Threading.Thread markedData = new System.Threading.Thread(
                                                    () =>
                                                    {
                                                        bool b = MarkedData(strHex, byte2hex(uid), System.Convert.ToString(Rnd.ToString("X2")), RaceCode, LiberCode, LiberDate, NOM);
                                                        if (b == true)
                                                        {
                                                            this.Invoke((MethodInvoker)delegate()
                                                            {
                                                                ShowPanel();
                                                            });
                                                        }
                                                    }
                                                    );
                                                markedData.Start();
                                            }                                                
                                            else
                                            {
                                                // Other modes record without the result panel and
                                                // ignore MarkedData's return value.
                                                System.Threading.Thread markedData = new System.Threading.Thread(() => MarkedData(strHex, byte2hex(uid), System.Convert.ToString(Rnd.ToString("X2")), RaceCode, LiberCode, LiberDate, NOM));
                                                markedData.Start();
                                            }                                                
                                        }
                                    }
                                }
                                else
                                {
                                }
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }

                        rfidOLD = strHex;
                        scanTime = System.DateTime.Now;
                    }
                    else
                    {
                        if (System.DateTime.Now.Subtract(scanTime).Seconds > 2)
                        {
                            rfidOLD = "";
                        }
                    }
                }
                else
                {
                    strHex = "";
                }

                // Hides the result panel 3000 ms after ShowPanel stamped it. The check runs on
                // each pass of the no-loft branch only, so with 20 ms polling the panel closes
                // shortly after the deadline.
                if (sysClockMode == "SellaLor" && sysSMode == "OLR")
                {
                    if (panelIsVisible == true)
                    {
                        if ((DateTime.Now - panelShowTime).TotalMilliseconds >= 3000)
                        {
                            panel1.Visible = false;
                            lblPRingNo.Visible = false;
                            lblSex.Visible = false;
                            lblSexTmp.Visible = false;
                            lblFeed.Visible = false;
                            lblFeedTmp.Visible = false;

                            panelIsVisible = false;
                        }
                    }
                }
            }

            timer1.Enabled = true;
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from MarkedData, which waits for it to finish. It
        /// plays the sound, reloads the list, shows the ring and, in SellaLor OLR, fills the panel
        /// labels that ShowPanel lays out afterwards. It ends by overwriting both counters, with
        /// markedCount's total and with loftCount for this bird's loft.
        /// </summary>
        public void DeleMy(string strPRingNo, string strLoft, string strSex, string strFeed)
        {
            player.Play();
            loadData();

            // selectlistviewitem matches rows against this label, so the label must be set before
            // that call.
            lblShowPRingNo.Text = strPRingNo;
            if (sysClockMode == "SellaLor" && sysSMode == "OLR")
            {
                lblPRingNo.Text = strPRingNo;
                string strTmp = "";
                switch (strSex)
                {
                    case "H":
                        strTmp = "Hen";
                        break;
                    case "C":
                        strTmp = "Cock";
                        break;
                    default:
                        strTmp = "N/A";
                        break;
                }
                lblSexTmp.Text = strTmp;
                lblFeedTmp.Text = strFeed;
            }            
            selectlistviewitem();
            markedCount();
            loftCount(strLoft);
        }
        
        /// <summary>
        /// Centres the ring label in panel1 (for example, a 400 px panel and a 120 px label give X
        /// 140) and lines up the sex and feed rows under it. Feed is shown only when its text is
        /// neither empty nor "-". It stamps panelShowTime for the 3 s hide in timer1_Tick.
        /// </summary>
        private void ShowPanel()
        {
            lblPRingNo.Location = new Point(panel1.Width / 2 - lblPRingNo.Width / 2, lblPRingNo.Location.Y);
            lblPRingNo.Visible = true;
            lblSex.Location = new Point(lblPRingNo.Location.X, lblSex.Location.Y);
            lblSex.Visible = true;
            lblSexTmp.Location = new Point(lblSex.Location.X + lblSex.Width + 5, lblSex.Location.Y);
            lblSexTmp.Visible = true;
            lblFeed.Location = new Point(lblSex.Location.X, lblFeed.Location.Y);
            lblFeedTmp.Location = new Point(lblFeed.Location.X + lblFeed.Width + 5, lblFeed.Location.Y);

            panel1.Visible = true;           
            if (lblFeedTmp.Text != "" && lblFeedTmp.Text != "-")
            {
                lblFeed.Visible = true;
                lblFeedTmp.Visible = true;
            }
            else
            {
                lblFeed.Visible = false;
                lblFeedTmp.Visible = false;
            }
            panelShowTime = System.DateTime.Now;
            panelIsVisible = true;
        }

        /// <summary>
        /// Written by ShowPanel and read by timer1_Tick, both on the UI thread.
        /// </summary>
        private DateTime panelShowTime = DateTime.MinValue;
        private bool panelIsVisible = false;

        /// <summary>
        /// Loads the chosen earlier race's keys and device offset, then rebuilds the list. The
        /// blank entry clears these values, so loadListView goes back to the current race.
        /// </summary>
        private void cbxoldRaceNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxoldRaceNo.Text != "")
            {
                string mySql = "";
                mySql = "Select * From Races where RaceCode = '" + SqlText(cbxoldRaceNo.Text) + "' LIMIT 1";
                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(mySql);
                if (dt.Rows.Count > 0)
                {
                    OldRaceCode = dt.Rows[0]["RaceCode"].ToString();
                    OldLiberCode = dt.Rows[0]["LiberCode"].ToString();
                    // The stored LiberDate is parsed with the current culture before it is rebuilt
                    // below.
                    DateTime dt1 = Convert.ToDateTime(dt.Rows[0]["LiberDate"].ToString());
                    // Rebuilt as yyyy/MM/dd, the form races are kept in. The list query compares this
                    // text exactly against Markeds.LiberDate.
                    OldLiberDate = dt1.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                    // In modes other than SellaLor, V7 and V6 OLR, the offset is left as it was;
                    // only SellaLor display uses it.
                    if (sysClockMode == "SellaLor" && sysSMode == "OLR")
                    {
                        // A stored MarkDeviceTimeZone takes precedence. Otherwise the offset is
                        // built from settings in minutes: TimeZone "8" with DST "Y" gives (8 + 1)
                        // * 60 = 540, and without DST it gives 480.
                        if (dt.Rows[0]["MarkDeviceTimeZone"].ToString() != "")
                        {
                            OldMarkDeviceTimeZone = dt.Rows[0]["MarkDeviceTimeZone"].ToString();
                        }
                        else
                        {
                            if (sysDST == "Y") //Daylight Saving Time
                            {
                                OldMarkDeviceTimeZone = ((Convert.ToInt32(sysTimeZone) + 1) * 60).ToString();
                            }
                            else
                            {
                                OldMarkDeviceTimeZone = (Convert.ToInt32(sysTimeZone) * 60).ToString();
                            }
                        }
                    }
                    else if ((sysClockMode == "V7" || sysClockMode == "V6") && sysSMode == "OLR")
                    {
                        //V7, Memory data time is correct, so time zone equal to 0
                        OldMarkDeviceTimeZone = "0";
                    }                    
                }                
            }
            else
            {
                OldRaceCode = "";
                OldLiberCode = "";
                OldLiberDate = "";
                OldMarkDeviceTimeZone = "";
            }
            loadListView();
        }

        /// <summary>
        /// Shown through Invoke from the worker when no pigeon has the scanned RingNo; the worker
        /// waits until the box is closed.
        /// </summary>
        public void DeleMy1()
        {
            MessageBox.Show(this, ReadXMLAlert.Read("frmOLRMarked_NoMatch", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        /// <summary>
        /// The button stays disabled while the dialog is open and the PDF is built, and is
        /// re-enabled on both the OK path and the cancel path.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            btnPrint.Enabled = false;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.DefaultExt = "pdf";
            saveFileDialog1.Filter = "PDF Files (*.pdf)|*.pdf";
            saveFileDialog1.FileName = "MarkedReport";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string filePath = saveFileDialog1.FileName;
                // The report always covers the current race, whatever earlier race the combo
                // shows. strfeed is passed empty.
                DoPrint(filePath, "");
                // Opens the saved file with the desktop's viewer for .pdf.
                function.OpenFile(filePath);//Execute file path，as Windows Explorer
                MessageBox.Show(this, ReadXMLAlert.Read("frmOLRMarked_ExportPDF_Marked_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                btnPrint.Enabled = true;
            }
            else
            {
                btnPrint.Enabled = true;
            }
        }

        /// <summary>
        /// Builds an A4 PDF of the current race's marks in MarkTime order, 35 rows per page. Each
        /// page gets SetTop's header and the row height it returns, a table of rows, and SetFooter;
        /// SetEnd follows the last page. FileMode.Create replaces an existing file of the same
        /// name.
        /// </summary>
        private void DoPrint(string filePath, string strfeed)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
            {
                Document document = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(document, fs);
                document.Open();
                string mySql = "";
                mySql = "Select a.*,b.ColorName From Markeds a Left Join colors b on a.ColorCode = b.ColorCode where LiberCode = '" + SqlText(LiberCode) + "' and LiberDate = '" + SqlText(LiberDate) + "' and RaceCode = '" + SqlText(RaceCode) + "' Order by MarkTime";

                DataTable dt = new DataTable();
                dt = cnndb.GetSQLiteDataTable(mySql);
                if (dt.Rows.Count > 0)
                {
                    int intRows = 35;
                    int numPage = 1;
                    int intStart;
                    int intEnd = intRows;
                    // Ceiling division: for 80 rows, 80 / 35 = 2 full pages plus one page for the
                    // remaining 10, so 3 pages.
                    int numTotalPages = dt.Rows.Count / intRows;
                    if (dt.Rows.Count % intRows != 0)
                        numTotalPages++;
                    // The loop counts rows, but a page is built only while numPage is within the
                    // total. Only the first numTotalPages passes do any work, and the rest fall
                    // through.
                    for (int CursorPosition = 0; CursorPosition < dt.Rows.Count; CursorPosition++)
                    {
                        if (numPage == 1)
                        {
                            intStart = 0;
                            if (dt.Rows.Count < intEnd)
                            {
                                intEnd = dt.Rows.Count;
                            }
                        }
                        else
                        {
                            // Page n covers rows from (n - 1) * 35, up to 35 more, cut off at the
                            // row count; page 3 of 80 rows covers rows 70 to 79.
                            intStart = ((numPage - 1) * intRows);
                            intEnd = intStart + intRows;
                            if (dt.Rows.Count < intEnd)
                            {
                                intEnd = dt.Rows.Count;
                            }
                        }

                        if (numPage < (numTotalPages + 1))
                        {
                            document.NewPage();
                            float intHeightTableLv2 = SetTop(document, writer, intRows);

                            // Relative column widths. The first, zero-width column holds the empty
                            // FBI text and matches the header table in SetTop.
                            float[] horizontalWidth = new float[] { 0f, 5f, 5.5f, 2.5f, 7.5f, 5f };

                            PdfPTable PDFTable = new PdfPTable(horizontalWidth);
                            PDFTable.WidthPercentage = 100;

                            Font fontMsg = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", BaseFont.IDENTITY_H, BaseFont.EMBEDDED, 10, iTextSharp.text.Font.NORMAL, BaseColor.Black);

                            for (int i = intStart; i < intEnd; i++)
                            {                                
                                //FBI
                                string strFBI = "";
                                //Date
                                DateTime dt1 = Convert.ToDateTime(dt.Rows[i]["MarkTime"].ToString()).AddMinutes(Convert.ToInt32(tmpMarkedDeviceTimezone));

                                // Each row's time is MarkTime shifted by tmpMarkedDeviceTimezone
                                // minutes in every mode, whereas the list shifts it only in
                                // SellaLor OLR. An empty MarkTime or offset makes the conversion
                                // throw. Even rows are white and odd rows light grey.
                                if (i % 2 == 0)
                                {
                                    DoAddCell(PDFTable, fontMsg, strFBI, intHeightTableLv2, 3, BaseColor.White);
                                    DoAddCell(PDFTable, fontMsg, dt.Rows[i]["LoftName"].ToString(), intHeightTableLv2, 3, BaseColor.White);
                                    DoAddCell(PDFTable, fontMsg, dt.Rows[i]["Feed"].ToString(), intHeightTableLv2, 3, BaseColor.White);
                                    DoAddCell(PDFTable, fontMsg, function.Select_Lofts_Country(dt.Rows[i]["LoftNo"].ToString()), intHeightTableLv2, 3, BaseColor.White);
                                    DoAddCell(PDFTable, fontMsg, dt.Rows[i]["PRingNo"].ToString(), intHeightTableLv2, 3, BaseColor.White);
                                    DoAddCell(PDFTable, fontMsg, dt1.ToString("yyyy/MM/dd HH:mm:ss"), intHeightTableLv2, 3, BaseColor.White);
                                }
                                else
                                {
                                    System.Drawing.Color newColor = System.Drawing.Color.FromArgb(224, 224, 224);
                                    BaseColor color2 = new BaseColor(newColor.R, newColor.G, newColor.B);
                                    DoAddCell(PDFTable, fontMsg, strFBI, intHeightTableLv2, 3, color2);
                                    DoAddCell(PDFTable, fontMsg, dt.Rows[i]["LoftName"].ToString(), intHeightTableLv2, 3, color2);
                                    DoAddCell(PDFTable, fontMsg, dt.Rows[i]["Feed"].ToString(), intHeightTableLv2, 3, color2);
                                    DoAddCell(PDFTable, fontMsg, function.Select_Lofts_Country(dt.Rows[i]["LoftNo"].ToString()), intHeightTableLv2, 3, color2);
                                    DoAddCell(PDFTable, fontMsg, dt.Rows[i]["PRingNo"].ToString(), intHeightTableLv2, 3, color2);
                                    DoAddCell(PDFTable, fontMsg, dt1.ToString("yyyy/MM/dd HH:mm:ss"), intHeightTableLv2, 3, color2);
                                }                                
                            }

                            // Pauses half a second and lets the form process queued messages
                            // before each page's table is added, so every page adds at least 0.5 s
                            // to the export.
                            System.Threading.Thread.Sleep(500);
                            System.Windows.Forms.Application.DoEvents();

                            document.Add(PDFTable);
                            SetFooter(document, writer, numPage.ToString(), numTotalPages.ToString());
                            numPage++;
                        }
                    }

                    // The signature block goes after the last page's table.
                    document.Add(new Paragraph("\n"));
                    SetEnd(document, writer);
                }
                else
                {
                    // An empty result still produces a document, holding only a blank paragraph.
                    document.Add(new Paragraph("\n"));
                }
                document.Close();
            }
        }

        /// <summary>
        /// Draws the page header: the logo and title bar at fixed positions, a two-column grid of
        /// race facts, and the column header row. It returns the row height that lets Rows body
        /// rows fit the page.
        /// </summary>
        private float SetTop(Document document, PdfWriter writer, int Rows)
        {
            float leftLogdigitalMargin = 35f;
            float topLogdigitalMargin = 772f;
            string imageURL = "logo-frontend.png";
            // The logo is loaded by relative path, so it resolves against the process's current
            // directory here: the library takes a bare file name for a host name.
            Image Gif = Image.GetInstance(Path.GetFullPath(imageURL));
            // The logo is scaled to fit within 193 x 58 while keeping its proportions. The title
            // bar's height is then set to the logo's scaled height, and its left edge to the
            // logo's right edge.
            Gif.ScaleToFit(193f, 58f);
            Gif.SetAbsolutePosition(leftLogdigitalMargin, topLogdigitalMargin);
            document.Add(Gif);

            PdfPTable mTable1 = new PdfPTable(1);
            mTable1.WidthPercentage = 100;
            PdfPCell mCell = new PdfPCell(new Phrase("BASKETING LIST", FontFactory.GetFont("Helvetica-Bold", 20, iTextSharp.text.BaseColor.White)));
            Color colCell = System.Drawing.Color.FromArgb(28, 91, 175); //28, 91, 175 = #1C5BAF
            iTextSharp.text.BaseColor col = new iTextSharp.text.BaseColor(colCell.R, colCell.G, colCell.B);
            mCell.Border = 0;
            mCell.VerticalAlignment = Element.ALIGN_CENTER;
            mCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            mCell.PaddingTop = 13;
            mCell.PaddingRight = 5;
            mCell.BackgroundColor = col;
            mCell.FixedHeight = Gif.ScaledHeight;
            mTable1.AddCell(mCell);

            // The title bar takes whatever width remains of the text area after the logo.
            // WriteSelectedRows places it by its top-left corner at (35 + logo width, 772 + bar
            // height), in PDF units counted up from the bottom of the page.
            mTable1.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin - Gif.ScaledWidth });
            mTable1.LockedWidth = true;
            float mX1 = leftLogdigitalMargin + Gif.ScaledWidth;
            float mY1 = topLogdigitalMargin + mCell.FixedHeight;
            mTable1.WriteSelectedRows(0, -1, mX1, mY1, writer.DirectContent);
            document.Add(new Paragraph("\n"));
            document.Add(new Paragraph("\n"));

            float[] horizontalWidth = new float[] { 50f, 50f}; //Total = 100
            PdfPTable PDFTable = new PdfPTable(horizontalWidth);
            PDFTable.WidthPercentage = 100;     
                       
            float intHeight = 20;
            Font fontH1 = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", BaseFont.IDENTITY_H, BaseFont.EMBEDDED, 12, iTextSharp.text.Font.BOLD, BaseColor.Black);

            // The club name comes from Sys by tmpClubNo and stays empty when no row matches.
            string ClubName = "";

            string mySql = "";
            mySql = "Select * From Sys where ClubNo = '" + SqlText(tmpClubNo) + "'";

            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(mySql);
            if (dt.Rows.Count > 0)
            {
                ClubName = dt.Rows[0]["ClubName"].ToString();
            }            

            string D8 = "";
            int intLoft = 0;

            // Header and Data pair up by index, and colons are stripped from the labels. The five
            // labelled entries get 20-unit cells reading "label: value" and are counted in
            // intLoft; the blank-label entries get height-0 cells that hold only the value.
            string[] Header = new string[] { lblClubNo.Text, lblClubName.Text, lblLiberDate.Text.Replace(":", ""), lblRaceCode.Text.Replace(":", ""), lblMarkedCount.Text.Replace(":", ""), "", "", "", "", "" };
            string[] Data = new string[] { tmpClubNo, ClubName, lblLiberDateTmp.Text, lblRaceCodeTmp.Text, lblMarkedCountTmp.Text, D8, "", tmpDeviceId, tmpMarkedReaderTime, tmpMarkedDeviceTime };
            
            for (int i = 0; i < Header.Length; i++)
            {
                if (Header[i] != "")
                {
                    DoAddCell(PDFTable, fontH1, Header[i] + ": " + Data[i], intHeight, 3, BaseColor.White);                    
                    intLoft++;
                }
                else
                {
                    DoAddCell(PDFTable, fontH1, Header[i] + Data[i], 0, 3, BaseColor.White);
                }
            }
            document.Add(PDFTable);

            float[] horizontalWidth1 = new float[] { 0f, 5f, 5.5f, 2.5f, 7.5f, 5f };
            PdfPTable PDFTable1 = new PdfPTable(horizontalWidth1);
            PDFTable1.WidthPercentage = 100;

            float intHeight1 = 18;

            Font fontH2 = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", BaseFont.IDENTITY_H, BaseFont.EMBEDDED, 12, iTextSharp.text.Font.BOLD, BaseColor.White);

            // The column header row repeats the body's column widths, with white bold text on the
            // title bar's blue.
            string[] Header1 = new string[] { "", columnHeadLoftName.Text, lblFeed.Text.Replace(":", ""), lblCountry.Text, columnHeadLiftRingNumber.Text, columnHeader3.Text };
            
            for (int i = 0; i < Header1.Length; i++)
            {
                DoAddCell(PDFTable1, fontH2, Header1[i], intHeight1, 3, col);
            }
            document.Add(PDFTable1);
            // Divides the space left for rows by Rows. With a full 58-unit logo, mY1 is 830 and
            // intLoft is 5, giving (830 - 20 - 24 - 20 * 3 - 18 * 2 - 80) / 35 = 610 / 35, about
            // 17.4 per row. (intLoft + 1) / 2 is integer division and gives the number of grid
            // rows.
            float intHeightTableLv1 = ((mY1 - 20 - 24 - intHeight * ((intLoft + 1) / 2) - intHeight1 * 2 - 80) / Rows);
            return intHeightTableLv1;            
        }

        /// <summary>
        /// Adds one row of three signature captions, then a borderless one-cell table with only a
        /// 1-unit bottom border, which draws a line across the page.
        /// </summary>
        private void SetEnd(Document document, PdfWriter writer)
        {
            float[] horizontalWidth = new float[] { 160, 160, 130 };
            PdfPTable PDFTable = new PdfPTable(horizontalWidth);
            PDFTable.WidthPercentage = 100;

            float intHeight = 18;

            Font fontH1 = FontFactory.GetFont("C:\\Windows\\Fonts\\arial.ttf", BaseFont.IDENTITY_H, BaseFont.EMBEDDED, 12, iTextSharp.text.Font.NORMAL, BaseColor.Black);

            DoAddCell(PDFTable, fontH1, lblSignature.Text, intHeight, 3, BaseColor.White);
            DoAddCell(PDFTable, fontH1, lblCompetitor.Text, intHeight, 3, BaseColor.White);
            DoAddCell(PDFTable, fontH1, lblCommission.Text, intHeight, 3, BaseColor.White);            
            document.Add(PDFTable);
            PdfPTable mTable = new PdfPTable(1);
            mTable.WidthPercentage = 100;
            PdfPCell mCell = new PdfPCell(new Phrase("", FontFactory.GetFont("Helvetica-Bold")));
            mCell.Border = 0; mCell.BorderWidthBottom = 1;
            mTable.AddCell(mCell);
            document.Add(mTable);
        }

        /// <summary>
        /// Writes "RaceCode-9999 | page/total" right-aligned at a fixed position. x works out to
        /// the left margin, and y puts the table's top one table height above document.Bottom, so
        /// its bottom edge rests on the bottom margin.
        /// </summary>
        private void SetFooter(Document document, PdfWriter writer, string strnumPage, string strtotalPages)
        {
            PdfPTable mTable = new PdfPTable(1);
            mTable.WidthPercentage = 100;

            PdfPCell mCell = new PdfPCell(new Phrase(RaceCode + "-9999 | " + strnumPage + "/" + strtotalPages, FontFactory.GetFont("Helvetica", 10)));
            mCell.Border = 0;
            mCell.HorizontalAlignment = Element.ALIGN_RIGHT;

            mTable.AddCell(mCell);

            mTable.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin });
            mTable.LockedWidth = true;
            float mX1 = document.PageSize.Width - document.RightMargin - mTable.TotalWidth;
            float mY1 = document.Bottom + mTable.TotalHeight;
            mTable.WriteSelectedRows(0, -1, mX1, mY1, writer.DirectContent);
        }

        /// <summary>
        /// Adds one borderless, top-aligned cell of fixed height with the given background. Callers
        /// in this form pass 3 for the alignment every time, and 0 as the height for the unlabelled
        /// header cells.
        /// </summary>
        private void DoAddCell(PdfPTable table, iTextSharp.text.Font font, string text, float height, int horizontalAlignment, iTextSharp.text.BaseColor backgroundColor)
        {
            PdfPCell mCell;
            mCell = new PdfPCell(new Phrase(text, font));

            mCell.Border = 0;
            mCell.BackgroundColor = backgroundColor;

            mCell.HorizontalAlignment = horizontalAlignment;
            mCell.VerticalAlignment = Element.ALIGN_TOP;

            mCell.FixedHeight = height;
            table.AddCell(mCell);
        }

        #region "Function"
        /// <summary>
        /// Runs on a worker thread. It finds the pigeon whose RingNo equals the first eight hex
        /// digits read, then either inserts a Markeds row for this race or updates the existing
        /// one, queues an Insert or Update task keyed by the row's SID, and invokes DeleMy. With no
        /// pigeon it invokes DeleMy1 and returns false; otherwise it returns true.
        /// </summary>
        private bool MarkedData(string strHex, string strUID, string strRnd, string strRaceCode, string strLiberCode, string strLiberDate, int intNOM)
        {
            string mySql = "";
            mySql = "Select * From Pigeons where RingNo = '" + SqlText(strHex.Substring(0, 8).ToString()) + "'";

            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(mySql);
            if (dt.Rows.Count > 0)
            {
                
                // OLR with SellaLor, V7 or V6 detects an existing mark by RingNo and race alone;
                // other modes also match on PRingNo.
                if ((sysClockMode == "V7" || sysClockMode == "SellaLor" || sysClockMode == "V6") && sysSMode == "OLR")
                {
                    string mySql2 = "";
                    mySql2 = "Select * From Markeds where RingNo = '" + SqlText(dt.Rows[0]["RingNo"].ToString()) + "' and RaceCode = '" + SqlText(strRaceCode) + "'";

                    DataTable dt2 = new DataTable();
                    dt2 = cnndb.GetSQLiteDataTable(mySql2);
                    if (dt2.Rows.Count == 0)
                    {
                        string mySql3 = "";
                        // Each @@...@ token inside the quoted template is replaced with SqlText
                        // output. BuildDate comes from SQLite's local time, while MarkTime below
                        // is .NET UTC, which is why the display code adds a device offset.
                        mySql3 = "Insert Into Markeds (Sysid,LoftNo,PRingNo,RingNo,UID,RaceCode,LiberCode,LiberDate,Random,BuildDate,SID,RegNumber,Sex,ColorCode,MarkTime,Feed,NOM,LoftName)" +
                            " Values ('@@strSysid@','@@strLoftNo@','@@strPRingNo@','@@strRingNo@','@@strUID@','@@strRaceCode@','@@strLiberCode@','@@strLiberDate@','@@strRandom@',strftime('%Y/%m/%d %H:%M:%S','now','localtime')," +
                            "'@@strSID@','@@strRegNumber@','@@strSex@','@@strColor@','@@strMarkTime@','@@strFeed@','@@strNOM@','@@strLoftName@')";

                        mySql3 = mySql3.Replace("@@strSysid@", SqlText(sysSysid)); //ok
                        mySql3 = mySql3.Replace("@@strLoftNo@", SqlText(dt.Rows[0]["LoftNo"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strPRingNo@", SqlText(dt.Rows[0]["PRingNo"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strRingNo@", SqlText(dt.Rows[0]["RingNo"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strUID@", SqlText(dt.Rows[0]["UID"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strRaceCode@", SqlText(strRaceCode)); //ok
                        mySql3 = mySql3.Replace("@@strLiberCode@", SqlText(strLiberCode)); //ok
                        mySql3 = mySql3.Replace("@@strLiberDate@", SqlText(strLiberDate)); //ok
                        mySql3 = mySql3.Replace("@@strRandom@", SqlText(strRnd)); //ok
                        // The SID is MD5Extensions.ToMD5 of the local time to seven decimal
                        // places. It keys the new row and the sync task queued after the insert.
                        string strSidCode = MD5Extensions.ToMD5(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fffffff"));
                        mySql3 = mySql3.Replace("@@strSID@", SqlText(strSidCode)); //ok
                        mySql3 = mySql3.Replace("@@strRegNumber@", SqlText(dt.Rows[0]["RegNumber"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strSex@", SqlText(dt.Rows[0]["Sex"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strColor@", SqlText(dt.Rows[0]["ColorCode"].ToString())); //ok

                        // Written with the invariant culture in yyyy/MM/dd HH:mm:ss form, so the
                        // machine's date settings do not change it.
                        mySql3 = mySql3.Replace("@@strMarkTime@", System.DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));

                        if (sysClockMode == "SellaLor")
                        {
                            mySql3 = mySql3.Replace("@@strFeed@", SqlText(dt.Rows[0]["Feed"].ToString()));
                            // SellaLor numbers birds in marking order. With 12 already marked, this
                            // bird gets 13.
                            mySql3 = mySql3.Replace("@@strNOM@", (intNOM + 1).ToString());
                        }
                        else
                        {
                            mySql3 = mySql3.Replace("@@strFeed@", "");
                            mySql3 = mySql3.Replace("@@strNOM@", "");
                        }

                        // The loft name is looked up when the bird is marked and stored on the
                        // row; the list and the PDF read it from Markeds.
                        mySql3 = mySql3.Replace("@@strLoftName@", SqlText(function.Select_Lofts_Name(dt.Rows[0]["LoftNo"].ToString())));
                        cnndb.SQLiteInsertUpdateDelete(mySql3);
                        sub.AddTask("Insert", "Markeds", strSidCode);
                    }
                    else
                    {
                        string strMyMarkedSID = "";
                        //save marked data
                        string mySql3 = "";
                        // An existing mark gets the new random byte and the ring label. The update
                        // and the SID lookup also filter on LiberCode and LiberDate, so if the
                        // stored row has other release values, neither matches and no task is
                        // queued.
                        mySql3 = "Update Markeds Set PRingNo = '" + SqlText(dt.Rows[0]["PRingNo"].ToString()) + "', Random = '" + SqlText(strRnd) + "', UpdateDate = strftime('%Y/%m/%d %H:%M:%S','now','localtime') where RingNo = '" + SqlText(dt.Rows[0]["RingNo"].ToString()) + "' and LiberCode = '" + SqlText(strLiberCode) + "' and LiberDate = '" + SqlText(strLiberDate) + "' and RaceCode = '" + SqlText(strRaceCode) + "'";
                        cnndb.SQLiteInsertUpdateDelete(mySql3);
                        //Get SID
                        string mySql4 = "Select * From Markeds where RingNo = '" + SqlText(dt.Rows[0]["RingNo"].ToString()) + "' and LiberCode = '" + SqlText(strLiberCode) + "' and LiberDate = '" + SqlText(strLiberDate) + "' and RaceCode = '" + SqlText(strRaceCode) + "' LIMIT 1";
                        DataTable dt4 = new DataTable();
                        dt4 = cnndb.GetSQLiteDataTable(mySql4);
                        if (dt4.Rows.Count > 0)
                        {
                            strMyMarkedSID = dt4.Rows[0]["SID"].ToString();
                            //add sys log
                            sub.AddTask("Update", "Markeds", strMyMarkedSID);
                        }
                    }


                    // The callback is skipped when the window has no handle. Invoke blocks this
                    // thread until DeleMy finishes on the UI thread.
                    if (this.IsHandleCreated == true)
                    {
                        deleMyDelegate = new DeleMyDelegate(DeleMy);
                        this.Invoke(deleMyDelegate, new object[] { dt.Rows[0]["PRingNo"].ToString(), dt.Rows[0]["LoftNo"].ToString(), dt.Rows[0]["Sex"].ToString(), dt.Rows[0]["Feed"].ToString() });
                    }
                }
                else
                {
                    // In other modes no Feed or NOM values are written.
                    string mySql2 = "";
                    mySql2 = "Select * From Markeds where PRingNo = '" + SqlText(dt.Rows[0]["PRingNo"].ToString()) + "' and RingNo = '" + SqlText(dt.Rows[0]["RingNo"].ToString()) + "' and RaceCode = '" + SqlText(strRaceCode) + "'";

                    DataTable dt2 = new DataTable();
                    dt2 = cnndb.GetSQLiteDataTable(mySql2);
                    if (dt2.Rows.Count == 0)
                    {
                        string mySql3 = "";
                        mySql3 = "Insert Into Markeds (Sysid,LoftNo,PRingNo,RingNo,UID,RaceCode,LiberCode,LiberDate,Random,BuildDate,SID,RegNumber,Sex,ColorCode,MarkTime,LoftName)" +
                                  " Values ('@@strSysid@','@@strLoftNo@','@@strPRingNo@','@@strRingNo@','@@strUID@','@@strRaceCode@','@@strLiberCode@','@@strLiberDate@','@@strRandom@',strftime('%Y/%m/%d %H:%M:%S','now','localtime')," +
                                  "'@@strSID@','@@strRegNumber@','@@strSex@','@@strColor@','@@strMarkTime@','@@strLoftName@')";

                        mySql3 = mySql3.Replace("@@strSysid@", SqlText(sysSysid)); //ok
                        mySql3 = mySql3.Replace("@@strLoftNo@", SqlText(dt.Rows[0]["LoftNo"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strPRingNo@", SqlText(dt.Rows[0]["PRingNo"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strRingNo@", SqlText(dt.Rows[0]["RingNo"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strUID@", SqlText(dt.Rows[0]["UID"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strRaceCode@", SqlText(strRaceCode)); //ok
                        mySql3 = mySql3.Replace("@@strLiberCode@", SqlText(strLiberCode)); //ok
                        mySql3 = mySql3.Replace("@@strLiberDate@", SqlText(strLiberDate)); //ok
                        mySql3 = mySql3.Replace("@@strRandom@", SqlText(strRnd)); //ok
                        string strSidCode = MD5Extensions.ToMD5(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fffffff"));
                        mySql3 = mySql3.Replace("@@strSID@", SqlText(strSidCode)); //ok
                        mySql3 = mySql3.Replace("@@strRegNumber@", SqlText(dt.Rows[0]["RegNumber"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strSex@", SqlText(dt.Rows[0]["Sex"].ToString())); //ok
                        mySql3 = mySql3.Replace("@@strColor@", SqlText(dt.Rows[0]["ColorCode"].ToString())); //ok

                        mySql3 = mySql3.Replace("@@strMarkTime@", System.DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));

                        mySql3 = mySql3.Replace("@@strLoftName@", SqlText(function.Select_Lofts_Name(dt.Rows[0]["LoftNo"].ToString())));
                        cnndb.SQLiteInsertUpdateDelete(mySql3);
                        sub.AddTask("Insert", "Markeds", strSidCode);

                        // Pauses 300 ms on the worker after the write, before DeleMy is invoked.
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(300);
                    }       
                    else
                    {
                        string strMyMarkedSID = "";
                        //save marked data
                        string mySql3 = "";
                        // In this mode the update refreshes Random and BuildDate, not PRingNo and
                        // UpdateDate.
                        mySql3 = "Update Markeds Set Random = '" + SqlText(strRnd) + "',BuildDate = strftime('%Y/%m/%d %H:%M:%S','now','localtime') where RingNo = '" + SqlText(dt.Rows[0]["RingNo"].ToString()) + "' and LiberCode = '" + SqlText(strLiberCode) + "' and LiberDate = '" + SqlText(strLiberDate) + "' and RaceCode = '" + SqlText(strRaceCode) + "'";
                        cnndb.SQLiteInsertUpdateDelete(mySql3);
                        //Get SID
                        string mySql4 = "Select * From Markeds where RingNo = '" + SqlText(dt.Rows[0]["RingNo"].ToString()) + "' and LiberCode = '" + SqlText(strLiberCode) + "' and LiberDate = '" + SqlText(strLiberDate) + "' and RaceCode = '" + SqlText(strRaceCode) + "' LIMIT 1";
                        DataTable dt4 = new DataTable();
                        dt4 = cnndb.GetSQLiteDataTable(mySql4);
                        if (dt4.Rows.Count > 0)
                        {
                            strMyMarkedSID = dt4.Rows[0]["SID"].ToString();
                            //add sys log
                            sub.AddTask("Update", "Markeds", strMyMarkedSID);
                        }

                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(300);
                    }   
                    if (this.IsHandleCreated == true)
                    {
                        deleMyDelegate = new DeleMyDelegate(DeleMy);
                        this.Invoke(deleMyDelegate, new object[] { dt.Rows[0]["PRingNo"].ToString(), dt.Rows[0]["LoftNo"].ToString(), dt.Rows[0]["Sex"].ToString(), dt.Rows[0]["Feed"].ToString() });
                    }
                }
                
                return true;
            }
            else
            {
                // No pigeon has this RingNo. The warning is shown through Invoke, which blocks the
                // worker until it is dismissed, and the SellaLor caller skips ShowPanel when it
                // gets false.
                deleMyDelegate1 = new DeleMyDelegate1(DeleMy1);
                this.Invoke(deleMyDelegate1);
                return false;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal; for example a'b
        /// becomes a''b. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Removes spaces, then parses two hex digits per byte; "AB12CD342F" becomes the five bytes
        /// AB 12 CD 34 2F. Non-hex input makes Convert.ToByte throw.
        /// </summary>
        private static byte[] strToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        /// <summary>
        /// Writes each byte as two upper-case hex digits, so {0x0A, 0xFF} gives "0AFF"; an empty
        /// array gives an empty string.
        /// </summary>
        private static string byte2hex(byte[] result)
        {
            string b1 = "";
            for (int i = 0; i < result.Length; i++)
            {
                b1 = b1 + result[i].ToString("X2");
            }
            return b1;
        }
        #endregion

        /// <summary>
        /// Disables both controls so the download cannot start twice. DownloadMarkedData closes the
        /// form at its end, so they are never re-enabled.
        /// </summary>
        private void btnDownloadMarkeds_Click(object sender, EventArgs e)
        {
            btnDownload.Enabled = false;
            cbxoldRaceNo.Enabled = false;            
			DownloadMarkedData(RaceCode, LiberCode, LiberDate);
        }

        /// <summary>
        /// Looks up the current race by the label's code and queues one Markeds1 Insert task keyed
        /// "currentSID|earlierSID", or the current SID twice when no earlier race is chosen.
        /// Nothing is queued when no race row matches. Close then runs FormClosing, which restarts
        /// syncing on the owner.
        /// </summary>
        private void DownloadMarkedData(string strRaceCode, string strLiberCode, string strLiberDate)
        {
            string mySql = "";
            mySql = "Select * From Races where RaceCode = '" + SqlText(lblRaceCodeTmp.Text) + "' LIMIT 1";
            DataTable dt = new DataTable();
            dt = cnndb.GetSQLiteDataTable(mySql);
            if (dt.Rows.Count > 0)
            {
                //Add Sys log
                if (cbxoldRaceNo.Text != "")
                {
                    string mySql1 = "";
                    mySql1 = "Select * From Races where RaceCode = '" + SqlText(cbxoldRaceNo.Text) + "' LIMIT 1";
                    DataTable dt1 = new DataTable();
                    dt1 = cnndb.GetSQLiteDataTable(mySql1);
                    if (dt1.Rows.Count > 0)
                    {
                        sub.AddTask("Insert", "Markeds1", dt.Rows[0]["SID"].ToString() + "|" + dt1.Rows[0]["SID"].ToString());
                    }
                }
                else
                {
                    sub.AddTask("Insert", "Markeds1", dt.Rows[0]["SID"].ToString() + "|" + dt.Rows[0]["SID"].ToString());
                }
            }
            System.Windows.Forms.Application.DoEvents();
            this.Close();
        }

        /// <summary>
        /// DoExport writes the list exactly as it stands, including columns hidden at zero width.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "xls";
            saveFileDialog.Filter = "Excel Document(*.xls)|*.xls";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                DoExport(this.listView1, saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Writes listView to an .xls workbook. Row 0 holds every column header with the filled
        /// style, then there is one row per item with the plain bordered style. The column count
        /// comes from the first item's sub-items.
        /// </summary>
        private void DoExport(ListView listView, string strFileName)
        {
            int rowNum = listView.Items.Count;
            int colNum = listView.Items[0].SubItems.Count;
            int rowIndex = 0;
            int colIndex = 0;
            if (rowNum == 0 || string.IsNullOrEmpty(strFileName))
            {
                return;
            }
            if (rowNum > 0)
            {
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet("sheet");


                ICellStyle style = workbook.CreateCellStyle();
                IFont font = workbook.CreateFont();
                style.Alignment = HorizontalAlignment.Left;
                style.VerticalAlignment = VerticalAlignment.Center;
                font.FontName = "Arial";
                font.Color = 9;
                style.BorderTop = BorderStyle.Thin;
                style.BorderLeft = BorderStyle.Thin;
                style.BorderRight = BorderStyle.Thin;
                style.BorderBottom = BorderStyle.Thin;
                
                style.FillForegroundColor = 30;
                style.FillPattern = FillPattern.SolidForeground;
                style.SetFont(font);

                ICellStyle style1 = workbook.CreateCellStyle();
                IFont font1 = workbook.CreateFont();
                style1.Alignment = HorizontalAlignment.Left;
                style1.VerticalAlignment = VerticalAlignment.Center;
                font1.FontName = "Arial";
                style1.BorderTop = BorderStyle.Thin;
                style1.BorderLeft = BorderStyle.Thin;
                style1.BorderRight = BorderStyle.Thin;
                style1.BorderBottom = BorderStyle.Thin;
                
                style1.SetFont(font1);                

                // headerRow is replaced when the loop creates row 0 again for the first column;
                // later columns reach that row through GetRow.
                IRow headerRow = sheet.CreateRow(0);
                foreach (ColumnHeader column in listView.Columns)
                {
                    if (colIndex == 0)
                    {
                        sheet.CreateRow(rowIndex).CreateCell(colIndex).SetCellValue(column.Text);
                        sheet.GetRow(rowIndex).GetCell(colIndex).CellStyle = style;
                    }
                    else
                    {
                        sheet.GetRow(rowIndex).CreateCell(colIndex).SetCellValue(column.Text);
                        sheet.GetRow(rowIndex).GetCell(colIndex).CellStyle = style;
                    }
                    colIndex++;
                }
                rowIndex++;
                for (int i = 0; i < rowNum; i++)
                {
                    IRow dataRow = sheet.CreateRow(rowIndex);
                    // The first column is written as it is, while each later cell gets a trailing
                    // tab.
                    dataRow.CreateCell(0).SetCellValue(listView.Items[i].SubItems[0].Text);
                    sheet.GetRow(rowIndex).GetCell(0).CellStyle = style1;                    
                    for (int j = 1; j < colNum; j++)
                    {
                        colIndex++;
                        dataRow.CreateCell(j).SetCellValue(listView.Items[i].SubItems[j].Text + "\t");  //補上\t是保留數字原值
                        sheet.GetRow(rowIndex).GetCell(j).CellStyle = style1;                        
                    }
                    rowIndex++;
                }

                // The workbook is serialised to memory first and then written to the file in one
                // call; FileMode.Create replaces an existing file.
                using (MemoryStream ms = new MemoryStream())
                {
                    workbook.Write(ms);
                    byte[] data = ms.ToArray();

                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                    }
                    MessageBox.Show(this, ReadXMLAlert.Read("frmOLRMarked_Export_Excel_Success", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Stops polling before it closes the reader port, then restarts syncing on the owner. The
        /// form must be shown with a frmRace Owner, because the cast requires one.
        /// </summary>
        private void frmOLRMarked_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Enabled = false;

            if (CommNet.IFD_ClosePort(comPort) == true)
            {
            }
            else
            {
            }

            frmRace form = (frmRace)Owner;
            form.startSync();
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The list is reloaded only when a loft is chosen. timer1_Tick reads cbxLoft.Text itself
        /// on each pass, so the recording rule follows the combo without this handler.
        /// </summary>
        private void cbxLoft_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxLoft.Text != "")
            {
                loadListView();
            }
        }
    }
}
