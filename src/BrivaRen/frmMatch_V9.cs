using System.Data;

namespace BrivaRen
{
    /// <summary>
    /// frmMatch for a V9 clock in club mode, where pigeons also carry their Code and NOM. The
    /// ring is read on the ring reader as in frmMatch: the V9 clock's protocol (V9_.DeviceV9) has
    /// no ring read.
    /// </summary>
    public partial class frmMatch_V9 : frmMatch
    {
        public frmMatch_V9()
        {
            InitializeComponent();
        }

        protected override void ShowPigeon(DataRow row)
        {
            base.ShowPigeon(row);
            labCode.Text = row["Code"].ToString();
            labNOM.Text = row["NOM"].ToString();
        }
    }
}
