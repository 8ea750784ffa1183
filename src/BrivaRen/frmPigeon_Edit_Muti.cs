/*
 * Applies the same values to many pigeons at once. Load fills the loft list from Lofts and sets
 * Sex to N/A. Save collects only the ticked fields and checks them; on a problem it shows a
 * localized alert and stops. Otherwise it builds one UPDATE naming just those columns, runs it for
 * each listed autoinx, and queues a sync task per row found. The owner must be a frmPigeon, whose
 * list is reloaded after any update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrivaRen
{
    /// <summary>
    /// Sets the ticked fields on every pigeon in tmpauotinx (autoinx values joined by commas).
    /// NOM is offered only for a V9 clock in club mode, where the list shows it.
    /// </summary>
    public partial class frmPigeon_Edit_Muti : Form
    {
        /// <summary>
        /// Each piece goes through Convert.ToInt32, so an empty or non-numeric piece, as in "3,,4",
        /// throws mid-loop after earlier rows were updated.
        /// </summary>
        public string tmpauotinx;
        public string tmpClockMode;
        public string tmpSMode;

        public frmPigeon_Edit_Muti()
        {
            InitializeComponent();
        }

        private void frmPigeon_Edit_Muti_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            chkNOM.Visible = txtNOM.Visible = tmpClockMode == "V9" && tmpSMode == "Club";
            DataTable dtLofts = cnndb.GetSQLiteDataTable("Select LoftNo From Lofts Order by autoinx");
            foreach (DataRow row in dtLofts.Rows)
            {
                cbxLoft.Items.Add(row["LoftNo"].ToString());
            }
            // Index 2 is "N/A", which is stored as "U" if Sex is ticked.
            cbxSex.SelectedIndex = 2;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            // Holds a suffix for the alert key; empty means no problem so far.
            string alert = "";
            if (chkLoft.Checked)
            {
                fields["LoftNo"] = cbxLoft.Text.Trim();
                if (!function.IsExists_Loft(cbxLoft.Text.Trim()))
                {
                    alert = "_Loft_Notexist";
                }
            }
            if (chkSex.Checked)
            {
                fields["Sex"] = cbxSex.SelectedIndex == 0 ? "H" : cbxSex.SelectedIndex == 1 ? "C" : "U";
            }
            if (chkColorCode.Checked)
            {
                fields["ColorCode"] = txtColorCode.Text.Trim();
            }
            if (chkFeed.Checked)
            {
                fields["Feed"] = txtFeed.Text.Trim();
            }
            // A hidden NOM box is ignored even when it is ticked.
            if (chkNOM.Checked && chkNOM.Visible)
            {
                fields["NOM"] = txtNOM.Text.Trim();
            }
            // Unticked fields count as empty strings, so they pass the checks below.
            string strColorCode = chkColorCode.Checked ? txtColorCode.Text.Trim() : "";
            string strFeed = chkFeed.Checked ? txtFeed.Text.Trim() : "";
            string strNOM = fields.ContainsKey("NOM") ? txtNOM.Text.Trim() : "";
            // Runs only when there is no loft alert, so a missing loft is reported first. The
            // limits are colour 5, feed 20 and NOM 3 characters; NOM "1234" gives "_Format".
            if (alert == "" && (strColorCode.Length > 5 || strFeed.Length > 20 || strNOM.Length > 3 || !function.IsASCII_Text(strColorCode + strFeed + strNOM)
                || !function.IsNatural_Number_Null(strFeed) || !function.IsNatural_Number_Null(strNOM)))
            {
                alert = "_Format";
            }
            if (alert != "")
            {
                // The key is the form name plus the suffix, e.g. "frmPigeon_Edit_Muti_Format".
                MessageBox.Show(this, ReadXMLAlert.Read(Name + alert, this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // With nothing ticked, the form closes without touching the database.
            if (fields.Count > 0)
            {
                string strSql = "Update Pigeons Set LastUpdate=strftime('%Y/%m/%d %H:%M:%S','now','localtime')";
                foreach (string column in fields.Keys)
                {
                    // Column names come only from the fixed keys above; with Sex and Feed ticked
                    // the statement ends "Sex=@Sex, Feed=@Feed where autoinx=@autoinx".
                    strSql += ", " + column + "=@" + column;
                }
                strSql += " where autoinx=@autoinx";
                foreach (string autoinx in tmpauotinx.Split(','))
                {
                    // Added after the statement is built, so it never enters the Set list; each
                    // pass overwrites it.
                    fields["autoinx"] = Convert.ToInt32(autoinx);
                    cnndb.SQLiteInsertUpdateDelete(strSql, fields);
                    DataTable dt = cnndb.GetSQLiteDataTable("Select SID From Pigeons where autoinx = @autoinx", fields);
                    if (dt.Rows.Count > 0)
                    {
                        sub.AddTask("Update", "Pigeons", dt.Rows[0]["SID"].ToString());
                    }
                }
                ((frmPigeon)Owner).loadData();
            }
            Close();
        }

        /// <summary>
        /// Lets go of the owner once closed: Mono, finalizing a closed form that was never
        /// disposed (ShowDialog), would lay out the owner from the finalizer thread.
        /// </summary>
        private void frmPigeon_Edit_Muti_FormClosed(object sender, FormClosedEventArgs e)
        {
            Owner = null;
        }
    }
}
