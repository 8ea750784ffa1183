namespace BrivaRen
{
    public static partial class function
    {
        /// <summary>
        /// The country of the loft with this number, or "" when there is none.
        /// </summary>
        public static string Select_Lofts_Country(string strloftno)
        {
            return Select_Lofts(strloftno, "Country");
        }
    }
}
