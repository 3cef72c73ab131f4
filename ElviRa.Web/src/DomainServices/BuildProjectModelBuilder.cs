/*
 * Supplies build project details to the shared model builder: relation tabs, a quick action and a
 * tab bar. Relations hands the oid token to BuildProjectSummaryRelationshipBuilder. That builder
 * loads one BuildProjectCounts record and turns its counts into four relation view models. Each
 * pairs a grid profile path with a visibility check on its attribute definition. The remaining
 * collaborators only go to the base constructor, and neither class keeps state beyond its injected
 * services.
 */
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Utility;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using static ElviRa.Web.Security;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Detail and hover models for build projects; the quick action opens an edit popup unless the
    /// asset is read-only.
    /// </summary>
    public class BuildProjectModelBuilder : ModelBuilder<BuildProjectHoverViewModel, BuildProjectSummaryViewModel>
    {
        /// <summary>
        /// Relations delegates to this builder, and in this file it is the only place relation
        /// counts are read for build projects.
        /// </summary>
        private readonly BuildProjectSummaryRelationshipBuilder _buildProjectSummaryRelationshipBuilder;
        /// <summary>
        /// Used only inside TabBar, where it is configured with WithLinks before Build is called.
        /// </summary>
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        /// <summary>
        /// The database, stream, member and link services are passed straight to the base
        /// constructor; only the two builders are kept here.
        /// </summary>
        public BuildProjectModelBuilder(BuildProjectSummaryRelationshipBuilder buildProjectSummaryRelationshipBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _buildProjectSummaryRelationshipBuilder = buildProjectSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
        }

        /// <summary>
        /// The runtime value is a BuildProjectRelationsViewModel, returned as object to match the
        /// base signature.
        /// </summary>
        public override object Relations(string oidToken)
        {
            return _buildProjectSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// The oid token is appended as the AssetContext query value, so for a token t the popup
        /// href ends in Edit?AssetContext=t.
        /// </summary>
        public override QuickAction QuickAction(string oidToken)
        {
            // A read-only quick action from the base class takes priority; the edit popup is the
            // fallback.
            return QuickActionIfReadOnly(oidToken) ?? new QuickAction
            {
                Href = "popup:Widgets/Lists/Admin/BuildProjectList/Controls/Edit?AssetContext=" + oidToken,
                TextKey = "Link'Edit"
            };
        }

        /// <summary>
        /// The selected value is passed to Build unchanged.
        /// </summary>
        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Standard tab bar with a links tab, keyed by the lowercase name buildproject.
            return _tabBarViewModelBuilder
                    .WithLinks()
                    .Build("buildproject", oidToken, selected);
        }
    }

    /// <summary>
    /// Builds the relation tabs for a build project from one counts record.
    /// </summary>
    public class BuildProjectSummaryRelationshipBuilder
    {
        /// <summary>
        /// Read only through BuildProjectRelationCounts.
        /// </summary>
        private readonly IDatabase _database;

        public BuildProjectSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Every Count comes from the single counts record, so the four tabs reflect one read.
        /// IsVisible depends only on the attribute definition, not on the count, so a visible tab
        /// can show zero.
        /// </summary>
        public BuildProjectRelationsViewModel Create(string oidToken)
        {
            // Counts are read once, including deleted assets, so a deleted build project still
            // shows its relations.
            var summaryCounts = BuildProjectRelationCounts(oidToken);
            // Visibility of each relation is checked at global scope, not per project.
            var ambit = Ambit.Global;

            // Links and Attachments set ShowAlways and the other two do not. The BuildRuns entry
            // carries the Name Tasks, while its label and grid path refer to build runs.
            var model = new BuildProjectRelationsViewModel
            {
                Projects = new RelationViewModel
                {
                    Name = "Projects",
                    Label = "AttributeDefinition'Scopes'BuildProject",
                    GridProfilePath = "/Widgets/MVRs/BuildProjectMVR/Grids/BuildProjectScopes/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildProject.Scopes").IsVisible(ambit),
                    Count = summaryCounts.ProjectCount
                },
                BuildRuns = new RelationViewModel
                {
                    Name = "Tasks",
                    Label = "AttributeDefinition'BuildRuns'BuildProject",
                    GridProfilePath = "/Widgets/MVRs/BuildProjectMVR/Grids/BuildProjectBuildRuns/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildProject.BuildRuns").IsVisible(ambit),
                    Count = summaryCounts.BuildRunCount
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildProject.Links").IsVisible(ambit),
                    Count = summaryCounts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildProject.Attachments").IsVisible(ambit),
                    Count = summaryCounts.AttachmentsCount,
                    ShowAlways = true
                },
            };

            return model;
        }

        /// <summary>
        /// Public and also used by Create; returns the BuildProjectCounts record the database finds
        /// for the token, deleted assets included.
        /// </summary>
        public BuildProjectCounts BuildProjectRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<BuildProjectCounts>(oidToken);
        }
    }
}
