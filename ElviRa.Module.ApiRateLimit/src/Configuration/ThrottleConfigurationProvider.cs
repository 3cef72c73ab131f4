/*
 * Loads the throttlePolicy configuration section, either from the application's own configuration
 * or from a named file. It turns that section into one ThrottleConfig holding the quota policy,
 * the trusted forwarder ranges and the reserved IP ranges. The constructor only looks up the
 * section; parsing waits until the first GetConfig call, which caches the result for the life of
 * the provider. Reserved ranges combine a built-in list with configured entries. Quota entries
 * become QuotaDefinition objects under a PolicyKey built from the section's flags.
 */
using System.Collections.Generic;
using System.Configuration;
using NetTools;
using ElviRa.Module.ApiRateLimit.Models;

namespace ElviRa.Module.ApiRateLimit.Configuration
{
    public class ThrottleConfigurationProvider
    {
        /// <summary>
        /// Set once by a constructor. The as cast leaves it null when the section is absent or of
        /// another type, and all three read methods dereference it.
        /// </summary>
        private ThrottlePolicyConfigurationSection _policyConfigSection;
        /// <summary>
        /// Null until the first GetConfig call builds it.
        /// </summary>
        private ThrottleConfig _config;

        /// <summary>
        /// The built-in reserved ranges, 31 entries across IPv4 and IPv6, parsed once per provider.
        /// They go ahead of the configured reserved entries unless shouldReplaceDefault is true.
        /// </summary>
        private readonly IPAddressRange[] _defaultPrivateIpsRanges = new IPAddressRange[]
        {
            // https://en.wikipedia.org/wiki/Reserved_IP_addresses
            // https://tools.ietf.org/html/rfc3330#section-3
            // https://tools.ietf.org/html/rfc5735
            // https://tools.ietf.org/search/rfc2544
            // https://tools.ietf.org/html/rfc1918
            // https://tools.ietf.org/html/rfc6598#ref-3228
            IPAddressRange.Parse("0.0.0.0/8"), // RFC 1122 "Current network"
            IPAddressRange.Parse("10.0.0.0/8"), // RFC 1918 Private network
            IPAddressRange.Parse("100.64.0.0/10"), // RFC 6598 carrier-grade NAT
            IPAddressRange.Parse("127.0.0.0/8"), // RFC 1122 Loopback
            IPAddressRange.Parse("169.254.0.0/16"), // RFC 3927 link-local
            IPAddressRange.Parse("172.16.0.0/12"), // RFC 1918 Private network
            IPAddressRange.Parse("192.0.0.0/24"), // RFC 5735 IETF Protocol assignments
            IPAddressRange.Parse("192.0.2.0/24"), // RFC 5737 Test net
            IPAddressRange.Parse("192.88.99.0/24"), // RFCs 3068, 6732, 7526 6to4 anycast relays
            IPAddressRange.Parse("192.168.0.0/16"), // RFC 1918 Private network
            IPAddressRange.Parse("198.18.0.0/15"), // RFC 2544 Benchmarking
            IPAddressRange.Parse("198.51.100.0/24"), // RFC 5737 test net 2
            IPAddressRange.Parse("203.0.113.0/24"), // RFC 5737 test net 3
            IPAddressRange.Parse("224.0.0.0/4"), // multicast
            IPAddressRange.Parse("233.252.0.0/24"), // RFC 5771 multicast test net
            IPAddressRange.Parse("240.0.0.0/4"), // Reserved for future use
            IPAddressRange.Parse("255.255.255.255/32"), // limited broadcast
            // https://tools.ietf.org/html/rfc2373#section-2.3.1
            // https://tools.ietf.org/html/rfc2373#section-2.5.2
            // https://tools.ietf.org/html/rfc2373#section-2.5.3
            // https://tools.ietf.org/html/rfc4291#section-2.1
            // https://tools.ietf.org/html/rfc2497
            // https://tools.ietf.org/html/rfc4193#section-3
            // https://tools.ietf.org/html/rfc4291#section-2.4
            // http://www.iana.org/assignments/iana-ipv6-special-registry/iana-ipv6-special-registry.xhtml
            // https://tools.ietf.org/html/rfc4291#section-2.7
            IPAddressRange.Parse("::/128"), // unspecified
            IPAddressRange.Parse("::1/128"), // loopback address
            IPAddressRange.Parse("::ffff:0:0/96"), // ipv4 mapping
            IPAddressRange.Parse("::ffff:0:0:0/96"), // ipv4 translation
            IPAddressRange.Parse("64:ff9b::/96"), // ivp4-ipv6 translation
            IPAddressRange.Parse("64:ff9b:1::/48"), // ipv4-ipv6 translation
            IPAddressRange.Parse("100::/64"), // ipv6 discard-only address block
            IPAddressRange.Parse("2001:0000::/32"), // TEREDO tunneling
            IPAddressRange.Parse("2001:20::/28"), // ORCHIDv2
            IPAddressRange.Parse("2001:db8::/32"), // addresses used in documentation and example source code
            IPAddressRange.Parse("2002::/16"), // 6to4 addressing scheme
            IPAddressRange.Parse("fc00::/7"), // unique local addresses
            IPAddressRange.Parse("fe80::-fe80::ffff:ffff:ffff:ffff"), // link-local
            IPAddressRange.Parse("ff00::/8") // multicast
        };

        public ThrottleConfigurationProvider()
        {
            _policyConfigSection = ConfigurationManager.GetSection("throttlePolicy") as ThrottlePolicyConfigurationSection;
        }

        /// <summary>
        /// Reads the section from the configuration file at location instead of the running
        /// application's file. It uses a mapped exe configuration with no user-level overrides.
        /// </summary>
        public ThrottleConfigurationProvider(string location)
        {
            var map = new ExeConfigurationFileMap() {ExeConfigFilename = location};
            var cfg = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            _policyConfigSection = cfg.GetSection("throttlePolicy") as ThrottlePolicyConfigurationSection;
        }

        public ThrottleConfig GetConfig()
        {
            // Later calls return this same instance, so configuration changes made after the first
            // call are not seen by this provider.
            if (_config == null)
            {
                _config = readConfigs();
            }

            return _config;
        }

        private ThrottleConfig readConfigs()
        {
            // The argument order matches ThrottleConfig's constructor: quota policy, then trusted
            // forwarders, then reserved IPs.
            return new ThrottleConfig(ReadQuotaConfiguration(), ReadTrustedForwarders(), ReadReservedIps());
        }

        private List<IPAddressRange> ReadReservedIps()
        {
            var ipRanges = new List<IPAddressRange>();
            // Defaults come first. With shouldReplaceDefault false and two configured entries the
            // list holds 33 ranges; with it true the list holds just the two.
            if (!_policyConfigSection.ReservedIPs.ShouldReplaceDefault)
                ipRanges.AddRange(_defaultPrivateIpsRanges);

            // Each value goes through IPAddressRange.Parse, so it must use a form that parser
            // accepts, such as CIDR notation or a start-end pair as in the defaults.
            foreach (IpRangeElement ip in _policyConfigSection.ReservedIPs)
                ipRanges.Add(IPAddressRange.Parse(ip.Value));

            return ipRanges;
        }

        private List<IPAddressRange> ReadTrustedForwarders()
        {
            var ipRanges = new List<IPAddressRange>();
            // Trusted forwarders have no built-in defaults. With no entries the list is empty, and
            // GetUserIP then treats no address as a forwarder.
            foreach (IpRangeElement ip in _policyConfigSection.TrustedFowarders)
                ipRanges.Add(IPAddressRange.Parse(ip.Value));

            return ipRanges;
        }

        private QuotaPolicy ReadQuotaConfiguration()
        {
            var quotaDefinitions = new List<QuotaDefinition>();
            // With no quota collection, the policy gets an empty definition list.
            if(_policyConfigSection.Quotas != null)
            {
                foreach (QuotaConfigurationElement quotaConfig in _policyConfigSection.Quotas)
                {
                    // Each element's values are copied as they are; TimeLimit widens from int to
                    // long.
                    quotaDefinitions.Add(
                        new QuotaDefinition()
                        {
                            PeriodDuration = quotaConfig.Duration,
                            ByteLimit = quotaConfig.ByteLimit,
                            ErrorLimit = quotaConfig.ErrorLimit,
                            RequestLimit = quotaConfig.RequestLimit,
                            TimeLimit = quotaConfig.TimeLimit,
                            UtcStart = quotaConfig.UtcStart,
                            UtcEnd = quotaConfig.UtcEnd
                        }
                    );
                }
            }

            // The section's accessToken and ipAddress flags replace PolicyKey's own initial
            // values. trackAllRequests, which is true unless set, becomes
            // QuotaPolicy.TrackAllRequests.
            return new QuotaPolicy(
                    new PolicyKey()
                    {
                        ByAccessToken = _policyConfigSection.AccessToken,
                        ByIpAddress = _policyConfigSection.IpAddress
                    }, 
                    quotaDefinitions, 
                    _policyConfigSection.TrackAllRequests
                );
        }
    }
}
