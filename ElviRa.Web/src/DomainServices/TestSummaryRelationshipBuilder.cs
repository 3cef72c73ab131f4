/*
 * Builds the Links and Attachments entries for a test's detail view from a TestCounts record
 * fetched including deleted records. Visibility is checked in a ScopeAmbit built from that
 * record's Scope.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    public class TestSummaryRelationshipBuilder {
        private readonly IDatabase _database;

        public TestSummaryRelationshipBuilder(IDatabase database) {
            _database = database;
        }

        public TestRelationsViewModel Create(string oidToken) {
            var counts = TestRelationCounts(oidToken);
            var ambit = new ScopeAmbit(counts.Scope);
            // Both entries set ShowAlways and use the same base-asset grid gadget paths as the
            // team builder.
            return new TestRelationsViewModel {
                Links = new RelationViewModel {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Test.Links").IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Test.Attachments").IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// Private, unlike the counts methods in the team and test set builders, so only Create
        /// reads these counts.
        /// </summary>
        private TestCounts TestRelationCounts(string oidToken) {
            return _database.FindByIdIncludingDeleted<TestCounts>(oidToken);
        }
    }
}
