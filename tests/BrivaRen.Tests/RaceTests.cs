/*
 * Drives the race screen through its buttons and handlers on a fresh database holding two races
 * and one liberation site. UiHelper.Answer runs a click, answers the windows it raises in order
 * and returns their texts. The Tasks table shows which Insert, Update or Delete each change
 * queued. The tests cover listing, sorting, adding with its checks, editing, deleting, the .xls
 * export and the WinSpeed D00 file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    public class RaceTests
    {
        /// <summary>
        /// A fresh database with two races, the main window, and the race screen opened by its
        /// button.
        /// </summary>
        static frmMain Start()
        {
            TestDb.Create();
            // In V10 mode race codes are capped at eight characters, and ClubNo C1 becomes the
            // Sysid of added races.
            TestDb.Exec("update Sys set ClubNo='C1', ClockMode='V10' where id=1");
            // Noyon is the only liberation site, so index 0 in the Add form picks it together with
            // its Lo and La.
            TestDb.Exec("insert into LiberSites(LiberSite,Lo,La) values('Noyon','2.99','49.58')");
            TestDb.Exec("insert into Races(Season,RaceName,LiberCode,LiberDate,LiberTime,LiberSite,RaceCode,Sysid,SID) values" +
                "('2024','Spring One','Q1','2024/05/01','07:30:00','Quievrain','RACE0001','C1','sid-1')," +
                "('2024','Spring Two','N2','2024/05/08','08:00:00','Noyon','RACE0002','C1','sid-2')");
            return UiHelper.Open("btnRace");
        }

        static ListView List(frmMain main)
        {
            return TestDb.Field<ListView>(UiHelper.Screen<frmRace>(main), "listView1");
        }

        static void Click(frmMain main, string button)
        {
            TestDb.Field<Button>(UiHelper.Screen<frmRace>(main), button).PerformClick();
        }

        static string[] Tasks()
        {
            // Returns Cmd values in insert order, so tests compare the exact queue.
            return cnndb.GetSQLiteDataTable("select Cmd from Tasks order by autoinx").Rows.Cast<DataRow>().Select(r => r["Cmd"].ToString()).ToArray();
        }

        static Action<Form> Enter(string raceCode, string raceName)
        {
            // The returned answer fills code and name, saves and then closes the form. Because it
            // closes the form itself, Answer also returns when Save is refused and leaves the form
            // open.
            return f =>
            {
                TestDb.Field<TextBox>(f, "txtRaceCode").Text = raceCode;
                TestDb.Field<TextBox>(f, "txtRaceName").Text = raceName;
                // A refusal message raised by this click is handled by the next answer passed to
                // Answer.
                TestDb.Field<Button>(f, "btnSave").PerformClick();
                f.Close();
            };
        }

        [Fact]
        public void ListsRacesInTheColumnsTheClockCodeReads()
        {
            using (frmMain main = Start())
            {
                ListView list = List(main);
                Assert.Equal(2, list.Items.Count);
                // The sub-items are Sysid, name, liber code, site, date, time, season and race
                // code.
                Assert.Equal(new[] { "C1", "Spring Two", "N2", "Noyon", "2024/05/08", "08:00:00", "2024", "RACE0002" },
                    list.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                // The second inserted race carries Tag "2".
                Assert.Equal("2", list.Items[1].Tag);
                Assert.Equal("Race Code", list.Columns[7].Text);
            }
        }

        [Fact]
        public void ColumnClickSortsAndASecondClickReverses()
        {
            using (frmMain main = Start())
            {
                ListView list = List(main);
                // Column 4 is the liber date. The first click leaves RACE0001 (May 1) first, and
                // the second click reverses the order.
                TestDb.Call(UiHelper.Screen<frmRace>(main), "listView1_ColumnClick", list, new ColumnClickEventArgs(4));
                Assert.Equal("RACE0001", list.Items[0].SubItems[7].Text);
                TestDb.Call(UiHelper.Screen<frmRace>(main), "listView1_ColumnClick", list, new ColumnClickEventArgs(4));
                Assert.Equal("RACE0002", list.Items[0].SubItems[7].Text);
            }
        }

        [Fact]
        public void AddWritesTheRaceAndQueuesItsInsert()
        {
            using (frmMain main = Start())
            {
                UiHelper.Answer(() => Click(main, "btnAdd"), f =>
                {
                    TestDb.Field<ComboBox>(f, "cbxLiberSite").SelectedIndex = 0;
                    // The pickers are stored as yyyy/MM/dd and HH:mm:ss strings, here 2024/06/02
                    // and 06:45:00.
                    TestDb.Field<DateTimePicker>(f, "dtpLiberDate").Value = new DateTime(2024, 6, 2);
                    TestDb.Field<DateTimePicker>(f, "dtpLiberTime").Value = new DateTime(2024, 6, 2, 6, 45, 0);
                    Enter("RACE0003", "Summer")(f);
                });

                DataRow row = cnndb.GetSQLiteDataTable("select * from Races where RaceCode='RACE0003'").Rows[0];
                // Lo and La are copied from the chosen site into the race.
                Assert.Equal("Summer|2024/06/02|06:45:00|Noyon|2.99|49.58|C1",
                    string.Join("|", new[] { "RaceName", "LiberDate", "LiberTime", "LiberSite", "Lo", "La", "Sysid" }.Select(c => row[c].ToString())));
                // There is exactly one task, the insert for the new SID.
                Assert.Equal(new[] { "Insert|Races|" + row["SID"] }, Tasks());
                Assert.Equal(3, List(main).Items.Count);
            }
        }

        [Fact]
        public void AddRefusesARaceCodeThatExists()
        {
            using (frmMain main = Start())
            {
                // Save brings up the duplicate message, which is answered OK, so texts[1] is that
                // message's text.
                var texts = UiHelper.Answer(() => Click(main, "btnAdd"), Enter("RACE0001", "Again"), UiHelper.OK);

                Assert.Equal("A race with this race code already exists.", texts[1]);
                Assert.Equal(2, cnndb.GetSQLiteDataTable("select * from Races").Rows.Count);
                // A refused add queues nothing.
                Assert.Empty(Tasks());
            }
        }

        [Fact]
        public void RaceCodeLongerThanTheV10ClockTakesIsRefusedOnlyInV10Mode()
        {
            using (frmMain main = Start())
            {
                // Nine characters break the eight-character V10 limit.
                var texts = UiHelper.Answer(() => Click(main, "btnAdd"), Enter("RACE00003", "Long"), UiHelper.OK);
                Assert.Equal("RaceCode may have at most 8 characters for the V10 clock.", texts[1]);
                Assert.Empty(Tasks());

                // The check reads ClockMode again on each add, since after this update a
                // 17-character code passes without any reload.
                TestDb.Exec("update Sys set ClockMode='V9' where id=1");
                UiHelper.Answer(() => Click(main, "btnAdd"), Enter("20240601GH0452450", "Long"));
                Assert.Single(cnndb.GetSQLiteDataTable("select * from Races where RaceCode='20240601GH0452450'").Rows);
            }
        }

        [Fact]
        public void EditUpdatesTheRaceAndQueuesItsUpdate()
        {
            using (frmMain main = Start())
            {
                // Items[0] is RACE0001, which has autoinx 1.
                List(main).Items[0].Selected = true;
                bool codeLocked = false;
                UiHelper.Answer(() => Click(main, "btnEdit"), f =>
                {
                    // The race code is read-only while editing, so passing RACE0001 to Enter
                    // changes nothing.
                    codeLocked = TestDb.Field<TextBox>(f, "txtRaceCode").ReadOnly;
                    Enter("RACE0001", "Spring Opener")(f);
                });

                Assert.True(codeLocked);
                DataRow row = cnndb.GetSQLiteDataTable("select * from Races where autoinx=1").Rows[0];
                // Only the name changed; date and time are kept.
                Assert.Equal("Spring Opener|2024/05/01|07:30:00", row["RaceName"] + "|" + row["LiberDate"] + "|" + row["LiberTime"]);
                Assert.Equal(new[] { "Update|Races|sid-1" }, Tasks());
                // The list shows the new name in the same row.
                Assert.Equal("Spring Opener", List(main).Items[0].SubItems[1].Text);
            }
        }

        [Fact]
        public void DoubleClickOpensTheChosenRaceForEditing()
        {
            using (frmMain main = Start())
            {
                ListView list = List(main);
                list.Items[1].Selected = true;
                string code = null;
                var texts = UiHelper.Answer(() => TestDb.Call(UiHelper.Screen<frmRace>(main), "listView1_DoubleClick", list, EventArgs.Empty), f =>
                {
                    code = TestDb.Field<TextBox>(f, "txtRaceCode").Text;
                    f.Close();
                });

                // A form appears among the texts by its name.
                Assert.Equal(new[] { "frmRace_Edit" }, texts);
                Assert.Equal("RACE0002", code);
            }
        }

        [Fact]
        public void DeleteRemovesTheChosenRaceAndQueuesItsDelete()
        {
            using (frmMain main = Start())
            {
                List(main).Items[0].Selected = true;
                var texts = UiHelper.Answer(() => Click(main, "btnDel"), UiHelper.Yes, UiHelper.OK);

                Assert.Equal(new[] { "Delete the selected rows?", "Deleted." }, texts);
                // Only RACE0002 remains, and the delete is queued by SID.
                Assert.Equal("RACE0002", cnndb.GetSQLiteDataTable("select RaceCode from Races").Rows.Cast<DataRow>().Single()[0]);
                Assert.Equal(new[] { "Delete|Races|sid-1" }, Tasks());
                Assert.Single(List(main).Items);
            }
        }

        [Fact]
        public void ExcelExportWritesTheListAsShown()
        {
            using (frmMain main = Start())
            {
                string path = TestDb.OutFile("races.xls");
                var texts = UiHelper.Answer(() => Click(main, "btnExcel"), UiHelper.FileName(path), UiHelper.OK);

                Assert.Equal("The Excel file was saved.", texts[1]);
                // TestDb.Sheet returns each sheet row with its cells joined by |.
                string[] rows = TestDb.Sheet(path);
                Assert.Equal(3, rows.Length);
                Assert.Equal("Club No|Race Name|Liber Code|Liber Site|Liber Date|Liber Time|Season|Race Code", rows[0]);
                // Every cell after the first ends in a tab.
                Assert.Equal("C1|Spring One\t|Q1\t|Quievrain\t|2024/05/01\t|07:30:00\t|2024\t|RACE0001\t", rows[1]);
            }
        }

        [Fact]
        public void WinSpeedWritesTheD00OfTheRacesInRange()
        {
            using (frmMain main = Start())
            {
                // Two markeds and two results for RACE0001. One result ring is written BE_24-1002
                // with an underscore, yet both rings appear in the file as BE241001 and BE241002.
                TestDb.Exec("insert into Markeds(LoftNo,PRingNo,RaceCode,MarkTime,Sysid) values('0001','BE-24-1001','RACE0001','2024/04/30 19:05:03','C1'),('0001','BE-24-1002','RACE0001','2024/04/30 19:02:10','C1')");
                TestDb.Exec("insert into Results(LoftNo,PRingNo,RaceCode,Arrival,Sex,ColorCode) values('0001','BE-24-1001','RACE0001','2024/05/01 10:15:20','C','BB'),('0001','BE_24-1002','RACE0001','2024/05/01 10:17:45','H','BC')");
                // RACE0009 is dated after the chosen range.
                TestDb.Exec("insert into Races(LiberCode,LiberDate,RaceCode) values('X9','2024/06/01','RACE0009')");
                string path = TestDb.OutFile("races.d00");
                UiHelper.Answer(() => Click(main, "btnWinSpeed"), f =>
                {
                    // The form is given the range May 1 to May 31. btnD00 writes the file; its
                    // save dialog and done message are handled by the answers after the form's.
                    TestDb.Field<DateTimePicker>(f, "dtpStartDate").Value = new DateTime(2024, 5, 1);
                    TestDb.Field<DateTimePicker>(f, "dtpEndDate").Value = new DateTime(2024, 5, 31);
                    TestDb.Field<Button>(f, "btnD00").PerformClick();
                    f.Close();
                }, UiHelper.FileName(path), UiHelper.OK);

                // The lines are compared whole, including the empty line before the last.
                Assert.Equal(new[]
                {
                    "0010524",
                    "10000000020001                Q1 05/01 RACE0001 1-1.55.6-3.34-1.5",
                    "2000000030041902100000000000000000",
                    "3000000BE241001000000C00101051015200000000000000000000000000000BB",
                    "3000000BE241002000000H00101051017450000000000000000000000000000BC",
                    "",
                    "0080524",
                }, File.ReadAllLines(path));
            }
        }
    }
}
