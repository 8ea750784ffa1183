/*
 * Shows a form listing clock devices together with their lofts. On Load it applies the translated
 * texts, reads the Sys settings row into the sys fields, then fills the list view from Devices
 * left-joined to Lofts. The list does not use the loaded settings.
 */
using System;
using System.Resources;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;

namespace BrivaRen
{
    public partial class frmHome : Form
    {

        /// <summary>
        /// Filled from the Sys row with id 1; they stay null if that row is absent.
        /// </summary>
        string sysClockCOM;
        string sysReaderCOM;
        string sysClockMode;
        string sysAssociationCode;
        string sysClubNo;
        string sysUsername;
        string sysTimeZone;


        public frmHome()
        {
            InitializeComponent();
                        
           
        }
        private void frmHome_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);

            loadSys();

            loadData();
        }
        private void loadSys()
        {
            string strSQL = "";

            strSQL = "Select * From Sys where id = 1;";

            System.Data.DataTable dt = new System.Data.DataTable();
            dt = cnndb.GetSQLiteDataTable(strSQL);

            // Only the first returned row is read.
            if (dt.Rows.Count > 0)
            {
                sysAssociationCode = dt.Rows[0]["AssociationCode"].ToString();
                sysClockCOM = dt.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM = dt.Rows[0]["ReaderCOM"].ToString();
                sysClockMode = dt.Rows[0]["ClockMode"].ToString();
                sysClubNo = dt.Rows[0]["ClubNo"].ToString();
                sysUsername = dt.Rows[0]["Username"].ToString();
                sysTimeZone = dt.Rows[0]["TimeZone"].ToString();
            }
        }
        private void loadData()
        {

            listView1.Items.Clear();

            string strSQL = "";
            // The left join keeps devices that have no matching loft, with LoftName empty. Rows
            // come back in autoinx order, and autoinx also becomes each item's Tag.
            strSQL = "Select a.*,b.LoftName From Devices a Left Join Lofts b on b.LoftNo = a.LoftNo where 1=1";
            strSQL += " Order by a.autoinx";

            System.Data.DataTable dt = new System.Data.DataTable();
            dt = cnndb.GetSQLiteDataTable(strSQL);


            if (dt.Rows.Count > 0)
            {
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    ListViewItem Item = new ListViewItem();
                    Item.Tag = dt.Rows[j]["autoinx"].ToString();
                    Item.Text = dt.Rows[j]["DeviceNo"].ToString();
                    Item.SubItems.Add(dt.Rows[j]["LoftName"].ToString());
                    string syncDate = dt.Rows[j]["SyncDate"].ToString();
                    // An empty or whitespace SyncDate shows as blank. Any other value is parsed
                    // with the current culture and shown in yyyy/MM/dd HH:mm:ss form.
                    Item.SubItems.Add(string.IsNullOrWhiteSpace(syncDate) ? "" : Convert.ToDateTime(syncDate).ToString("yyyy/MM/dd HH:mm:ss"));

                    // Items with no DeviceNo or no LoftName are built but never added, which
                    // includes devices the left join matched to no loft.
                    if (dt.Rows[j]["DeviceNo"].ToString() != "" && dt.Rows[j]["LoftName"].ToString() != "")
                    {
                        listView1.Items.Add(Item);
                    }
                }
            }
        }
    }
}
