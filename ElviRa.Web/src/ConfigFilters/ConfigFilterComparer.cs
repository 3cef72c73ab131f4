/*
 * Treats two config filters as equal when their labels match, so Distinct drops filters that share
 * a display label.
 */
using System.Collections.Generic;

namespace ElviRa.Web.ConfigFilters
{
    public class ConfigFilterComparer : IEqualityComparer<ConfigFilter>
    {
        public bool Equals(ConfigFilter x, ConfigFilter y)
        {
            return x.label == y.label;
        }

        public int GetHashCode(ConfigFilter obj)
        {
            return obj.label.GetHashCode();
        }
    }
}
