using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Points Sys.ReaderCOM at a port that exists and gives the stand-in reader its rings.
        /// </summary>
        internal static void Reader(params string[] rings)
        {
            string dir = Path.GetDirectoryName(cnndb.LocalSQLiteDB);
            File.WriteAllText(Path.Combine(dir, "reader-port"), "");
            File.WriteAllLines(Path.Combine(dir, "rings.txt"), rings);
            Environment.SetEnvironmentVariable("SCREADER_RINGS", Path.Combine(dir, "rings.txt"));
            TestDb.Exec("update Sys set ReaderCOM='" + Path.Combine(dir, "reader-port") + "' where id=1");
        }

        private static Action<Form> WaitForTheRing = form => { };

        [Fact]
        public void MatchesThePigeonWithTheRingTheReaderReads()
        {
            frmPigeon screen = PigeonTests.Open(out frmMain main);
            using (main)
            {
                Reader("AABBCCDD 0A0B0C0D");
                PigeonTests.Select(screen, "BE-2024-333333");
                Assert.Equal(new[] { "Match E_Ring" }, UiHelper.Answer(() => TestDb.Call(screen, "btnMatch_Click", null, EventArgs.Empty), WaitForTheRing));

                DataTable rows = PigeonTests.Rows("Select SID, RingNo, UID, AssignDate From Pigeons where SID in ('sid2','sid3') order by SID");
                Assert.Equal("sid2|||", string.Join("|", rows.Rows[0].ItemArray));
                Assert.Equal("sid3|AABBCCDD|0A0B0C0D", string.Join("|", rows.Rows[1].ItemArray.Take(3)));
                Assert.NotEqual("", rows.Rows[1]["AssignDate"]);
                Assert.Equal(new[] { "Update|Pigeons|sid2", "Update|Pigeons|sid3" }, PigeonTests.Rows("Select Cmd From Tasks order by autoinx").Rows.Cast<DataRow>().Select(r => r[0]));
                ListViewItem item = PigeonTests.List(screen).Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == "BE-2024-333333");
                Assert.Equal("AABBCCDD|0A0B0C0D", item.SubItems[7].Text + "|" + item.SubItems[12].Text);
                Assert.False(Sync.IsPaused);
            }
        }

        [Fact]
        public void V9ClubMatchesFromThePublicRingBox()
        {
            frmPigeon screen = PigeonTests.Open(out frmMain main, "V9", "Club");
            using (main)
            {
                Reader("BBCCDDEE 11223344");
                TextBox box = TestDb.Field<TextBox>(screen, "txbPRingMatch");
                box.Text = "333333";
                string code = null;
                UiHelper.Answer(() => TestDb.Call(screen, "txbPRingMatch_KeyDown", null, new KeyEventArgs(Keys.Enter)),
                    (Action<Form>)(form => code = ((frmMatch_V9)form).Controls["labCode"].Text));
                Assert.Equal("7", code);
                Assert.Equal("BBCCDDEE", PigeonTests.Rows("Select RingNo From Pigeons where SID='sid3'").Rows[0][0]);
            }
        }

        [Fact]
        public void ARingThatMatchesNoPigeonAndAReaderThatCannotOpenEndInTheirMessages()
        {
            frmPigeon screen = PigeonTests.Open(out frmMain main, "", "Loft");
            using (main)
            {
                TestDb.Field<TextBox>(screen, "txbPRingMatch").Text = "999999";
                Assert.Equal(new[] { "No pigeon matches this ring." },
                    UiHelper.Answer(() => TestDb.Call(screen, "txbPRingMatch_KeyDown", null, new KeyEventArgs(Keys.Enter)), "OK"));

                TestDb.Exec("update Sys set ReaderCOM='/nonexistent/ttyUSB9' where id=1");
                PigeonTests.Select(screen, "BE-2024-123456");
                Assert.Equal(new[] { "Match E_Ring", "The ring reader could not be opened." },
                    UiHelper.Answer(() => TestDb.Call(screen, "btnMatch_Click", null, EventArgs.Empty), WaitForTheRing, "OK"));
                Assert.Equal("", PigeonTests.Rows("Select RingNo From Pigeons where SID='sid1'").Rows[0][0]);
                Assert.False(Sync.IsPaused);
            }
        }
    }
}
