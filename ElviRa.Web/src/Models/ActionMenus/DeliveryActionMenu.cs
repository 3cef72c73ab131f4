/*
 * Action menu for Delivery assets holding only DeliveryNoneAction. It has a DTO of OID token and
 * asset state, which is injected so that action can read it.
 */
using ElviRa.Retrieval;

using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus {
	public class DeliveryActionMenu : ActionMenu {
		private static readonly IEnumerable<System.Type> ActionItemTypes = new[] {
			typeof (DeliveryNoneAction)
		};

		public DeliveryActionMenu(DeliveryActionMenuDto dto) : base(ActionItemTypes) {
			Inject(dto);
		}
	}

	[AssetType("Delivery")]
	public class DeliveryActionMenuDto {
		[Oid]
		public string OidToken { get; set; }

		[AttributeDefinition("AssetState")]
		public AssetState AssetState { get; set; }
	}
}
