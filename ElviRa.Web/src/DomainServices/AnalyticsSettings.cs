/*
 * Loads the analytics settings into AnalyticsConfiguration and writes them back with
 * AnalyticsConfigWriter. Both use the same three keys: Analytics.Enabled, Analytics.Url and
 * Analytics.SigningKey.
 */
using ElviRa.SystemConfig;

namespace ElviRa.Web.DomainServices
{
    public class AnalyticsConfiguration
    {
        public AnalyticsConfiguration(IConfigReader loader)
        {
            // A missing key gives disabled, with no URL and no signing key.
            Enabled = loader.GetBool("Analytics.Enabled", false);
            Url = loader.GetString("Analytics.Url", null);
            SigningKey = loader.GetString("Analytics.SigningKey", null);
        }

        public bool Enabled { get; set; }
        public bool Success { get; set; }
        public string Url { get; set; }
        public string SigningKey { get; set; }

    }

    public class AnalyticsConfigWriter
    {
        readonly IConfigWriter _writer;

        public AnalyticsConfigWriter(IConfigWriter writer)
        {
            _writer = writer;
        }

        /// <summary>
        /// Writes the three keys that the constructor reads, so a later load returns the saved
        /// values.
        /// </summary>
        public void Save(AnalyticsConfiguration configuration)
        {
            _writer.SetBool("Analytics.Enabled", configuration.Enabled);
            _writer.SetString("Analytics.Url", configuration.Url);
            _writer.SetString("Analytics.SigningKey", configuration.SigningKey);
        }
    }
}
