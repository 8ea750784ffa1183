using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrivaRen.Pigeon;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Pigeon upload and download with the stand-in clock, each form opened as frmPigeon opens
    /// it (fields, Owner, ShowDialog).
    /// </summary>
    public class ClockTests
    {
        private static void NewDatabase(string mode, string port)
        {
            TestDb.Create();
            TestDb.Exec("update Sys set ClockMode='" + mode + "', ClockCOM='" + port + "', ClubNo='C1', AssociationCode='BE', SMode='Club' where id=1");
            TestDb.Exec("insert into Lofts(LoftName,LoftNo) values('Blue Loft','0001')");
        }

        private static string Birds()
        {
            DataTable dt = cnndb.GetSQLiteDataTable("select LoftNo, PRingNo, RingNo, UID, ColorCode, Sex from Pigeons order by PRingNo");
            return string.Join("\n", dt.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }

        private static void Upload(string mode, frmPigeon owner)
        {
            Form form = mode == "V8" ? new frmUpload { ploftNum = "0001" }
                : mode == "V9" ? new frmUpload_V9 { ploftNum = "0001", loftNum = "0001", deviceId = "0A1B2C3D" }
                : (Form)new frmUpload_V10 { ploftNum = "0001", pdeviceId = "0A1B2C3D" };
            form.Owner = owner;
            form.ShowDialog();
        }

        private static Form Download(string mode)
        {
            return mode == "V8" ? new frmDownload()
                : mode == "V9" ? new frmDownloadV9 { ploftNum = "0001", pdeviceId = "0A1B2C3D" }
                : (Form)new frmDownloadV10 { ploftNum = "0001", pdeviceId = "0A1B2C3D" };
        }

        // frmDownloadV9 waits for its Download button once the clock has told the count.
        private static void PressDownload(Form form)
        {
            Button button = form is frmDownloadV9 ? TestDb.Field<Button>(form, "btnDownloadPigeon") : null;
            if (button != null && button.Enabled && TestDb.Field<Label>(form, "labPigeonTotal").Text != "--")
            {
                button.PerformClick();
            }
        }

        [Theory]
        [InlineData("V8")]
        [InlineData("V9")]
        [InlineData("V10")]
        public void PigeonsUploadedFromOneDatabaseDownloadIntoAnother(string mode)
        {
            using (StandInClock clock = new StandInClock(mode, "--club C1 --loft 0001 --device-id 0A1B2C3D"))
            using (ClockUi ui = new ClockUi(DialogResult.No, PressDownload))
            {
                NewDatabase(mode, clock.Port);
                TestDb.Exec("insert into Pigeons(LoftNo,AssociationCode,PRingNo,RingNo,UID,ColorCode,Sex,BirthYear,RegNumber,Code) values"
                    + "('0001','BE','BE2024-123456','12345678','AABBCCDD','BLK','C','2024','123456',''),"
                    + "('0001','BE','BE2024-200001','','','RED','H','2024','200001',''),"
                    + "('0001','BE','BE2024-300002','87654321','','BC','U','2024','300002','')");
                string uploaded = Birds();
                frmPigeon owner = new frmPigeon(new frmMain());
                Upload(mode, owner);

                NewDatabase(mode, clock.Port);
                for (int round = 0; round < 2; round++)
                {
                    using (Form download = Download(mode))
                    {
                        download.Owner = owner;
                        download.ShowDialog();
                    }
                    Assert.Equal(uploaded, Birds());
                    TestDb.Exec("update Pigeons set ColorCode='changed'");
                }

                // The second download found the rings known and updated them.
                Assert.Empty(ui.Messages);
                Assert.Equal(3, cnndb.GetSQLiteDataTable("select * from Tasks where Cmd like 'Insert|Pigeons|%'").Rows.Count);
                Assert.Equal(3, cnndb.GetSQLiteDataTable("select * from Tasks where Cmd like 'Update|Pigeons|%'").Rows.Count);
            }
        }

        [Theory]
        [InlineData("V8", "Continue?")]
        [InlineData("V9", "The V9 clock is not connected.")]
        [InlineData("V10", "Continue?")]
        public void DownloadFromAClockThatDoesNotAnswerEndsInTheFormsMessage(string mode, string message)
        {
            using (StandInClock clock = new StandInClock(mode, "--mute"))
            {
                NewDatabase(mode, clock.Port);
                ClockUi ui = null;
                using (Form download = Download(mode))
                using (ui = new ClockUi(DialogResult.No, f => { if (f == download && download.Visible && ui.Messages.Count > 0) download.Close(); }))
                {
                    download.Owner = new frmPigeon(new frmMain());
                    download.ShowDialog();
                    Assert.Equal(new[] { message }, ui.Messages);
                }
            }
        }

        [Theory]
        [InlineData("V8", "The V8 clock is not connected.")]
        [InlineData("V9", "No such file or directory")]
        [InlineData("V10", "No such file or directory")]
        public void DownloadFromAPortThatCannotOpenEndsInTheFormsMessage(string mode, string message)
        {
            NewDatabase(mode, "/dev/no-such-clock");
            ClockUi ui = null;
            using (Form download = Download(mode))
            using (ui = new ClockUi(DialogResult.No, f => { if (f == download && download.Visible && ui.Messages.Count > 0) download.Close(); }))
            {
                download.Owner = new frmPigeon(new frmMain());
                download.ShowDialog();
                Assert.Equal(new[] { message }, ui.Messages);
            }
        }
    }
}
