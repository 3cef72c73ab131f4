/*
 * Builds the relations panel model for a story. All of its counts come from one StoryCounts
 * record, and every visibility check runs against a ScopeAmbit for the scope that record names.
 * Each relation is shown or hidden only by its attribute definition, never by its count, so an
 * empty relation can still be visible. Most entries carry a name, label, grid path, visibility
 * flag and count. InheritedRequests and RequestsLinks are partial: they have no name or label, and
 * InheritedRequests also has no count. StoryRelationCounts is public, so callers can fetch the raw
 * counts without building the model.
 */
using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    //this is a very abbreviated implementation and should usually be tested on functionality
    //but not behavior because it is mostly just describing structure that comes from other data
    public class StorySummaryRelationshipBuilder
    {
        /// <summary>
        /// Used only to fetch the StoryCounts record; the builder holds no other state.
        /// </summary>
        private readonly Persistence.IDatabase _database;

        public StorySummaryRelationshipBuilder(Persistence.IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Makes one database read per call and returns a new view model each time. The counts
        /// record is dereferenced without a null check for both the scope and every count.
        /// </summary>
        public StoryRelationsViewModel Create(string oidToken)
        {
            // The counts are loaded first because the scope they carry is needed to build the
            // ambit before any visibility can be evaluated.
            var relationCounts = StoryRelationCounts(oidToken);
            // Scoping visibility to the story's own scope means the same attribute can be visible
            // on one story and hidden on another in a different scope.
            var ambit = new ScopeAmbit(relationCounts.Scope);
            // Tasks and Tests check type-filtered children (Children:Task, Children:Test).
            // Upstream and downstream map to Story.Dependencies and Story.Dependants.
            // LastAffectedBuildRuns uses CompletedInBuildRuns, while AffectedBuildRuns follows
            // ChangeSets.BuildRuns. InheritedRequests checks the Epic.Requests definition rather
            // than a Story one. Links and Attachments use workitem-specific grids and are the only
            // entries marked ShowAlways. RequestsLinks checks Story.Requests.Links and has a
            // count, but no name or label.
            return new StoryRelationsViewModel
            {
                Tasks = new RelationViewModel
                {
                    Name = "Tasks",
                    Label = "AttributeDefinition'Children:Task'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryChildrenTask",
                    IsVisible = Helper.ToAttributeDefinition("Story.Children:Task").IsVisible(ambit),
                    Count = relationCounts.TaskCount,
                },
                Tests = new RelationViewModel
                {
                    Name = "Tests",
                    Label = "AttributeDefinition'Children:Test'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryChildrenTest",
                    IsVisible = Helper.ToAttributeDefinition("Story.Children:Test").IsVisible(ambit),
                    Count = relationCounts.TestCount,
                },
                UpstreamDependencies = new RelationViewModel
                {
                    Name = "UpstreamDependencies",
                    Label = "MVR$Dependencies",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryDependencies",
                    IsVisible = Helper.ToAttributeDefinition("Story.Dependencies").IsVisible(ambit),
                    Count = relationCounts.UpstreamDependenciesCount,
                },
                DownstreamDependencies = new RelationViewModel
                {
                    Name = "DownstreamDependencies",
                    Label = "MVR$Dependants",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryDependants",
                    IsVisible = Helper.ToAttributeDefinition("Story.Dependants").IsVisible(ambit),
                    Count = relationCounts.DownstreamDependenciesCount,
                },
                Issues = new RelationViewModel
                {
                    Name = "Issues",
                    Label = "AttributeDefinition'Issues'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryIssues",
                    IsVisible = Helper.ToAttributeDefinition("Story.Issues").IsVisible(ambit),
                    Count = relationCounts.IssuesCount,
                },
                BlockingIssues = new RelationViewModel
                {
                    Name = "BlockingIssues",
                    Label = "AttributeDefinition'BlockingIssues'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryBlockingIssues",
                    IsVisible = Helper.ToAttributeDefinition("Story.BlockingIssues").IsVisible(ambit),
                    Count = relationCounts.BlockingIssuesCount,
                },
                Requests = new RelationViewModel
                {
                    Name = "Requests",
                    Label = "AttributeDefinition'Requests'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryRequests",
                    IsVisible = Helper.ToAttributeDefinition("Story.Requests").IsVisible(ambit),
                    Count = relationCounts.RequestsCount,
                },
                InheritedRequests = new RelationViewModel
                {
                    GridProfilePath = "/Widgets/Lists/Details/InheritedStoryRequests",
                    IsVisible = Helper.ToAttributeDefinition("Epic.Requests").IsVisible(ambit)
                },
                AffectedByDefects = new RelationViewModel
                {
                    Name = "AffectedByDefects",
                    Label = "AttributeDefinition'AffectedByDefects'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryAffectedByDefects",
                    IsVisible = Helper.ToAttributeDefinition("Story.AffectedByDefects").IsVisible(ambit),
                    Count = relationCounts.AffectedByDefectsCount,
                },
                ChangeSets = new RelationViewModel
                {
                    Name = "ChangeSets",
                    Label = "AttributeDefinition'ChangeSets'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryChangeSets",
                    IsVisible = Helper.ToAttributeDefinition("Story.ChangeSets").IsVisible(ambit),
                    Count = relationCounts.ChangeSetsCount,
                },
                Goals = new RelationViewModel
                {
                    Name = "Goals",
                    Label = "AttributeDefinition'Goals'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryGoals",
                    IsVisible = Helper.ToAttributeDefinition("Story.Goals").IsVisible(ambit),
                    Count = relationCounts.GoalsCount,
                },
                LastAffectedBuildRuns = new RelationViewModel
                {
                    Name = "LastAffectedBuildRuns",
                    Label = "AttributeDefinition'CompletedInBuildRuns'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryCompletedInBuildRuns",
                    IsVisible = Helper.ToAttributeDefinition("Story.CompletedInBuildRuns").IsVisible(ambit),
                    Count = relationCounts.LastAffectedBuildRunsCount,
                },
                AffectedBuildRuns = new RelationViewModel
                {
                    Name = "AffectedBuildRuns",
                    Label = "AttributeDefinition'ChangeSets.BuildRuns'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/StoryChangeSetsBuildRuns",
                    IsVisible = Helper.ToAttributeDefinition("Story.ChangeSets.BuildRuns").IsVisible(ambit),
                    Count = relationCounts.AffectedBuildRunsCount,
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemLinks",
                    IsVisible = Helper.ToAttributeDefinition("Story.Links").IsVisible(ambit),
                    Count = relationCounts.LinksCount,
                    ShowAlways = true
                },
                RequestsLinks = new RelationViewModel
                {
                    GridProfilePath = "/Widgets/Lists/Details/PrimaryWorkitemRequestsLinks",
                    IsVisible = Helper.ToAttributeDefinition("Story.Requests.Links").IsVisible(ambit),
                    Count = relationCounts.RequestsLinksCount
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemAttachments",
                    IsVisible = Helper.ToAttributeDefinition("Story.Attachments").IsVisible(ambit),
                    Count = relationCounts.AttachmentsCount,
                    ShowAlways = true
                },
                SplitToStories = new RelationViewModel
                {
                    Name = "SplitToStories",
                    Label = "AttributeDefinition'SplitTo'Story",
                    GridProfilePath = "/Widgets/MVRs/StoryMVR/SplitToStories",
                    IsVisible = Helper.ToAttributeDefinition("Story.SplitTo").IsVisible(ambit),
                    Count = relationCounts.SplitToStoriesCount
                }
            };
        }

        /// <summary>
        /// Public, unlike the equivalent lookups in the project and request builders. It returns
        /// the StoryCounts record for the token from the lookup that includes deleted items, with
        /// no further processing.
        /// </summary>
        public StoryCounts StoryRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<StoryCounts>(oidToken);
        }
    }
}
