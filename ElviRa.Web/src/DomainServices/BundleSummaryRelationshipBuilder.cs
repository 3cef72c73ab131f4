/*
 * Builds the view model for a bundle's related-item panels from the bundle's counts record. The
 * record is loaded by oid token, deleted records included. That single database read supplies both
 * the change set count and the visibility ambit, so the numbers and the visibility checks come
 * from the same data.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    public class BundleSummaryRelationshipBuilder {
        private readonly IDatabase _database;

        public BundleSummaryRelationshipBuilder(IDatabase database) {
            _database = database;
        }

        /// <summary>
        /// RogueChangeSets shows only when the count is above zero, while ChangeSets and
        /// PrimaryWorkitems depend on attribute visibility in the ambit. RogueChangeSets and
        /// ChangeSets share one count and one label, and PrimaryWorkitems has no Count set.
        /// </summary>
        public BundleRelationsViewModel Create(string oidToken) {
            BundleCounts bundleCount = BundleRelationCounts(oidToken);
            Ambit visibilityAmbit = bundleCount.Ambit;
            return new BundleRelationsViewModel {
                RogueChangeSets = new RelationViewModel {
                    Name = "RogueChangeSets",
                    Label = "AttributeDefinition'ChangeSets'Bundle",
                    GridProfilePath = "/Widgets/MVRs/BundleMVR/BundleRogueChangeSets",
                    IsVisible = bundleCount.ChangeSetsCount > 0,
                    Count = bundleCount.ChangeSetsCount
                },
                PrimaryWorkitems = new RelationViewModel {
                    Name = "Workitems",
                    Label = "AttributeDefinition'PrimaryWorkitems'ChangeSets'Bundle",
                    GridProfilePath = "/Widgets/MVRs/BundleMVR/BundlePrimaryWorkitems",
                    IsVisible = Helper.ToAttributeDefinition("Bundle.ChangeSets.PrimaryWorkitems")
                                      .IsVisible(visibilityAmbit)
                },
                ChangeSets = new RelationViewModel {
                    Name = "ChangeSets",
                    Label = "AttributeDefinition'ChangeSets'Bundle",
                    GridProfilePath = "/Widgets/MVRs/BundleMVR/BundleChangeSets",
                    IsVisible = Helper.ToAttributeDefinition("Bundle.ChangeSets").IsVisible(visibilityAmbit),
                    Count = bundleCount.ChangeSetsCount
                }
            };
        }

        private BundleCounts BundleRelationCounts(string oidToken) {
            return _database.FindByIdIncludingDeleted<BundleCounts>(oidToken);
        }
    }
}
