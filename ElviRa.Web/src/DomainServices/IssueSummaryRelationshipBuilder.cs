/*
 * Builds the relation summary for an issue. One database read loads every relation count, plus the
 * issue's scope, for the given oid token. The scope becomes the ambit in which each relation's
 * attribute definition is checked for visibility. Each relation then becomes a RelationViewModel
 * that pairs a localization key and a grid profile path with that visibility flag and its count.
 * Links and attachments are flagged ShowAlways; the other relations are not.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class IssueSummaryRelationshipBuilder
    {
        /// <summary>
        /// Used only to read the per-issue counts record; the builder keeps no other state between
        /// calls.
        /// </summary>
        readonly IDatabase _database;

        public IssueSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Reads the counts first and then builds the ambit from them, because every visibility
        /// check below depends on the issue's own scope.
        /// </summary>
        public IssueRelationsViewModel Create(string oidToken)
        {
            // A single lookup supplies all relation counts, so the view model costs one read no
            // matter how many relations it lists.
            var counts = RelationCounts(oidToken);
            // Visibility is judged in the issue's own scope rather than in Ambit.Global, which the
            // iteration and program builders use. An attribute hidden in that scope therefore
            // yields IsVisible false here even if it is visible globally.
            var scopeAmbit = new ScopeAmbit(counts.Scope);
            // Each entry's visibility key has the form "Issue.<relation>", with a ":Story",
            // ":Defect" or ":TestSet" suffix where a relation is split by asset type. For example,
            // "Issue.PrimaryWorkitems:Story" drives StoriesToResolve and is paired with
            // StoriesToResolveCount.
            return new IssueRelationsViewModel
            {
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Issue.Links").IsVisible(scopeAmbit),
                    Count = counts.LinksCount, ShowAlways = true
                },
                RequestsLinks = new RelationViewModel
                { 
                    GridProfilePath = "/Widgets/Lists/Details/IssueRequestsLinks",
                    IsVisible =  Helper.ToAttributeDefinition("Issue.Requests.Links").IsVisible(scopeAmbit),
                    Count = counts.RequestsLinksCount },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible =  Helper.ToAttributeDefinition("Issue.Attachments").IsVisible(scopeAmbit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                },
                EpicsBlocked = new RelationViewModel 
                {
                    Name = "EpicsBlocked",
                    Label = "IssueMVR$BlockedEpics", 
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssueBlockedEpics", 
                    IsVisible =  Helper.ToAttributeDefinition("Issue.BlockedEpics").IsVisible(scopeAmbit), 
                    Count = counts.EpicsBlocked
                },
                StoriesToResolve = new RelationViewModel
                {
                    Name = "StoriesToResolve",
                    Label = "AttributeDefinition'PrimaryWorkitems:Story'Issue",
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssuePrimaryWorkitemsStory",
                    IsVisible =  Helper.ToAttributeDefinition("Issue.PrimaryWorkitems:Story").IsVisible(scopeAmbit),
                    Count = counts.StoriesToResolveCount
                },
                DefectsToResolve = new RelationViewModel
                {
                    Name = "DefectsToResolve",
                    Label = "AttributeDefinition'PrimaryWorkitems:Defect'Issue",
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssuePrimaryWorkitemsDefect",
                    IsVisible =  Helper.ToAttributeDefinition("Issue.PrimaryWorkitems:Defect").IsVisible(scopeAmbit),
                    Count = counts.DefectsToResolveCount
                },
                StoriesBlocked = new RelationViewModel
                {
                    Name = "StoriesBlocked",
                    Label = "IssueMVR$BlockedStories",
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssueBlockedPrimaryWorkitemsStory",
                    IsVisible =  Helper.ToAttributeDefinition("Issue.BlockedPrimaryWorkitems:Story").IsVisible(scopeAmbit),
                    Count = counts.StoriesBlocked
                },
                DefectsBlocked = new RelationViewModel
                {
                    Name = "DefectsBlocked",
                    Label = "IssueMVR$BlockedDefects",
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssueBlockedPrimaryWorkitemsDefect",
                    IsVisible = Helper.ToAttributeDefinition("Issue.BlockedPrimaryWorkitems:Defect").IsVisible(scopeAmbit),
                    Count = counts.DefectsBlockedCount
                },
                TestSetsBlocked = new RelationViewModel
                {
                    Name = "TestSetsBlocked",
                    Label = "IssueMVR$BlockedTestSets",
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssueBlockedPrimaryWorkitemsTestSet",
                    IsVisible =  Helper.ToAttributeDefinition("Issue.BlockedPrimaryWorkitems:TestSet").IsVisible(scopeAmbit),
                    Count = counts.TestSetsBlockedCount
                },
                Requests = new RelationViewModel
                {
                    Name = "Requests",
                    Label = "AttributeDefinition'Requests'Issue",
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssueRequests",
                    IsVisible = Helper.ToAttributeDefinition("Issue.Requests").IsVisible(scopeAmbit),
                    Count = counts.RequestsCount
                },
                Retrospectives = new RelationViewModel
                {
                    Name = "Retrospectives",
                    Label = "AttributeDefinition'Retrospectives'Issue",
                    GridProfilePath = "/Widgets/MVRs/IssueMVR/IssueRetrospectives",
                    IsVisible = Helper.ToAttributeDefinition("Issue.Retrospectives").IsVisible(scopeAmbit),
                    Count = counts.RetrospectivesCount
                }
            };
        }

        /// <summary>
        /// Includes deleted records, so a summary can still be built for an issue that has been
        /// deleted. The returned IssueCounts also carries the Scope used for the ambit in Create.
        /// </summary>
        private IssueCounts RelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<IssueCounts>(oidToken);
        }
    }
}
