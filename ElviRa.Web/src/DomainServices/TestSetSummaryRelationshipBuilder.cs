/*
 * Builds the six relation entries for a test set's detail view from one TestSetCounts record, read
 * including deleted records. Each entry's visibility is checked against a ScopeAmbit made from
 * that record's Scope, so attribute visibility for that scope applies. Links and Attachments also
 * set ShowAlways.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    public class TestSetSummaryRelationshipBuilder {
        private readonly IDatabase _database;

        public TestSetSummaryRelationshipBuilder(IDatabase database) {
            _database = database;
        }

        public TestSetRelationsViewModel Create(string oidToken) {
            var counts = TestSetRelationCounts(oidToken);
            // The ambit is built from the fetched counts, so the counts lookup must come before
            // every visibility check.
            var ambit = new ScopeAmbit(counts.Scope);
            // Tests uses the Children relation narrowed by :Test. The upstream and downstream
            // entries map to TestSet.Dependencies and TestSet.Dependants with MVR$ label keys.
            return new TestSetRelationsViewModel {
                Tests = new RelationViewModel {
                    Name = "Tests",
                    Label = "AttributeDefinition'Tests'TestSet",
                    GridProfilePath = "/Widgets/MVRs/TestSetMVR/TestSetChildrenTest",
                    IsVisible = Helper.ToAttributeDefinition("TestSet.Children:Test").IsVisible(ambit),
                    Count = counts.TestsCount
                },
                UpstreamDependencies = new RelationViewModel {
                    Name = "UpstreamDependencies",
                    Label = "MVR$Dependencies",
                    GridProfilePath = "/Widgets/MVRs/TestSetMVR/TestSetDependencies",
                    IsVisible = Helper.ToAttributeDefinition("TestSet.Dependencies").IsVisible(ambit),
                    Count = counts.UpstreamDependenciesCount
                },
                DownstreamDependencies = new RelationViewModel {
                    Name = "DownstreamDependencies",
                    Label = "MVR$Dependants",
                    GridProfilePath = "/Widgets/MVRs/TestSetMVR/TestSetDependants",
                    IsVisible = Helper.ToAttributeDefinition("TestSet.Dependants").IsVisible(ambit),
                    Count = counts.DownstreamDependenciesCount
                },
                Goals = new RelationViewModel {
                    Name = "Goals",
                    Label = "AttributeDefinition'Goals'TestSet",
                    GridProfilePath = "/Widgets/MVRs/TestSetMVR/TestSetGoals",
                    IsVisible = Helper.ToAttributeDefinition("TestSet.Goals").IsVisible(ambit),
                    Count = counts.GoalsCount
                },
                Links = new RelationViewModel {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemLinks",
                    IsVisible = Helper.ToAttributeDefinition("TestSet.Links").IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/WorkitemAttachments",
                    IsVisible = Helper.ToAttributeDefinition("TestSet.Attachments").IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// Includes deleted records, so a deleted test set still yields counts and a Scope for the
        /// ambit.
        /// </summary>
        public TestSetCounts TestSetRelationCounts(string oidToken) {
            return _database.FindByIdIncludingDeleted<TestSetCounts>(oidToken);
        }
    }
}
