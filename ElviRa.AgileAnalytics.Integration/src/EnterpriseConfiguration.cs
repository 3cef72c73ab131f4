/*
 * Reads the enterprise URL and signing key from appSettings on each access; a missing setting
 * returns null, which the URL code and the signer would throw on.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace ElviRa.AgileAnalytics.Integration {
    public class EnterpriseConfiguration {
        private readonly NameValueCollection _appSettings;

        public EnterpriseConfiguration() {
            _appSettings = ConfigurationManager.AppSettings;
        }

        public string Url { get { return _appSettings["EnterpriseUrl"]; } }
        public string SigningKey { get { return _appSettings["SigningKey"]; } }
    }
}
