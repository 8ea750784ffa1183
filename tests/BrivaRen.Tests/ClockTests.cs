/*
 * Checks pigeon upload to and download from a clock through the Pigeon screen's buttons.
 * NewDatabase resets a SQLite database whose Sys row points at the clock's mode and port. Open
 * then shows the main window and the Pigeon screen. Press clicks a clock button, feeds scripted
 * answers to each dialog the job opens, and returns the dialog texts. The round-trip test keeps
 * one StandInClock running across two NewDatabase calls, so pigeons uploaded from the first
 * database are downloaded into the second. The failure tests check the last dialog text from a
 * muted clock, a clock that stops answering, or a port path that cannot be opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Pigeon upload and download with the stand-in clock, from the main window's Pigeon button
    /// and the Pigeon screen's clock buttons.
    /// </summary>
    public class ClockTests
    {
        // frmDownloadV9 waits for its Download button once the clock has told the count.
        private static readonly Action<Form> PressDownload = form =>
        {
            Button button = TestDb.Field<Button>(form, "btnDownloadPigeon");
            // Not being visible is accepted as well, so the wait ends even when the form closes
            // before the count arrives rather than hanging on a button that will never enable.
            TestDb.Until(() => !form.Visible || button.Enabled && TestDb.Field<Label>(form, "labPigeonTotal").Text != "--");
            // Clicking is skipped for a form that has already closed on its own.
            if (form.Visible) button.PerformClick();
        };

        /// <summary>
        /// The three rows cover a bird with both RingNo and UID, one with neither, and one with
        /// RingNo only, with sexes C, H and U, so empty ring columns also go through the round
        /// trip.
        /// </summary>
        private const string ThreeBirds = "insert into Pigeons(LoftNo,AssociationCode,PRingNo,RingNo,UID,ColorCode,Sex,BirthYear,RegNumber,Code,CreateDate) values"
            + "('0001','BE','BE2024-123456','12345678','AABBCCDD','BLK','C','2024','123456','','2025/01/02 10:00:00'),"
            + "('0001','BE','BE2024-200001','','','RED','H','2024','200001','','2025/01/02 10:00:00'),"
            + "('0001','BE','BE2024-300002','87654321','','BC','U','2024','300002','','2025/01/02 10:00:00')";

        // A fresh club database with loft 0001 and the clock at the port.
        private static void NewDatabase(string mode, string port, string associationCode = "BE")
        {
            TestDb.Create();
            // Mode, port and association code are concatenated straight into Sys row id=1; an
            // empty associationCode leaves AssociationCode empty, as in a new database.
            TestDb.Exec("update Sys set ClockMode='" + mode + "', ClockCOM='" + port + "', ClubNo='C1', AssociationCode='" + associationCode + "', SMode='Club' where id=1");
            // Loft 0001 must exist so the Pigeon screen's loft box has an entry for Open to
            // choose.
            TestDb.Exec("insert into Lofts(LoftName,LoftNo) values('Blue Loft','0001')");
        }

        // The main window, and the Pigeon screen opened from its button with loft 0001 chosen.
        internal static frmPigeon Open(out frmMain main)
        {
            main = UiHelper.Open("btnPigeon");
            frmPigeon screen = UiHelper.Screen<frmPigeon>(main);
            // The tests rely on index 1 of the loft box being loft 0001.
            screen.cbxLoft.SelectedIndex = 1;
            return screen;
        }

        /// <summary>
        /// Presses a clock button of the screen and answers the windows the job opens until the
        /// screen takes its buttons again; returns the texts of the windows answered.
        /// </summary>
        internal static List<string> Press(frmPigeon screen, string name, params Action<Form>[] answers)
        {
            Button button = TestDb.Field<Button>(screen, name);
            return UiHelper.Answer(() =>
            {
                button.PerformClick();
                // The job counts as over once the screen enables the button again, so this wait
                // depends on the job disabling the button while it runs.
                TestDb.Until(() => button.Enabled);
            }, answers);
        }

        private static string Birds()
        {
            // Ordering by PRingNo makes the text independent of insertion order, and only these
            // columns are compared, so CreateDate and the other columns need not survive the round
            // trip.
            return TestDb.Rows("select LoftNo, PRingNo, RingNo, UID, ColorCode, Sex from Pigeons order by PRingNo");
        }

        // The download also runs into a database with no association code, as a new one has.
        [Theory]
        [InlineData("V8", "BE")]
        [InlineData("V9", "BE")]
        [InlineData("V10", "BE")]
        [InlineData("V9", "")]
        [InlineData("V10", "")]
        public void PigeonsUploadedFromOneDatabaseDownloadIntoAnother(string mode, string associationCode)
        {
            using (StandInClock clock = new StandInClock(mode, "--club C1 --loft 0001 --device-id 0A1B2C3D"))
            {
                NewDatabase(mode, clock.Port);
                TestDb.Exec(ThreeBirds);
                // Captured before the upload so the later downloads can be compared with exactly
                // what was sent.
                string uploaded = Birds();
                frmPigeon screen = Open(out frmMain main);
                using (main)
                {
                    // A list of exactly one text shows that the upload opened no window besides
                    // its confirmation.
                    Assert.Equal(new[] { "Upload to the clock now? The pigeons on the clock will be replaced." }, Press(screen, "btnUploadPigeon", UiHelper.Yes));
                }

                // The clock object keeps running, so the second, empty database downloads what the
                // first one uploaded.
                NewDatabase(mode, clock.Port, associationCode);
                screen = Open(out main);
                using (main)
                {
                    // Round one inserts the birds. Round two, after every ColorCode has been
                    // changed, must overwrite the local rows with the clock's values, or the
                    // equality below fails.
                    for (int round = 0; round < 2; round++)
                    {
                        // Only V9 opens frmDownloadV9 after the confirmation, and that window
                        // needs its Download button pressed.
                        Action<Form>[] answers = mode == "V9" ? new[] { UiHelper.Yes, PressDownload } : new[] { UiHelper.Yes };
                        Assert.Equal("Download from the clock now?", Press(screen, "btnDownloadPigeon", answers)[0]);
                        Assert.Equal(uploaded, Birds());
                        TestDb.Exec("update Pigeons set ColorCode='changed'");
                    }
                    // Three list items after two downloads shows the second round updated rows
                    // instead of adding duplicates.
                    Assert.Equal(3, PigeonTests.List(screen).Items.Count);
                }

                // The second download found the rings known and updated them.
                Assert.Equal(3, cnndb.GetSQLiteDataTable("select * from Tasks where Cmd like 'Insert|Pigeons|%'").Rows.Count);
                // With three birds, round one queues one Insert task per bird and round two one
                // Update task per bird, giving 3 and 3.
                Assert.Equal(3, cnndb.GetSQLiteDataTable("select * from Tasks where Cmd like 'Update|Pigeons|%'").Rows.Count);
            }
        }

        [Theory]
        [InlineData("V8", "Continue?")]
        [InlineData("V9", "The V9 clock is not connected.")]
        [InlineData("V10", "The V10 clock is not connected.")]
        public void DownloadFromAClockThatDoesNotAnswerEndsInTheCodesMessage(string mode, string message)
        {
            using (StandInClock clock = new StandInClock(mode, "--mute"))
            {
                NewDatabase(mode, clock.Port);
                frmPigeon screen = Open(out frmMain main);
                using (main)
                {
                    // V8 opens a confirmation, a second window and a final question that is
                    // answered No; V9 and V10 show one message that is answered OK.
                    Action<Form>[] answers = mode == "V8" ? new[] { UiHelper.Yes, UiHelper.Leave, UiHelper.No } : new[] { UiHelper.OK };
                    Assert.Equal(message, Press(screen, "btnDownloadPigeon", answers).Last());
                }
            }
        }

        [Fact]
        public void V9UploadToAClockThatStopsAnsweringAtTheLastBirdEndsInTheFormsQuestion()
        {
            // DevInfoGet9, PigeonAllDel9 and the first two birds are answered, the third is not.
            using (StandInClock clock = new StandInClock("V9", "--answers 4"))
            {
                NewDatabase("V9", clock.Port);
                TestDb.Exec(ThreeBirds);
                frmPigeon screen = Open(out frmMain main);
                using (main)
                {
                    // The upload ends in the form's "Continue?" question, which is answered No,
                    // instead of a connection message.
                    Assert.Equal("Continue?", Press(screen, "btnUploadPigeon", UiHelper.Yes, UiHelper.Leave, UiHelper.No).Last());
                }
            }
        }

        [Fact]
        public void V8UploadToAPortThatCannotOpenEndsInTheCodesMessage()
        {
            // No clock is started; the port is a device path that does not exist.
            NewDatabase("V8", "/dev/no-such-clock");
            TestDb.Exec(ThreeBirds);
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                Assert.Equal("The V8 clock is not connected.", Press(screen, "btnUploadPigeon", UiHelper.Yes, UiHelper.Leave, UiHelper.OK).Last());
            }
        }

        [Theory]
        [InlineData("V8", "The V8 clock is not connected.")]
        [InlineData("V9", "No such file or directory")]
        [InlineData("V10", "No such file or directory")]
        public void DownloadFromAPortThatCannotOpenEndsInTheCodesMessage(string mode, string message)
        {
            NewDatabase(mode, "/dev/no-such-clock");
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                // V9 and V10 pass the operating system's error text through, while V8 shows its
                // own not-connected message.
                Action<Form>[] answers = mode == "V8" ? new[] { UiHelper.Yes, UiHelper.Leave, UiHelper.OK } : new[] { UiHelper.OK };
                Assert.Equal(message, Press(screen, "btnDownloadPigeon", answers).Last());
            }
        }
    }
}
