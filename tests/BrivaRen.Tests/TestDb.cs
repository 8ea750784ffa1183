using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Gives each test a fresh database, made by the program's start from the shipped schema; reads
    /// rows and the lists the program writes back as text; runs the message loop until a job is
    /// done; reaches the private members of a form.
    /// </summary>
    public static class TestDb
    {
        /// <summary>Makes the database in a new folder, and returns the folder.</summary>
        public static string Create()
        {
            string dir = Path.Combine(Path.GetTempPath(), "brivaren-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            cnndb.LocalSQLiteDB = Path.Combine(dir, "sellalor.db");
            Program.CreateDatabase();
            return dir;
        }

        public static void Exec(string sql)
        {
            cnndb.SQLiteInsertUpdateDelete(sql);
        }

        /// <summary>The rows of the query, one a line, their fields joined by "|".</summary>
        public static string Rows(string sql)
        {
            return string.Join("\n", cnndb.GetSQLiteDataTable(sql).Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }

        /// <summary>
        /// Points Sys.ReaderCOM at a port that exists and gives the stand-in reader its rings.
        /// </summary>
        public static void Reader(params string[] rings)
        {
            File.WriteAllText(OutFile("reader-port"), "");
            File.WriteAllLines(OutFile("rings.txt"), rings);
            Environment.SetEnvironmentVariable("SCREADER_RINGS", OutFile("rings.txt"));
            Exec("update Sys set ReaderCOM='" + OutFile("reader-port") + "' where id=1");
        }

        /// <summary>A file beside the database.</summary>
        public static string OutFile(string name)
        {
            return Path.Combine(Path.GetDirectoryName(cnndb.LocalSQLiteDB), name);
        }

        /// <summary>The rows of an .xls list's first sheet, their cells joined by "|".</summary>
        public static string[] Sheet(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                var sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                return Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => string.Join("|", sheet.GetRow(i).Cells.Select(c => c.StringCellValue))).ToArray();
            }
        }

        /// <summary>
        /// The rows of list.xls, without the tab the lists put after each value, once list.pdf is
        /// found to show the texts.
        /// </summary>
        public static string[] Lists(params string[] onPdf)
        {
            string page = PdfText(OutFile("list.pdf"));
            foreach (string text in onPdf) Assert.Contains(text, page);
            return Sheet(OutFile("list.xls")).Select(r => r.Replace("\t", "")).ToArray();
        }

        /// <summary>The text content of a one-page PDF list.</summary>
        public static string PdfText(string path)
        {
            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(path);
            Assert.Equal(1, reader.NumberOfPages);
            return Encoding.ASCII.GetString(reader.GetPageContent(1));
        }

        /// <summary>Runs the message loop until the condition holds; fails after 60 s.</summary>
        public static void Until(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 60, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>A field of the owner, or of the form it derives from.</summary>
        public static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            FieldInfo field;
            while ((field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)) == null) type = type.BaseType;
            return (T)field.GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            MethodInfo method = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return method.Invoke(owner, args);
        }
    }
}
