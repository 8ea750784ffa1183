/*
 * Adds one pigeon to a loft and returns the user to the owning frmPigeon list. On load, the Sys
 * row with id 1 supplies the club number and the default association code, and it decides whether
 * the Code and NOM fields are shown. Save builds the ring, runs the checks in order and stops at
 * the first failure. If every check passes, it packs the columns into a dictionary for SavePigeon,
 * which a subclass can override, as it can LoadPigeon and the closing handler. The owner must be a
 * frmPigeon: it is reloaded and given the new autoinx to select, and its sync restarts when this
 * form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrivaRen
{
    /// <summary>
    /// Adds one pigeon to the chosen loft. The ring (PRingNo) is made of its parts, as the Excel
    /// import makes it: AssociationCode + Delimiter1 + BirthYear + Delimiter2 + RegNumber.
    /// frmPigeon_Edit shows the same fields for a pigeon that exists.
    /// </summary>
    public partial class frmPigeon_Add : Form
    {
        /// <summary>
        /// Loft text put in the combo on load, or empty when null. The combo is not a DropDownList,
        /// so any text can be typed, and save checks that the loft exists.
        /// </summary>
        public string tmpLoft;

        protected string sysClubNo;
        protected string sysAssociationCode;
        /// <summary>
        /// True only when Sys has ClockMode V9 and SMode Club. It stays false when Sys has no row
        /// with id 1, which hides Code and NOM.
        /// </summary>
        protected bool isV9Club;
        /// <summary>
        /// The autoinx and ring of the pigeon being edited, which the checks leave out; none (0,
        /// null) when adding.
        /// </summary>
        protected int autoinxThis;
        protected string strPRingNoThis;

        public frmPigeon_Add()
        {
            InitializeComponent();
        }

        private void frmPigeon_Add_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            DataTable dtSys = cnndb.GetSQLiteDataTable("Select * From Sys where id=1;");
            if (dtSys.Rows.Count > 0)
            {
                sysClubNo = dtSys.Rows[0]["ClubNo"].ToString();
                sysAssociationCode = dtSys.Rows[0]["AssociationCode"].ToString();
                isV9Club = dtSys.Rows[0]["ClockMode"].ToString() == "V9" && dtSys.Rows[0]["SMode"].ToString() == "Club";
            }
            lblCode.Visible = txtCode.Visible = lblNOM.Visible = txtNOM.Visible = isV9Club;
            DataTable dtLofts = cnndb.GetSQLiteDataTable("Select LoftNo From Lofts Order by autoinx");
            foreach (DataRow row in dtLofts.Rows)
            {
                cbxLoft.Items.Add(row["LoftNo"].ToString());
            }
            cbxLoft.Text = tmpLoft ?? "";
            txtAssociationCode.Text = sysAssociationCode;
            // The birth year defaults to the current four-digit year, so YearMode becomes "0000"
            // unless the user types two digits.
            txtBirthYear.Text = DateTime.Now.Year.ToString();
            // Index 2 is "N/A", which is saved as "U".
            cbxSex.SelectedIndex = 2;
            // Runs last, so an override can overwrite the defaults set above.
            LoadPigeon();
        }

        /// <summary>
        /// Fills the fields from an existing pigeon (frmPigeon_Edit); nothing to fill here.
        /// </summary>
        protected virtual void LoadPigeon()
        {
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string strLoftNo = cbxLoft.Text.Trim();
            string strBirthYear = txtBirthYear.Text.Trim();
            string strRegNumber = txtRegNumber.Text.Trim();
            // Parts are joined with no separator of their own. For example, "BE" + "-" + "2024" +
            // "-" + "123" gives "BE-2024-123", which is 11 characters against the limit of 20.
            string strPRingNo = txtAssociationCode.Text.Trim() + txtDelimiter1.Text.Trim() + strBirthYear + txtDelimiter2.Text.Trim() + strRegNumber;
            string strCode = txtCode.Text.Trim();
            string strNOM = txtNOM.Text.Trim();
            string alert = "";
            // Only the first failing check sets the key. The key is appended to the form Name to
            // look up the message text.
            if (!function.IsExists_Loft(strLoftNo))
            {
                alert = "_Loft_Notexist";
            }
            else if (strRegNumber == "")
            {
                // Only the registration number must be filled in; blank delimiters or a blank
                // association code are accepted.
                alert = "_PRingNo_Empty";
            }
            else if (strPRingNo.Length > 20 || txtAssociationCode.Text.Trim().Length > 15 || txtColorCode.Text.Trim().Length > 5
                || !function.IsASCII_Text(strPRingNo + txtColorCode.Text + txtFeed.Text + strCode + strNOM)
                || !function.IsNumber(strBirthYear) || (strBirthYear.Length != 4 && strBirthYear.Length != 2)
                || txtFeed.Text.Trim().Length > 20 || !function.IsNatural_Number_Null(txtFeed.Text.Trim())
                || (strCode != "" && (!function.IsNumber(strCode) || strCode.Length > 3 || function.IsExists_Code(strPRingNoThis ?? strPRingNo, strLoftNo, Convert.ToUInt32(strCode).ToString())))
                || (strNOM != "" && (!function.IsNatural_Number(strNOM) || strNOM.Length > 3)))
            {
                // Code must be digits, at most three of them. Its duplicate check receives the
                // value normalised through UInt32, so "007" is checked as "7", and it receives the
                // edited pigeon's ring when one is set.
                alert = "_Format";
            }
            else if (cnndb.GetSQLiteDataTable("Select autoinx From Pigeons where PRingNo = @PRingNo and autoinx <> @autoinx", new Dictionary<string, object> { { "PRingNo", strPRingNo }, { "autoinx", autoinxThis } }).Rows.Count > 0)
            {
                // On add, autoinxThis is 0, so any existing row with this ring counts as a
                // duplicate.
                alert = "_PRingNo_Exists";
            }
            if (alert != "")
            {
                MessageBox.Show(this, ReadXMLAlert.Read(Name + alert, this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Code is stored without leading zeros and stays empty when blank. Sex index 0 maps to
            // H, index 1 to C, and anything else to U.
            Dictionary<string, object> pigeon = new Dictionary<string, object>
            {
                { "LoftNo", strLoftNo },
                { "AssociationCode", txtAssociationCode.Text.Trim() },
                { "Delimiter1", txtDelimiter1.Text.Trim() },
                { "BirthYear", strBirthYear },
                { "YearMode", strBirthYear.Length == 4 ? "0000" : "00" },
                { "Delimiter2", txtDelimiter2.Text.Trim() },
                { "RegNumber", strRegNumber },
                { "PRingNo", strPRingNo },
                { "Sex", cbxSex.SelectedIndex == 0 ? "H" : cbxSex.SelectedIndex == 1 ? "C" : "U" },
                { "ColorCode", txtColorCode.Text.Trim() },
                { "Feed", txtFeed.Text.Trim() },
                { "Code", strCode == "" ? "" : Convert.ToUInt32(strCode).ToString() },
                { "NOM", strNOM },
            };
            // Returns an empty string when the inserted row cannot be found again by its SID.
            string autoinx = SavePigeon(pigeon);
            // Owner is read before Close, because FormClosed sets it to null.
            frmPigeon owner = (frmPigeon)Owner;
            owner.loadData();
            owner.selectlistviewitem(autoinx);
            Close();
        }

        /// <summary>
        /// Inserts the pigeon, queues its Insert for the server and returns its autoinx.
        /// </summary>
        protected virtual string SavePigeon(Dictionary<string, object> pigeon)
        {
            // The SID hashes the current time together with the ring. It keys the queued server
            // task and is the only way the new row is found again after the insert.
            string strSID = MD5Extensions.ToMD5(DateTime.Now.ToString() + pigeon["PRingNo"]);
            pigeon["Sysid"] = sysClubNo;
            pigeon["SID"] = strSID;
            cnndb.SQLiteInsertUpdateDelete("Insert Into Pigeons (Sysid,LoftNo,AssociationCode,Delimiter1,BirthYear,YearMode,Delimiter2,RegNumber,PRingNo,Sex,ColorCode,Feed,Code,NOM,RingNo,UID,CreateDate,BuildDate,SID) "
                + "Values (@Sysid,@LoftNo,@AssociationCode,@Delimiter1,@BirthYear,@YearMode,@Delimiter2,@RegNumber,@PRingNo,@Sex,@ColorCode,@Feed,@Code,@NOM,'','',"
                + "strftime('%Y/%m/%d %H:%M:%S','now','localtime'),strftime('%Y/%m/%d %H:%M:%S','now','localtime'),@SID)", pigeon);
            sub.AddTask("Insert", "Pigeons", strSID);
            DataTable dt = cnndb.GetSQLiteDataTable("Select autoinx From Pigeons where SID = @SID", pigeon);
            return dt.Rows.Count > 0 ? dt.Rows[0]["autoinx"].ToString() : "";
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// frmPigeon stopped the sync before opening this form.
        /// </summary>
        protected virtual void frmPigeon_Add_FormClosing(object sender, FormClosingEventArgs e)
        {
            ((frmPigeon)Owner).startSync();
        }

        /// <summary>
        /// Lets go of the owner once closed: Mono, finalizing a closed form that was never
        /// disposed (ShowDialog), would lay out the owner from the finalizer thread.
        /// </summary>
        private void frmPigeon_Add_FormClosed(object sender, FormClosedEventArgs e)
        {
            Owner = null;
        }
    }
}
