/*
 * Starts the application: opts into system DPI awareness, allows one running instance per process
 * name, creates the database on first start, and then runs the login form's message loop. The
 * mutex is owned for the lifetime of Main, and GC.KeepAlive keeps it reachable until
 * Application.Run returns.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
namespace BrivaRen
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();
        [STAThread]
        static void Main()
        {
            // SetProcessDPIAware exists only on Windows from Vista (major version 6) onward; other
            // systems have no user32.dll.
            if (System.Environment.OSVersion.Platform == PlatformID.Win32NT && System.Environment.OSVersion.Version.Major >= 6) SetProcessDPIAware();

            bool createNew;
            // With initiallyOwned true, createNew comes back false when another process already
            // holds a mutex of this name, and that second instance exits with code 1.
            Mutex mutex = new Mutex(true, Process.GetCurrentProcess().ProcessName, out createNew);
            if (!createNew)
            {
                Environment.Exit(1);
            }
            CreateDatabase();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmLogin());
            // Keeping the mutex referenced here stops it from being collected and its handle
            // closed during Run, which would let a second instance start.
            GC.KeepAlive(mutex);
        }

        /// <summary>
        /// The database is created from its schema on the first start.
        /// </summary>
        internal static void CreateDatabase()
        {
            // Schema creation happens only when the database file is absent; an existing file is
            // never altered from the schema script.
            if (!System.IO.File.Exists(cnndb.LocalSQLiteDB))
            {
                // Relative paths resolve against the current working directory; CreateDirectory
                // does nothing if "db" already exists.
                System.IO.Directory.CreateDirectory("db");
                cnndb.CreateDatabase();
                // The script is split at every ';', and blank pieces, such as the text after the
                // final semicolon, are skipped.
                foreach (string sqlCreateTable in System.IO.File.ReadAllText("db/sellalor.sql").Split(';'))
                {
                    if (sqlCreateTable.Trim() != "") cnndb.CreateTable(sqlCreateTable);
                }
            }
        }
    }
}
