/*
 * Runs the race screen's V10 clock jobs against a StandInClock, whose events file decides what the
 * clock holds. Each test gets a new instance: the constructor seeds the database, uploads the
 * loft's birds and opens the race screen, and Dispose closes main and the clock. Job selects one
 * race, presses a button and answers the windows raised; Download first uploads RACE0001 and then
 * runs a download form. The tests then read Races, Markeds, Results, Tasks and the printed lists.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrivaRen.Pigeon;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// The race screen's V10 clock jobs against the stand-in clock, each started from the main
    /// window's race screen: the clock has the loft's three birds, and its reader recorded what
    /// the events file says.
    /// </summary>
    public class RaceV10Tests : IDisposable
    {
        /// <summary>
        /// The zone is in minutes east of UTC, as the lists show: with 120, a basketing at
        /// 05:11:30.500 is listed as 07:11:30.500. All three birds are basketed for RACE0001, but
        /// only two arrive.
        /// </summary>
        const string Events = "zone 120\n" +
            "basket RACE0001 12345678 2024-05-01 05:10:00\n" +
            "basket RACE0001 BE2024-200001 2024-05-01 05:11:30.500\n" +
            "basket RACE0001 87654321 2024-05-01 05:12:00\n" +
            "arrive RACE0001 23456789 2024-05-01 11:42:07.250 4.35 50.85\n" +
            "arrive RACE0001 12345678 2024-05-01 11:40:00.125 4.35 50.85\n";

        /// <summary>
        /// The field initializer runs before the constructor body, so Start receives a live clock.
        /// </summary>
        readonly StandInClock clock = Clock();
        readonly frmMain main;

        public RaceV10Tests()
        {
            main = Start(clock);
        }

        public void Dispose()
        {
            // Main is disposed before the clock it was connected to.
            main.Dispose();
            clock.Dispose();
        }

        static StandInClock Clock()
        {
            // Each instance gets a file with a unique name. CLOCK_EVENTS is process-wide, though,
            // so it names the file of the most recently created instance.
            string events = Path.Combine(Path.GetTempPath(), "v10-events-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(events, Events);
            Environment.SetEnvironmentVariable("CLOCK_EVENTS", events);
            // Device id 0A1B2C3D comes back as DeviceNo on downloaded races and results.
            return new StandInClock("V10", "--club C1 --loft 0001 --device-id 0A1B2C3D");
        }

        /// <summary>
        /// A fresh database with the loft, its birds (uploaded to the clock) and two races, and
        /// the race screen opened from the main window.
        /// </summary>
        static frmMain Start(StandInClock clock)
        {
            TestDb.Create();
            // ClockCOM points the app at the clock's port, and Username tester later appears on
            // downloaded races.
            TestDb.Exec("update Sys set ClockMode='V10', ClockCOM='" + clock.Port + "', ClubNo='C1', ClubName='Brussels Club', Username='tester' where id=1");
            TestDb.Exec("insert into Lofts(LoftName,LoftNo) values('Blue Loft','0001')");
            TestDb.Exec("insert into Colors(ColorCode,ColorName) values('BLK','Black'),('RED','Red')");
            TestDb.Exec("insert into Pigeons(LoftNo,PRingNo,RingNo,UID,ColorCode,Sex,BirthYear,CreateDate) values" +
                "('0001','BE2024-123456','12345678','AABBCCDD','BLK','C','2024','2025/01/02 10:00:00'),('0001','BE2024-200001','23456789','11223344','RED','H','2024','2025/01/02 10:00:00')," +
                "('0001','BE2024-300002','87654321','55667788','BLK','C','2024','2025/01/02 10:00:00')");
            // RACE0001 holds decimal positions and RACE0002 degrees-minutes-seconds ones. The
            // nomination values differ, so the round trip can show that the value is kept.
            TestDb.Exec("insert into Races(Season,RaceName,LiberCode,LiberDate,LiberTime,LiberSite,Lo,La,RaceCode,Sysid,SID,nomination) values" +
                "('2024','Spring One','Q1','2024/05/01','07:30:00','Quievrain','E3.68','N50.40','RACE0001','C1','sid-1','false')," +
                "('2024','Spring Two','N2','2024/05/08','08:00:00','Noyon','E2°59''24.000','N49°34''48.000','RACE0002','C1','sid-2','true')");
            // The pigeon screen from ClockTests uploads the three birds. Its main window is
            // disposed before the race screen's main is opened.
            frmPigeon screen = ClockTests.Open(out frmMain pigeonMain);
            using (pigeonMain)
            {
                ClockTests.Press(screen, "btnUploadPigeon", UiHelper.Yes);
            }
            // The upload's tasks are deleted, so each test's Tasks asserts count only its own
            // tasks.
            TestDb.Exec("delete from Tasks");
            return UiHelper.Open("btnRace");
        }

        /// <summary>Chooses the race in the list and presses the button; waits until the last window is answered.</summary>
        string[] Job(int race, string button, params Action<Form>[] answers)
        {
            bool done = false;
            // The last answer is wrapped so that it sets done. This overwrites the caller's params
            // array.
            Action<Form> last = answers[answers.Length - 1];
            answers[answers.Length - 1] = f => { last(f); done = true; };
            frmRace screen = UiHelper.Screen<frmRace>(main);
            ListView list = TestDb.Field<ListView>(screen, "listView1");
            // Clearing the selection first keeps exactly one race selected.
            list.SelectedItems.Clear();
            list.Items[race].Selected = true;
            return UiHelper.Answer(() =>
            {
                TestDb.Field<Button>(screen, button).PerformClick();
                // Waiting inside the action keeps Answer running until the last window has been
                // answered.
                TestDb.Until(() => done);
            }, answers).ToArray();
        }

        /// <summary>
        /// Sends RACE0001 to the clock and downloads it again with the button; in the download
        /// form chooses the loft, waits for the clock's records (the count label), saves the list
        /// as list.xls and as list.pdf and closes. Returns the texts of the windows met.
        /// </summary>
        string[] Download(string button, string count, int rows)
        {
            // Uploading first makes sure the clock holds RACE0001.
            Job(0, "btnUploadRace", UiHelper.Yes, UiHelper.OK);
            return Job(0, button, UiHelper.Yes, f =>
            {
                // The wait ends once the count label shows the expected number of rows and the
                // loft box is enabled again.
                TestDb.Field<ComboBox>(f, "cbxLoft").SelectedIndex = 1;
                TestDb.Until(() => TestDb.Field<Label>(f, count).Text == rows.ToString() && TestDb.Field<ComboBox>(f, "cbxLoft").Enabled);
                TestDb.Field<Button>(f, "btnExcel").PerformClick();
                TestDb.Call(f, "btnPrint_Click", null, EventArgs.Empty);
                f.Close();
            }, UiHelper.FileName(TestDb.OutFile("list.xls")), UiHelper.OK, UiHelper.FileName(TestDb.OutFile("list.pdf")), UiHelper.OK);
        }

        [Fact]
        public void RacesSentToTheClockDownloadBackIntoRaces()
        {
            Assert.Equal(new[] { "Send this race to the clock now?", "The race was sent to the clock." },
                Job(0, "btnUploadRace", UiHelper.Yes, UiHelper.OK));
            Job(1, "btnUploadRace", UiHelper.Yes, UiHelper.OK);
            // RACE0002 is removed locally, so the download has to recreate it.
            TestDb.Exec("delete from Races where RaceCode='RACE0002'");
            UiHelper.Screen<frmRace>(main).loadListView();

            Job(0, "btnDownloadRace", UiHelper.Yes);

            // RACE0001 already exists and is updated. RACE0002 is inserted with season
            // Race_RACE0002, and both races take the clock's device id.
            Assert.Equal("RACE0001|Spring One|2024|0A1B2C3D\nRACE0002|Spring Two|Race_RACE0002|0A1B2C3D",
                TestDb.Rows("select RaceCode,RaceName,Season,DeviceNo from Races order by RaceCode"));
            // The liber time comes back as 08:00 without seconds and the positions keep their
            // degrees-minutes-seconds form, while Sysid and username come from Sys.
            Assert.Equal("N2|2024/05/08|08:00|E2°59'24.000|N49°34'48.000|true|C1|tester",
                TestDb.Rows("select LiberCode,LiberDate,LiberTime,Lo,La,nomination,Sysid,username from Races where RaceCode='RACE0002'"));
            string sid = TestDb.Rows("select SID from Races where RaceCode='RACE0002'");
            // The update for the existing race is queued before the insert for the new one.
            Assert.Equal("Update|Races|sid-1\nInsert|Races|" + sid, TestDb.Rows("select Cmd from Tasks order by autoinx"));
            Assert.Equal(2, TestDb.Field<ListView>(UiHelper.Screen<frmRace>(main), "listView1").Items.Count);
        }

        [Fact]
        public void BasketingDownloadsIntoMarkedsWithItsExcelAndPdfList()
        {
            Assert.Equal(new[] { "Download from the clock now?", "frmDownloadMarkedV10", "", "The Excel file was saved.", "", "The basketing list was saved as PDF." },
                Download("btnDownloadMarked", "lblMarkNum", 3));
            // MarkDeviceTime and MarkReaderTime take the first basketing, 05:10:00.000, and the
            // zone 120 is stored as given.
            Assert.Equal("0A1B2C3D|2024/05/01 05:10:00.000|120|2024/05/01 05:10:00.000",
                TestDb.Rows("select DeviceNo,MarkDeviceTime,MarkDeviceTimeZone,MarkReaderTime from Races where RaceCode='RACE0001'"));
            // NOM numbers the birds 1 to 3 in basketing order. LiberCode and LiberDate come from
            // the race, and LoftName from Lofts.
            Assert.Equal("C1|0001|BE2024-123456|12345678|AABBCCDD|Q1|2024/05/01|2024/05/01 05:10:00.000|C|BLK|1|Blue Loft\n" +
                "C1|0001|BE2024-200001|23456789|11223344|Q1|2024/05/01|2024/05/01 05:11:30.500|H|RED|2|Blue Loft\n" +
                "C1|0001|BE2024-300002|87654321|55667788|Q1|2024/05/01|2024/05/01 05:12:00.000|C|BLK|3|Blue Loft",
                TestDb.Rows("select Sysid,LoftNo,PRingNo,RingNo,UID,LiberCode,LiberDate,MarkTime,Sex,ColorCode,NOM,LoftName from Markeds where RaceCode='RACE0001' order by MarkTime"));
            Assert.Equal(3, cnndb.GetSQLiteDataTable("select * from Tasks where Cmd like 'Insert|Markeds|%'").Rows.Count);
            // The list shows local time, 05:11:30.500 plus 120 minutes, and the color name Red
            // looked up from Colors.
            Assert.Equal("0001|BE2024-200001|H|Red|Q1|2024/05/01|2024/05/01 07:11:30.500|2", TestDb.Lists("(BASKETING LIST)", "(2024/05/01 07:12:00.000)")[2]);
        }

        [Fact]
        public void AClockInAHalfHourZoneListsTheBasketingInItsLocalTime()
        {
            // Rewriting the file that CLOCK_EVENTS names changes what the clock reports. 330
            // minutes is the +5.5 hours in the list header, so 05:11:30.500 is listed as
            // 10:41:30.500.
            File.WriteAllText(Environment.GetEnvironmentVariable("CLOCK_EVENTS"), Events.Replace("zone 120", "zone 330"));
            Download("btnDownloadMarked", "lblMarkNum", 3);
            Assert.Equal("0001|BE2024-200001|H|Red|Q1|2024/05/01|2024/05/01 10:41:30.500|2", TestDb.Lists("(UTC: +5.5)", "(2024/05/01 10:42:00.000)")[2]);
        }

        [Fact]
        public void ResultsDownloadIntoResultsWithItsExcelAndPdfList()
        {
            Assert.Equal(new[] { "Download from the clock now?", "frmDownloadResultsV10", "", "The Excel file was saved.", "", "The result list was saved as PDF." },
                Download("btnDownloadResult", "lblResultsNum", 2));
            DataRow race = cnndb.GetSQLiteDataTable("select * from Races where RaceCode='RACE0001'").Rows[0];
            Assert.Equal("0A1B2C3D|2024/05/01 05:10:00.000|120", race["DeviceNo"] + "|" + race["MarkDeviceTime"] + "|" + race["MarkDeviceTimeZone"]);
            // The arrival download also sets the race's device fields and a DeviceArriveTime.
            Assert.NotEqual("", race["DeviceArriveTime"].ToString());
            // The arrival position 4.35, 50.85 is stored as E4°21'00.000, N50°51'00.000, since
            // 0.35 × 60 = 21 and 0.85 × 60 = 51. Bird 87654321 never arrived and has no row.
            Assert.Equal("C1|0001|BE2024-123456|12345678|AABBCCDD|2024/05/01 11:40:00.125|C|BLK|E4°21'00.000|N50°51'00.000|120|Quievrain|0A1B2C3D\n" +
                "C1|0001|BE2024-200001|23456789|11223344|2024/05/01 11:42:07.250|H|RED|E4°21'00.000|N50°51'00.000|120|Quievrain|0A1B2C3D",
                TestDb.Rows("select Sysid,LoftNo,PRingNo,RingNo,UID,Arrival,Sex,ColorCode,Lo,La,TimeZone,LiberName,DeviceNo from Results where RaceCode='RACE0001' order by Arrival"));
            Assert.Equal(2, cnndb.GetSQLiteDataTable("select * from Tasks where Cmd like 'Insert|Results|%'").Rows.Count);
            // Row 1 is the earliest arrival, shifted by 120 minutes to 13:40:00.125. Only its
            // first seven fields are compared.
            Assert.Equal("0001|BE2024-123456|C|Black|Q1|2024/05/01|2024/05/01 13:40:00.125",
                string.Join("|", TestDb.Lists("(FINAL RESULT LIST)", "(2024/05/01 13:42:07.250)")[1].Split('|').Take(7)));
        }

        [Fact]
        public void ATransferThatTimedOutLeavesNoRepliesForTheNext()
        {
            using (StandInClock unplugged = new StandInClock("V10", "--club C1 --loft 0001 --answers 4"))
            {
                TestDb.Exec("update Sys set ClockCOM='" + unplugged.Port + "' where id=1");
                TestDb.Call(UiHelper.Screen<frmRace>(main), "loadSys");
                // The upload to this clock still completes.
                Job(0, "btnUploadRace", UiHelper.Yes, UiHelper.OK);
                // RACE0001 is removed, so the download would have to insert it.
                TestDb.Exec("delete from Races where RaceCode='RACE0001'");
                UiHelper.Screen<frmRace>(main).loadListView();
                Assert.Equal(new[] { "The clock did not answer in time." }, Job(0, "btnDownloadRace", UiHelper.OK));
            }
            TestDb.Exec("update Sys set ClockCOM='" + clock.Port + "' where id=1");
            TestDb.Call(UiHelper.Screen<frmRace>(main), "loadSys");
            // The selected race is now RACE0002, which this clock never received in this test.
            // Expecting No data checks that nothing left over from the timed-out transfer is read
            // as this download's reply.
            Assert.Equal(new[] { "No data." }, Job(0, "btnDownloadRace", UiHelper.OK));
            // Neither download inserted a race.
            Assert.Equal("RACE0002", TestDb.Rows("select RaceCode from Races"));
        }

        [Fact]
        public void ARaceTheClockDoesNotHoldEndsInNoData()
        {
            // RACE0002 was not sent to the clock in this test.
            Assert.Equal(new[] { "No data." }, Job(1, "btnDownloadResult", UiHelper.OK));
            Assert.Equal(new[] { "No data." }, Job(1, "btnDownloadMarked", UiHelper.OK));
            Assert.Empty(cnndb.GetSQLiteDataTable("select * from Tasks").Rows);
            // After the failed jobs the race button on main is enabled again.
            Assert.True(main.btnRace.Enabled);
        }
    }
}
