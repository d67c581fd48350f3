using System.Configuration;

namespace BetaUploader.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting, DefaultSettingValue("Game.exe")]
        public string Application => (string)this["Application"];

        [ApplicationScopedSetting, DefaultSettingValue("Test")]
        public string ApplicationTestPath => (string)this["ApplicationTestPath"];

        [ApplicationScopedSetting, DefaultSettingValue("http://localhost:8081/")]
        public string DownloadTestURL => (string)this["DownloadTestURL"];

        [ApplicationScopedSetting, DefaultSettingValue("http://localhost:8080/")]
        public string DownloadURL => (string)this["DownloadURL"];

        [ApplicationScopedSetting, DefaultSettingValue("Beta Reports")]
        public string ReportPath => (string)this["ReportPath"];
    }
}
