/*
 * Describes a filter, built from a column, that a client renderer can display, on top of the
 * token, operation and value inherited from StoredFilter. Only name, label, type and groupName can
 * be set; the other renderer flags are fixed, so every such filter is enabled, visible, removable
 * and single-valued.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;

namespace ElviRa.Web.ConfigFilters
{
    public class ConfigFilter : StoredFilter, IClientRendererConfiguration
    {
        public ConfigFilter() { }
        /// <summary>
        /// Joins the tokens with the inherited '¦' delimiter so attributeTypeTokens can split them
        /// back; for example A and B are stored as A¦B.
        /// </summary>
        public ConfigFilter(IEnumerable<string> tokens)
        {
            attributeToken = tokens.Join(attributeTypeTokenDelimiter.ToString());
        }

        public string name { get; set; }

        public string label { get; set; }

        public string resolverName { get { return null; } }

        public string type { get; set; }

        public string resolverDefaultValue { get { return null; } }

        public bool disabled { get { return false; } }

        public bool visible { get { return true; } }

        public string groupName { get; set; }

        public bool multiValue { get { return false; } }

        public bool hasQuickAction { get { return false;} }

        public bool isRemovable { get { return true; } }

        public bool displayDefault { get { return false; } }

        public bool isBoolean { get { return false; } }

        public bool hideAppliedFilter { get { return false; } }
    }

    public class FilterValue
    {
        public string displayLabel { get; }

        public object storedValue { get; set; }
    }
}
