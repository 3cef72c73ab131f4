/*
 * Property bags for WIP-limit grouping: a serializable pivot name with its groupings, and a bundle
 * of raw groupings with three string-to-string lookup maps.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Gadgets
{
    [Serializable]
    public class UIWipGrouping
    {
        public string PivotName { get; set; }
        public List<WipLimitGrouping> Groupings { get; set; }
    }

    public class GroupDictionaries
    {
        public List<WipLimitGrouping> RawGroups { get; set; }
        public Dictionary<string, string> StatusGroup { get; set; }
        public Dictionary<string, string> GroupWip { get; set; }
        public Dictionary<string, string> GroupCount { get; set; }

    }
}
