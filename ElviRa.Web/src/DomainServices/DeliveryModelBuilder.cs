/*
 * Builds the delivery-specific parts of a delivery view: two relation counts with their
 * visibility, a tab bar, and a quick action with its menu hidden. DeliveryModelBuilder hands
 * relations to DeliverySummaryRelationshipBuilder, which loads a DeliveryCounts record by OID
 * token and maps it into change-set and primary-workitem relations. Tab bars are delegated under
 * the "delivery" key.
 */
using System.Web;
using ElviRa.Web.Models;
using ElviRa.Web.Visibility;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices {
	public class DeliverySummaryRelationshipBuilder {
		private readonly IDatabase _database;

		public DeliverySummaryRelationshipBuilder(IDatabase database) {
			_database = database;
		}

		public DeliveryRelationsViewModel Create(string oidToken) {
			var deliveryRelations = DeliveryRelationCounts(oidToken);

			// The ambit of the loaded record is the one value that decides visibility for both
			// relations.
			var ambit = deliveryRelations.Ambit;

			// Both counts use GetValueOrDefault, so a missing total is shown as 0 instead of null.
			return new DeliveryRelationsViewModel {
				ChangeSets = new RelationViewModel {
					Name = "ChangeSets",
					Label = "AttributeDefinition'ChangeSets'Delivery",
					GridProfilePath = "/Widgets/MVRs/DeliveryMVR/DeliveryChangeSets",
					IsVisible = Helper.ToAttributeDefinition("Delivery.ChangeSets").IsVisible(ambit),
					Count = deliveryRelations.TotalChangeSets.GetValueOrDefault()
				},
				PrimaryWorkitems = new RelationViewModel {
					Name = "PrimaryWorkitems",
					Label = "AttributeDefinition'PrimaryWorkitems'ChangeSets'Delivery",
					GridProfilePath = "/Widgets/MVRs/DeliveryMVR/DeliveryPrimaryWorkitems",
					IsVisible = Helper.ToAttributeDefinition("Delivery.ChangeSets.PrimaryWorkitems").IsVisible(ambit),
					Count = deliveryRelations.TotalWorkitems.GetValueOrDefault()
				}
			};
		}

		private DeliveryCounts DeliveryRelationCounts(string oidToken) {
			// Deleted deliveries are included, so their relation counts can still be displayed.
			return _database.FindByIdIncludingDeleted<DeliveryCounts>(oidToken);
		}
	}

	public class DeliveryModelBuilder : ModelBuilder<DeliveryHoverViewModel, DeliverySummaryViewModel>, IDeliveryModelBuilder {
		private readonly DeliverySummaryRelationshipBuilder _deliverySummaryRelationshipBuilder;
		private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

		public DeliveryModelBuilder(
			DeliverySummaryRelationshipBuilder deliverySummaryRelationshipBuilder,
			TabBarViewModelBuilder tabBarViewModelBuilder,
			IDatabase database,
			IStreamService streamService,
			IMemberService memberService,
			ILinkService linkService
		) : base(database, streamService, memberService, linkService) {
			_deliverySummaryRelationshipBuilder = deliverySummaryRelationshipBuilder;
			_tabBarViewModelBuilder = tabBarViewModelBuilder;
		}

		public override QuickAction QuickAction(string oidToken) {
			// Starts from the null quick action and only changes HideActionMenu.
			var quickAction = Models.QuickAction.NullQuickAction;
			quickAction.HideActionMenu = true;
			return quickAction;
		}

		public override object Relations(string oidToken) {
			// Returned as object to match the base class signature.
			return _deliverySummaryRelationshipBuilder.Create(oidToken);
		}

		public override TabBarViewModel TabBar(string oidToken, string selected) {
			// The "delivery" key selects which tab set the shared builder produces.
			return _tabBarViewModelBuilder.Build("delivery", oidToken, selected);
		}
	}
}
