using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrivaRen
{
    /// <summary>
    /// First window: confirms the user name kept in Sys (id 1) and opens the main window. The
    /// program ends when the main window closes.
    /// </summary>
    public partial class frmLogin : Form
    {
        public frmLogin()
        {
            InitializeComponent();
        }

        private void frmLogin_Load(object sender, EventArgs e)
        {
            DataTable dt = cnndb.GetSQLiteDataTable("Select Username From Sys where id = 1;");
            if (dt != null && dt.Rows.Count > 0)
            {
                txtUsername.Text = dt.Rows[0]["Username"].ToString();
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Username", txtUsername.Text.Trim());
            cnndb.SQLiteInsertUpdateDelete("Update Sys set Username = @Username where id = 1", parameters);
            function.IsOffline = !function.PingTest();

            frmMain frm = new frmMain();
            frm.FormClosed += (s, args) => this.Close();
            this.Hide();
            frm.Show();
        }
    }
}
