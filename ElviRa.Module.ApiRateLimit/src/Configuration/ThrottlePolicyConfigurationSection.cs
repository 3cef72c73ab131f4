/*
 * The root throttlePolicy section. It holds flags for request tracking and for keying quotas by
 * access token or IP address, plus child collections of quotas, trusted forwarders and reserved
 * ranges, all read by ThrottleConfigurationProvider.
 */
using System.Configuration;

namespace ElviRa.Module.ApiRateLimit.Configuration
{
    public class ThrottlePolicyConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Defaults to true when the attribute is absent.
        /// </summary>
        [ConfigurationProperty("trackAllRequests", DefaultValue = "true", IsRequired = false)]
        public bool TrackAllRequests => (bool)base["trackAllRequests"];

        /// <summary>
        /// accessToken and ipAddress declare no default; both feed PolicyKey.
        /// </summary>
        [ConfigurationProperty("accessToken", IsRequired = false)]
        public bool AccessToken => (bool)base["accessToken"];

        [ConfigurationProperty("ipAddress", IsRequired = false)]
        public bool IpAddress => (bool)base["ipAddress"];

        [ConfigurationProperty("quotas")]
        public QuotaConfigurationCollection Quotas => base["quotas"] as QuotaConfigurationCollection;

        [ConfigurationProperty("trustedForwarders")]
        public TrustedForwardersCollection TrustedFowarders => base["trustedForwarders"] as TrustedForwardersCollection;

        [ConfigurationProperty("reservedIps")]
        public ReservedIPsCollection ReservedIPs => base["reservedIps"] as ReservedIPsCollection;
    }
}
