using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The program's own start (Program.Main) in the output folder, as run.sh starts it, with
        /// no database yet.
        /// </summary>
        [Fact]
        public void FirstStartMakesTheDatabaseAndLoginOpensHome()
        {
            cnndb.LocalSQLiteDB = "db/sellalor.db";
            File.Delete(cnndb.LocalSQLiteDB);
            string server = Sys.FrontAPI_R;
            Sys.FrontAPI_R = "http://127.0.0.1:9/front/index.asp"; // Login pings a closed local port, not the club's host
            Form screen = null;
            try
            {
                UiHelper.Answer(() => typeof(Program).Assembly.EntryPoint.Invoke(null, null),
                    login =>
                    {
                        TestDb.Field<TextBox>(login, "txtUsername").Text = "tester";
                        TestDb.Field<Button>(login, "btnLogin").PerformClick();
                    },
                    main =>
                    {
                        screen = UiHelper.Screen<Form>((frmMain)main);
                        main.Close();
                    });
            }
            finally
            {
                Sys.FrontAPI_R = server;
            }

            // The Sys row of db/sellalor.sql, with the name Login stored.
            Assert.Equal("tester|Club", TestDb.Rows("select Username, SMode from Sys where id=1"));
            Assert.IsType<frmHome>(screen);
        }
    }
}
