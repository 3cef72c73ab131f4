/*
 * Assembles the relations panel for a defect. One database lookup fetches a counts record by oid
 * token, and that record's Scope becomes the ambit in which every relation's attribute definition
 * is checked for visibility. Each relation pairs a grid profile path and, for most, a name and
 * label key with a count taken from the same record, so the whole panel comes from a single query
 * rather than one per relation. DefectModelBuilder.Relations returns the result of Create
 * unchanged.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class DefectSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;
        public DefectSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Create builds nineteen RelationViewModel entries, each filled the same way. IsVisible
        /// comes from converting a dotted attribute name with ToAttributeDefinition and testing it
        /// against the ambit, and Count comes from the matching property of the counts record.
        /// Count and visibility are set independently, so an entry can carry a non-zero count while
        /// being marked invisible, or be visible with a count of zero.
        /// </summary>
        public DefectRelationsViewModel Create(string oidToken)
        {
            // Every count and the scope come from this one record. Adding a relation therefore
            // means adding its count to DefectCounts, not issuing another query here.
            var counts = DefectRelationCounts(oidToken);
            // Visibility is judged within the defect's own scope, whereas
            // ScheduleSummaryRelationshipBuilder uses Ambit.Global. The IsVisible results can
            // therefore depend on which scope the defect belongs to.
            var ambit = new ScopeAmbit(counts.Scope);

            // Only Links and Attachments set ShowAlways. InheritedRequests and RequestsLinks set
            // no Name or Label, only a grid path, visibility and count. Fifteen entries use a
            // DefectMVR grid profile; InheritedRequests, Links, RequestsLinks and Attachments
            // point under /Widgets/Lists/Details. Some visibility checks follow a dotted path
            // through another relation, such as Defect.ChangeSets.BuildRuns for
            // IncludedInBuildRuns and Defect.Requests.Links for RequestsLinks.
            return new DefectRelationsViewModel
            {
                Tasks = new RelationViewModel
                {
                    Name = "Tasks",
                    Label = "AttributeDefinition'Children:Task'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectChildrenTask",
                    IsVisible = "Defect.Children:Task".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.TaskCount
                },
                Tests = new RelationViewModel
                {
                    Name = "Tests",
                    Label = "AttributeDefinition'Children:Test'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectChildrenTest",
                    IsVisible = "Defect.Children:Test".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.TestCount
                },
                UpstreamDependencies = new RelationViewModel
                {
                    Name = "UpstreamDependencies",
                    Label = "MVR$Dependencies",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectDependencies",
                    IsVisible = "Defect.Dependencies".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.UpstreamDependenciesCount
                },
                DownstreamDependencies = new RelationViewModel
                {
                    Name = "DownstreamDependencies",
                    Label = "MVR$Dependants",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectDependants",
                    IsVisible = "Defect.Dependants".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.DownstreamDependenciesCount
                },
                Goals = new RelationViewModel
                {
                    Name = "Goals",
                    Label = "AttributeDefinition'Goals'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectGoals",
                    IsVisible = "Defect.Goals".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.GoalsCount
                },
                FoundInBuildRuns = new RelationViewModel
                {
                    Name = "FoundInBuildRuns",
                    Label = "AttributeDefinition'FoundInBuildRuns'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectFoundInBuildRuns",
                    IsVisible = "Defect.FoundInBuildRuns".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.FoundInBuildRunsCount
                },
                LastAffectedBuildRuns = new RelationViewModel
                {
                    Name = "LastAffectedBuildRuns",
                    Label = "AttributeDefinition'CompletedInBuildRuns'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectCompletedInBuildRuns",
                    IsVisible = "Defect.CompletedInBuildRuns".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.LastAffectedBuildRunsCount
                },
                IncludedInBuildRuns = new RelationViewModel
                {
                    Name = "AffectedBuildRuns",
                    Label = "AttributeDefinition'ChangeSets.BuildRuns'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectChangeSetsBuildRuns",
                    IsVisible = "Defect.ChangeSets.BuildRuns".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.IncludedInBuildRunsCount
                },
                BreaksWorkitems = new RelationViewModel
                {
                    Name = "BreaksWorkitems",
                    Label = "AttributeDefinition'AffectedPrimaryWorkitems'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectAffectedPrimaryWorkitems",
                    IsVisible = "Defect.AffectedPrimaryWorkitems".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.BreaksWorkitemsCount
                },
                BlockingIssues = new RelationViewModel
                {
                    Name = "BlockingIssues",
                    Label = "AttributeDefinition'BlockingIssues'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectBlockingIssues",
                    IsVisible = "Defect.BlockingIssues".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.BlockingIssuesCount
                },
                BrokenByDefects = new RelationViewModel
                {
                    Name = "BlockingIssues",
                    Label = "AttributeDefinition'AffectedByDefects",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectAffectedByDefects",
                    IsVisible = "Defect.AffectedByDefects".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.BrokenByDefectsCount
                },

                Requests = new RelationViewModel
                {
                    Name = "Requests",
                    Label = "AttributeDefinition'Requests'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectRequests",
                    IsVisible = "Defect.Requests".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.RequestsCount
                },

                InheritedRequests = new RelationViewModel
                {
                    GridProfilePath = "/Widgets/Lists/Details/InheritedDefectRequests",
                    IsVisible = "Epic.Requests".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.InheritedRequestsCount
                },

                Issues = new RelationViewModel
                {
                    Name = "Issues",
                    Label = "AttributeDefinition'Issues'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectIssues",
                    IsVisible = "Defect.Issues".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.IssuesCount
                },

                ChangeSets = new RelationViewModel
                {
                    Name = "ChangeSets",
                    Label = "AttributeDefinition'ChangeSets'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/DefectChangeSets",
                    IsVisible = "Defect.ChangeSets".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.ChangeSetsCount
                },

                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemLinks",
                    IsVisible = "Defect.Links".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },

                RequestsLinks = new RelationViewModel
                {
                    GridProfilePath = "/Widgets/Lists/Details/PrimaryWorkitemRequestsLinks",
                    IsVisible = "Defect.Requests.Links".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.RequestsLinksCount
                },

                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemAttachments",
                    IsVisible = "Defect.Attachments".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                },

                SplitToDefects = new RelationViewModel
                {
                    Name = "SplitToDefects",
                    Label = "AttributeDefinition'SplitTo'Defect",
                    GridProfilePath = "/Widgets/MVRs/DefectMVR/SplitToDefects",
                    IsVisible = "Defect.SplitTo".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.SplitToDefectsCount
                }
            };
        }

        /// <summary>
        /// This method is public, so the counts record can be read without building the view
        /// models. The lookup goes through FindByIdIncludingDeleted rather than a plain find by id,
        /// and Create takes both its counts and its Scope from the result.
        /// </summary>
        public DefectCounts DefectRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<DefectCounts>(oidToken);
        }
    }
}
