// Temporary: removed when the real class lands.
using System;
using System.Windows.Forms;

namespace BrivaRen
{
    public partial class frmRace
    {
        private string DownloadRaceV9() { throw new NotImplementedException(); }
    }
}

namespace BrivaRen.Race
{
    public class frmDownloadMarkedV9 : Form
    {
        public string tmpRaceCode, tmpLiberCode, tmpLiberDate, tmpSeq, tmpLoftNo, tmpClubNo, tmpLiberName,
            tmpDeviceId, tmpMarkedDeviceTimezone, tmpMarkedDeviceTime, tmpMarkedReaderTime;
        public bool DeviceConnect;
    }

    public class frmDownloadResultsV9 : Form
    {
        public string tmpautoinx, tmpsysid, tmpRaceCode, tmpLiberCode, tmpLiberDate, tmpSeq, tmpLoftNo, tmpLiberName,
            tmpLiberTime, tmpDeviceId, tmpMarkedDeviceTimezone, tmpMarkedDeviceTime, tmpMarkedReaderTime,
            tmpDeviceArriveTime, tmpClubArriveTime;
        public bool DeviceConnect;
    }
}
