using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace BrivaRen
{
    /// <summary>
    /// Helpers shared by the forms, the sync layer and the device classes.
    /// </summary>
    public static partial class function
    {
        /// <summary>
        /// True when the club server could not be reached at login; the screens then keep to
        /// local work.
        /// </summary>
        public static bool IsOffline = false;

        /// <summary>
        /// Makes sure the chosen language pack has both files; when it does not, the pack falls
        /// back to the default one shipped with the program.
        /// </summary>
        public static void chkLanguageFile(bool blnSave)
        {
            string languagePack = Properties.Settings.Default.languagePack;
            if (File.Exists(@"Language/" + languagePack + "/Language.xml") && File.Exists(@"Language/" + languagePack + "/Language_alert.xml"))
            {
                return;
            }
            Properties.Settings.Default.languagePack = "English";
            if (blnSave)
            {
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// True when the club server accepts a connection within two seconds.
        /// </summary>
        public static bool PingTest()
        {
            try
            {
                Uri uri = new Uri(Sys.FrontAPI_R);
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult ar = client.BeginConnect(uri.Host, uri.Port, null, null);
                    bool connected = ar.AsyncWaitHandle.WaitOne(2000) && client.Connected;
                    if (connected)
                    {
                        client.EndConnect(ar);
                    }
                    return connected;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when a clock reply carries a result code other than 0; record lines carry no
        /// result and are not failures.
        /// </summary>
        public static bool ResultFail(JObject json)
        {
            JToken result = json["result"];
            if (result == null || result.Type == JTokenType.Null)
            {
                return false;
            }
            return result.ToString() != "0";
        }

        /// <summary>
        /// Runs the action once on the owner's UI thread after the given delay, so a serial
        /// handler can return before the next step starts.
        /// </summary>
        public static void ExecuteDelayed(Control owner, Action action, int delayMs = 10)
        {
            owner.BeginInvoke(new Action(() =>
            {
                Timer delayTimer = new Timer();
                delayTimer.Interval = delayMs;
                delayTimer.Tick += (s, args) =>
                {
                    delayTimer.Stop();
                    delayTimer.Dispose();
                    action();
                };
                delayTimer.Start();
            }));
        }

        /// <summary>
        /// True when every character of the text is 7-bit ASCII.
        /// </summary>
        public static bool IsASCII_Text(string text)
        {
            return (text ?? "").All(c => c < 128);
        }

        /// <summary>
        /// The name of the loft with this number, or "" when there is none.
        /// </summary>
        public static string Select_Lofts_Name(string strloftno)
        {
            return Select_Lofts(strloftno, "LoftName");
        }

        /// <summary>
        /// One column of the loft with this number, or "" when there is none.
        /// </summary>
        private static string Select_Lofts(string strloftno, string column)
        {
            DataTable dtLoft = cnndb.GetSQLiteDataTable("Select " + column + " From Lofts where LoftNo = @LoftNo LIMIT 1", new Dictionary<string, object> { { "LoftNo", strloftno ?? "" } });
            return dtLoft != null && dtLoft.Rows.Count > 0 ? dtLoft.Rows[0][column].ToString() : "";
        }

        /// <summary>
        /// True when a loft with this number exists.
        /// </summary>
        public static bool IsExists_Loft(string strloftno)
        {
            DataTable dt = cnndb.GetSQLiteDataTable("Select LoftNo From Lofts where LoftNo = @LoftNo LIMIT 1", new Dictionary<string, object> { { "LoftNo", strloftno ?? "" } });
            return dt != null && dt.Rows.Count > 0;
        }

        /// <summary>
        /// Widens each visible column to fit its header and its items; hidden (width 0)
        /// columns stay hidden.
        /// </summary>
        public static void ResizeColumns(ListView listView)
        {
            foreach (ColumnHeader column in listView.Columns)
            {
                if (column.Width == 0)
                {
                    continue;
                }
                int width = TextRenderer.MeasureText(column.Text ?? "", listView.Font).Width + 20;
                foreach (ListViewItem item in listView.Items)
                {
                    if (column.Index < item.SubItems.Count)
                    {
                        width = Math.Max(width, TextRenderer.MeasureText(item.SubItems[column.Index].Text, listView.Font).Width + 12);
                    }
                }
                column.Width = Math.Max(column.Width, width);
            }
        }

        /// <summary>
        /// A clock longitude in milliseconds of arc as text, e.g. "E121°30'15.500".
        /// </summary>
        public static string GPSCal_lon(string value)
        {
            return GPSCal(value, "E", "W");
        }

        /// <summary>
        /// A clock latitude in milliseconds of arc as text, e.g. "N25°02'03.000".
        /// </summary>
        public static string GPSCal_lat(string value)
        {
            return GPSCal(value, "N", "S");
        }

        private static string GPSCal(string value, string positive, string negative)
        {
            double ms;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out ms))
            {
                return value;
            }
            string hemisphere = ms < 0 ? negative : positive;
            ms = Math.Abs(ms);
            int degrees = (int)(ms / 3600000);
            ms -= degrees * 3600000.0;
            int minutes = (int)(ms / 60000);
            ms -= minutes * 60000.0;
            return hemisphere + degrees + "°" + minutes.ToString("00") + "'" + (ms / 1000).ToString("00.000", CultureInfo.InvariantCulture);
        }
    }
}
