using System;
using System.Diagnostics;

namespace BrivaRen
{
    public static partial class function
    {
        /// <summary>
        /// Shows a written list (PDF) in the desktop's viewer. Mono does not open a document given
        /// to Process.Start ("Access denied"), so there the desktop's opener (xdg-open) is started.
        /// </summary>
        public static void OpenFile(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Process.Start("xdg-open", "\"" + path + "\"");
            }
            else
            {
                Process.Start(path);
            }
        }
    }
}
