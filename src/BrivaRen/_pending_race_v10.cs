// Temporary: removed when the real class lands.
using System;
using System.Windows.Forms;

namespace BrivaRen
{
    public partial class frmRace
    {
        private void DownloadRaceV10() { throw new NotImplementedException(); }
        private bool UpdateRaceV10() { throw new NotImplementedException(); }
    }
}

namespace BrivaRen.Race
{
    public class frmDownloadMarkedV10 : Form
    {
        public frmRace.Race_MarkedParams Race_MarkedParamsV10;
    }

    public class frmDownloadResultsV10 : Form
    {
        public frmRace.Race_ResultParams Race_ResultParamsV10;
    }
}
