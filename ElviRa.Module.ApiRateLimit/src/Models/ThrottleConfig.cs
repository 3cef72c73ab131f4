/*
 * A read-only bundle of the quota policy and the trusted forwarder and reserved IP ranges that
 * ThrottleConfigurationProvider builds. TrackingRequestHelper takes the two range lists in its
 * constructor.
 */
using System.Collections.Generic;
using NetTools;

namespace ElviRa.Module.ApiRateLimit.Models
{
    public class ThrottleConfig
    {
        public readonly QuotaPolicy QuotaPolicy;
        public readonly IEnumerable<IPAddressRange> TrustedForwarders;
        public readonly IEnumerable<IPAddressRange> ReservedIps;

        public ThrottleConfig(QuotaPolicy quotaPolicy, IEnumerable<IPAddressRange> trustedForwarders, IEnumerable<IPAddressRange> reservedIps)
        {
            QuotaPolicy = quotaPolicy;
            TrustedForwarders = trustedForwarders;
            ReservedIps = reservedIps;
        }
    }
}
