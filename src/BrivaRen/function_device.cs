using System.Data;
using Newtonsoft.Json;

namespace BrivaRen
{
    /// <summary>
    /// Helpers used by the clock transfer forms.
    /// </summary>
    public static partial class function
    {
        /// <summary>
        /// True when another pigeon of this loft already holds this Code; a Code is unique per
        /// loft, as the V9 download and the Excel import keep it.
        /// </summary>
        public static bool IsExists_Code(string strPRingNo, string strLoftNo, string strCode)
        {
            string strSql = "Select PRingNo From Pigeons where LoftNo = '" + (strLoftNo ?? "").Replace("'", "''") + "'"
                + " and Code = '" + (strCode ?? "").Replace("'", "''") + "'"
                + " and PRingNo <> '" + (strPRingNo ?? "").Replace("'", "''") + "' LIMIT 1";
            DataTable dt = cnndb.GetSQLiteDataTable(strSql);
            return dt != null && dt.Rows.Count > 0;
        }

        /// <summary>
        /// True when the object's JSON text is 7-bit ASCII, as the clock's serial line needs.
        /// </summary>
        public static bool IsASCII_obj(object obj)
        {
            return IsASCII_Text(JsonConvert.SerializeObject(obj));
        }
    }
}
