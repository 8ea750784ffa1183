using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BrivaRen.Reader;

namespace BrivaRen
{
    /// <summary>
    /// Matches one pigeon with its electronic ring: the ring reader on Sys.ReaderCOM is polled
    /// until a ring is read, as frmOLRMarked reads it (TTF_Read gives the ring number, HTS_Active
    /// its UID). The ring is taken off any other pigeon that held it and stored on this one.
    /// frmPigeon stopped the sync before opening this form; closing restarts it.
    /// </summary>
    public partial class frmMatch : Form
    {
        public int autoinxPigeon;

        private uint comPort;
        private string sysReaderCOM;

        public frmMatch()
        {
            InitializeComponent();
        }

        private void frmMatch_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            DataTable dtSys = cnndb.GetSQLiteDataTable("Select * From Sys where id=1;");
            if (dtSys.Rows.Count > 0)
            {
                sysReaderCOM = dtSys.Rows[0]["ReaderCOM"].ToString();
            }
            DataTable dt = cnndb.GetSQLiteDataTable("Select * From Pigeons where autoinx = @autoinx", new Dictionary<string, object> { { "autoinx", autoinxPigeon } });
            if (dt.Rows.Count > 0)
            {
                ShowPigeon(dt.Rows[0]);
            }
        }

        protected virtual void ShowPigeon(DataRow row)
        {
            labLoftNo.Text = row["LoftNo"].ToString();
            labPRingNo.Text = row["PRingNo"].ToString();
            labRingNo.Text = row["RingNo"].ToString();
            labUID.Text = row["UID"].ToString();
        }

        private void frmMatch_Shown(object sender, EventArgs e)
        {
            comPort = CommNet.IFD_OpenPort(sysReaderCOM, "");
            if (comPort == 0)
            {
                MessageBox.Show(this, ReadXMLAlert.Read(Name + "_Reader_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Close();
                return;
            }
            timer1.Interval = 100;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            byte[] TTF = new byte[5];
            byte[] uid = new byte[4];
            if (SCReader.TTF_Read(comPort, 0, TTF))
            {
                SCReader.RF_Reset(comPort, 0);
                if (SCReader.HTS_Active(comPort, uid) && BitConverter.ToString(uid).Replace("-", "") != "00000000")
                {
                    string strRingNo = BitConverter.ToString(TTF, 0, 4).Replace("-", "");
                    string strUID = BitConverter.ToString(uid).Replace("-", "");
                    SaveRing(strRingNo, strUID);
                    SCReader.SC_DoBell(comPort, 1, 3, 2);
                    ((frmPigeon)Owner).loadData2(autoinxPigeon.ToString(), strRingNo, strUID);
                    Close();
                    return;
                }
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// Clears the ring from the pigeons that held it, stores it on this pigeon with its
        /// assign date and queues an Update of each changed pigeon.
        /// </summary>
        private void SaveRing(string strRingNo, string strUID)
        {
            Dictionary<string, object> ring = new Dictionary<string, object> { { "RingNo", strRingNo }, { "UID", strUID }, { "autoinx", autoinxPigeon } };
            DataTable dtHeld = cnndb.GetSQLiteDataTable("Select SID From Pigeons where RingNo = @RingNo and autoinx <> @autoinx", ring);
            cnndb.SQLiteInsertUpdateDelete("Update Pigeons Set RingNo='', UID='', AssignDate=NULL, LastUpdate=strftime('%Y/%m/%d %H:%M:%S','now','localtime') where RingNo=@RingNo and autoinx<>@autoinx", ring);
            foreach (DataRow row in dtHeld.Rows)
            {
                sub.AddTask("Update", "Pigeons", row["SID"].ToString());
            }
            cnndb.SQLiteInsertUpdateDelete("Update Pigeons Set RingNo=@RingNo, UID=@UID, AssignDate=strftime('%Y/%m/%d %H:%M:%S','now','localtime'), LastUpdate=strftime('%Y/%m/%d %H:%M:%S','now','localtime') where autoinx=@autoinx", ring);
            DataTable dt = cnndb.GetSQLiteDataTable("Select SID From Pigeons where autoinx = @autoinx", ring);
            if (dt.Rows.Count > 0)
            {
                sub.AddTask("Update", "Pigeons", dt.Rows[0]["SID"].ToString());
            }
        }

        private void frmMatch_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Enabled = false;
            if (comPort != 0)
            {
                CommNet.IFD_ClosePort(comPort);
                comPort = 0;
            }
            ((frmPigeon)Owner).startSync();
        }

        /// <summary>
        /// Lets go of the owner once closed: Mono, finalizing a closed form that was never
        /// disposed (ShowDialog), would lay out the owner from the finalizer thread.
        /// </summary>
        private void frmMatch_FormClosed(object sender, FormClosedEventArgs e)
        {
            Owner = null;
        }
    }
}
