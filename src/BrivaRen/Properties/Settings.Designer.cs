namespace BrivaRen.Properties
{
    /// <summary>
    /// Program settings kept in BrivaRen.exe.config (app.config).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Folder under Language/ that holds Language.xml and Language_alert.xml.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("English")]
        public string languagePack
        {
            get { return ((string)(this["languagePack"])); }
            set { this["languagePack"] = value; }
        }

        /// <summary>
        /// "LOFT" for a loft member's copy of the program; any other value is club mode.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CLUB")]
        public string rulevalue
        {
            get { return ((string)(this["rulevalue"])); }
            set { this["rulevalue"] = value; }
        }
    }
}
