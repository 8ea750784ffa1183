using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BrivaRen.Tests
{
    /// <summary>
    /// While a clock form runs modally in a test: answers each message box it shows (recording
    /// its text) and lets the test act on the open forms every 100 ms.
    /// </summary>
    public sealed class ClockUi : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };

        public ClockUi(DialogResult answer, Action<Form> step = null)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(form));
                        form.DialogResult = answer;
                    }
                    else
                    {
                        step?.Invoke(form);
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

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
            if (!process.WaitForExit(3000))
            {
                process.Kill();
            }
            process.Dispose();
        }
    }
}
