/*
 * Compile-time constants for this build's logging endpoints, release identity and project naming;
 * PluginConfig copies the two endpoints as its field defaults.
 */
namespace ConfigManager
{
    public static class BuildInfo
    {
        public const string SENTRY_DSN = "https://SENTRY_PUBLIC_KEY@sentry.example/74";
        public const string ELK_URL = "https://logs.elk.example";

        public const string RELEASE_VERSION = "1.1.0.565393661";
        public const string RELEASE_TYPE = "dev";

        public const string PROJECT_NAME = "iiko-payme";
        public const string SOURCE_NAME = "updater";
    }
}
