/*
 * Exercises the race screen's V9 download buttons as a user would. Clock writes the recorded race
 * JSON to a temp file, names it in CLOCK_V9_RACES and starts the clock process. It must run before
 * Start, because Start writes clock.Port into Sys. Download clicks a button and answers the whole
 * chain of dialogs, including a download message that opens while the download form is still
 * waiting. The tests then compare Races, Markeds, Results and Tasks rows and the exported lists
 * with the recording.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Basketing and results of a race from a V9 clock (the stand-in, with a race recorded on it),
    /// started from the race screen's buttons as a user does.
    /// </summary>
    public class RaceV9Tests
    {
        /// <summary>
        /// lo and la are in 1/3,600,000 of a degree: la 183600000 gives 51° (N51°00'00.000), and lo
        /// 15213000 gives 4.22583°, stored as E4°13'33.000. The byte pairs of eringnum and eringuid
        /// are stored in reverse order, so 11223344 becomes 44332211.
        /// </summary>
        const string Recorded = @"{""timezone"": 120, ""lo"": 15213000, ""la"": 183600000, ""pigeons"": [
 {""eringname"": ""BE2024-123456"", ""eringnum"": ""12345678"", ""eringuid"": ""AABBCCDD"", ""color"": ""BLK"", ""gender"": ""C"", ""feed"": """"},
 {""eringname"": ""BE2024-200001"", ""eringnum"": ""11223344"", ""eringuid"": ""01020304"", ""color"": ""RED"", ""gender"": ""H"", ""feed"": """"}],
 ""races"": [{""raceCode"": ""RACE0001"", ""raceSeq"": 1,
  ""basketed"": {""clock"": ""2024/04/30 18:00:00.000"", ""reader"": ""2024/04/30 18:00:02.000""},
  ""marked"": [[""BE2024-123456"", ""2024/04/30 17:05:03.120""], [""BE2024-200001"", ""2024/04/30 17:02:10.450""]],
  ""checked"": {""clock"": ""2024/05/01 18:00:00.000"", ""club"": ""2024/05/01 18:00:04.000""},
  ""arrived"": [[""BE2024-200001"", ""2024/05/01 10:15:20.345""]]}]}";

        /// <summary>A fresh database on the clock's port, the race screen open, RACE0001 chosen.</summary>
        static frmMain Start(StandInClock clock)
        {
            TestDb.Create();
            TestDb.Exec("update Sys set ClockMode='V9', ClockCOM='" + clock.Port + "', ClubNo='C1', ClubName='Test Club' where id=1");
            TestDb.Exec("insert into Lofts(LoftName,LoftNo) values('Blue Loft','0001')");
            TestDb.Exec("insert into Races(Season,RaceName,LiberCode,LiberDate,LiberTime,LiberSite,RaceCode,Sysid,SID) values('2024','Spring One','Q1','2024/05/01','07:30:00','Quievrain','RACE0001','C1','sid-1')");
            frmMain main = UiHelper.Open("btnRace");
            TestDb.Field<ListView>(UiHelper.Screen<frmRace>(main), "listView1").Items[0].Selected = true;
            return main;
        }

        static StandInClock Clock(string extra = "")
        {
            string races = Path.Combine(Path.GetTempPath(), "brivaren-tests", "v9-races.json");
            Directory.CreateDirectory(Path.GetDirectoryName(races));
            File.WriteAllText(races, Recorded);
            // Set before the process starts, so it inherits the path.
            Environment.SetEnvironmentVariable("CLOCK_V9_RACES", races);
            // The device id given here is what lands in Races.DeviceNo and Results.DeviceNo.
            return new StandInClock("V9", "--club C1 --loft 0001 --device-id 0A1B2C3D " + extra);
        }

        /// <summary>
        /// Clicks the race screen's button, answers "download the race first?", then in the
        /// download form: Connect Clock; once the download's message is answered, Excel
        /// (list.xls), PDF (list.pdf), close. Returns the message texts met.
        /// </summary>
        static string[] Download(frmMain main, string button)
        {
            Form form = null;
            bool downloaded = false;
            return UiHelper.Answer(() =>
            {
                TestDb.Field<Button>(UiHelper.Screen<frmRace>(main), button).PerformClick();
                // Keeps the click's action running until the download form captured below has been
                // shown and disposed.
                TestDb.Until(() => form != null && form.IsDisposed);
            }, UiHelper.Yes, f =>
            {
                form = f;
                TestDb.Field<Button>(f, "btnDownload").PerformClick();
                // Waits until the next answer, which handles the download's message, sets
                // downloaded and closes it with OK; only then does this answer export from the
                // form.
                TestDb.Until(() => downloaded);
                TestDb.Field<Button>(f, "btnExcel").PerformClick();
                TestDb.Field<Button>(f, "btnPrint").PerformClick();
                f.Close();
            }, f => { downloaded = true; f.DialogResult = DialogResult.OK; },
               UiHelper.FileName(TestDb.OutFile("list.xls")), UiHelper.OK, UiHelper.FileName(TestDb.OutFile("list.pdf")), UiHelper.OK).ToArray();
        }

        [Fact]
        public void BasketingOfTheRaceComesFromTheClockWithItsLists()
        {
            using (StandInClock clock = Clock())
            using (frmMain main = Start(clock))
            {
                // Take(3) keeps the question, the download form's name and the completion message;
                // the export answers follow.
                Assert.Equal(new[] { "Download from the clock now?", "frmDownloadMarkedV9", "Basketing downloaded." }, Download(main, "btnDownloadMarked").Take(3));
                Assert.Equal("0A1B2C3D|2024/04/30 18:00:00.000|120|2024/04/30 18:00:02.000|2024/05/01 18:00:00.000|2024/05/01 18:00:04.000",
                    TestDb.Rows("select DeviceNo,MarkDeviceTime,MarkDeviceTimeZone,MarkReaderTime,DeviceArriveTime,ClubArriveTime from Races"));
                // Ordering by MarkTime puts BE2024-200001 (17:02:10.450) first, yet NOM is 1 for
                // BE2024-123456, the bird listed first in the recording; UID 01020304 is stored as
                // 04030201.
                Assert.Equal("C1|0001|BE2024-200001|44332211|04030201|2024/04/30 17:02:10.450|H|RED|2|Q1|2024/05/01\n"
                    + "C1|0001|BE2024-123456|78563412|DDCCBBAA|2024/04/30 17:05:03.120|C|BLK|1|Q1|2024/05/01",
                    TestDb.Rows("select Sysid,LoftNo,PRingNo,RingNo,UID,MarkTime,Sex,ColorCode,NOM,LiberCode,LiberDate from Markeds where RaceCode='RACE0001' order by MarkTime"));
                Assert.Equal(3, cnndb.GetSQLiteDataTable("select * from Tasks").Rows.Count);
                // Times in the list are the clock's, two hours ahead of UTC.
                Assert.Equal("0001||BE2024-200001|H||Q1|2024/05/01|2024/04/30 19:02:10.450|2", TestDb.Lists("(BASKETING LIST)", "(2024/04/30 19:05:03.120)")[1]);
            }
        }

        [Fact]
        public void ResultsOfTheRaceComeFromAClubClockWithTheirLists()
        {
            using (StandInClock clock = Clock("--fw V9.5.50_Club"))
            using (frmMain main = Start(clock))
            {
                Assert.Equal(new[] { "Download from the clock now?", "frmDownloadResultsV9", "Results downloaded." }, Download(main, "btnDownloadResult").Take(3));
                // Arrival is stored as recorded, 10:15:20.345, with TimeZone 120; the list below
                // shows it two hours later, at 12:15:20.345.
                Assert.Equal("C1|0001|BE2024-200001|44332211|04030201|RACE0001|2024/05/01 10:15:20.345|H|RED|120|0A1B2C3D|90|E4°13'33.000|N51°00'00.000",
                    TestDb.Rows("select Sysid,LoftNo,PRingNo,RingNo,UID,RaceCode,Arrival,Sex,ColorCode,TimeZone,DeviceNo,Random,Lo,La from Results"));
                // One Update for the race's SID and one Insert for the new result row, whose SID
                // is read back from Results.
                Assert.Equal(new[] { "Update|Races|sid-1", "Insert|Results|" + TestDb.Rows("select SID from Results") }, TestDb.Rows("select Cmd from Tasks").Split('\n'));
                Assert.Equal(new[] { "Loft|Feed|PRingNo|ERingNo|Sex|Arrival|Lo|La", "0001||BE2024-200001|44332211|H|2024/05/01 12:15:20.345|E4°13'33.000|N51°00'00.000" },
                    TestDb.Lists("(FINAL RESULT LIST)", "(BE2024-200001)"));
            }
        }

        [Fact]
        public void DecliningToDownloadTheRaceLeavesTheTablesAsTheyWere()
        {
            using (StandInClock clock = Clock())
            using (frmMain main = Start(clock))
            {
                string before = TestDb.Rows("select * from Races");
                UiHelper.Answer(() =>
                {
                    Button button = TestDb.Field<Button>(UiHelper.Screen<frmRace>(main), "btnDownloadMarked");
                    button.PerformClick();
                    // Holds the action until the button is enabled again, so the checks below run
                    // after the declined job has ended.
                    TestDb.Until(() => button.Enabled);
                }, UiHelper.No);

                Assert.Equal(before, TestDb.Rows("select * from Races"));
                // Declining writes nothing: no basketing, no results and no queued tasks.
                Assert.Equal("0|0|0", TestDb.Rows("select (select count(*) from Markeds), (select count(*) from Results), (select count(*) from Tasks)"));
                // The sync timer is left enabled.
                Assert.True(main.TIMER_Sync.Enabled);
            }
        }
    }
}
