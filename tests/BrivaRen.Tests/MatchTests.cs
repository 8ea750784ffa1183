/*
 * Matches a pigeon with the ring a reader reads, in three ways: from the Match button on a chosen
 * pigeon, and from the public-ring box in V9 club mode. The third test checks the messages when no
 * pigeon has the ring or the reader port cannot open. Each test opens the Pigeon screen through
 * PigeonTests.Open and feeds the reader through TestDb.Reader.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    public class MatchTests
    {
        [Fact]
        public void MatchesThePigeonWithTheRingTheReaderReads()
        {
            frmPigeon screen = PigeonTests.Open(out frmMain main);
            using (main)
            {
                // The reader gives a ring number and a UID, separated by a space.
                TestDb.Reader("AABBCCDD 0A0B0C0D");
                PigeonTests.Select(screen, "BE-2024-333333");
                Assert.Equal(new[] { "frmMatch" }, UiHelper.Answer(() => TestDb.Call(screen, "btnMatch_Click", null, EventArgs.Empty), UiHelper.Leave));

                // sid2 ends with its ring, UID and assign date blank, while sid3 takes the
                // reader's pair with a date set. The Tasks queue holds an update for each, sid2
                // first.
                Assert.Equal("sid2|||", TestDb.Rows("Select SID, RingNo, UID, AssignDate From Pigeons where SID='sid2'"));
                Assert.Equal("sid3|AABBCCDD|0A0B0C0D|1", TestDb.Rows("Select SID, RingNo, UID, AssignDate <> '' From Pigeons where SID='sid3'"));
                Assert.Equal("Update|Pigeons|sid2\nUpdate|Pigeons|sid3", TestDb.Rows("Select Cmd From Tasks order by autoinx"));
                ListViewItem item = PigeonTests.List(screen).Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == "BE-2024-333333");
                Assert.Equal("AABBCCDD|0A0B0C0D", item.SubItems[7].Text + "|" + item.SubItems[12].Text);
                // The match must not leave syncing paused.
                Assert.False(Sync.IsPaused);
            }
        }

        [Fact]
        public void V9ClubMatchesFromThePublicRingBox()
        {
            frmPigeon screen = PigeonTests.Open(out frmMain main, "V9", "Club");
            using (main)
            {
                TestDb.Reader("BBCCDDEE 11223344");
                TextBox box = TestDb.Field<TextBox>(screen, "txbPRingMatch");
                box.Text = "333333";
                string code = null;
                // Enter in the box starts the match, and the answer reads the code label of the
                // window that opens.
                UiHelper.Answer(() => TestDb.Call(screen, "txbPRingMatch_KeyDown", null, new KeyEventArgs(Keys.Enter)),
                    form => code = form.Controls["labCode"].Text);
                Assert.Equal("7", code);
                Assert.Equal("BBCCDDEE", TestDb.Rows("Select RingNo From Pigeons where SID='sid3'"));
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
                    UiHelper.Answer(() => TestDb.Call(screen, "txbPRingMatch_KeyDown", null, new KeyEventArgs(Keys.Enter)), UiHelper.OK));

                // With an unreachable reader port, leaving frmMatch ends in the reader message,
                // and sid1 keeps an empty ring.
                TestDb.Exec("update Sys set ReaderCOM='/nonexistent/ttyUSB9' where id=1");
                PigeonTests.Select(screen, "BE-2024-123456");
                Assert.Equal(new[] { "frmMatch", "The ring reader could not be opened." },
                    UiHelper.Answer(() => TestDb.Call(screen, "btnMatch_Click", null, EventArgs.Empty), UiHelper.Leave, UiHelper.OK));
                Assert.Equal("", TestDb.Rows("Select RingNo From Pigeons where SID='sid1'"));
                Assert.False(Sync.IsPaused);
            }
        }
    }
}
