/*
 * Builds the relations panel of a member's detail page, with one RelationViewModel per related
 * collection. Each carries a label localization key, the widget profile of the grid that lists it,
 * a visibility flag and a count. All counts come from one MemberCounts record read by oid. Each
 * attribute's visibility is judged in the global ambit rather than within a project scope. Links
 * and Attachments are marked ShowAlways; the other seven relations are not.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class MemberSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public MemberSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// The counts record is read once, and each Count below is one of its properties. If the
        /// lookup returns null, reading a count throws a NullReferenceException. MemberGroups is
        /// backed by the Member.MemberLabels attribute and ProjectMembership by Member.Scopes, so
        /// these relation names differ from the attributes checked for visibility.
        /// </summary>
        public MemberRelationsViewModel Create(string oidToken)
        {
            var memberCounts = MemberRelationCounts(oidToken);
            // Visibility for every relation is judged with Ambit.Global. The regression builders
            // below instead build a ScopeAmbit from their counts record's Scope.
            Ambit ambit = Ambit.Global;
            return new MemberRelationsViewModel
            {
                OwnedStories = new RelationViewModel
                {
                    Name = "OwnedStories",
                    Label = "AttributeDefinition'OwnedWorkitems:Story'Member",
                    GridProfilePath = "/Widgets/MVRs/MemberMVR/MemberOwnedWorkitemsStory",
                    IsVisible = Helper.ToAttributeDefinition("Member.OwnedWorkitems:Story").IsVisible(ambit),
                    Count = memberCounts.OwnedStoriesCount,
                },
                OwnedProjects = new RelationViewModel
                {
                    Name = "OwnedProjects",
                    Label = "AttributeDefinition'OwnedScopes'Member",
                    GridProfilePath = "/Widgets/MVRs/MemberMVR/MemberOwnedScopes",
                    IsVisible = Helper.ToAttributeDefinition("Member.OwnedScopes").IsVisible(ambit),
                    Count = memberCounts.OwnedProjectsCount,
                },
                OwnedDefects = new RelationViewModel
                {
                    Name = "OwnedDefects",
                    Label = "AttributeDefinition'OwnedWorkitems:Defect'Member",
                    GridProfilePath = "/Widgets/MVRs/MemberMVR/MemberOwnedWorkitemsDefect",
                    IsVisible = Helper.ToAttributeDefinition("Member.OwnedWorkitems:Defect").IsVisible(ambit),
                    Count = memberCounts.OwnedDefectsCount,
                },
                OwnedTestSets = new RelationViewModel
                {
                    Name = "OwnedTestSets",
                    Label = "AttributeDefinition'OwnedWorkitems:TestSet'Member",
                    GridProfilePath = "/Widgets/MVRs/MemberMVR/MemberOwnedWorkitemsTestSet",
                    IsVisible = Helper.ToAttributeDefinition("Member.OwnedWorkitems:TestSet").IsVisible(ambit),
                    Count = memberCounts.OwnedTestSetsCount,
                },
                CustomeredStories = new RelationViewModel
                {
                    Name = "CustomeredStories",
                    Label = "AttributeDefinition'CustomeredStories'Member",
                    GridProfilePath = "/Widgets/MVRs/MemberMVR/MemberCustomeredStories",
                    IsVisible = Helper.ToAttributeDefinition("Member.CustomeredStories").IsVisible(ambit),
                    Count = memberCounts.CustomeredStoriesCount,
                },
                MemberGroups = new RelationViewModel
                {
                    Name = "MemberGroups",
                    Label = "AttributeDefinition'MemberLabels'Member",
                    GridProfilePath = "/Widgets/MVRs/MemberMVR/MemberMemberLabels",
                    IsVisible = Helper.ToAttributeDefinition("Member.MemberLabels").IsVisible(ambit),
                    Count = memberCounts.MemberGroupsCount,
                },
                ProjectMembership = new RelationViewModel
                {
                    Name = "ProjectMembership",
                    Label = "AttributeDefinition'Scopes'Member",
                    GridProfilePath = "/Widgets/MVRs/MemberMVR/MemberScopes",
                    IsVisible = Helper.ToAttributeDefinition("Member.Scopes").IsVisible(ambit),
                    Count = memberCounts.ProjectMembershipCount,
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Member.Links").IsVisible(ambit),
                    Count = memberCounts.LinksCount,
                    ShowAlways = true,
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Member.Attachments").IsVisible(ambit),
                    Count = memberCounts.AttachmentsCount,
                    ShowAlways = true,
                },
            };
        }

        /// <summary>
        /// Public, so callers can read the counts record alone without building the panel. It is
        /// fetched with FindByIdIncludingDeleted, keyed by the oid token.
        /// </summary>
        public MemberCounts MemberRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<MemberCounts>(oidToken);
        }
    }
}
