/*
 * One IP range string, read from the required "value" attribute; both the trusted forwarder and
 * the reserved IP collections use it as their element type.
 */
using System.Configuration;

namespace ElviRa.Module.ApiRateLimit.Configuration
{
    public class IpRangeElement : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public string Value => base["value"].ToString();
    }
}
