using System;
using System.Windows.Forms;

namespace BrivaRen
{
    /// <summary>
    /// Main window: the navigation buttons, the server status and the sync timers. The chosen
    /// screen is shown inside pnlMain.
    /// </summary>
    public partial class frmMain : Form
    {
        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            labServerStatus.Text = function.IsOffline ? "State:Offline" : "State:Sync Server ....";
            btnHome_Click(sender, e);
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

        private void btnPigeon_Click(object sender, EventArgs e)
        {
            ShowChild(new frmPigeon(this));
        }
    }
}
