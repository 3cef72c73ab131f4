/*
 * A collection of reserved IP range entries keyed by their value string, plus a flag that decides
 * whether these entries extend or replace the built-in reserved ranges.
 */
using System.Configuration;

namespace ElviRa.Module.ApiRateLimit.Configuration
{
    public class ReservedIPsCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new IpRangeElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((IpRangeElement)element).Value;
        }

        /// <summary>
        /// When true, ReadReservedIps starts from an empty list instead of the built-in ranges.
        /// </summary>
        [ConfigurationProperty("shouldReplaceDefault", DefaultValue = "false", IsRequired = false)]
        public bool ShouldReplaceDefault => (bool)base["shouldReplaceDefault"];
    }
}
