namespace BrivaRen
{
    public static partial class function
    {
        /// <summary>
        /// The race code as the clock takes it: the list text without its spaces.
        /// </summary>
        public static string ReplaceSP(string strValue)
        {
            return (strValue ?? "").Replace(" ", "");
        }
    }
}
