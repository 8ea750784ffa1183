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
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("English")]
        public string languagePack
        {
            get { return ((string)(this["languagePack"])); }
            set { this["languagePack"] = value; }
        }

        /// <summary>
        /// "LOFT" for a loft member's copy of the program; any other value is club mode.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CLUB")]
        public string rulevalue
        {
            get { return ((string)(this["rulevalue"])); }
            set { this["rulevalue"] = value; }
        }

        /// <summary>
        /// Club server address for uploads (the write acts).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://front.example/front/index.asp")]
        public string FrontAPI
        {
            get { return ((string)(this["FrontAPI"])); }
        }

        /// <summary>
        /// Club server address for the batch uploads of clockings.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://front.example/front/index_batch.asp")]
        public string FrontAPI_B
        {
            get { return ((string)(this["FrontAPI_B"])); }
        }

        /// <summary>
        /// Club server address for the list downloads.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://front.example:8080/front/index.asp")]
        public string FrontAPI_R
        {
            get { return ((string)(this["FrontAPI_R"])); }
        }
    }
}
