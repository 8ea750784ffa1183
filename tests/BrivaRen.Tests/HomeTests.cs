/*
 * Checks that the home screen lists a device only when its loft number has a Lofts row, and shows
 * that loft's name beside the clock id.
 */
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeListsDevicesWhoseLoftExists()
        {
            TestDb.Create();
            TestDb.Exec("insert into Lofts(LoftName,LoftNo) values('Blue Loft','0001')");
            // DEV-B's loft 0099 has no Lofts row, so the two expected items are DEV-A and then
            // DEV-C.
            TestDb.Exec("insert into Devices(Sysid,LoftNo,DeviceNo,SyncDate) values('C1','0001','DEV-A','2026/12/01 10:00:00'),('C1','0099','DEV-B','2026/12/02 11:00:00'),('C1','0001','DEV-C',null)");

            using (frmMain main = UiHelper.Open())
            {
                ListView list = TestDb.Field<ListView>(UiHelper.Screen<frmHome>(main), "listView1");

                // A clock never synced yet is listed with no sync date.
                Assert.Equal(2, list.Items.Count);
                // DEV-A's second column carries the loft name looked up from LoftNo 0001.
                Assert.Equal("DEV-A", list.Items[0].Text);
                Assert.Equal("Blue Loft", list.Items[0].SubItems[1].Text);
                Assert.Equal("DEV-C|", list.Items[1].Text + "|" + list.Items[1].SubItems[2].Text);
                Assert.Equal("Clock ID", list.Columns[0].Text);
            }
        }
    }
}
