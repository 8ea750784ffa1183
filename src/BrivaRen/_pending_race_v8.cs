// Temporary: removed when the real class lands.
using System;

namespace BrivaRen
{
    public partial class frmRace
    {
        private void COMOpen() { throw new NotImplementedException(); }
        private void COMClose() { throw new NotImplementedException(); }
        private void ClockDeviceNo() { throw new NotImplementedException(); }
        private void GetRandom() { throw new NotImplementedException(); }
    }
}
