/*
 * Checks one-loft-race basketing on the race screen and the copy of an older race's basketing
 * through the club server. Start seeds a fresh database with lofts, pigeons and two races, loads
 * the given ring lines into the reader, and opens the race screen; Transfer selects a race row and
 * clicks btnOLRMarked. While the basketing form is open, a test adds reader input by writing to
 * the file named by the SCREADER_RINGS environment variable. Results are checked in the Markeds
 * and Tasks tables and in Sync.IsPaused. The server test starts a Python script on a free loopback
 * port; Dispose kills that process and restores the three Sys.FrontAPI values saved when the class
 * was built.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Basketing with the ring reader (the stand-in reader library) on the race screen's "transfer
    /// ring info" button, in the one-loft-race mode, and the copy of an older race's basketing
    /// through the club-server stand-in.
    /// </summary>
    public class OLRTests : IDisposable
    {
        /// <summary>
        /// The Sys API fields are static and shared by every test, so their values are saved here
        /// and put back in Dispose.
        /// </summary>
        readonly string[] oldAPI = { Sys.FrontAPI, Sys.FrontAPI_B, Sys.FrontAPI_R };
        /// <summary>
        /// Only the server-copy test sets this; it stays null in the others.
        /// </summary>
        Process server;

        public void Dispose()
        {
            // The null and HasExited checks let Dispose run for tests that never started the
            // server, or whose server already quit.
            if (server != null && !server.HasExited) server.Kill();
            Sys.FrontAPI = oldAPI[0];
            Sys.FrontAPI_B = oldAPI[1];
            Sys.FrontAPI_R = oldAPI[2];
        }

        /// <summary>A fresh database, two lofts with three ringed pigeons, two races; the race screen open.</summary>
        static frmMain Start(params string[] rings)
        {
            TestDb.Create();
            // Each ring is given as a "RingNo UID" line, as the callers show.
            TestDb.Reader(rings);
            // TimeZone 2 with no DST is what makes the basketing list show times two hours after
            // the stored UTC value.
            TestDb.Exec("update Sys set Username='club1', ClubNo='C1', ClubName='Test Club', ClockMode='SellaLor', SMode='OLR', TimeZone='2', DST='N' where id=1");
            TestDb.Exec("insert into Lofts(LoftName,LoftNo,Country,Sysid,SID) values('Blue Loft','0001','Belgium','C1','L1'),('Red Loft','0002','France','C1','L2')");
            // Only the first pigeon has a Feed value, so the expected Markeds rows show F1 for it
            // and an empty field for the second.
            TestDb.Exec("insert into Pigeons(LoftNo,PRingNo,RingNo,UID,Sex,ColorCode,Feed,RegNumber,Sysid,SID) values('0001','BE-2024-111111','AA000001','0A0B0C01','C','BB','F1','R1','C1','P1'),"
                + "('0002','FR-2024-222222','AA000002','0A0B0C02','H','RC','','R2','C1','P2'),('0002','FR-2024-333333','AA000003','0A0B0C03','H','RC','','R3','C1','P3')");
            // The tests take list row 0 as RACE0001 and row 1 as RACE0002, with liberation codes
            // Q1 and Q2.
            TestDb.Exec("insert into Races(Season,RaceName,LiberCode,LiberDate,LiberTime,LiberSite,RaceCode,Sysid,SID,username) values"
                + "('2024','Spring One','Q1','2024/05/01','07:30:00','Quievrain','RACE0001','C1','SR1','club1'),('2024','Spring Two','Q2','2024/05/08','07:30:00','Quievrain','RACE0002','C1','SR2','club1')");
            return UiHelper.Open("btnRace");
        }

        /// <summary>Chooses the race and clicks "transfer ring info"; the windows it opens get the answers.</summary>
        static string[] Transfer(frmMain main, int race, params Action<Form>[] answers)
        {
            frmRace screen = UiHelper.Screen<frmRace>(main);
            TestDb.Field<ListView>(screen, "listView1").Items[race].Selected = true;
            // Answer collects the texts of the windows it answered, in the order they appeared.
            return UiHelper.Answer(() => TestDb.Field<Button>(screen, "btnOLRMarked").PerformClick(), answers).ToArray();
        }

        [Fact]
        public void BasketsTheBirdsWhoseRingsTheReaderReadsWithTheirLists()
        {
            using (frmMain main = Start("AA000001 0A0B0C01"))
            {
                // The callback handles the basketing form itself. The next four answers cover the
                // Excel save dialog, its message, the PDF save dialog and its message. That makes
                // texts[0] the form, texts[1] and texts[3] the file dialogs, and texts[2] and
                // texts[4] the two saved messages checked below.
                string[] texts = Transfer(main, 0, f =>
                {
                    // The second bird comes to the reader once the first is listed.
                    TestDb.Until(() => TestDb.Field<ListView>(f, "listView1").Items.Count == 1);
                    // The second ring is appended only after the first bird is listed, so read
                    // order fixes NOM: 1 for the Blue Loft cock and 2 for the Red Loft hen.
                    File.AppendAllText(Environment.GetEnvironmentVariable("SCREADER_RINGS"), "AA000002 0A0B0C02\n");
                    TestDb.Until(() => TestDb.Field<ListView>(f, "listView1").Items.Count == 2);
                    TestDb.Field<Button>(f, "btnExcel").PerformClick();
                    TestDb.Field<Button>(f, "btnPrint").PerformClick();
                    f.Close();
                }, UiHelper.FileName(TestDb.OutFile("list.xls")), UiHelper.OK, UiHelper.FileName(TestDb.OutFile("list.pdf")), UiHelper.OK);

                Assert.Equal(new[] { "The Excel file was saved.", "The basketing list was saved as PDF." }, new[] { texts[2], texts[4] });
                // Sex, ColorCode and Feed are copied from Pigeons, LiberCode and LiberDate come
                // from the chosen race, and LoftName comes from Lofts.
                Assert.Equal("C1|0001|BE-2024-111111|AA000001|0A0B0C01|Q1|2024/05/01|C|BB|F1|1|Blue Loft\nC1|0002|FR-2024-222222|AA000002|0A0B0C02|Q1|2024/05/01|H|RC||2|Red Loft",
                    TestDb.Rows("select Sysid,LoftNo,PRingNo,RingNo,UID,LiberCode,LiberDate,Sex,ColorCode,Feed,NOM,LoftName from Markeds where RaceCode='RACE0001' order by NOM"));
                // Each Markeds row queues exactly one Insert task named by its SID, in NOM order,
                // and nothing else is queued.
                Assert.Equal(TestDb.Rows("select 'Insert|Markeds|' || SID from Markeds order by NOM"), TestDb.Rows("select Cmd from Tasks order by autoinx"));
                // Two distinct SIDs for two rows shows each basketed bird got its own SID.
                Assert.Equal("2", TestDb.Rows("select count(distinct SID) from Markeds"));
                // The list shows the basketing time two hours (Sys.TimeZone) ahead of the UTC kept.
                string shown = DateTime.ParseExact(TestDb.Rows("select MarkTime from Markeds where NOM='1'"), "yyyy/MM/dd HH:mm:ss", null).AddHours(2).ToString("yyyy/MM/dd HH:mm:ss");
                string[] rows = TestDb.Lists("(BASKETING LIST)", "(Belgium)", "(" + shown + ")");
                Assert.Equal("Loft|LoftName|Lift Ring Number|Color|Sex of bird|LiberCode|LiberDate|Marked Time", rows[0]);
                // The list shows LiberDate with month and day not zero-padded, unlike the stored
                // value.
                Assert.Equal("0001|Blue Loft|BE-2024-111111||Cock|Q1|2024/5/1|" + shown, rows[1]);
                // The transfer must leave syncing unpaused when the form closes.
                Assert.False(Sync.IsPaused);
            }
        }

        [Fact]
        public void WithALoftChosenTheBirdTheReaderReadsIsListed()
        {
            using (frmMain main = Start())
            {
                // Club mode shows the loft picker.
                TestDb.Exec("update Sys set SMode='Club' where id=1");
                string[] listed = null;
                Transfer(main, 0, f =>
                {
                    TestDb.Field<ComboBox>(f, "cbxLoft").SelectedIndex = 0;
                    // WriteAllText replaces any earlier ring lines, so this is the only ring the
                    // reader offers.
                    File.WriteAllText(Environment.GetEnvironmentVariable("SCREADER_RINGS"), "AA000001 0A0B0C01\n");
                    TestDb.Until(() => TestDb.Field<Label>(f, "lblShowPRingNo").Text == "BE-2024-111111");
                    // Sub-item 2 is the ring-number column of the basketing list.
                    listed = TestDb.Field<ListView>(f, "listView1").Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToArray();
                    f.Close();
                });
                Assert.Equal(new[] { "BE-2024-111111" }, listed);
            }
        }

        [Fact]
        public void ARingThatMatchesNoPigeonAndAReaderThatCannotOpenEndInTheirMessages()
        {
            using (frmMain main = Start())
            {
                // The message is answered, then the form is closed.
                Form form = null;
                // The message box is answered by setting its DialogResult. The basketing form's
                // Close is queued with BeginInvoke, so it runs only after the message has returned
                // control to the form.
                Action<Form> okThenClose = f => { f.DialogResult = DialogResult.OK; form.BeginInvoke(new Action(form.Close)); };
                Assert.Equal(new[] { "frmOLRMarked", "No pigeon matches this ring." },
                    Transfer(main, 0, f => { form = f; File.WriteAllText(Environment.GetEnvironmentVariable("SCREADER_RINGS"), "AA0000FF 0A0B0CFF\n"); }, okThenClose));

                // The same main window is reused; only the reader port now points at a path that
                // cannot be opened.
                TestDb.Exec("update Sys set ReaderCOM='/nonexistent/ttyUSB9' where id=1");
                Assert.Equal(new[] { "frmOLRMarked", "The ring reader could not be opened." }, Transfer(main, 0, f => form = f, okThenClose));
                // Neither failure wrote a Markeds row or queued a task.
                Assert.Equal("0|0", TestDb.Rows("select (select count(*) from Markeds), (select count(*) from Tasks)"));
                Assert.False(Sync.IsPaused);
            }
        }

        [Fact]
        public void CopiesTheBasketingOfAnOlderRaceThroughTheClubServer()
        {
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // for the server to use.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Sys.FrontAPI = Sys.FrontAPI_R = Sys.FrontAPI_B = "http://127.0.0.1:" + port + "/front/index.asp";
            sub.CachedIP = "0.0.0.0, 127.0.0.1";
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs/server/club_server.py"))) root = Path.GetDirectoryName(root);
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs/server/club_server.py") + "\" --port " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading one line blocks until the server prints, so requests are not sent before it
            // starts.
            server.StandardOutput.ReadLine();

            using (frmMain main = Start())
            {
                // RACE0001 was basketed and sent to the server.
                TestDb.Exec("insert into Markeds(Sysid,LoftNo,PRingNo,RingNo,UID,Random,RaceCode,LiberCode,LiberDate,MarkTime,Sex,NOM,LoftName,SID) values"
                    + "('C1','0001','BE-2024-111111','AA000001','0A0B0C01','3C','RACE0001','Q1','2024/05/01','2024/04/30 17:00:00','C','1','Blue Loft','M1'),"
                    + "('C1','0002','FR-2024-222222','AA000002','0A0B0C02','4D','RACE0001','Q1','2024/05/01','2024/04/30 17:01:00','H','2','Red Loft','M2')");
                // RACE0001's basketing and both races are queued for upload.
                foreach (string task in new[] { "Races|SR1", "Races|SR2", "Markeds|M1", "Markeds|M2" }) TestDb.Exec("insert into Tasks(Cmd) values('Insert|" + task + "')");
                // Three merge ticks are enough to empty these four tasks, so the server holds
                // RACE0001's basketing before the copy.
                for (int i = 0; i < 3; i++) TestDb.Call(main, "TIMER_Merge_Tick", main, EventArgs.Empty);
                Assert.Equal("", TestDb.Rows("select * from Tasks"));

                string[] listed = null;
                Transfer(main, 1, f =>
                {
                    ComboBox old = TestDb.Field<ComboBox>(f, "cbxoldRaceNo");
                    // Index 1 of the old-race box is RACE0001, as the listed texts below show.
                    old.SelectedIndex = 1;
                    listed = TestDb.Field<ListView>(f, "listView1").Items.Cast<ListViewItem>().Select(i => old.Text + " " + i.SubItems[2].Text).ToArray();
                    TestDb.Field<Button>(f, "btnDownload").PerformClick();
                });
                Assert.Equal(new[] { "RACE0001 BE-2024-111111", "RACE0001 FR-2024-222222" }, listed);
                // The copy queues one task that names the target race SR2 and the source race SR1,
                // rather than one task per bird.
                Assert.Equal("Insert|Markeds1|SR2|SR1", TestDb.Rows("select Cmd from Tasks"));
                Assert.False(Sync.IsPaused);

                // One more merge tick sends that task and fetches the copied rows, which empties
                // the queue.
                TestDb.Call(main, "TIMER_Merge_Tick", main, EventArgs.Empty);
                Assert.Equal("", TestDb.Rows("select * from Tasks"));
                // The copies keep RingNo, Random, MarkTime and NOM from RACE0001, but take
                // RACE0002's LiberCode and LiberDate.
                Assert.Equal("C1|0001|BE-2024-111111|AA000001|3C|Q2|2024/05/08|2024/04/30 17:00:00|1\nC1|0002|FR-2024-222222|AA000002|4D|Q2|2024/05/08|2024/04/30 17:01:00|2",
                    TestDb.Rows("select Sysid,LoftNo,PRingNo,RingNo,Random,LiberCode,LiberDate,MarkTime,NOM from Markeds where RaceCode='RACE0002' order by NOM"));
                // The copied rows do not reuse RACE0001's SIDs M1 and M2.
                Assert.Equal(0, cnndb.GetSQLiteDataTable("select * from Markeds where RaceCode='RACE0002' and SID in ('M1','M2')").Rows.Count);
            }
        }
    }
}
