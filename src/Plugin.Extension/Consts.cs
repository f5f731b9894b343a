/*
 * Holds compile-time constants for the plugin: an integer module id plus string labels and
 * settings. Because they are const, each value is copied into every assembly that reads it at
 * build time.
 */
namespace Plugin.Extension {
    public static class Consts {
        public const int PluginLicenseModuleId = 21016318;
        public const string IikoUserPin = "<IIKO_USER_PIN>";
        public const string SentryDsn = "<SENTRY_DSN>";
        public const string ElkUrl = "https://elk.example";
        public const string ReleaseVersion = "2.5.29";
        public const string ReleaseType = "official";
        public const string ProjectName = "iiko-bit";
        public const string SourceName = "plugin";
        public const string PluginName = "Plugin.EvbeNor";
    }
}
