using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.SS.UserModel;

namespace BrivaRen
{
    /// <summary>
    /// Helpers of the pigeon screen and its forms.
    /// </summary>
    public static partial class function
    {
        /// <summary>
        /// Fits each button to its (translated) text and its image.
        /// </summary>
        public static void ResizeButtons(Button[] buttons)
        {
            foreach (Button button in buttons)
            {
                int imageWidth = button.Image == null ? 0 : button.Image.Width + 6;
                button.Width = TextRenderer.MeasureText(button.Text ?? "", button.Font).Width + imageWidth + 20;
            }
        }

        /// <summary>
        /// True when the text is one or more digits.
        /// </summary>
        public static bool IsNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// True when the text is a whole number above zero.
        /// </summary>
        public static bool IsNatural_Number(string text)
        {
            return IsNumber(text) && text.Any(c => c != '0');
        }

        /// <summary>
        /// True when the text is empty or a whole number above zero.
        /// </summary>
        public static bool IsNatural_Number_Null(string text)
        {
            return string.IsNullOrEmpty(text) || IsNatural_Number(text);
        }

        /// <summary>
        /// A loft position as degrees, minutes and seconds, e.g. "E121°30'15.000"; a position kept
        /// in decimal degrees ("E121.50416667") is converted, one already in that form is kept.
        /// </summary>
        public static string GPSToDMS(string gps)
        {
            double degrees;
            if (string.IsNullOrEmpty(gps) || gps.Contains("°")
                || !double.TryParse(gps.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out degrees))
            {
                return gps;
            }
            string hemisphere = gps.Substring(0, 1).ToUpper();
            bool isLongitude = hemisphere == "E" || hemisphere == "W";
            if (hemisphere == "W" || hemisphere == "S")
            {
                degrees = -degrees;
            }
            string ms = (degrees * 3600000).ToString("0.###", CultureInfo.InvariantCulture);
            return isLongitude ? GPSCal(ms, "E", "W") : GPSCal(ms, "N", "S");
        }

        /// <summary>
        /// Reads the first sheet of an .xls or .xlsx file: the first row gives the column names,
        /// each later row that is not blank gives one row of cell texts.
        /// </summary>
        public static DataTable ExcelImport(string strFileName)
        {
            DataTable dt = new DataTable();
            using (FileStream stream = new FileStream(strFileName, FileMode.Open, FileAccess.Read))
            {
                ISheet sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                DataFormatter formatter = new DataFormatter(CultureInfo.InvariantCulture);
                IRow header = sheet.GetRow(sheet.FirstRowNum);
                for (int j = 0; j < header.LastCellNum; j++)
                {
                    string name = formatter.FormatCellValue(header.GetCell(j)).Trim();
                    dt.Columns.Add(name == "" || dt.Columns.Contains(name) ? "Column" + j : name, typeof(string));
                }
                for (int i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    DataRow dataRow = dt.NewRow();
                    bool blank = true;
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        string text = formatter.FormatCellValue(row.GetCell(j));
                        dataRow[j] = text;
                        blank = blank && text.Trim() == "";
                    }
                    if (!blank)
                    {
                        dt.Rows.Add(dataRow);
                    }
                }
            }
            return dt;
        }
    }
}
