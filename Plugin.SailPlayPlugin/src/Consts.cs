/*
 * Compile-time constants used by startup and logging: the license module id for the entry point
 * attribute, the Sentry and release tags, and the project identifiers.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/15";
        public const string ElkUrl = "https://crm4rest.elk.example";
        public const string ReleaseVersion = "10.12.30";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
