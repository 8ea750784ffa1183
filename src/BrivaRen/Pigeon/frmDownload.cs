/*
 * Copies every bird stored on a V8 clock into the local Pigeons table and then asks the owning
 * pigeon form to reload. Load reads the clock's serial port and club number from Sys. Shown runs
 * the whole download on the UI thread and then closes the form. DownloadPigeon opens the port,
 * performs the clock handshake, asks for the bird count and passes each bird by index to
 * SavePigeon. After a failure the user may resume, which repeats the handshake and continues from
 * the bird that failed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PigeonEuropeanVersion;

namespace BrivaRen.Pigeon
{
    /// <summary>
    /// V8 download: reads the clock's pigeons through PigeonDevice into Pigeons, with the fields
    /// frmUpload writes to the clock. Known rings are updated, new ones inserted, and each change
    /// is queued for the server.
    /// </summary>
    public partial class frmDownload : Form
    {
        private PigeonDevice _pigeonDevice;
        /// <summary>
        /// Keys requested from the clock for each bird; SavePigeon reads each of these keys from
        /// the returned dictionary.
        /// </summary>
        private static readonly List<string> PigeonFields = new List<string> { "Uid", "EringNum", "AssocCode", "Color", "Year", "Sex", "RegNum", "assocNum" };

        public string loftNum;
        public string deviceId;
        public string pwd;
        /// <summary>
        /// Index of the first bird to read; the catch in DownloadPigeon sets it so that a retry
        /// skips the birds already saved.
        /// </summary>
        int x = 0;

        private string sysClockCOM;
        private string sysClubNo;

        public frmDownload()
        {
            InitializeComponent();
        }

        private void frmDownload_Load(object sender, EventArgs e)
        {
            // Row id 1 holds ClockCOM and ClubNo; when that row is missing, both fields stay null.
            DataTable DT = cnndb.GetSQLiteDataTable("Select * From Sys where id = 1;");
            if (DT.Rows.Count > 0)
            {
                sysClockCOM = DT.Rows[0]["ClockCOM"].ToString();
                sysClubNo = DT.Rows[0]["ClubNo"].ToString();
            }
            _pigeonDevice = new PigeonDevice();
            _pigeonDevice.OnJsonReceived += OnJsonReceived;
        }

        private void frmDownload_Shown(object sender, EventArgs e)
        {
            // Lets the form paint before the blocking download starts on the UI thread.
            Application.DoEvents();
            DownloadPigeon();
            Application.DoEvents();
            // Reached after success, after a port that would not open and after a declined retry.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            COMClose();
            Close();
        }

        private void frmDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs even when DownloadPigeon already closed the port; COMClose swallows errors, so
            // a second close cannot throw.
            COMClose();
            ((frmPigeon)Owner).startSync();
        }

        private void DownloadPigeon()
        {
            // i lives outside the try so the catch knows which bird failed: a failure at index 37
            // of 120 resumes at 37.
            int i = x;
            try
            {
                if (!COMOpen())
                {
                    return;
                }
                // The clock's loft and id, its password and the session key, as frmRace and
                // frmDownloadResults take them; the clock is listed in Devices there.
                function.V8_ClockDeviceNo(_pigeonDevice, sysClubNo, ref loftNum, ref deviceId, ref pwd);
                function.V8_GetRandom(_pigeonDevice, pwd);
                int total = _pigeonDevice.QueryPigeon("");
                progressBar1.Maximum = total;
                lbl_tt.Text = total.ToString();
                while (i < total)
                {
                    SavePigeon(_pigeonDevice.getPigeonInfo(i, PigeonFields), i);
                    i++;
                    progressBar1.Value = i;
                    lbl_i.Text = i.ToString();
                    // Keeps the progress bar and counter visible and lets the Cancel click be
                    // handled while the loop runs.
                    Application.DoEvents();
                }
                COMClose();
                ((frmPigeon)Owner).loadData();
            }
            catch (Exception)
            {
                COMClose();
                DialogResult key = MessageBox.Show(this, ReadXMLAlert.Read("frmDownload_Continue_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (key == DialogResult.Yes)
                {
                    x = i;
                    // The retry reopens the port and repeats the handshake, because the COMClose
                    // above dropped the connection; each retry adds one nested call.
                    DownloadPigeon();
                }
            }
        }

        /// <summary>
        /// One clock bird into Pigeons under the clock's loft; the ring (PRingNo) decides between
        /// update and insert.
        /// </summary>
        private void SavePigeon(Dictionary<string, object> pigeon, int i)
        {
            string year = pigeon["Year"].ToString();
            string uid = pigeon["Uid"].ToString();
            string sex = pigeon["Sex"].ToString();
            // A UID of "00000000" is stored as empty. YearMode is "00" for a two-digit year such
            // as "24" and "0000" otherwise. Sex "0" becomes H, "1" becomes C and any other value
            // becomes U.
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "LoftNo", loftNum },
                { "PRingNo", pigeon["assocNum"].ToString() },
                { "RingNo", pigeon["EringNum"].ToString() },
                { "UID", uid == "00000000" ? "" : uid },
                { "AssociationCode", pigeon["AssocCode"].ToString() },
                { "ColorCode", pigeon["Color"].ToString() },
                { "BirthYear", year },
                { "YearMode", year.Length == 2 ? "00" : "0000" },
                { "Sex", sex == "0" ? "H" : sex == "1" ? "C" : "U" },
                { "RegNumber", pigeon["RegNum"].ToString() }
            };
            // PRingNo is the match key, so two clock birds with the same association number end up
            // in one row, and the later one overwrites the earlier.
            DataTable dt = cnndb.GetSQLiteDataTable("Select SID From Pigeons where PRingNo = @PRingNo LIMIT 1", values);
            if (dt.Rows.Count > 0)
            {
                // Builds "LoftNo=@LoftNo, PRingNo=@PRingNo, ..." from every key, so the existing
                // row keeps its SID and Sysid.
                string sets = string.Join(", ", values.Keys.Select(k => k + "=@" + k));
                cnndb.SQLiteInsertUpdateDelete("Update Pigeons Set " + sets + ", UpdateDate=strftime('%Y/%m/%d %H:%M:%S','now','localtime') where PRingNo=@PRingNo", values);
                sub.AddTask("Update", "Pigeons", dt.Rows[0]["SID"].ToString());
            }
            else
            {
                values.Add("Sysid", sysClubNo);
                // DateTime.Now.ToString() changes only once a second, so the bird index is
                // appended to keep apart the SIDs of birds saved within the same second.
                values.Add("SID", MD5Extensions.ToMD5(DateTime.Now.ToString() + i.ToString()));
                cnndb.SQLiteInsertUpdateDelete("Insert Into Pigeons (" + string.Join(", ", values.Keys) + ", CreateDate, BuildDate) Values (@" + string.Join(", @", values.Keys)
                    + ", strftime('%Y/%m/%d %H:%M:%S','now','localtime'), strftime('%Y/%m/%d %H:%M:%S','now','localtime'))", values);
                sub.AddTask("Insert", "Pigeons", values["SID"].ToString());
            }
        }

        private bool COMOpen()
        {
            try
            {
                // If opening fails, the catch shows the not-connected warning and returns false,
                // so DownloadPigeon stops before the handshake.
                _pigeonDevice.Open(sysClockCOM, 9600);
                return true;
            }
            catch (Exception)
            {
                COMClose();
                MessageBox.Show(this, ReadXMLAlert.Read("frmDownload_V8Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void COMClose()
        {
            try
            {
                _pigeonDevice.Close();
            }
            catch (Exception)
            {
            }
        }

        private void OnJsonReceived(string cmdJson)
        {
        }
    }
}
