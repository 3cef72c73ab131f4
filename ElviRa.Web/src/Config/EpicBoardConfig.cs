/*
 * Holds epic board settings that are stored as JSON. Relation names are kept as strings. The
 * JsonIgnore getters resolve GroupByRelation and ColorByRelation to attribute definitions on each
 * read, and those results are never serialized. A new instance has empty dictionaries,
 * IsCardAgingEnabled set to false, and the other nullable flags null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Config
{
    /// <summary>
    /// Settings structure for EpicBoard configuration
    /// </summary>
    public class EpicBoardConfig 
    {
        public IDictionary<string, CycleRange> CycleRanges { get; set; }
        public IDictionary<string, IDictionary<string, int>> WipLimits { get; set; }
        public Dictionary<string, int> Thresholds { get; set; }
        public string GroupByRelation { get; set; }
        public string ColorByRelation { get; set; }

        [JsonIgnore]
        public IAttributeDefinition GroupByAttribute { get { return Helper.TryAttributeDefinition(GroupByRelation); } }

        [JsonIgnore]
        public IAttributeDefinition ColorByAttribute { get { return Helper.TryAttributeDefinition(ColorByRelation); } }
        
        public string LeftSideColumnName { get; set; }
        public string RightSideColumnName { get; set; }
        public string TabColumnName { get; set; }
        public Order GroupByOrder { get; set; }
        public string PolicyDescription { get; set; }
        public string PivotRelation { get; set; }
        public bool? IsNoneGroupedOnBottom { get; set; }
        public bool? IsRollupState { get; set; }
        public bool? IsCardAgingEnabled { get; set; }

        private bool _IsCardCountEnabled = true;

        /// <summary>
        /// Write-only: the value can be set but never read back. It matters only as the fallback
        /// for SumOfCardsBy.
        /// </summary>
        public bool IsCardCountEnabled
        {
            set { _IsCardCountEnabled = value; }
        }

        private SumOfCardsByOption? _SumOfCardsBy;

        public SumOfCardsByOption SumOfCardsBy
        {
            get
            {
                // An explicitly set SumOfCardsBy wins. Otherwise the result is Count while card
                // counting is enabled (the default) and None once IsCardCountEnabled is set to
                // false.
                return _SumOfCardsBy == null
                           ? (!_IsCardCountEnabled
                                  ? SumOfCardsByOption.None
                                  : SumOfCardsByOption.Count)
                           : _SumOfCardsBy.GetValueOrDefault();
            }
            set { _SumOfCardsBy = value; }
        }

        public EpicBoardConfig()
        {
            CycleRanges = new Dictionary<string, CycleRange>();
            WipLimits = new Dictionary<string, IDictionary<string, int>>();
            Thresholds = new Dictionary<string, int>();
            IsCardAgingEnabled = false;
        }
    }
}
