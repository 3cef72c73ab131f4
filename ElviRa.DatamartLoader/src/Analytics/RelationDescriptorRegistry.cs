/*
 * Builds the full list of join relations to be registered. It starts from a fixed table of
 * relations written as descriptor strings, then adds relations generated from the custom fields in
 * the configuration. Each custom category goes to the describers injected for its slice type:
 * single-select list slices, boolean slices, multi-select list slices and custom tag values. Each
 * describer keeps the slices it handles and turns each one into a descriptor. The configuration
 * and describers are supplied once through the constructor and only read afterwards, so every call
 * to Relations() builds a new lazily evaluated sequence over the same sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
    /// <summary>
    /// Holds no mutable state of its own. The static table is shared by all instances, and the
    /// injected collaborators are fixed for each instance.
    /// </summary>
    public class RelationDescriptorRegistry
    {
        /// <summary>
        /// Relations that exist whatever the configuration, each built from a single descriptor
        /// string. Entries are created once, when the class is first used, and shared by every
        /// instance; nothing in this class adds to or removes from the list. Every entry goes
        /// through the synchronizer on each run. Deleting an entry here therefore causes the stored
        /// relation with that name to be removed on the next synchronization, unless a custom
        /// describer still produces the same RelationName.
        /// </summary>
        private static readonly IList<AdHocRelationDescriptor> StaticRelations = new List<AdHocRelationDescriptor>(){
        new AdHocRelationDescriptor("Bridge.EpicOwner -> Dim.Member"),
        new AdHocRelationDescriptor("Bridge.EpicStrategicThemes -> Dim.StrategicThemes"),
        new AdHocRelationDescriptor("Bridge.EpicBlockedByIssue - Fact.Epic"),
        new AdHocRelationDescriptor("Bridge.EpicBlockedByIssue - Fact.Issue"),
        new AdHocRelationDescriptor("Bridge.EpicDependencies.UpstreamEpicKey"),
        new AdHocRelationDescriptor("Bridge.EpicDependencies.DownstreamEpicKey"),
        new AdHocRelationDescriptor("Bridge.MemberGroup - Dim.MemberGroup"),
        new AdHocRelationDescriptor("Bridge.DefectFoundInBuildRun - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Bridge.GoalTargetedByProject - Dim.Goal"),
        new AdHocRelationDescriptor("Bridge.GoalTargetedByProject - Dim.Project"),
        new AdHocRelationDescriptor("Bridge.MemberGroup - Dim.Member"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemBlockedByIssue - Fact.Issue"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemBlockedByIssue - Fact.Workitem"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemBrokenByDefect.DefectKey -> Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemBrokenByDefect.PrimaryWorkitemKey -> Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemCompletedInBuildRun - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemDependencies.UpstreamPrimaryWorkitemKey"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemDependencies.DownstreamPrimaryWorkitemKey"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemGoal - Dim.Goal"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemGoal -> Dim.Goal"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemGoal - Fact.Workitem"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemRequest - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemRequest - Dim.Request"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemResolvedIssue - Dim.Issue"),
        new AdHocRelationDescriptor("Bridge.PrimaryWorkitemResolvedIssue - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Bridge.ProjectProgram - Dim.Program"),
        new AdHocRelationDescriptor("Bridge.ProjectProgram - Dim.Project"),
        new AdHocRelationDescriptor("Bridge.StoryDependsOnStory.DownstreamStoryKey"),
        new AdHocRelationDescriptor("Bridge.StoryDependsOnStory.UpstreamStoryKey"),
        new AdHocRelationDescriptor("Bridge.WorkitemOwner - Dim.Member"),
        new AdHocRelationDescriptor("Bridge.WorkitemOwner -> Dim.Member"),
        new AdHocRelationDescriptor("Dim.AssetState - Fact.Issue"),
        new AdHocRelationDescriptor("Dim.Epic -> Bridge.EpicStrategicThemes"),
        new AdHocRelationDescriptor("Dim.EpicView -> Bridge.Tags"),
        new AdHocRelationDescriptor("Dim.Epic - Dim.EpicTagListView"),
        new AdHocRelationDescriptor("Dim.Issue -> Bridge.Tags"),
        new AdHocRelationDescriptor("Dim.Issue - Dim.IssueTagListView"),
        new AdHocRelationDescriptor("Dim.PrimaryWorkitem -> Bridge.Tags"),
        new AdHocRelationDescriptor("Dim.PrimaryWorkitem - Dim.PrimaryWorkitemTagListView"),
        new AdHocRelationDescriptor("Dim.Project - Tracked Epics"),
        new AdHocRelationDescriptor("Dim.RegressionTest -> Bridge.Tags"),
        new AdHocRelationDescriptor("Dim.RegressionTest - Dim.RegressionTestTagListView"),
        new AdHocRelationDescriptor("Dim.Request -> Bridge.Tags"),
        new AdHocRelationDescriptor("Dim.Request - Dim.RequestTagListView"),
        new AdHocRelationDescriptor("Dim.SecondaryWorkitem -> Bridge.Tags"),
        new AdHocRelationDescriptor("Dim.SecondaryWorkitem - Dim.SecondaryWorkitemTagListView"),
        new AdHocRelationDescriptor("Fact.BuildRun - Bridge.PrimaryWorkitemCompletedInBuildRun"),
        new AdHocRelationDescriptor("Fact.BuildRun - Dim.BuildProject"),
        new AdHocRelationDescriptor("Fact.BuildRun - Dim.BuildSource"),
        new AdHocRelationDescriptor("Fact.BuildRun - Dim.BuildStatus"),
        new AdHocRelationDescriptor("Fact.BuildRun -> Bridge.DefectFoundInBuildRun"),
        new AdHocRelationDescriptor("Fact.Capacity - Dim.Iteration"),
        new AdHocRelationDescriptor("Fact.Capacity - Dim.Member"),
        new AdHocRelationDescriptor("Fact.Capacity - Dim.Project"),
        new AdHocRelationDescriptor("Fact.Capacity - Dim.Team"),
        new AdHocRelationDescriptor("Fact.Capacity - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.Date"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.Epic"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.Iteration"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.Member"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.Project"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.SecondaryWorkitem"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.Team"),
        new AdHocRelationDescriptor("Fact.Effort - Dim.Theme"),
        new AdHocRelationDescriptor("Fact.Effort - Tree.EpicParent"),
        new AdHocRelationDescriptor("Fact.Effort - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.Effort - Tree.ThemeParent"),
        new AdHocRelationDescriptor("Fact.Epic -> Bridge.EpicOwner"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.Date"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.EffectiveAssetState"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.Epic"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.EpicPriority"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.EpicStatus"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.EpicCategory"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.AssetState"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.Project"),
        new AdHocRelationDescriptor("Fact.Epic - Tree.EpicParent"),
        new AdHocRelationDescriptor("Fact.Epic - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.TrackedEpic"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.WorkitemSource"),
        new AdHocRelationDescriptor("Fact.Epic - Dim.Team"),
        new AdHocRelationDescriptor("Fact.EpicTest - Dim.AssetState"),
        new AdHocRelationDescriptor("Fact.EpicTest - Dim.Date"),
        new AdHocRelationDescriptor("Fact.EpicTest - Dim.Epic"),
        new AdHocRelationDescriptor("Fact.EpicTest - Dim.EpicTest"),
        new AdHocRelationDescriptor("Fact.EpicTest - Dim.Project"),
        new AdHocRelationDescriptor("Fact.EpicTest - Dim.TestStatus"),
        new AdHocRelationDescriptor("Fact.EpicTest - Dim.TestType"),
        new AdHocRelationDescriptor("Fact.EpicTest - Tree.EpicParent"),
        new AdHocRelationDescriptor("Fact.EpicTest - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.EpicDaysInView - Dim.Epic"),
        new AdHocRelationDescriptor("Fact.EpicDaysInView  - Dim.Project"),
        new AdHocRelationDescriptor("Fact.EpicDaysInView  - Dim.EpicStatus"),
        new AdHocRelationDescriptor("Fact.EpicDaysInView  - Tree.EpicParent"),
        new AdHocRelationDescriptor("Fact.EpicDaysInView  - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.EpicDaysIn - Dim.TrackedEpic"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.Date"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.Issue"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.IssueCategory"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.IssuePriority"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.IssueResolution"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.Member"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.Project"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.Team"),
        new AdHocRelationDescriptor("Fact.Issue - Dim.WorkitemSource"),
        new AdHocRelationDescriptor("Fact.Issue - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView - Dim.Project"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView - Tree.ThemeParent"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView - Dim.Theme"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView - Tree.EpicParent"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView - Dim.Epic"),
        new AdHocRelationDescriptor("Fact.PrimaryWorkitemDaysInView -> Dim.WorkitemStatus"),
        new AdHocRelationDescriptor("Fact.ProjectSummary - Dim.Date"),
        new AdHocRelationDescriptor("Fact.ProjectSummary - Dim.Project"),
        new AdHocRelationDescriptor("Fact.ProjectSummary - Dim.AssetState"),
        new AdHocRelationDescriptor("Fact.ProjectSummary - Dim.ProjectStatus"),
        new AdHocRelationDescriptor("Fact.Request - Dim.AssetState"),
        new AdHocRelationDescriptor("Fact.Request - Dim.Date"),
        new AdHocRelationDescriptor("Fact.Request - Dim.Member"),
        new AdHocRelationDescriptor("Fact.Request - Dim.Project"),
        new AdHocRelationDescriptor("Fact.Request - Dim.Request"),
        new AdHocRelationDescriptor("Fact.Request - Dim.RequestCategory"),
        new AdHocRelationDescriptor("Fact.Request - Dim.RequestPriority"),
        new AdHocRelationDescriptor("Fact.Request - Dim.RequestResolution"),
        new AdHocRelationDescriptor("Fact.Request - Dim.RequestStatus"),
        new AdHocRelationDescriptor("Fact.Request - Dim.WorkitemSource"),
        new AdHocRelationDescriptor("Fact.Request - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.TestRun - Dim.Date"),
        new AdHocRelationDescriptor("Fact.TestRun - Dim.TestSuite"),
        new AdHocRelationDescriptor("Fact.Workitem -> Bridge.PrimaryWorkitemGoal"),
        new AdHocRelationDescriptor("Fact.Workitem - Bridge.WorkitemOwner"),
        new AdHocRelationDescriptor("Fact.Workitem -> Bridge.WorkitemOwner"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.AssetType"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.ClassOfService"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.Date"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.DefectResolution"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.DefectType"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.DeliveryCategory"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.EffectiveAssetState"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.Environment"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.Epic"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.Iteration"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.Project"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.RegressionPlan"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.RegressionSuite"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.RegressionTest"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.SecondaryWorkitem"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.StoryRisk"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.StoryType"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.TaskSource"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.TaskStatus"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.TaskType"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.Team"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.TestStatus"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.TestType"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.Theme"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.WorkitemPriority"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.WorkitemSource"),
        new AdHocRelationDescriptor("Fact.Workitem - Dim.WorkitemStatus"),
        new AdHocRelationDescriptor("Fact.Workitem - Tree.EpicParent"),
        new AdHocRelationDescriptor("Fact.Workitem - Tree.ProjectParent"),
        new AdHocRelationDescriptor("Fact.Workitem - Tree.ThemeParent"),
        new AdHocRelationDescriptor("Fact.Workitem.Customer - CustomerView"),
        new AdHocRelationDescriptor("Fact.Workitem.PrimaryAssetState - Dim.AssetState"),
        new AdHocRelationDescriptor("Fact.Workitem.SecondaryAssetState - Dim.AssetState"),
        new AdHocRelationDescriptor("Fact.Workitem.SplitFrom - Dim.PrimaryWorkitem"),
        new AdHocRelationDescriptor("Fact.Workitem.VerifiedBy - VerifiedByView"),
        new AdHocRelationDescriptor("Schedule - Iteration"),
        new AdHocRelationDescriptor("Schedule - Project"),
        new AdHocRelationDescriptor("Tag -> Dim.Epic"),
        new AdHocRelationDescriptor("Tag -> Dim.Issue"),
        new AdHocRelationDescriptor("Tag -> Dim.PrimaryWorkitems"),
        new AdHocRelationDescriptor("Tag -> Dim.RegressionTests"),
        new AdHocRelationDescriptor("Tag -> Dim.Request"),
        new AdHocRelationDescriptor("Tag -> Dim.SecondaryWorkitem"),
        new AdHocRelationDescriptor("Tree.EpicParent - Dim.Epic"),
        new AdHocRelationDescriptor("Tree.EpicParent - Dim.TrackedEpics"),
        new AdHocRelationDescriptor("Tree.ProjectParent - Dim.Project"),
        new AdHocRelationDescriptor("Tree.ThemeParent - Dim.Theme")};

        /// <summary>
        /// Source of the custom slices and tag values read by the four Custom*Relations methods.
        /// </summary>
        private readonly ICustomConfiguration _customConfiguration;
        /// <summary>
        /// List describers. They are used for both the single-select and the multi-select list
        /// slices, so each describer's HandlesIt must accept items from both collections.
        /// </summary>
        private readonly IEnumerable<ICustomRelationDescriber<CustomListSlice>> _listDescribers;
        /// <summary>
        /// Boolean describers, applied only to CustomBooleanSlices.
        /// </summary>
        private readonly IEnumerable<ICustomRelationDescriber<CustomBooleanSlice>> _booleanDescribers;
        /// <summary>
        /// Tag describers, applied only to CustomTagValues.
        /// </summary>
        private readonly IEnumerable<ICustomRelationDescriber<CustomTagValue>> _customTagDescribers;

        /// <summary>
        /// All dependencies are stored as given, with no null checks, so a null argument only
        /// surfaces as an exception once Relations() is called. An empty describer collection
        /// simply means its category contributes no relations.
        /// </summary>
        public RelationDescriptorRegistry(ICustomConfiguration customConfiguration, IEnumerable<ICustomRelationDescriber<CustomListSlice>> listDescribers, IEnumerable<ICustomRelationDescriber<CustomBooleanSlice>> booleanDescribers, IEnumerable<ICustomRelationDescriber<CustomTagValue>> customTagDescribers)
        {
            _customConfiguration = customConfiguration;
            _listDescribers = listDescribers;
            _booleanDescribers = booleanDescribers;
            _customTagDescribers = customTagDescribers;
        }

        /// <summary>
        /// Returns the static table followed by all configuration-driven relations. The slice
        /// collections are read when this method is called. HandlesIt and DescribeIt run only as
        /// the result is enumerated, and again on every further enumeration. The synchronizer calls
        /// ToList once so that counting and matching see a single evaluation.
        /// </summary>
        public IEnumerable<AdHocRelationDescriptor> Relations()
        {
            // Order here has no effect on synchronization, which sorts by RelationName before
            // matching. Concat removes nothing, so a custom descriptor with the same name as a
            // static one appears twice.
            return StaticRelations.Concat(CustomRelations());
        }

        /// <summary>
        /// Combines the four custom categories in a fixed sequence: single-select lists, booleans,
        /// multi-select lists, then tags.
        /// </summary>
        private IEnumerable<AdHocRelationDescriptor> CustomRelations()
        {
            // Each of these calls runs immediately and reads its slice collection from the
            // configuration at that moment, so the configuration must be populated before
            // Relations() is invoked.
            return CustomListRelations().Concat(CustomBooleanRelations()).Concat(CustomMultiSelectListRelations()).Concat(CustomTagRelations());
        }

        /// <summary>
        /// Pairs every list describer with every single-select list slice. For each describer, it
        /// keeps the slices whose HandlesIt returns true and converts each one with DescribeIt.
        /// Example: with describers d1 and d2 and slices s1, s2, s3, where d1 handles s1 and s3 and
        /// d2 handles s2, the output contains descriptors for (d1,s1), (d1,s3) and (d2,s2).
        /// </summary>
        private IEnumerable<AdHocRelationDescriptor> CustomListRelations()
        {
            // Read once, so every describer sees the same collection; an empty collection yields
            // no relations.
            var slices = _customConfiguration.CustomListSlices;
            // DistinctOn, keyed on RelationName, sits inside the per-describer lambda, so it only
            // compares descriptors produced by the same describer. Equal names coming from
            // different describers all pass through to the result.
            return _listDescribers
                .SelectMany(describer => slices
                    .Where(describer.HandlesIt)
                    .Select(slice => describer.DescribeIt(slice))
                    .DistinctOn(descriptor => descriptor.RelationName));
        }

        /// <summary>
        /// Same pairing as CustomListRelations, but over the multi-select list slices with the same
        /// list describers. Each describer's HandlesIt alone decides whether a multi-select slice
        /// becomes a relation.
        /// </summary>
        private IEnumerable<AdHocRelationDescriptor> CustomMultiSelectListRelations()
        {
            // A slice present both here and in CustomListSlices is described in two separate
            // sequences. DistinctOn never compares those two descriptors with each other.
            var slices = _customConfiguration.CustomMultiSelectListSlices;
            return _listDescribers
                .SelectMany(describer => slices
                    .Where(describer.HandlesIt)
                    .Select(slice => describer.DescribeIt(slice))
                    .DistinctOn(descriptor => descriptor.RelationName));
        }

        /// <summary>
        /// Pairs boolean describers with boolean slices in the same way. Apart from HandlesIt, the
        /// only filtering is the per-describer DistinctOn on RelationName.
        /// </summary>
        private IEnumerable<AdHocRelationDescriptor> CustomBooleanRelations()
        {
            // Read when Relations() is called, not when the result is enumerated.
            var slices = _customConfiguration.CustomBooleanSlices;
            return _booleanDescribers
                .SelectMany(describer => slices
                    .Where(describer.HandlesIt)
                    .Select(slice => describer.DescribeIt(slice))
                    .DistinctOn(descriptor => descriptor.RelationName));
        }

        /// <summary>
        /// Custom tag values are treated like slices: each tag describer keeps the values it
        /// handles and describes each one.
        /// </summary>
        private IEnumerable<AdHocRelationDescriptor> CustomTagRelations()
        {
            var slices = _customConfiguration.CustomTagValues;
            // As in the other categories, a describer that handles no values adds nothing, and
            // DistinctOn applies to one describer's output at a time.
            return _customTagDescribers
                .SelectMany(describer => slices
                    .Where(describer.HandlesIt)
                    .Select(slice => describer.DescribeIt(slice))
                    .DistinctOn(descriptor => descriptor.RelationName));
        }
    }
}
