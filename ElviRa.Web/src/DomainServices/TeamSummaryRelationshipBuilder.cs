/*
 * Builds the relation panel model for a team's detail view. One database lookup fetches a
 * TeamCounts record, including deleted records, and Create turns it into eight RelationViewModel
 * entries. Each entry pairs a name, a label key, a grid profile path and a count with a visibility
 * check on the matching Team attribute. All checks use the global ambit, whereas the test and test
 * set builders use a ScopeAmbit built from the counts' Scope.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    public class TeamSummaryRelationshipBuilder {
        private readonly IDatabase _database;

        public TeamSummaryRelationshipBuilder(IDatabase database) {
            _database = database;
        }

        /// <summary>
        /// Stories, defects and test sets all come from the Team.Workitems relation and are told
        /// apart by the :Story, :Defect and :TestSet suffixes on the attribute token.
        /// </summary>
        public TeamRelationsViewModel Create(string oidToken) {
            var counts = TeamRelationCounts(oidToken);
            // One global ambit serves all eight visibility checks; no scope is read from the
            // counts.
            var ambit = Ambit.Global;
            // Only Links and Attachments set ShowAlways. Those two also use the shared base-asset
            // grid gadget paths rather than TeamMVR paths, and their labels come from Title keys
            // rather than AttributeDefinition keys.
            return new TeamRelationsViewModel {
                Stories = new RelationViewModel {
                    Name = "Stories",
                    Label = "AttributeDefinition'Stories'Team",
                    GridProfilePath = "/Widgets/MVRs/TeamMVR/TeamWorkitemsStory",
                    IsVisible = Helper.ToAttributeDefinition("Team.Workitems:Story").IsVisible(ambit),
                    Count = counts.StoriesCount
                },
                Defects = new RelationViewModel {
                    Name = "Defects",
                    Label = "AttributeDefinition'Defects'Team",
                    GridProfilePath = "/Widgets/MVRs/TeamMVR/TeamWorkitemsDefect",
                    IsVisible = Helper.ToAttributeDefinition("Team.Workitems:Defect").IsVisible(ambit),
                    Count = counts.DefectsCount
                },
                TestSets = new RelationViewModel {
                    Name = "TestSets",
                    Label = "AttributeDefinition'TestSets'Team",
                    GridProfilePath = "/Widgets/MVRs/TeamMVR/TeamWorkitemsTestSet",
                    IsVisible = Helper.ToAttributeDefinition("Team.Workitems:TestSet").IsVisible(ambit),
                    Count = counts.TestSetsCount
                },
                Retrospectives = new RelationViewModel {
                    Name = "Retrospectives",
                    Label = "AttributeDefinition'Retrospectives'Team",
                    GridProfilePath = "/Widgets/MVRs/TeamMVR/TeamRetrospectives",
                    IsVisible = Helper.ToAttributeDefinition("Team.Retrospectives").IsVisible(ambit),
                    Count = counts.RetrospectivesCount
                },
                Issues = new RelationViewModel {
                    Name = "Issues",
                    Label = "AttributeDefinition'Issues'Team",
                    GridProfilePath = "/Widgets/MVRs/TeamMVR/TeamIssues",
                    IsVisible = Helper.ToAttributeDefinition("Team.Issues").IsVisible(ambit),
                    Count = counts.IssuesCount
                },
                RegressionTests = new RelationViewModel {
                    Name = "RegressionTests",
                    Label = "AttributeDefinition'RegressionTests'Team",
                    GridProfilePath = "/Widgets/MVRs/TeamMVR/TeamRegressionTests",
                    IsVisible = Helper.ToAttributeDefinition("Team.RegressionTests").IsVisible(ambit),
                    Count = counts.RegressionTestsCount
                },
                Links = new RelationViewModel {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Team.Links").IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Team.Attachments").IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// Create calls this as well. Because the lookup includes deleted records, a deleted team
        /// still yields counts.
        /// </summary>
        public TeamCounts TeamRelationCounts(string oidToken) {
            return _database.FindByIdIncludingDeleted<TeamCounts>(oidToken);
        }
    }
}
