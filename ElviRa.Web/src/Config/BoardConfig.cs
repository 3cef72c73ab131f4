/*
 * Holds one board's display settings: WIP limits, thresholds, cycle ranges, card options, the
 * pivot, color and group-by attributes, card column names and a nested epic board config. The copy
 * constructor first runs the default constructor, then copies each setting. Settings that have
 * their own types are copied through those types' copy constructors. Attribute definitions and
 * strings are shared by reference.
 */
using System;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Config
{
    /// <summary>
    /// Settings structure for StoryBoard configuration
    /// </summary>
    [Obsolete("Use type specific board configs")]
    public class BoardConfig
    {
        public WipLimitSettings WipLimitSettings { get; set; }
        /// <summary>
        /// The setter is private, so Thresholds is assigned only in the constructors: a fresh
        /// object in the default constructor, or a copy of another config's thresholds.
        /// </summary>
        public Thresholds Thresholds { get; private set; }
        public bool IsRollupState { get; set; }
        public bool IsCardAgingEnabled { get; set; }
        public bool IsCardCountEnabled { get; set; }
        public string PolicyDescription { get; set; }
        public CycleRanges CycleRanges { get; set; }
        public IAttributeDefinition PivotRelation { get; set; }

        public IAttributeDefinition ColorByRelation { get; set; }
        public IAttributeDefinition ColorByRelationForTaskboard { get; set; }
        public IAttributeDefinition ColorByRelationForTestboard { get; set; }
        
        public IAttributeDefinition GroupByRelation { get; set; }
        public Order GroupByOrder { get; set; }

        public Gadgets.EpicBoard.EpicBoardConfigOld EpicBoard { get; set; }

        public string LeftSideColumnName { get; set; }
        public string RightSideColumnName { get; set; }
        public string TabColumnName { get; set; }

        public BoardConfig()
        {
            // Thresholds, EpicBoard and both WIP grouping collections start as new empty objects,
            // so a default-built config has them non-null. WipLimitSettings and CycleRanges stay
            // null until they are assigned.
            Thresholds = new Thresholds();
            EpicBoard = new Gadgets.EpicBoard.EpicBoardConfigOld();
            WipLimitGroupings = new WipLimitGroupingList();
            WipLimitGroupConfigs = new WipLimitGroupConfigs();
        }

        /// <summary>
        /// The chained this() call sets up the fresh collections first; the assignments below then
        /// replace most of them with copies. Attribute definitions, GroupByOrder and the strings
        /// are assigned directly, so both configs point at the same definitions.
        /// </summary>
        public BoardConfig(BoardConfig copyFrom) : this()
        {
            WipLimitSettings = new WipLimitSettings(copyFrom.WipLimitSettings);
            Thresholds = new Thresholds(copyFrom.Thresholds);
            IsRollupState = copyFrom.IsRollupState;
            IsCardAgingEnabled = copyFrom.IsCardAgingEnabled;
            WipLimitGroupConfigs = new WipLimitGroupConfigs(copyFrom.WipLimitGroupConfigs);
            PolicyDescription = copyFrom.PolicyDescription;
            CycleRanges = new CycleRanges(copyFrom.CycleRanges);
            PivotRelation = copyFrom.PivotRelation;
            ColorByRelation = copyFrom.ColorByRelation;
            ColorByRelationForTaskboard = copyFrom.ColorByRelationForTaskboard;
            ColorByRelationForTestboard = copyFrom.ColorByRelationForTestboard;
            GroupByRelation = copyFrom.GroupByRelation;
            GroupByOrder = copyFrom.GroupByOrder;
            LeftSideColumnName = copyFrom.LeftSideColumnName;
            RightSideColumnName = copyFrom.RightSideColumnName;
            TabColumnName = copyFrom.TabColumnName;
            EpicBoard = new Gadgets.EpicBoard.EpicBoardConfigOld(copyFrom.EpicBoard);
            IsCardCountEnabled = copyFrom.IsCardCountEnabled;
        }

        public WipLimitGroupingList WipLimitGroupings { get; set; }
        public WipLimitGroupConfigs WipLimitGroupConfigs { get; set; }
    }
}
