using System;
using System.Data;
using System.Windows.Forms;

namespace BrivaRen
{
    /// <summary>
    /// Main window: the navigation buttons, the server status and the sync timers. The chosen
    /// screen is shown inside pnlMain.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// True while a merge or sync tick runs; the sync methods pump Application.DoEvents, so
        /// a tick could otherwise start again inside itself or inside the other timer's tick.
        /// </summary>
        private bool blnSyncBusy = false;

        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            labServerStatus.Text = function.IsOffline ? "State:Offline" : "State:Sync Server ....";
            btnHome_Click(sender, e);
            TIMER_Sync.Enabled = true;
            TIMER_Merge.Enabled = true;
        }

        /// <summary>
        /// Shows whether the club server is reached and returns it.
        /// </summary>
        private bool ShowServerStatus()
        {
            function.IsOffline = !function.PingTest();
            labServerStatus.Text = function.IsOffline ? "State:Offline" : "State:Sync Server ....";
            return !function.IsOffline;
        }

        /// <summary>
        /// Uploads the oldest queued task; a run of clocking inserts or updates goes as one batch.
        /// </summary>
        private void TIMER_Merge_Tick(object sender, EventArgs e)
        {
            if (blnSyncBusy || Sync.IsPaused)
            {
                return;
            }
            blnSyncBusy = true;
            try
            {
                DataTable dt = cnndb.GetSQLiteDataTable("Select autoinx, Cmd From Tasks Order by autoinx LIMIT 1");
                if (dt != null && dt.Rows.Count > 0 && ShowServerStatus())
                {
                    string strCmd = dt.Rows[0]["Cmd"].ToString();
                    if (strCmd.StartsWith("Insert|Markeds|"))
                    {
                        Sync.MergeBackgroundTask_batch("Insert|Markeds|");
                    }
                    else if (strCmd.StartsWith("Update|Markeds|"))
                    {
                        Sync.MergeBackgroundTask_batch("Update|Markeds|");
                    }
                    else
                    {
                        Sync.MergeBackgroundTask(dt.Rows[0]["autoinx"]);
                    }
                }
            }
            catch (Exception)
            {
                // results_update/results_delete let a failed call out; the task stays queued.
            }
            finally
            {
                blnSyncBusy = false;
            }
        }

        /// <summary>
        /// Downloads every category from the club server (races before clockings) while it is
        /// reached.
        /// </summary>
        private void TIMER_Sync_Tick(object sender, EventArgs e)
        {
            if (blnSyncBusy || Sync.IsPaused)
            {
                return;
            }
            blnSyncBusy = true;
            try
            {
                DataTable dt = cnndb.GetSQLiteDataTable("Select ClubNo From Sys where id = 1");
                if (dt != null && dt.Rows.Count > 0 && ShowServerStatus())
                {
                    string strClubNo = dt.Rows[0]["ClubNo"].ToString();
                    for (int i = 0; i <= 9 && !Sync.IsPaused; i++)
                    {
                        if (Properties.Settings.Default.rulevalue == "LOFT")
                        {
                            Sync.DownloadBackgroundTaskL(strClubNo, i);
                        }
                        else
                        {
                            Sync.DownloadBackgroundTask4(strClubNo, i);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // races_username (loft mode) lets a failed call out; the next tick tries again.
                ShowServerStatus();
            }
            finally
            {
                blnSyncBusy = false;
            }
        }

        /// <summary>
        /// Replaces the screen inside pnlMain with the given form.
        /// </summary>
        public void ShowChild(Form frm)
        {
            foreach (Control ctrl in pnlMain.Controls)
            {
                ctrl.Dispose();
            }
            pnlMain.Controls.Clear();
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            pnlMain.Controls.Add(frm);
            frm.Show();
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            ShowChild(new frmHome());
        }

        private void btnRace_Click(object sender, EventArgs e)
        {
            ShowChild(new frmRace(this));
        }

        private void btnPigeon_Click(object sender, EventArgs e)
        {
            ShowChild(new frmPigeon(this));
        }
    }
}
