/*
 * Lets the user enter or change one race and saves it to the local SQLite Races table. Load reads
 * the Sys settings row and the liber sites, and in edit mode also the stored race. Save checks the
 * race code, and its uniqueness for a new race. On a V10 clock it also checks field lengths. It
 * then inserts or updates the row and queues a task under the row's SID. strSID and the sys fields
 * are set in Load (or in Save for a new SID) and read in Save, so Load must run before a save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrivaRen.Race
{
    /// <summary>
    /// Adds a race: writes the Races row and queues its "Insert" task for the server. As
    /// frmRace_Edit (autoinx set) it updates that row instead and queues "Update".
    /// </summary>
    public partial class frmRace_Add : Form
    {
        /// <summary>
        /// Races.autoinx of the race being edited; 0 for a new race.
        /// </summary>
        protected int autoinx;
        /// <summary>
        /// SID of the row being saved: read from the stored race in edit mode, generated in
        /// btnSave_Click for a new one, and passed to sub.AddTask so the queued task names that
        /// row.
        /// </summary>
        private string strSID = "";
        /// <summary>
        /// Rows stay in the same order as the combo items, so a combo index is also a row index
        /// here.
        /// </summary>
        private DataTable dtLiberSites;

        //DB SYS
        private string sysClockMode;
        private string sysClubNo;
        private string sysAssociationCode;
        private string sysUsername;
        private string sysDST;

        public frmRace_Add()
        {
            InitializeComponent();
        }

        private void frmRace_Add_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
            // Only the Sys row with id 1 is read; if it is missing the sys fields stay null, and
            // the V10 length check in btnSave_Click is then skipped.
            DataTable dtSys = cnndb.GetSQLiteDataTable("Select * From Sys where id=1;");
            if (dtSys.Rows.Count > 0)
            {
                sysClockMode = dtSys.Rows[0]["ClockMode"].ToString();
                sysClubNo = dtSys.Rows[0]["ClubNo"].ToString();
                sysAssociationCode = dtSys.Rows[0]["AssociationCode"].ToString();
                sysUsername = dtSys.Rows[0]["Username"].ToString();
                sysDST = dtSys.Rows[0]["DST"].ToString();
            }
            // Ordering by autoinx and adding items in loop order keeps item i matched to row i,
            // which cbxLiberSite_SelectedIndexChanged relies on.
            dtLiberSites = cnndb.GetSQLiteDataTable("Select * From LiberSites Order by autoinx");
            foreach (DataRow row in dtLiberSites.Rows)
            {
                cbxLiberSite.Items.Add(row["LiberSite"].ToString());
            }
            // A new race defaults to the current year; edit mode overwrites this with the stored
            // season.
            txtSeason.Text = DateTime.Now.Year.ToString();

            if (autoinx > 0)
            {
                // If no row matches, the fields keep their defaults but the race code is still
                // locked below.
                DataTable dtRace = cnndb.GetSQLiteDataTable("Select * From Races where autoinx = @autoinx LIMIT 1", new Dictionary<string, object> { { "autoinx", autoinx } });
                if (dtRace.Rows.Count > 0)
                {
                    DataRow row = dtRace.Rows[0];
                    strSID = row["SID"].ToString();
                    txtRaceCode.Text = row["RaceCode"].ToString();
                    txtRaceName.Text = row["RaceName"].ToString();
                    txtSeason.Text = row["Season"].ToString();
                    txtLiberCode.Text = row["LiberCode"].ToString();
                    cbxLiberSite.Text = row["LiberSite"].ToString();
                    // Lo and La are set after the site so the stored coordinates win over any the
                    // site handler fills in.
                    txtLo.Text = row["Lo"].ToString();
                    txtLa.Text = row["La"].ToString();
                    DateTime dt;
                    // A value that fails to parse leaves the picker at its current value.
                    if (DateTime.TryParse(row["LiberDate"].ToString(), out dt)) dtpLiberDate.Value = dt;
                    if (DateTime.TryParse(row["LiberTime"].ToString(), out dt)) dtpLiberTime.Value = dt;
                    // Nomination is stored as the text "true" or "false", as btnSave_Click writes
                    // it; any other value leaves the box unchecked.
                    chkNomination.Checked = row["nomination"].ToString() == "true";
                }
                // The race code is the key its basketing and results rows carry, so it stays.
                txtRaceCode.ReadOnly = true;
            }
        }

        private void cbxLiberSite_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the typed text matches no item; Lo and La then keep what
            // was typed.
            if (cbxLiberSite.SelectedIndex != -1)
            {
                txtLo.Text = dtLiberSites.Rows[cbxLiberSite.SelectedIndex]["Lo"].ToString();
                txtLa.Text = dtLiberSites.Rows[cbxLiberSite.SelectedIndex]["La"].ToString();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string strRaceCode = txtRaceCode.Text.Trim();
            if (strRaceCode == "")
            {
                MessageBox.Show(this, ReadXMLAlert.Read(Name + "_RaceCode_Empty", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (autoinx == 0)
            {
                // Only new races are checked, with an exact, case-sensitive match on the trimmed
                // code; edit mode skips this because the code cannot change.
                foreach (DataRow row in cnndb.GetSQLiteDataTable("Select RaceCode From Races").Rows)
                {
                    if (row["RaceCode"].ToString() == strRaceCode)
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read(Name + "_RaceCode_Exists", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
            }

            // Dates use the same formats as the pickers' custom formats, and one UpdateDate stamp
            // serves both columns that take it on insert.
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "RaceCode", strRaceCode },
                { "RaceName", txtRaceName.Text.Trim() },
                { "LiberCode", txtLiberCode.Text.Trim() },
                { "Season", txtSeason.Text.Trim() },
                { "LiberSite", cbxLiberSite.Text.Trim() },
                { "Lo", txtLo.Text.Trim() },
                { "La", txtLa.Text.Trim() },
                { "LiberDate", dtpLiberDate.Value.ToString("yyyy/MM/dd") },
                { "LiberTime", dtpLiberTime.Value.ToString("HH:mm:ss") },
                { "nomination", chkNomination.Checked ? "true" : "false" },
                { "UpdateDate", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") },
            };
            // A V10 clock takes the race with these fields no longer than its rules allow.
            if (sysClockMode == "V10")
            {
                // Each rule key must name an entry of parameters. A limit of 6, for example,
                // rejects a 7-character value and names the field and the limit in the message.
                foreach (KeyValuePair<string, int> rule in frmRace.Race_Params.V10LengthRules)
                {
                    if (parameters[rule.Key].ToString().Length > rule.Value)
                    {
                        MessageBox.Show(this, String.Format(ReadXMLAlert.Read(Name + "_Length", this), rule.Key, rule.Value), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
            }

            if (autoinx == 0)
            {
                // The SID is the MD5 of the current time to seven fractional digits, giving the
                // row the identity the queued task refers to.
                strSID = MD5Extensions.ToMD5(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fffffff"));
                parameters.Add("SID", strSID);
                parameters.Add("Sysid", sysClubNo);
                parameters.Add("AssociationCode", sysAssociationCode);
                parameters.Add("username", sysUsername);
                parameters.Add("DST", sysDST);
                cnndb.SQLiteInsertUpdateDelete("Insert Into Races (RaceCode,RaceName,LiberCode,Season,LiberSite,Lo,La,LiberDate,LiberTime,nomination,BuildDate,UpdateDate,SID,Sysid,AssociationCode,username,DST) " +
                    "Values (@RaceCode,@RaceName,@LiberCode,@Season,@LiberSite,@Lo,@La,@LiberDate,@LiberTime,@nomination,@UpdateDate,@UpdateDate,@SID,@Sysid,@AssociationCode,@username,@DST)", parameters);
                sub.AddTask("Insert", "Races", strSID);
            }
            else
            {
                parameters.Add("autoinx", autoinx);
                // RaceCode is not in the SET list, so an edit never changes it.
                cnndb.SQLiteInsertUpdateDelete("Update Races Set RaceName=@RaceName, LiberCode=@LiberCode, Season=@Season, LiberSite=@LiberSite, Lo=@Lo, La=@La, " +
                    "LiberDate=@LiberDate, LiberTime=@LiberTime, nomination=@nomination, UpdateDate=@UpdateDate where autoinx = @autoinx", parameters);
                sub.AddTask("Update", "Races", strSID);
            }
            ((frmRace)Owner).loadData();
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
