/*
 * Runs clock.py under python3 with a mode and extra arguments, takes the port name from its first
 * output line, and ends the process on Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace BrivaRen.Tests
{
    /// <summary>
    /// The stand-in clock (stubs/clock/clock.py) on a pseudo-terminal, ended on Dispose.
    /// </summary>
    public sealed class StandInClock : IDisposable
    {
        public readonly string Port;
        private readonly Process process;

        public StandInClock(string mode, string extra = "")
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "clock")))
            {
                // Trimming the trailing '/' makes GetDirectoryName go up one folder instead of
                // only dropping the slash.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            process = Process.Start(new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "clock", "clock.py") + " --mode " + mode + " " + extra)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            Port = process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            // Standard input is closed first; the process then gets three seconds to exit before
            // it is killed.
            if (!process.WaitForExit(3000))
            {
                process.Kill();
            }
            process.Dispose();
        }
    }
}
