/*
 * Maps workitems and epics into dependency graph nodes. VisualProjectPrimaryWorkitemDependencyNode
 * reads a primary workitem's timebox, estimate, open blocking issue count, and open dependencies
 * and dependants. From these it derives tick dates, a display estimate and a jeopardy flag, and it
 * offers its dependants as graph children. EpicDTO gives an epic the same node shape from its
 * planned dates and Swag, with jeopardy set from outside. EpicDTOWithChildren adds an epic's
 * dependencies and dependants filtered by scope and theme parameters. PrimaryWorkitem adds the
 * SuperAndUp epics of the item and of its dependants that pass a theme and category filter.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Helpers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
    [AssetType("PrimaryWorkitem")]
    public class VisualProjectPrimaryWorkitemDependencyNode : DTO, IDependencyGraphNode
    {
        private IUrlResolver _resolver;

        public string id
        {
            get { return OidToken; }
        }

        /// <summary>
        /// Resolved through the service locator on first use, then cached for the life of this
        /// instance.
        /// </summary>
        protected IUrlResolver Resolver
        {
            get { return _resolver ?? (_resolver = ServiceLocator.Locator.Resolve<IUrlResolver>()); }
        }

        [Relation("SuperAndUp", typeof(Epic))]
        public IList<Epic> Super { get; set; }

        public string color { get; set; }
        
        [AttributeDefinition(new[] { "Name" })]
        public string name { get; set; }

        [AttributeDefinition(new[] { "Number" })]
        public string number { get; set; }

        [AttributeDefinition(new[] { "Scope" })]
        public string Scope { get; set; }

        [AttributeDefinition(new[] { "Team" })]
        public string Team { get; set; }

        [AttributeDefinition(new[] { "Timebox.BeginDate" })]
        public DateTime? TimeboxBeginDate { private get; set; }

        [AttributeDefinition(new[] { "Timebox.EndDate" })]
        public DateTime? TimeboxEndDate { private get; set; }

        public long TimeboxBeginDateLong
        {
            // A missing date gives 0 instead of a tick count.
            get { return TimeboxBeginDate.HasValue ? TimeboxBeginDate.Value.Ticks : 0; }
        }

        public long TimeboxEndDateLong
        {
            get { return TimeboxEndDate.HasValue ? TimeboxEndDate.Value.Ticks : 0; }
        }

        [AttributeDefinition(new[] { "BlockingIssues[AssetState!='Closed'].@Count" })]
        public int? BlockingIssueCount { private get; set; }

        public bool HasBlockingIssues
        {
            // False when the count is null or 0.
            get {return BlockingIssueCount.HasValue && BlockingIssueCount.Value > 0; }
        }

        private double? _estimate;

        /// <summary>
        /// Write-only. The mapped Estimate is stored in _estimate and is read back only through
        /// estimate.
        /// </summary>
        [AttributeDefinition(new[] { "Estimate" })]
        public double? EstimateSetting { set { _estimate = value; } }

        public double? estimate
        {
            // Rounds to two decimals, so 3.14159 gives 3.14. A missing estimate shows as 1, not
            // null.
            get { return _estimate.HasValue ? Math.Round(_estimate.Value, 2) : 1; }
        }

        public string HoverHref
        {
            get { return Resolver.HoverPath(OidToken); }
        }

        public string BlockingIssueIconHref
        {
            get { return PathHelpers.ImagePath("Icons/Blocked-Icon.gif"); }
        }

        public string BlockingIssuesPath
        {
            get { return Resolver.BlockingIssuesPath(OidToken); }
        }

        [Relation("Dependants[AssetState!='Closed']", typeof(ProjectPrimaryWorkitemDependencyNode))]
        public IList<ProjectPrimaryWorkitemDependencyNode> Dependants { get; set; }

        [Relation("Dependencies[AssetState!='Closed']", typeof(ProjectPrimaryWorkitemDependencyNode))]
        public IList<ProjectPrimaryWorkitemDependencyNode> Dependencies { get; set; }

        public bool InJeopardy
        {
            // Dependencies are checked with polarity false and dependants with polarity true, so
            // in both checks the item being depended upon is the first side. The larger score wins
            // and a score above 0.6 flags jeopardy. When no pair yields a number, for example when
            // both lists are empty, the result is NaN, which compares false, so the item is not in
            // jeopardy. Both relation lists must be loaded, since CalculateJeopardy reads Count.
            get
            {
                double leftJeopardy = CalculateJeopardy(Dependencies, false);
                double rightJeopardy = CalculateJeopardy(Dependants, true);
                return (Maximum(leftJeopardy, rightJeopardy) > .6);
            }
        }

        public IEnumerable<IDependancyGraphChildNode> children
        {
            get { return Dependants; }
        }

        /// <summary>
        /// Scores how far the first side's end runs past the second side's start, relative to their
        /// summed durations: (first end - second begin) / (first duration + second duration). In
        /// day offsets, a first side of 0 to 10 and a second of 5 to 15 give 5 / 20 = 0.25. A
        /// second side of 1 to 3 gives 9 / 12 = 0.75. A second side starting at 12, after a gap,
        /// gives a negative score. An empty list returns NaN.
        /// </summary>
        private double CalculateJeopardy(IList<ProjectPrimaryWorkitemDependencyNode> relatedAssets, bool polarity)
        {
            var jeopardy = Double.NaN;
            if (relatedAssets.Count > 0)
            {
                var leftState = new DB.DateTime(TimeboxBeginDate);
                var rightState = new DB.DateTime(TimeboxEndDate);
                foreach (var relatedAsset in relatedAssets)
                {
                    var leftRelatedState = new DB.DateTime(relatedAsset.TimeboxBeginDate);
                    var rightRelatedState = new DB.DateTime(relatedAsset.TimeboxEndDate);
                    double channelAdjustedLeftState;
                    double channelAdjustedRightState;
                    double channelAdjustedLeftRelatedState;
                    double channelAdjustedRightRelatedState;

                    // With polarity true this item is the first side and the related asset is the
                    // second; otherwise they swap, so the related dependency comes first.
                    if(polarity)
                    {
                        channelAdjustedLeftState = ToDouble(leftState);
                        channelAdjustedRightState = ToDouble(rightState);
                        channelAdjustedLeftRelatedState = ToDouble(leftRelatedState);
                        channelAdjustedRightRelatedState = ToDouble(rightRelatedState);
                    }
                    else
                    {
                        channelAdjustedLeftState = ToDouble(leftRelatedState);
                        channelAdjustedRightState = ToDouble(rightRelatedState);
                        channelAdjustedLeftRelatedState = ToDouble(leftState);
                        channelAdjustedRightRelatedState = ToDouble(rightState);
                    }

                    var thisTimeLapse = channelAdjustedRightState - channelAdjustedLeftState;
                    var relatedTimeLapse = channelAdjustedRightRelatedState - channelAdjustedLeftRelatedState;

                    // Ticks scale every term alike, so day offsets give the same ratio. A zero
                    // total duration gives NaN when the numerator is also zero, and an infinity
                    // otherwise.
                    var thisJeopardy = (channelAdjustedRightState - channelAdjustedLeftRelatedState) / (thisTimeLapse + relatedTimeLapse);
                    jeopardy = Maximum(jeopardy, thisJeopardy);
                    // Stops once any pair reaches 1. The running maximum can only grow and already
                    // passes the 0.6 threshold.
                    if(jeopardy >= 1) break;
                }
            }
            return jeopardy;
        }

        private static double ToDouble(DB.DateTime dateTime)
        {
            // A missing date counts as the latest possible instant, DateTime.MaxValue.
            return dateTime.IsNull ? DateTime.MaxValue.Ticks : dateTime.ToDateTime().Ticks;
        }

        private static double Maximum(double left, double right)
        {
            // Unlike Math.Max, this ignores a NaN side, so the first real score replaces the NaN
            // start value. The result is NaN only when both sides are NaN.
            if(Double.IsNaN(left)) return right;
            if(Double.IsNaN(right)) return left;
            return left > right ? left : right;
        }
    }
    /// <summary>
    /// An epic as both a graph node and a child node, with PlannedStart and PlannedEnd taking the
    /// place of the timebox dates.
    /// </summary>
    [AssetType("Epic")]
    public class EpicDTO : DTO, IDependencyGraphNode, IDependancyGraphChildNode
    {

        public string id
        {
            get { return OidToken; }
        }

        [AttributeDefinition(new[] { "Name" })]
        public string name { get; set; }

        [AttributeDefinition(new[] { "Scope" })]
        public string Scope { get; set; }

        [AttributeDefinition(new[] { "Number" })]
        public string number { get; set; }

        [AttributeDefinition(new[] { "PlannedStart" })]
        public DateTime? TimeboxBeginDate { get; set; }

        [AttributeDefinition(new[] { "PlannedEnd" })]
        public DateTime? TimeboxEndDate { get; set; }

        public long TimeboxBeginDateLong
        {
            get { return TimeboxBeginDate.HasValue ? TimeboxBeginDate.Value.Ticks : 0; }
        }

        public long TimeboxEndDateLong
        {
            get { return TimeboxEndDate.HasValue ? TimeboxEndDate.Value.Ticks : 0; }
        }

        [AttributeDefinition(new[] { "BlockingIssues[AssetState!='Closed'].@Count" })]
        public int? BlockingIssueCount { private get; set; }

        public bool HasBlockingIssues
        {
            get { return BlockingIssueCount.HasValue && BlockingIssueCount.Value > 0; }
        }

        private double? _swag;

        [AttributeDefinition(new[] { "Swag" })]
        public double? SwagSetting { set { _swag = value; } }

        public double? estimate
        {
            // Rounded the same way as the workitem estimate, but from Swag; a null Swag shows as
            // 1.
            get { return _swag.HasValue ? Math.Round(_swag.Value, 2) : 1; }
        }

        /// <summary>
        /// A plain setting; unlike the workitem node, nothing in this class computes it.
        /// </summary>
        public bool InJeopardy { get; set; }

        [AttributeDefinition(new[] { "Category.ColorName" })]
        public string color { get; set; }
    }

    [AssetType("Epic")]
    public class EpicDTOWithChildren : EpicDTO
    {
        /// <summary>
        /// Keeps only open epics that match the $Scope and $DefaultStrategicTheme parameters.
        /// </summary>
        [Relation("Dependencies[Scope=$Scope;AssetState!='Closed';StrategicThemes=$DefaultStrategicTheme]", typeof(EpicDTO))]
        public IList<EpicDTO> Dependencies { get; set; }

        [Relation("Dependants[Scope=$Scope;AssetState!='Closed';StrategicThemes=$DefaultStrategicTheme]", typeof(EpicDTO))]
        public IList<EpicDTO> Dependants { get; set; }
    }

    [AssetType("PrimaryWorkitem")]
    public class PrimaryWorkitem : VisualProjectPrimaryWorkitemDependencyNode
    {
        /// <summary>
        /// Open SuperAndUp epics with the default strategic theme and a category at or above
        /// $Category or equal to $NullCategory. The path adds a negated SuperAndUp:Epic term that
        /// carries the same theme and category test.
        /// </summary>
        [Relation("SuperAndUp:Epic[AssetState!='Closed';StrategicThemes=$DefaultStrategicTheme;(Category>=$Category|Category=$NullCategory);-SuperAndUp:Epic[StrategicThemes=$DefaultStrategicTheme;(Category>=$Category|Category=$NullCategory)]]", typeof(EpicDTOWithChildren))]
        public IList<EpicDTOWithChildren> CategoryFilteredTrackedEpic { get; set; }

        /// <summary>
        /// Applies the same epic filter to the SuperAndUp epics of this item's open dependants,
        /// plus a SubsAndDown!=$ condition.
        /// </summary>
        [Relation("Dependants[AssetState!='Closed'].SuperAndUp:Epic[AssetState!='Closed';StrategicThemes=$DefaultStrategicTheme;(Category>=$Category|Category=$NullCategory);-SuperAndUp:Epic[StrategicThemes=$DefaultStrategicTheme;(Category>=$Category|Category=$NullCategory)];SubsAndDown!=$]", typeof(EpicDTOWithChildren))]
        public IList<EpicDTOWithChildren> ImplicitDependants { get; set; }
    }
}
