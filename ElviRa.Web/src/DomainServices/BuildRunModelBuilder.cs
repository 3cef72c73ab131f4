/*
 * Supplies build run details to the shared model builder in the same shape as the build project
 * builder: relation tabs, a quick action and a tab bar. Relations passes the oid token to
 * BuildRunSummaryRelationshipBuilder, which reads one BuildRunCounts record. It maps that record
 * to six relation view models: links, attachments, found defects, completed primary work items,
 * primary work items of change sets, and change sets. Each relation pairs a grid profile path with
 * a visibility check on a BuildRun attribute definition. State is limited to the injected
 * collaborators.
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
    /// Detail and hover models for build runs; the quick action opens a quick-edit popup unless the
    /// asset is read-only.
    /// </summary>
    public class BuildRunModelBuilder : ModelBuilder<BuildRunHoverViewModel, BuildRunSummaryViewModel>
    {
        /// <summary>
        /// The only source of the Relations result; it is named with a capital letter after the
        /// underscore.
        /// </summary>
        private readonly BuildRunSummaryRelationshipBuilder _BuildRunSummaryRelationshipBuilder;
        /// <summary>
        /// Used only by TabBar, which adds links before building.
        /// </summary>
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        /// <summary>
        /// Only the two builders are kept; the database and the three services are handed to the
        /// base constructor.
        /// </summary>
        public BuildRunModelBuilder(BuildRunSummaryRelationshipBuilder BuildRunSummaryRelationshipBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _BuildRunSummaryRelationshipBuilder = BuildRunSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
        }

        /// <summary>
        /// Returns a BuildRunRelationsViewModel typed as object to fit the base signature.
        /// </summary>
        public override object Relations(string oidToken)
        {
            return _BuildRunSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// The token goes into the oid query parameter, so for a token t the popup href ends in
        /// QuickEditBuildRun?oid=t, where the build project builder uses AssetContext.
        /// </summary>
        public override QuickAction QuickAction(string oidToken)
        {
            // A read-only quick action from the base class wins; otherwise the edit popup for this
            // oid is offered.
            return QuickActionIfReadOnly(oidToken) ?? new QuickAction
            {
                Href = "popup:Widgets/Details/QuickEditBuildRun?oid=" + oidToken,
                TextKey = "Link'Edit"
            };
        }

        /// <summary>
        /// The selected value is forwarded to Build unchanged.
        /// </summary>
        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Unlike the build project builder, the type key here is the mixed-case BuildRun.
            return _tabBarViewModelBuilder
                    .WithLinks()
                    .Build("BuildRun", oidToken, selected);
        }
    }

    /// <summary>
    /// Builds the relation tabs for a build run from one counts record.
    /// </summary>
    public class BuildRunSummaryRelationshipBuilder
    {
        /// <summary>
        /// Read only through BuildRunRelationCounts.
        /// </summary>
        private readonly IDatabase _database;

        public BuildRunSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// All six relations take Count from the one counts record and visibility from an attribute
        /// definition alone, so IsVisible never depends on whether a count is zero. The change-set
        /// work item relation checks the dotted path BuildRun.ChangeSets.PrimaryWorkitems, not a
        /// direct attribute.
        /// </summary>
        public BuildRunRelationsViewModel Create(string oidToken)
        {
            // Counts are read once, including deleted assets; each relation's visibility is
            // checked at global scope.
            var summaryCounts = BuildRunRelationCounts(oidToken);
            var ambit = Ambit.Global;

            // Only links and attachments have ShowAlways set; the defect, work item and change set
            // relations do not.
            var model = new BuildRunRelationsViewModel
            {
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildRun.Links").IsVisible(ambit),
                    Count = summaryCounts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildRun.Attachments").IsVisible(ambit),
                    Count = summaryCounts.AttachmentsCount,
                    ShowAlways = true
                },
                FoundDefects = new RelationViewModel
                {
                    Name = "FoundDefects",
                    Label = "AttributeDefinition'FoundDefects'BuildRun",
                    GridProfilePath = "/Widgets/MVRs/BuildRunMVR/Grids/BuildRunFoundDefects/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildRun.FoundDefects").IsVisible(ambit),
                    Count = summaryCounts.FoundDefectsCount
                },
                CompletesPrimaryWorkitems = new RelationViewModel
                {
                    Name = "CompletesPrimaryWorkitems",
                    Label = "AttributeDefinition'CompletesPrimaryWorkitems'BuildRun",
                    GridProfilePath = "/Widgets/MVRs/BuildRunMVR/Grids/BuildRunCompletesPrimaryWorkitems/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildRun.CompletesPrimaryWorkitems").IsVisible(ambit),
                    Count = summaryCounts.CompletesPrimaryWorkitemsCount
                },
                ChangeSetsPrimaryWorkitems = new RelationViewModel
                {
                    Name = "ChangeSetsPrimaryWorkitems",
                    Label = "AttributeDefinition'ChangeSets.PrimaryWorkitems'BuildRun",
                    GridProfilePath = "/Widgets/MVRs/BuildRunMVR/Grids/BuildRunChangeSetsPrimaryWorkitems/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildRun.ChangeSets.PrimaryWorkitems").IsVisible(ambit),
                    Count = summaryCounts.ChangeSetsPrimaryWorkitemsCount
                },
                ChangeSets = new RelationViewModel
                {
                    Name = "ChangeSets",
                    Label = "AttributeDefinition'ChangeSets'BuildRun",
                    GridProfilePath = "/Widgets/MVRs/BuildRunMVR/Grids/BuildRunChangeSets/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("BuildRun.ChangeSets").IsVisible(ambit),
                Count = summaryCounts.ChangeSetsCount
                },
            };            
            // Hidden relations are still included in the model, carrying IsVisible false.
            return model;
        }

        /// <summary>
        /// Also called by Create; returns the BuildRunCounts record for the token, deleted build
        /// runs included.
        /// </summary>
        public BuildRunCounts BuildRunRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<BuildRunCounts>(oidToken);
        }
    }
}
