/*
 * Drives the race screen's V8 clock buttons end to end against a StandInClock process on its
 * pseudo-terminal port. Start seeds a fresh database and opens the race screen with RACE0001
 * selected. Click presses one of the screen's buttons and answers the dialogs that follow, in the
 * order they open. The send test then opens its own session on the same port to read back what the
 * clock holds. The download test checks the Results table, the .xls sheet and the PDF text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PigeonEuropeanVersion;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// The race screen's V8 clock jobs against the stand-in clock: send a race's basketed birds,
    /// download the race's results with the Excel and PDF lists.
    /// </summary>
    public class RaceV8Tests
    {
        /// <summary>
        /// A database with race RACE0001, four birds of loft 0001 (three basketed for the race),
        /// and the race screen, opened from the main window, with the race chosen.
        /// </summary>
        static frmMain Start(string port)
        {
            TestDb.Create();
            // Club C1 must match the Sysid of every seeded row and the club number the send test
            // passes to V8_ClockDeviceNo; the port comes from the running clock.
            TestDb.Exec("update Sys set ClockMode='V8', ClockCOM='" + port + "', ClubNo='C1', ClubName='Test Club', TimeZone='2' where id=1");
            TestDb.Exec("insert into Lofts(LoftName,LoftNo) values('Home Loft','0001')");
            TestDb.Exec("insert into Races(Season,RaceName,LiberCode,LiberDate,LiberTime,LiberSite,RaceCode,Sysid,SID) values('2024','Spring','Q1','2024/05/01','07:30:00','Quievrain','RACE0001','C1','r1')");
            // Only the first bird has a UID; the send test expects an empty UID to read back as
            // 00000000, and Sex C and H to read back as True and False.
            TestDb.Exec("insert into Pigeons(Sysid,LoftNo,AssociationCode,BirthYear,Sex,ColorCode,PRingNo,RingNo,UID) values"
                + "('C1','0001','BE','2022','C','BB','BE-22-1001','AB000001','11223344'),('C1','0001','BE','2023','H','RC','BE-23-1002','AB000002',''),"
                + "('C1','0001','BE','2023','H','RC','BE-23-1003','AB000003',''),('C1','0001','BE','2021','C','BB','BE-21-1004','AB000004','')");
            // Only three of the four birds are basketed, so BE-21-1004 must not reach the clock.
            TestDb.Exec("insert into Markeds(Sysid,LoftNo,PRingNo,RingNo,RaceCode,LiberCode,LiberDate) values"
                + "('C1','0001','BE-22-1001','AB000001','RACE0001','Q1','2024/05/01'),('C1','0001','BE-23-1002','AB000002','RACE0001','Q1','2024/05/01'),"
                + "('C1','0001','BE-23-1003','AB000003','RACE0001','Q1','2024/05/01')");
            frmMain main = UiHelper.Open("btnRace");
            TestDb.Field<ListView>(UiHelper.Screen<frmRace>(main), "listView1").Items[0].Selected = true;
            return main;
        }

        /// <summary>
        /// Presses the named race-screen button, answers each dialog it opens with the next entry
        /// of answers, and returns the message texts met, which the tests compare whole.
        /// </summary>
        static List<string> Click(frmMain main, string button, params Action<Form>[] answers)
        {
            return UiHelper.Answer(() => TestDb.Field<Button>(UiHelper.Screen<frmRace>(main), button).PerformClick(), answers);
        }

        [Fact]
        public void SendRaceToClockPutsTheRacesBasketedBirdsOnTheClock()
        {
            using (StandInClock clock = new StandInClock("V8"))
            using (frmMain main = Start(clock.Port))
            {
                Assert.Equal(new[] { "The race was sent to the clock." }, Click(main, "btnUploadRace", UiHelper.OK));

                PigeonDevice device = new PigeonDevice();
                device.OnJsonReceived += json => { };
                string loftNum = null, deviceId = null, pwd = null;
                function.V8_COMOpen(device, clock.Port);
                // Fills loftNum, deviceId and pwd through ref; pwd is then passed to V8_GetRandom,
                // so these calls must run in this order after the port is open.
                function.V8_ClockDeviceNo(device, "C1", ref loftNum, ref deviceId, ref pwd);
                function.V8_GetRandom(device, pwd);
                List<string> fields = new List<string> { "assocNum", "EringNum", "Uid", "Sex", "Year" };
                // QueryPigeon gives the number of birds held, and each bird's five fields are
                // joined with '|' for comparison.
                string[] birds = Enumerable.Range(0, device.QueryPigeon(""))
                    .Select(i => string.Join("|", device.getPigeonInfo(i, fields).Values)).ToArray();
                // Closed before asserting, so a failed comparison doesn't leave the port open.
                function.V8_COMClose(device);
                Assert.Equal(new[] { "BE-22-1001|AB000001|11223344|True|2022", "BE-23-1002|AB000002|00000000|False|2023", "BE-23-1003|AB000003|00000000|False|2023" }, birds);
                Assert.True(main.btnRace.Enabled);
            }
        }

        [Fact]
        public void DownloadResultsStoresEachArrivalAndWritesTheExcelAndPdfLists()
        {
            string arrivals = Path.GetTempFileName();
            // Two arrivals: AB000001 by ring number with coordinates 50.85 and 4.35, and
            // BE-23-1002 by its PRingNo with none.
            File.WriteAllText(arrivals, "AB000001 RACE0001 2024-05-01T09:12:34.567 50.85 4.35\nBE-23-1002 RACE0001 2024-05-01T09:15:01.250\n");
            // Set before the StandInClock starts, so the child process inherits it.
            Environment.SetEnvironmentVariable("V8_ARRIVALS", arrivals);
            using (StandInClock clock = new StandInClock("V8"))
            using (frmMain main = Start(clock.Port))
            {
                Click(main, "btnUploadRace", UiHelper.OK);
                // A bird the server lists as not arrived; the list and the PDF show its placeholder.
                TestDb.Exec("insert into Results(Sysid,LoftNo,PRingNo,RingNo,LiberCode,LiberDate,RaceCode,Arrival,Sex) values('C1','0001','BE-21-1004','AB000004','Q1','2024/05/01','RACE0001','2000/00/00 00:00:00.000','C')");
                string xls = TestDb.OutFile("r.xls"), pdf = TestDb.OutFile("r.pdf");
                // The answers run in the order the dialogs open: first the download form (loft
                // chosen, spreadsheet and PDF exports, close), then a file name and an OK for each
                // export.
                Click(main, "btnDownloadResult", f =>
                {
                    TestDb.Field<ComboBox>(f, "cbxLoft").SelectedIndex = 1;
                    TestDb.Field<Button>(f, "btnExcel").PerformClick();
                    TestDb.Field<Button>(f, "btnPrint").PerformClick();
                    f.Close();
                }, UiHelper.FileName(xls), UiHelper.OK, UiHelper.FileName(pdf), UiHelper.OK);

                // Ordered by Arrival, the 2000/00/00 placeholder sorts first. La 50.85 becomes
                // N50°51'00.000 (0.85 × 60 = 51 minutes), the arrival sent without coordinates
                // gets N0°00'00.000, and the placeholder row keeps TimeZone, DeviceNo and La
                // empty.
                DataTable results = cnndb.GetSQLiteDataTable("select PRingNo, Arrival, TimeZone, DeviceNo, La from Results order by Arrival");
                Assert.Equal(new[] { "BE-21-1004|2000/00/00 00:00:00.000|||", "BE-22-1001|2024/05/01 09:12:34.567|120|0A1B2C3D|N50°51'00.000", "BE-23-1002|2024/05/01 09:15:01.250|120|0A1B2C3D|N0°00'00.000" },
                    results.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
                string[] rows = TestDb.Sheet(xls);
                Assert.Equal("Arrival", rows[0].Split('|')[3]);
                // The sheet shows arrivals two hours after the stored times, in line with the
                // stored TimeZone of 120 (09:12:34.567 becomes 11:12:34.567). It leaves the
                // placeholder as stored and ends each cell with a tab.
                Assert.Equal("2000/00/00 00:00:00.000\t|2024/05/01 11:12:34.567\t|2024/05/01 11:15:01.250\t",
                    string.Join("|", rows.Skip(1).Take(3).Select(r => r.Split('|')[3])));
                string page = TestDb.PdfText(pdf);
                Assert.Contains("(2000/00/00 00:00:00.000)", page);
                Assert.Contains("(2024/05/01 11:15:01.250)", page);
                Assert.True(main.btnRace.Enabled);
            }
            // Cleared so clock processes started by later tests don't inherit the arrivals file.
            Environment.SetEnvironmentVariable("V8_ARRIVALS", null);
        }

        [Fact]
        public void SendRaceToAClockThatDoesNotAnswerEndsInTheTransferFailedMessage()
        {
            using (StandInClock clock = new StandInClock("V8", "--mute"))
            using (frmMain main = Start(clock.Port))
            {
                Assert.Equal(new[] { "The transfer failed." }, Click(main, "btnUploadRace", UiHelper.OK));
                Assert.True(main.btnRace.Enabled);
            }
        }
    }
}
