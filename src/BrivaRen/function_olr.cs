using System.Collections.Generic;
using System.Data;

namespace BrivaRen
{
    public static partial class function
    {
        /// <summary>
        /// The country of the loft with this number, or "" when there is none.
        /// </summary>
        public static string Select_Lofts_Country(string strloftno)
        {
            string strCountry = "";
            DataTable dtLoft = cnndb.GetSQLiteDataTable("Select Country From Lofts where LoftNo = @LoftNo LIMIT 1", new Dictionary<string, object> { { "LoftNo", strloftno ?? "" } });
            if (dtLoft != null && dtLoft.Rows.Count > 0)
            {
                strCountry = dtLoft.Rows[0]["Country"].ToString();
            }
            return strCountry;
        }
    }
}
