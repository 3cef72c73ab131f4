/*
 * Holds board gadget settings serialized with Newtonsoft.Json, and resolves the stored relation
 * names into metamodel definitions when they are read. Relation names are kept as plain strings.
 * The [JsonIgnore] properties look them up through the IMetaModel on every access and return null
 * when the name is unset or unknown. StoryBoardConfig adds grouping, pivot, WIP-limit, threshold
 * and cycle-range settings, starting each collection empty rather than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Gadgets
{
    public class BasicBoardConfig
    {
        private readonly IMetaModel _resolver;

        /// <summary>
        /// Gets the metamodel from the service locator, so this constructor needs the locator to be
        /// configured.
        /// </summary>
        public BasicBoardConfig()
            : this(Locator.Resolve<IMetaModel>())
        {
        }

        public BasicBoardConfig(IMetaModel metaModel)
        {
            _resolver = metaModel;
            // Card count display starts on. The nullable flags below start null, which is distinct
            // from false.
            IsCardCountEnabled = true;
        }

        public string ColorByRelation { get; set; }

        [JsonIgnore]
        public IAttributeDefinition ColorByAttribute
        {
            get
            {
                IAttributeDefinition result;
                // Returns null both when ColorByRelation is null and when the metamodel doesn't
                // recognise the name.
                return ColorByRelation != null && _resolver.TryGetAttributeDefinition(ColorByRelation, out result) ? result : null;
            }
        }

        public bool? IsNoneGroupedOnBottom { get; set; }

        public bool? IsCardAgingEnabled { get; set; }

        public bool IsCardCountEnabled { get; set; }

        public bool IsAssetIDEnabled { get; set; }

    };

    public class StoryBoardConfig : BasicBoardConfig
    {
        /// <summary>
        /// Keeps its own reference to the metamodel because the base class's field is private.
        /// </summary>
        private readonly IMetaModel _resolver;

        public StoryBoardConfig()
            : this(Locator.Resolve<IMetaModel>())
        {
        }

        public StoryBoardConfig(IMetaModel metaModel)
            : base (metaModel)
        {
            _resolver = metaModel;
            WipLimitGroupConfigs = new List<UIWipGrouping>();
            WipLimitGroups = new WipLimitGroupingList();
            Thresholds = new Dictionary<string, int>();
            CycleRanges = new Dictionary<string, CycleRange>();
            WipLimits = new Dictionary<string, IDictionary<string, int>>();

            IsRollupState = false;
            // Replaces the null inherited from the base with an explicit false for story boards.
            IsCardAgingEnabled = false;
        }

        public string GroupByRelation { get; set; }

        [JsonIgnore]
        public Oid GroupByOid
        {
            get
            {
                var oid = Oid.Null;
                // The out parameter overwrites the Oid.Null assigned just above, and the return
                // value is ignored, so the result is whatever TryFromToken writes when it can't
                // parse the token.
                Oid.TryFromToken(GroupByRelation, _resolver, out oid);
                return oid;
            }
        }

        [JsonIgnore]
        public IAttributeDefinition GroupByAttribute
        {
            get
            {
                IAttributeDefinition result;
                // GroupByOid and this property read the same GroupByRelation string, once as an
                // Oid token and once as an attribute name.
                return GroupByRelation != null && _resolver.TryGetAttributeDefinition(GroupByRelation, out result) ? result : null;
            }
        }

        public string PivotRelation { get; set; }

        [JsonIgnore]
        public IAttributeDefinition PivotRelationAttribute
        {
            get
            {
                IAttributeDefinition result;
                return PivotRelation != null && _resolver.TryGetAttributeDefinition(PivotRelation, out result) ? result : null;
            }
        }

        public Order GroupByOrder { get; set; }

        public List<UIWipGrouping> WipLimitGroupConfigs { get; set; }

        public WipLimitGroupingList WipLimitGroups { get; set; }

        public string PolicyDescription { get; set; }

        public string LeftSideColumnName { get; set; }

        public string RightSideColumnName { get; set; }

        public string CardHeaderColumnName { get; set; }

        public string TabColumnName { get; set; }

        /// <summary>
        /// A plain dictionary, so zero or negative values are stored as given.
        /// </summary>
        public IDictionary<string, int> Thresholds { get; set; }

        public bool IsRollupState { get; set; }

        public IDictionary<string, CycleRange> CycleRanges { get; set; }

        public IDictionary<string, IDictionary<string, int>> WipLimits { get; set; }

    }
}
