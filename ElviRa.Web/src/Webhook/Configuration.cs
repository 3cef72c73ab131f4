/*
 * Reads webhook settings once, when the type is first used, and falls back to the given default
 * when a key is missing.
 */
namespace ElviRa.Web.Webhook
{
    public static class Configuration
    {
        /// <summary>
        /// The setting is in seconds and is stored as milliseconds, so the default 5 becomes 5000.
        /// </summary>
        public static int RetryQuantum { get; } = ElviRa.Utility.Configuration.GetInt("ElviRa.Webhooks.RetryQuantum", 5) * 1000;

        public static bool LegacySignature { get; } = ElviRa.Utility.Configuration.GetBool("ElviRa.Webhooks.LegacySignature", false);

        public static int ProbationPeriodInMinutes = ElviRa.Utility.Configuration.GetInt("ElviRa.Webhooks.ProbationPeriodInMinutes", 720);

        public static int MaxRetryCount = ElviRa.Utility.Configuration.GetInt("ElviRa.Webhooks.MaxRetryCount", 5);

        /// <summary>
        /// The default int.MaxValue puts no effective limit on active subscriptions.
        /// </summary>
        public static int MaxActiveSubscriptions = ElviRa.Utility.Configuration.GetInt("ElviRa.Webhooks.MaxActiveSubscriptions", int.MaxValue);

        public static string ClientCertificate = ElviRa.Utility.Configuration.GetString("ElviRa.Webhooks.ClientCertificate", null);
    }
}
