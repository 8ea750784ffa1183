/*
 * Checks upload and download between local SQLite databases and a Python club server on a loopback
 * port chosen in the constructor. The constructor points the three Sys.FrontAPI fields there, and
 * Dispose restores them and kills any server started. Tests queue Tasks rows with sub.AddTask,
 * then call frmMain's TIMER_Merge and TIMER_Sync tick handlers through Tick. Merge ticks upload
 * the queue, and Sync ticks download into the database cnndb.LocalSQLiteDB currently names, so
 * switching that field lets two databases act as two club machines. The tests check that queues
 * empty only when the server answers, that deletes spread, and that rows with queued changes
 * survive downloads.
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
    /// Upload and download through frmMain's timer ticks against the club-server stand-in
    /// (stubs/server/club_server.py) on a free 127.0.0.1 port.
    /// </summary>
    public class SyncTests : IDisposable
    {
        private readonly int port;
        private readonly string[] oldAPI = { Sys.FrontAPI, Sys.FrontAPI_B, Sys.FrontAPI_R };
        private Process server;

        public SyncTests()
        {
            // Port 0 makes the system choose a free port, which is read and then released for the
            // server.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The plain and R endpoints share index.asp, while the batch endpoint gets
            // index_batch.asp.
            Sys.FrontAPI = Sys.FrontAPI_R = "http://127.0.0.1:" + port + "/front/index.asp";
            Sys.FrontAPI_B = "http://127.0.0.1:" + port + "/front/index_batch.asp";
            sub.CachedIP = "0.0.0.0, 127.0.0.1"; // no outside address lookup from tests
        }

        public void Dispose()
        {
            if (server != null && !server.HasExited) server.Kill();
            Sys.FrontAPI = oldAPI[0];
            Sys.FrontAPI_B = oldAPI[1];
            Sys.FrontAPI_R = oldAPI[2];
        }

        private void StartServer()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs/server/club_server.py"))) dir = Path.GetDirectoryName(dir);
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs/server/club_server.py") + "\" --port " + port)
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            server.StandardOutput.ReadLine(); // printed once it listens
            // Standard error is drained asynchronously so a full pipe cannot block the server
            // process.
            server.BeginErrorReadLine();
        }

        private static string NewClubDb()
        {
            TestDb.Create();
            TestDb.Exec("update Sys set Username='club1', ClubNo='C1' where id=1");
            // The path is returned so a test can switch cnndb.LocalSQLiteDB back to this database
            // after creating another.
            return cnndb.LocalSQLiteDB;
        }

        private static int Count(string sql) => cnndb.GetSQLiteDataTable(sql).Rows.Count;

        /// <summary>
        /// The handler name is built from the timer name, so "TIMER_Merge" calls TIMER_Merge_Tick
        /// with main as the sender.
        /// </summary>
        private static void Tick(frmMain main, string timer) => TestDb.Call(main, timer + "_Tick", main, EventArgs.Empty);

        [Fact]
        public void QueuedRowsReachSecondDatabaseAndDeleteFollows()
        {
            StartServer();
            using (frmMain main = new frmMain())
            {
                string db1 = NewClubDb();
                TestDb.Exec("insert into Pigeons(LoftNo,PRingNo,Sysid,SID,CreateDate) values('0001','BE-26-1001','C1','P1','2026/03/01 10:00:00')");
                TestDb.Exec("insert into Races(RaceCode,RaceName,LiberCode,LiberDate,Sysid,SID,username) values('R1','Spring','L1','2026/05/01','C1','R1','club1')");
                TestDb.Exec("insert into Markeds(LoftNo,PRingNo,RaceCode,LiberCode,LiberDate,Sysid,SID) values('0001','BE-26-1001','R1','L1','2026/05/01','C1','M1')");
                sub.AddTask("Insert", "Pigeons", "P1");
                sub.AddTask("Insert", "Races", "R1");
                sub.AddTask("Insert", "Markeds", "M1");
                // Three ticks for three queued tasks, after which the queue must be empty.
                for (int i = 0; i < 3; i++) Tick(main, "TIMER_Merge");
                Assert.Equal(0, Count("select * from Tasks"));

                // Creating a second database makes it the current one, so the next sync downloads
                // into an empty database.
                string db2 = NewClubDb();
                // One sync tick brings down the pigeon, the race and the basketing row.
                Tick(main, "TIMER_Sync");
                Assert.Equal(1, Count("select * from Pigeons where SID='P1' and PRingNo='BE-26-1001'"));
                Assert.Equal(1, Count("select * from Races where SID='R1' and RaceName='Spring'"));
                Assert.Equal(1, Count("select * from Markeds where SID='M1' and RaceCode='R1'"));
                Assert.Equal("State:Sync Server ....", main.labServerStatus.Text);

                // Switching back to the first database makes the delete and its queued task come
                // from the machine that uploaded the pigeon.
                cnndb.LocalSQLiteDB = db1;
                TestDb.Exec("delete from Pigeons where SID='P1'");
                sub.AddTask("Delete", "Pigeons", "P1");
                Tick(main, "TIMER_Merge");
                Assert.Equal(0, Count("select * from Tasks"));

                cnndb.LocalSQLiteDB = db2;
                Tick(main, "TIMER_Sync");
                Assert.Equal(0, Count("select * from Pigeons"));
                // The delete removed only the pigeon; the race from the same upload is still
                // there.
                Assert.Equal(1, Count("select * from Races"));
            }
        }

        [Fact]
        public void ServerStoppedKeepsQueueAndSaysOffline()
        {
            NewClubDb();
            TestDb.Exec("insert into Pigeons(LoftNo,PRingNo,Sysid,SID) values('0001','BE-26-1002','C1','P2')");
            sub.AddTask("Insert", "Pigeons", "P2");
            using (frmMain main = new frmMain())
            {
                // Showing the form and pumping messages starts its timers, which the next line
                // checks.
                main.Show();
                Application.DoEvents();
                Assert.True(main.TIMER_Merge.Enabled && main.TIMER_Sync.Enabled);

                Tick(main, "TIMER_Merge");
                Tick(main, "TIMER_Sync");
                // With no server, the status says Offline and the queued task and the pigeon both
                // stay.
                Assert.Equal("State:Offline", main.labServerStatus.Text);
                Assert.Equal(1, Count("select * from Tasks"));
                Assert.Equal(1, Count("select * from Pigeons"));

                StartServer();
                Tick(main, "TIMER_Merge");
                // Once the server is up, one merge tick empties the queue that the offline attempt
                // kept.
                Assert.Equal(0, Count("select * from Tasks"));
                Assert.Equal("State:Sync Server ....", main.labServerStatus.Text);
            }
        }

        [Fact]
        public void ARingMovedFromAnotherPigeonReachesTheServerForBoth()
        {
            StartServer();
            frmPigeon screen = PigeonTests.Open(out frmMain main);
            using (main)
            {
                TestDb.Exec("update Sys set Username='club1' where id=1");
                TestDb.Reader("AABBCCDD 0A0B0C0D");
                PigeonTests.Select(screen, "BE-2024-333333");
                // Matching the reader's ring to this pigeon takes it from the pigeon that held it,
                // so both pigeons get queued changes.
                UiHelper.Answer(() => TestDb.Call(screen, "btnMatch_Click", null, EventArgs.Empty), UiHelper.Leave);

                // Two merge ticks must upload both changes without opening any window.
                Assert.Empty(UiHelper.Answer(() => { Tick(main, "TIMER_Merge"); Tick(main, "TIMER_Merge"); }));
                Assert.Equal(0, Count("select * from Tasks"));
            }
        }

        [Fact]
        public void AResultWithAQueuedUploadStaysWhenTheServerListsNoneOfTheLoft()
        {
            StartServer();
            NewClubDb();
            TestDb.Exec("insert into Results(LoftNo,PRingNo,RaceCode,Sysid,SID) values('0002','FR-26-2002','R1','C1','S2')");
            sub.AddTask("Insert", "Results", "S2");
            // S2, for loft 0002, is uploaded, and the window is disposed straight after the tick.
            using (frmMain main = new frmMain()) Tick(main, "TIMER_Merge");
            TestDb.Exec("insert into Results(LoftNo,PRingNo,RaceCode,Sysid,SID) values('0001','BE-26-1001','R1','C1','S1')");
            // S1 stays queued and is not uploaded before the download.
            sub.AddTask("Insert", "Results", "S1");

            // A loft member's download: the server's list, cut to loft 0001, is empty.
            sub.sync_results3("C1", "0001");
            // S1 survives because it still has a queued task, while S2, already uploaded and with
            // none queued, is gone afterwards.
            Assert.Equal("S1", TestDb.Rows("select SID from Results"));
        }

        [Fact]
        public void ARowWithAQueuedChangeStaysAsItIsWhenTheListsComeDown()
        {
            StartServer();
            frmPigeon screen = PigeonTests.Open(out frmMain main);
            using (main)
            {
                TestDb.Exec("update Sys set Username='club1' where id=1; update Pigeons set Sysid='C1'");
                foreach (string sid in new[] { "sid1", "sid2", "sid3", "sid4" }) sub.AddTask("Insert", "Pigeons", sid);
                // Four merge ticks upload the four insert tasks, so the server lists all four
                // pigeons.
                for (int i = 0; i < 4; i++) Tick(main, "TIMER_Merge");

                PigeonTests.Select(screen, "BE-2024-333333");
                TestDb.Call(screen, "btnEdit_Click", null, EventArgs.Empty);
                // Single also checks that exactly one edit form opened.
                frmPigeon_Edit edit = Application.OpenForms.OfType<frmPigeon_Edit>().Single();
                // Pumping messages lets the edit form load before its fields are set, so the new
                // color is not overwritten.
                Application.DoEvents();
                TestDb.Field<TextBox>(edit, "txtColorCode").Text = "GRZ";
                TestDb.Field<Button>(edit, "btnSave").PerformClick();
                PigeonTests.Select(screen, "BE-2022-044444");
                // The delete is confirmed with Yes and its message answered with OK, which queues
                // a Delete task that has not been uploaded yet.
                UiHelper.Answer(() => TestDb.Call(screen, "btnDel_Click", null, EventArgs.Empty), UiHelper.Yes, UiHelper.OK);
                Tick(main, "TIMER_Sync");

                // After the sync, the edited row keeps its local GRZ color and the deleted row
                // does not come back, because both have queued changes.
                Assert.Equal("sid1|BLK\nsid2|RED\nsid3|GRZ", TestDb.Rows("select SID, ColorCode from Pigeons order by SID"));
            }
        }
    }
}
