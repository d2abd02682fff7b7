namespace QC_Editor.Properties
{
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSelectedToolFolder
        {
            get { return ((string)(this["LastSelectedToolFolder"])); }
            set { this["LastSelectedToolFolder"] = value; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSelectedGameFolder
        {
            get { return ((string)(this["LastSelectedGameFolder"])); }
            set { this["LastSelectedGameFolder"] = value; }
        }
    }
}
