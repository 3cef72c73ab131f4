/*
 * A configuration collection of quota entries. Each entry is created as a
 * QuotaConfigurationElement and keyed by its duration together with its UTC window.
 */
using System.Configuration;
using System.Globalization;

namespace ElviRa.Module.ApiRateLimit.Configuration
{
    public class QuotaConfigurationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new QuotaConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            var quotaConfigElement = (QuotaConfigurationElement)element;
            // The key joins duration, start and end with underscores. The hh specifier drops whole
            // days, so duration 60 with the default window gives "60_000000_000000", and a
            // full-day end of 1.00:00:00 formats as 000000.
            return quotaConfigElement.Duration.ToString(CultureInfo.InvariantCulture) +
                   "_" + quotaConfigElement.UtcStart.ToString(@"hhmmss") +
                   "_" + quotaConfigElement.UtcEnd.ToString(@"hhmmss");
        }
    }
}
