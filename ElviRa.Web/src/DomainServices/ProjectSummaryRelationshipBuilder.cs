/*
 * Builds the relations panel model for a project, one RelationViewModel per related collection.
 * Create reads a single ProjectCounts record through the private lookup and takes every Count from
 * it. It checks each relation's visibility against one global ambit, so the result does not depend
 * on the project's own scope. Each entry pairs a display name, a label key, a grid profile path, a
 * visibility flag and a count. Visibility and count are set independently, so a relation with a
 * count of zero can still be shown, and a hidden one still carries its count. Apart from the
 * database handed to the constructor, the builder keeps no state, so calls to Create do not affect
 * one another.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    //this is a very abbreviated implementation and should usually be tested on functionality
    //but not behavior because it is mostly just describing structure that comes from other data
    public class ProjectSummaryRelationshipBuilder
    {
        /// <summary>
        /// The only dependency, used solely by ProjectRelationCounts to fetch the counts record for
        /// a token.
        /// </summary>
        private readonly Persistence.IDatabase _database;

        public ProjectSummaryRelationshipBuilder(Persistence.IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Returns a fresh view model on each call. The token is passed through to the counts
        /// lookup unchanged. Whatever that lookup returns is dereferenced for every Count without a
        /// null check, and the same goes for the CanAddChild flag.
        /// </summary>
        public ProjectRelationsViewModel Create(string oidToken)
        {
            // The counts are loaded once, before the initializer runs, so all the relations share
            // one database read rather than each querying separately.
            var relationCounts = ProjectRelationCounts(oidToken);
            // Visibility here is evaluated against the global ambit rather than a ScopeAmbit built
            // from a scope, as the request and story builders do. The same attribute can therefore
            // resolve differently here than it does for those assets.
            var ambit = Visibility.Ambit.Global;
            // Most relations are visible exactly when their Scope attribute definition is visible.
            // ChildProjects also needs CanAddChild: if the attribute is visible but CanAddChild is
            // false, it is hidden even with a ChildProjectsCount of 5. Links and Attachments check
            // the Story.Links and Story.Attachments definitions and point at the shared base-asset
            // grids. They are also the only entries that set ShowAlways; all the others leave it
            // at its default. The Requests entry's Name is "Request", so anything keyed on Name
            // must use that spelling.
            return new ProjectRelationsViewModel
            {
                ChildProjects = new RelationViewModel
                {
                    Name = "ChildProjects",
                    Label = "AttributeDefinition'Children'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeChildren",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Children").IsVisible(ambit) && relationCounts.CanAddChild,
                    Count = relationCounts.ChildProjectsCount,
                },
                ProjectMembers = new RelationViewModel
                {
                    Name = "ProjectMembers",
                    Label = "AttributeDefinition'Members'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeMembers",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Members").IsVisible(ambit),
                    Count = relationCounts.ProjectMembersCount,
                },
                Iterations = new RelationViewModel
                {
                    Name = "Iterations",
                    Label = "AttributeDefinition'Schedule.Timeboxes'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeScheduleTimeboxes",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Schedule.Timeboxes").IsVisible(ambit),
                    Count = relationCounts.IterationsCount,
                },
                Programs = new RelationViewModel
                {
                    Name = "Programs",
                    Label = "AttributeDefinition'ScopeLabels'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeScopeLabels",
                    IsVisible = Helper.ToAttributeDefinition("Scope.ScopeLabels").IsVisible(ambit),
                    Count = relationCounts.ProgramsCount,
                },

                Stories = new RelationViewModel
                {
                    Name = "Stories",
                    Label = "AttributeDefinition'Workitems:Story'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeWorkitemsStory",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Workitems:Story").IsVisible(ambit),
                    Count = relationCounts.StoriesCount,
                },
                Defects = new RelationViewModel
                {
                    Name = "Defects",
                    Label = "AttributeDefinition'Workitems:Defect'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeWorkitemsDefect",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Workitems:Defect").IsVisible(ambit),
                    Count = relationCounts.DefectCount,
                },
                TestSets = new RelationViewModel
                {
                    Name = "TestSets",
                    Label = "AttributeDefinition'Workitems:TestSet'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeWorkitemsTestSet",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Workitems:TestSet").IsVisible(ambit),
                    Count = relationCounts.TestSetCount,
                },
                Issues = new RelationViewModel
                {
                    Name = "Issues",
                    Label = "AttributeDefinition'Issues'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeIssues",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Issues").IsVisible(ambit),
                    Count = relationCounts.IssuesCount,
                },
                Requests = new RelationViewModel
                {
                    Name = "Request",
                    Label = "AttributeDefinition'Requests'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeRequests",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Requests").IsVisible(ambit),
                    Count = relationCounts.RequestsCount,
                },
                Retrospectives = new RelationViewModel
                {
                    Name = "Retrospectives",
                    Label = "AttributeDefinition'Retrospectives'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeRetrospectives",
                    IsVisible = Helper.ToAttributeDefinition("Scope.Retrospectives").IsVisible(ambit),
                    Count = relationCounts.RetrospectivesCount,
                },
                Goals = new RelationViewModel
                {
                    Name = "Goals",
                    Label = "AttributeDefinition'Goals'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeGoals" ,
                    IsVisible = Helper.ToAttributeDefinition("Scope.Goals").IsVisible(ambit),
                    Count = relationCounts.GoalsCount,
                },
                BuildProjects = new RelationViewModel
                {
                    Name = "BuildProjects",
                    Label = "AttributeDefinition'BuildProjects'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeBuildProjects",
                    IsVisible = Helper.ToAttributeDefinition("Scope.BuildProjects").IsVisible(ambit),
                    Count = relationCounts.BuildProjectsCount,
                },
                RegressionTests = new RelationViewModel
                {
                    Name = "RegressionTests",
                    Label = "AttributeDefinition'RegressionTests'Scope",
                    GridProfilePath = "/Widgets/MVRs/ScopeMVR/ScopeRegressionTests",
                    IsVisible = Helper.ToAttributeDefinition("Scope.RegressionTests").IsVisible(ambit),
                    Count = relationCounts.RegressionTestsCount,
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Story.Links").IsVisible(ambit),
                    Count = relationCounts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Story.Attachments").IsVisible(ambit),
                    Count = relationCounts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// Loads the ProjectCounts record for the token through the lookup that includes deleted
        /// items, and returns it as is.
        /// </summary>
        private ProjectCounts ProjectRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<ProjectCounts>(oidToken);
        }
    }
}
