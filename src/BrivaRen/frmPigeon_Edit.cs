/*
 * Loads one Pigeons row by autoinx into the inherited input fields, writes those fields back to
 * the same row on save, and queues an update sync task under the row's SID. LoadPigeon must run
 * before SavePigeon, because the SID is set only while loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrivaRen
{
    /// <summary>
    /// Edits one pigeon with the fields of frmPigeon_Add. The caller looks after the sync: the
    /// button restarts it at once, the double-click never stops it.
    /// </summary>
    public partial class frmPigeon_Edit : frmPigeon_Add
    {
        /// <summary>
        /// Key of the row to edit; the select and the update both use it.
        /// </summary>
        public int autoinxPigeon;

        private string strSID;

        public frmPigeon_Edit()
        {
            InitializeComponent();
        }

        protected override void LoadPigeon()
        {
            DataTable dt = cnndb.GetSQLiteDataTable("Select * From Pigeons where autoinx = @autoinx", new Dictionary<string, object> { { "autoinx", autoinxPigeon } });
            // When no row matches, the fields are left untouched.
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                strSID = row["SID"].ToString();
                autoinxThis = autoinxPigeon;
                strPRingNoThis = row["PRingNo"].ToString();
                cbxLoft.Text = row["LoftNo"].ToString();
                txtAssociationCode.Text = row["AssociationCode"].ToString();
                txtDelimiter1.Text = row["Delimiter1"].ToString();
                txtBirthYear.Text = row["BirthYear"].ToString();
                txtDelimiter2.Text = row["Delimiter2"].ToString();
                txtRegNumber.Text = row["RegNumber"].ToString();
                // "H" gives 0, "C" gives 1, and any other value, empty included, gives 2.
                cbxSex.SelectedIndex = row["Sex"].ToString() == "H" ? 0 : row["Sex"].ToString() == "C" ? 1 : 2;
                txtColorCode.Text = row["ColorCode"].ToString();
                txtFeed.Text = row["Feed"].ToString();
                txtCode.Text = row["Code"].ToString();
                txtNOM.Text = row["NOM"].ToString();
            }
        }

        protected override string SavePigeon(Dictionary<string, object> pigeon)
        {
            // The where clause needs @autoinx; every other parameter must already be in the
            // dictionary passed in.
            pigeon["autoinx"] = autoinxPigeon;
            // SQLite stamps LastUpdate in local time; it is not taken from the dictionary.
            cnndb.SQLiteInsertUpdateDelete("Update Pigeons Set LoftNo=@LoftNo, AssociationCode=@AssociationCode, Delimiter1=@Delimiter1, BirthYear=@BirthYear, YearMode=@YearMode, "
                + "Delimiter2=@Delimiter2, RegNumber=@RegNumber, PRingNo=@PRingNo, Sex=@Sex, ColorCode=@ColorCode, Feed=@Feed, Code=@Code, NOM=@NOM, "
                + "LastUpdate=strftime('%Y/%m/%d %H:%M:%S','now','localtime') where autoinx=@autoinx", pigeon);
            sub.AddTask("Update", "Pigeons", strSID);
            return autoinxPigeon.ToString();
        }

        /// <summary>
        /// Empty override, so any call to the closing handler does nothing on this form.
        /// </summary>
        protected override void frmPigeon_Add_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}
