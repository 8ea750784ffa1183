using System.Collections.Generic;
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
            DataTable dt = cnndb.GetSQLiteDataTable("Select PRingNo From Pigeons where LoftNo = @LoftNo and Code = @Code and PRingNo <> @PRingNo LIMIT 1",
                new Dictionary<string, object> { { "LoftNo", strLoftNo ?? "" }, { "Code", strCode ?? "" }, { "PRingNo", strPRingNo ?? "" } });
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
