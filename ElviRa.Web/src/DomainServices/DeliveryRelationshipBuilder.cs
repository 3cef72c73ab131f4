/*
 * Builds the delivery panel view model for a workitem from its counts record, loaded by oid token
 * with deleted records included. It produces four relation entries: change sets, affected build
 * runs, bundles and deliveries. Each entry takes its count from that record and its visibility
 * from the matching Story attribute path, checked in the workitem's scope.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    public class DeliveryRelationshipBuilder {
        private readonly IDatabase _database;

        public DeliveryRelationshipBuilder(IDatabase database) {
            _database = database;
        }

        public DeliveryViewModel Create(string oidToken) {
            var counts = _database.FindByIdIncludingDeleted<CountsForDelivery>(oidToken);
            // Visibility is judged in the scope held by the counts record, so an attribute hidden
            // in that scope hides its panel. A zero count alone never hides an entry here.
            var ambit = new Visibility.ScopeAmbit(counts.Scope);
            return new DeliveryViewModel {
                ChangeSets = new RelationViewModel {
                    Name = "ChangeSets",
                    Label = "AttributeDefinition'ChangeSets'PrimaryWorkitem",
                    GridProfilePath = "/Widgets/MVRs/PrimaryWorkitemMVR/DeliveryChangeSets",
                    IsVisible = Helper.ToAttributeDefinition("Story.ChangeSets").IsVisible(ambit),
                    Count = counts.ChangeSetsCount
                },
                BuildRuns = new RelationViewModel {
                    Name = "AffectedBuildRuns",
                    Label = "AttributeDefinition'ChangeSets.BuildRuns'PrimaryWorkitem",
                    GridProfilePath = "/Widgets/MVRs/PrimaryWorkitemMVR/DeliveryChangeSetsBuildRuns",
                    IsVisible = Helper.ToAttributeDefinition("Story.ChangeSets.BuildRuns").IsVisible(ambit),
                    Count = counts.IncludedInBuildRunsCount
                },
                Bundles = new RelationViewModel {
                    Name = "Bundles",
                    Label = "AttributeDefinition'Changesets'PrimaryWorkitem",
                    GridProfilePath = "/Widgets/MVRs/PrimaryWorkitemMVR/DeliveryBundles",
                    IsVisible = Helper.ToAttributeDefinition("Story.ChangeSets.Bundles").IsVisible(ambit),
                    Count = counts.BundlesCount
                },
                Deliveries = new RelationViewModel {
                    Name = "Deliveries",
                    Label = "AttributeDefinition'Changesets'Deliveries",
                    GridProfilePath = "/Widgets/MVRs/PrimaryWorkitemMVR/DeliveryDeliveries",
                    IsVisible = Helper.ToAttributeDefinition("Story.ChangeSets.Deliveries").IsVisible(ambit),
                    Count = counts.DeliveriesCount
                }
            };
        }
    }
}
