/*
 * Drives the pigeon screen end to end. Each test builds a fresh database with Open, opens the
 * screen from the main window, then calls the screen's event handlers through TestDb.Call or
 * presses buttons on its child forms. UiHelper.Answer runs an action, answers each window it
 * raises in turn and returns the texts it met, so asserts index into that list. Results are
 * checked in the Pigeons table, in the Tasks queue that records one Insert, Update or Delete
 * command per SID, and in the list view. Export and import tests round-trip .xls and text files
 * written under TestDb.OutFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace BrivaRen.Tests
{
    public class PigeonTests
    {
        /// <summary>
        /// A fresh database with two lofts and four pigeons, the main window, and the Pigeon
        /// screen opened from its button with the loft chosen (0: all lofts).
        /// </summary>
        public static frmPigeon Open(out frmMain main, string clockMode = "V8", string sMode = "Loft", int loft = 0)
        {
            TestDb.Create();
            // ClockMode and SMode change which layouts and buttons the screen uses. ClubNo C1
            // later shows up as Sysid on added rows, and BE is the association code a new pigeon
            // gets without the test typing it.
            TestDb.Exec("update Sys set ClockMode='" + clockMode + "', SMode='" + sMode + "', ClubNo='C1', AssociationCode='BE' where id=1");
            // The two lofts store their positions in different forms: degrees-minutes-seconds for
            // Blue Loft and decimal degrees for Red Loft. The Ring.txt test shows the decimal one
            // converted; for example 3.725 becomes 3°43'30.000, since 0.725 × 60 = 43.5 minutes.
            TestDb.Exec("insert into Lofts(LoftName,LoftNo,Lo,La) values('Blue Loft','0001','E004°21''07.000','N50°50''38.000'),('Red Loft','0002','E003.72500000','N51.05000000')");
            // Four pigeons, two per loft, with sexes C, H and U and differing birth years and
            // Feed. Only sid2 has an electronic ring and UID, and only sid3 has Code and NOM; the
            // export tests expect these values back.
            TestDb.Exec("insert into Pigeons(LoftNo,AssociationCode,Delimiter1,BirthYear,YearMode,Delimiter2,RegNumber,PRingNo,Sex,ColorCode,CreateDate,RingNo,UID,SID,Feed,Code,NOM) values" +
                "('0001','BE','-','2024','0000','-','123456','BE-2024-123456','C','BLK','2025/01/02 10:00:00','','','sid1','',''   ,'')," +
                "('0001','BE','-','2023','0000','-','222222','BE-2023-222222','H','RED','2025/01/02 10:01:00','AABBCCDD','01020304','sid2','1','',''),"+
                "('0002','BE','-','2024','0000','-','333333','BE-2024-333333','U','BLU','2025/01/02 10:02:00','','','sid3','','7','2')," +
                "('0002','BE','-','2022','0000','-','044444','BE-2022-044444','C','WHT','2025/01/02 10:03:00','','','sid4','2','','')");
            main = UiHelper.Open("btnPigeon");
            frmPigeon screen = UiHelper.Screen<frmPigeon>(main);
            // Setting the index applies the loft filter. Index 0 is all lofts, 1 is Blue Loft and
            // 2 is Red Loft, following the insert order above.
            screen.cbxLoft.SelectedIndex = loft;
            return screen;
        }

        public static ListView List(frmPigeon screen)
        {
            return TestDb.Field<ListView>(screen, "listView1");
        }

        public static void Select(frmPigeon screen, params string[] pRingNos)
        {
            foreach (ListViewItem item in List(screen).Items)
            {
                // Sub-item 3 holds PRingNo. Because Selected is set on every item, any earlier
                // selection is cleared, so exactly the given rings end up selected.
                item.Selected = pRingNos.Contains(item.SubItems[3].Text);
            }
        }

        private static void Press(object form, string handler)
        {
            // Handlers are called directly with a null sender, so they must not depend on the
            // sender.
            TestDb.Call(form, handler, null, EventArgs.Empty);
        }

        [Fact]
        public void ListsThePigeonsOfTheChosenLoft()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                // Open chose index 0, so the pigeons of both lofts are listed.
                Assert.Equal(4, List(screen).Items.Count);
                screen.cbxLoft.SelectedIndex = 2;
                Assert.Equal("Red Loft", screen.cbxLoft.Text);
                // Within a loft the rows keep their insert order, and lblTT shows how many pigeons
                // are listed.
                Assert.Equal(new[] { "BE-2024-333333", "BE-2022-044444" }, List(screen).Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
                Assert.Equal("2", TestDb.Field<Label>(screen, "lblTT").Text);
                Assert.Equal("Lift Ring Number", List(screen).Columns[3].Text);
            }
        }

        [Fact]
        public void SortsByAColumnAndSelectsAllWithCtrlA()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                // Column 5 is the birth year. The first click sorts it ascending; a second click
                // on the same column reverses the order, moving 2022 to the last row.
                TestDb.Call(screen, "listView1_ColumnClick", null, new ColumnClickEventArgs(5));
                Assert.Equal(new[] { "2022", "2023", "2024", "2024" }, List(screen).Items.Cast<ListViewItem>().Select(i => i.SubItems[5].Text));
                TestDb.Call(screen, "listView1_ColumnClick", null, new ColumnClickEventArgs(5));
                Assert.Equal("2022", List(screen).Items[3].SubItems[5].Text);
                // Ctrl+A, sent through the KeyDown handler, selects every listed row.
                TestDb.Call(screen, "listView1_KeyDown", null, new KeyEventArgs(Keys.Control | Keys.A));
                Assert.Equal(4, List(screen).SelectedItems.Count);
            }
        }

        [Fact]
        public void AddsAPigeonToTheChosenLoftAndQueuesItsInsert()
        {
            // Loft index 1 is Blue Loft, so the Add form should preset loft number 0001.
            frmPigeon screen = Open(out frmMain main, loft: 1);
            using (main)
            {
                Press(screen, "btnAdd_Click");
                frmPigeon_Add add = Application.OpenForms.OfType<frmPigeon_Add>().Single();
                // DoEvents lets the Add form finish loading before its fields are read and filled.
                Application.DoEvents();
                Assert.Equal("0001", TestDb.Field<ComboBox>(add, "cbxLoft").Text);
                // Sync stays paused while the Add form is open. After the save it resumes and
                // main's sync timer is enabled again, which the last two asserts check.
                Assert.True(Sync.IsPaused);
                TestDb.Field<TextBox>(add, "txtDelimiter1").Text = "-";
                TestDb.Field<TextBox>(add, "txtBirthYear").Text = "2025";
                TestDb.Field<TextBox>(add, "txtDelimiter2").Text = "-";
                TestDb.Field<TextBox>(add, "txtRegNumber").Text = "555555";
                TestDb.Field<ComboBox>(add, "cbxSex").SelectedIndex = 0;
                TestDb.Field<TextBox>(add, "txtColorCode").Text = "GRZ";
                TestDb.Field<Button>(add, "btnSave").PerformClick();
                Application.DoEvents();

                // PRingNo is built from association code, delimiter, year, delimiter and number:
                // BE + - + 2025 + - + 555555. Sex index 0 is stored as H, and Sysid takes ClubNo
                // C1.
                DataRow row = cnndb.GetSQLiteDataTable("Select * From Pigeons where PRingNo='BE-2025-555555'").Rows[0];
                Assert.Equal(new object[] { "0001", "BE", "2025", "0000", "555555", "H", "GRZ", "C1" }, new[] { row["LoftNo"], row["AssociationCode"], row["BirthYear"], row["YearMode"], row["RegNumber"], row["Sex"], row["ColorCode"], row["Sysid"] });
                // The insert is queued as a single task whose Cmd names the table and the new
                // row's SID.
                Assert.Equal("1", TestDb.Rows("Select count(*) From Tasks where Cmd='Insert|Pigeons|" + row["SID"] + "'"));
                // After the save the list reloads, and the new pigeon is its only selected row.
                Assert.True(List(screen).Items.Cast<ListViewItem>().Single(i => i.Selected).SubItems[3].Text == "BE-2025-555555");
                Assert.False(Sync.IsPaused);
                Assert.True(main.TIMER_Sync.Enabled);
            }
        }

        [Fact]
        public void AddRefusesAMissingLoftAnEmptyRingANonAsciiRingAndATakenRing()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                Press(screen, "btnAdd_Click");
                frmPigeon_Add add = Application.OpenForms.OfType<frmPigeon_Add>().Single();
                Application.DoEvents();
                Button save = TestDb.Field<Button>(add, "btnSave");
                // Each refusal is answered with OK and leaves the form open, so the same Save
                // button is pressed again after each change. With a loft that does not exist, the
                // empty ring goes unreported, so the loft is checked first.
                TestDb.Field<ComboBox>(add, "cbxLoft").Text = "0009";
                Assert.Equal(new[] { "This loft does not exist." }, UiHelper.Answer(save.PerformClick, UiHelper.OK));
                TestDb.Field<ComboBox>(add, "cbxLoft").Text = "0002";
                Assert.Equal(new[] { "Enter the ring number." }, UiHelper.Answer(save.PerformClick, UiHelper.OK));
                // The é is outside ASCII, which is refused with the format message.
                TestDb.Field<TextBox>(add, "txtRegNumber").Text = "33333é";
                Assert.Equal(new[] { "The entry has a wrong format." }, UiHelper.Answer(save.PerformClick, UiHelper.OK));
                TestDb.Field<TextBox>(add, "txtDelimiter1").Text = "-";
                TestDb.Field<TextBox>(add, "txtBirthYear").Text = "2024";
                TestDb.Field<TextBox>(add, "txtDelimiter2").Text = "-";
                // These parts rebuild BE-2024-333333, the ring sid3 already has.
                TestDb.Field<TextBox>(add, "txtRegNumber").Text = "333333";
                Assert.Equal(new[] { "A pigeon with this ring already exists." }, UiHelper.Answer(save.PerformClick, UiHelper.OK));
                // None of the refused saves wrote a row.
                Assert.Equal("4", TestDb.Rows("Select count(*) From Pigeons"));
                // No save succeeded, so the form is closed by hand.
                add.Close();
            }
        }

        [Fact]
        public void EditsAPigeonFromTheButtonAndByDoubleClick()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                // Edit opens on the single selected pigeon, and its number field shows sid3's
                // 333333.
                Select(screen, "BE-2024-333333");
                Press(screen, "btnEdit_Click");
                frmPigeon_Edit edit = Application.OpenForms.OfType<frmPigeon_Edit>().Single();
                Application.DoEvents();
                Assert.Equal("333333", TestDb.Field<TextBox>(edit, "txtRegNumber").Text);
                TestDb.Field<TextBox>(edit, "txtColorCode").Text = "GRZ";
                TestDb.Field<Button>(edit, "btnSave").PerformClick();
                Application.DoEvents();
                Assert.Equal("GRZ", TestDb.Rows("Select ColorCode From Pigeons where SID='sid3'"));

                Select(screen, "BE-2022-044444");
                // A double-click opens the same edit form. The answer changes the number, and
                // PRingNo is rebuilt from it as BE-2022-044445.
                UiHelper.Answer(() => Press(screen, "listView1_DoubleClick"), form =>
                {
                    TestDb.Field<TextBox>(form, "txtRegNumber").Text = "044445";
                    TestDb.Field<Button>(form, "btnSave").PerformClick();
                });
                Assert.Equal("BE-2022-044445", TestDb.Rows("Select PRingNo From Pigeons where SID='sid4'"));
                // Each save queued one Update task, in order; renaming the ring queues no insert.
                Assert.Equal("Update|Pigeons|sid3\nUpdate|Pigeons|sid4", TestDb.Rows("Select Cmd From Tasks order by autoinx"));
                Assert.Contains(List(screen).Items.Cast<ListViewItem>(), i => i.SubItems[3].Text == "BE-2022-044445");
            }
        }

        [Fact]
        public void EditsSeveralPigeonsAtOnce()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                // With two pigeons selected, the edit form edits them together and writes only the
                // fields whose check boxes are ticked.
                Select(screen, "BE-2024-123456", "BE-2024-333333");
                UiHelper.Answer(() => Press(screen, "btnEdit_Click"), form =>
                {
                    TestDb.Field<CheckBox>(form, "chkLoft").Checked = true;
                    TestDb.Field<ComboBox>(form, "cbxLoft").Text = "0002";
                    TestDb.Field<CheckBox>(form, "chkFeed").Checked = true;
                    TestDb.Field<TextBox>(form, "txtFeed").Text = "5";
                    TestDb.Field<Button>(form, "btnSave").PerformClick();
                });
                // sid1 and sid3 both get loft 0002 and feed 5, while sid2 and sid4 keep their
                // values.
                Assert.Equal("sid1|0002|5\nsid2|0001|1\nsid3|0002|5\nsid4|0002|2", TestDb.Rows("Select SID, LoftNo, Feed From Pigeons order by autoinx"));
                // One Update task is queued per edited pigeon.
                Assert.Equal("2", TestDb.Rows("Select count(*) From Tasks where Cmd like 'Update|Pigeons|%'"));
                Assert.False(Sync.IsPaused);
            }
        }

        [Fact]
        public void DeletesThePigeonAndQueuesTheDelete()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                Select(screen, "BE-2023-222222");
                // The first answer confirms the delete prompt and the second dismisses the done
                // message.
                Assert.Equal(new[] { "Delete the selected rows?", "Deleted." }, UiHelper.Answer(() => Press(screen, "btnDel_Click"), UiHelper.Yes, UiHelper.OK));
                Assert.Equal("0", TestDb.Rows("Select count(*) From Pigeons where SID='sid2'"));
                Assert.Equal("Delete|Pigeons|sid2", TestDb.Rows("Select Cmd From Tasks"));
                Assert.Equal(3, List(screen).Items.Count);
            }
        }

        [Fact]
        public void ExportsTheChosenLoftToExcelInTheNewLayout()
        {
            // Blue Loft is chosen, so only its two pigeons are exported.
            frmPigeon screen = Open(out frmMain main, loft: 1);
            using (main)
            {
                string file = TestDb.OutFile("new.xls");
                // The save dialog is answered with the file name and the message with OK; index 1
                // is that message's text.
                Assert.Equal("The Excel file was saved.", UiHelper.Answer(() => Press(screen, "btn_NewExcel_Click"), UiHelper.FileName(file), UiHelper.OK)[1]);
                DataTable sheet = function.ExcelImport(file);
                Assert.Equal("Loft,Feed,Public Ring No.,Color,Birth Year,Sex of bird,E_Ring No.,Create Date,Assign Date,Last Update,UID,Delimiter1,Delimiter2,AssociationCode,ColorCode,RegNumber",
                    string.Join(",", sheet.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                Assert.Equal(2, sheet.Rows.Count);
                // Every exported cell except Loft ends in a tab, and sex code H is written as Hen.
                // Rows[1] is sid2, the second Blue Loft pigeon.
                Assert.Equal("0001|1\t|BE-2023-222222\t|Hen\t|AABBCCDD\t|01020304\t", string.Join("|", sheet.Rows[1]["Loft"], sheet.Rows[1]["Feed"], sheet.Rows[1]["Public Ring No."], sheet.Rows[1]["Sex of bird"], sheet.Rows[1]["E_Ring No."], sheet.Rows[1]["UID"]));
            }
        }

        [Fact]
        public void ExportsAllPigeonsInTheOldLayoutFromTheView()
        {
            // Although Blue Loft is chosen, the old layout writes all four pigeons.
            frmPigeon screen = Open(out frmMain main, loft: 1);
            using (main)
            {
                string file = TestDb.OutFile("old.xls");
                UiHelper.Answer(() => Press(screen, "btn_OldExcel_Click"), UiHelper.FileName(file), UiHelper.OK);
                DataTable sheet = function.ExcelImport(file);
                Assert.Equal("LoftNo,RCountry,RYear,RRegletter,RRegNum,Sex,ColorType,PRingNo,E_Ring", string.Join(",", sheet.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                Assert.Equal(4, sheet.Rows.Count);
                // Row 3 is sid4. RRegletter and E_Ring are empty, C is written as Cock, and this
                // layout has no trailing tabs.
                Assert.Equal("0002,BE,2022,,044444,Cock,WHT,BE-2022-044444,", string.Join(",", sheet.Rows[3].ItemArray));
            }
        }

        [Fact]
        public void ExportsTheRingsToRingTxtWithTheLoftPositions()
        {
            // The clock mode is empty and SMode is Club. btnExcel_Click is what makes btn_txt
            // visible.
            frmPigeon screen = Open(out frmMain main, "", "Club");
            using (main)
            {
                Press(screen, "btnExcel_Click");
                Assert.True(TestDb.Field<Button>(screen, "btn_txt").Visible);
                string file = TestDb.OutFile("Ring.txt");
                List<string> seen = UiHelper.Answer(() =>
                {
                    Press(screen, "btn_txt_Click");
                }, UiHelper.FileName(file), UiHelper.OK);
                Assert.Equal("The text file was saved.", seen[1]);
                // Each line holds loft number, loft name, ring, color, year, sex (U as N/A),
                // electronic ring, UID, longitude, latitude and Feed. Blue Loft's positions pass
                // through unchanged, while Red Loft's are converted, for example 51.05 to
                // 51°03'00.000. Splitting on \n gives exactly four lines, so the lines are
                // separated by bare \n with no trailing line break.
                Assert.Equal(new[]
                {
                    "0001,Blue Loft,BE-2024-123456,BLK,2024,Cock,,,E004°21'07.000,N50°50'38.000,",
                    "0001,Blue Loft,BE-2023-222222,RED,2023,Hen,AABBCCDD,01020304,E004°21'07.000,N50°50'38.000,1",
                    "0002,Red Loft,BE-2024-333333,BLU,2024,N/A,,,E3°43'30.000,N51°03'00.000,",
                    "0002,Red Loft,BE-2022-044444,WHT,2022,Cock,,,E3°43'30.000,N51°03'00.000,2",
                }, File.ReadAllText(file).Split('\n'));
            }
        }

        private static string WriteXls(string name, params string[][] rows)
        {
            // Every cell is written as a string, and row 0 is the header row, so the import tests
            // can build a file in any layout.
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("sheet");
            for (int i = 0; i < rows.Length; i++)
            {
                IRow row = sheet.CreateRow(i);
                for (int j = 0; j < rows[i].Length; j++)
                {
                    row.CreateCell(j).SetCellValue(rows[i][j]);
                }
            }
            string file = TestDb.OutFile(name);
            // The stream is disposed before the method returns, so the import can open the file.
            using (FileStream stream = File.Create(file))
            {
                workbook.Write(stream);
            }
            return file;
        }

        private static List<string> Import(frmPigeon screen, string file)
        {
            // FrontAPI_R is a static setting. It points at a local address during the import and
            // is restored in finally, so later tests see the original value even if Answer throws.
            string server = Sys.FrontAPI_R;
            Sys.FrontAPI_R = "http://127.0.0.1:9/front/index.asp";
            try
            {
                // The answers cover the open-file dialog, a Yes to confirm and an OK on the
                // result, which makes index 2 the result message.
                return UiHelper.Answer(() => Press(screen, "btnImport_Click"), UiHelper.FileName(file), UiHelper.Yes, UiHelper.OK);
            }
            finally
            {
                Sys.FrontAPI_R = server;
            }
        }

        [Fact]
        public void ImportsTheThreeLayoutsTheHeadersTellApart()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                // An old-layout row with an empty PRingNo: the importer builds the ring from
                // RCountry, RYear, RRegletter and RRegNum with no delimiters, giving NL + 2024 +
                // 1234567. Hen is stored as H, E_Ring goes to RingNo, and UID is filled with
                // 00000000.
                string old = WriteXls("old.xls", new[] { "LoftNo", "RCountry", "RYear", "RRegletter", "RRegNum", "Sex", "ColorType", "PRingNo", "E_Ring" },
                    new[] { "0001", "NL", "2024", "", "1234567", "Hen", "BLK", "", "11223344" });
                Assert.Equal("The Excel file was imported.", Import(screen, old)[2]);
                DataRow row = cnndb.GetSQLiteDataTable("Select * From Pigeons where PRingNo='NL20241234567'").Rows[0];
                Assert.Equal("0001|NL|2024|1234567|H|11223344|00000000", string.Join("|", row["LoftNo"], row["AssociationCode"], row["BirthYear"], row["RegNumber"], row["Sex"], row["RingNo"], row["UID"]));

                string[] head = { "Loft", "Feed", "Public Ring No.", "Color", "Birth Year", "Sex of bird", "E_Ring No.", "Create Date", "Assign Date", "Last Update", "UID", "Delimiter1", "Delimiter2", "AssociationCode", "ColorCode", "RegNumber" };
                // A new-layout row as the export writes it, with trailing tabs. Its ring matches
                // sid3, so the row updates sid3 instead of adding a pigeon, and Cock is stored as
                // C.
                string layout = WriteXls("new.xls", head, new[] { "0002\t", "3\t", "BE-2024-333333\t", "GRZ\t", "2024\t", "Cock\t", "CCDDEEFF\t", "", "", "", "55667788\t", "-\t", "-\t", "BE\t", "GRZ\t", "333333\t" });
                Import(screen, layout);
                row = cnndb.GetSQLiteDataTable("Select * From Pigeons where SID='sid3'").Rows[0];
                Assert.Equal("3|GRZ|C|CCDDEEFF|55667788", string.Join("|", row["Feed"], row["ColorCode"], row["Sex"], row["RingNo"], row["UID"]));

                // V9 with SMode Club selects the third layout. loadSys rereads Sys so the screen
                // sees the change.
                TestDb.Exec("update Sys set ClockMode='V9', SMode='Club' where id=1");
                TestDb.Call(screen, "loadSys");
                // The V9 header puts Code first and NOM after the first seven columns of the new
                // layout.
                string v9 = WriteXls("v9.xls", new[] { "Code" }.Concat(head.Take(7)).Concat(new[] { "NOM" }).Concat(head.Skip(7)).ToArray(),
                    new[] { "12", "0002", "", "BE-2025-777777", "RED", "2025", "Hen", "", "3", "", "", "", "", "-", "-", "BE", "RED", "777777" });
                Import(screen, v9);
                row = cnndb.GetSQLiteDataTable("Select * From Pigeons where PRingNo='BE-2025-777777'").Rows[0];
                Assert.Equal("0002|12|3|H|-|-|777777", string.Join("|", row["LoftNo"], row["Code"], row["NOM"], row["Sex"], row["Delimiter1"], row["Delimiter2"], row["RegNumber"]));
                // One task is queued per imported row: the old-layout insert, the update of sid3
                // and the V9 insert.
                Assert.Equal("3", TestDb.Rows("Select count(*) From Tasks"));
                // The four seeded pigeons plus the two inserted ones.
                Assert.Equal(6, List(screen).Items.Count);
            }
        }

        [Fact]
        public void ImportStopsAtARowWithNonAsciiText()
        {
            frmPigeon screen = Open(out frmMain main);
            using (main)
            {
                string old = WriteXls("old.xls", new[] { "LoftNo", "RCountry", "RYear", "RRegletter", "RRegNum", "Sex", "ColorType", "PRingNo", "E_Ring" },
                    new[] { "0001", "NL", "2024", "", "1111111", "Hen", "BLK", "", "" },
                    new[] { "0001", "NL", "2024", "", "222222é", "Hen", "BLK", "", "" });
                // The bad row is the sheet's third row counting the header, and that number leads
                // the message.
                Assert.Equal("(3) The entry has a wrong format.", Import(screen, old)[2]);
                // The row before the bad one stays in the table; the import stops but does not
                // undo earlier rows.
                Assert.Equal("1", TestDb.Rows("Select count(*) From Pigeons where AssociationCode='NL'"));
            }
        }
    }
}
