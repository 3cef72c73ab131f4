/*
 * A collection of IP range entries for proxies that GetUserIP may step past when reading
 * forwarded-for addresses, keyed by the range string.
 */
using System.Configuration;

namespace ElviRa.Module.ApiRateLimit.Configuration
{
    public class TrustedForwardersCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new IpRangeElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return((IpRangeElement)element).Value;
        }
    }
}
