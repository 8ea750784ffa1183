using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace V9_
{
    /// <summary>
    /// Calls a port's receive handler whenever bytes are waiting, for as long as the port stays
    /// open. Mono's SerialPort never raises DataReceived, so the V9 and V10 device classes start
    /// this after opening their port; on .NET the event itself does the work.
    /// </summary>
    public static class SerialPoll
    {
        private static readonly HashSet<SerialPort> polled = new HashSet<SerialPort>();

        public static void Start(SerialPort port, SerialDataReceivedEventHandler handler)
        {
            if (Type.GetType("Mono.Runtime") == null)
                return;
            lock (polled)
            {
                if (!polled.Add(port))
                    return;
            }
            // Mono runs a form's Load before the form takes Invoke from other threads (its
            // InvokeRequired is still false there), so the forms' handlers, which Invoke only when
            // required, would drop the reply to a request sent from Load. Polling starts once the
            // UI thread is back in its message loop.
            Control ui = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    ui?.Invoke((MethodInvoker)delegate { });
                }
                catch (Exception)
                {
                }
                while (true)
                {
                    lock (polled)
                    {
                        if (!port.IsOpen)
                        {
                            polled.Remove(port);
                            return;
                        }
                    }
                    try
                    {
                        int waiting = port.BytesToRead;
                        if (waiting > 0)
                            handler(port, null);
                        // A handler that read nothing (e.g. one ignoring data while its port
                        // closes) is not called again at once.
                        if (waiting == 0 || (port.IsOpen && port.BytesToRead >= waiting))
                            Thread.Sleep(10);
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(10);
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
