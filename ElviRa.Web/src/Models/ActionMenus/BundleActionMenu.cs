/*
 * Builds the bundle action menu: the base menu receives a fixed list of action item types, and the
 * constructor then hands the bundle's state DTO to Inject. The DTO's attributes tie each of its
 * properties to a Bundle asset attribute.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus {
	/// <summary>
	/// Separator places edit apart from the inactivate and delete items.
	/// </summary>
	public class BundleActionMenu : ActionMenu {
		/// <summary>
		/// Static, so every menu instance shares this one list of item types.
		/// </summary>
		private static readonly IEnumerable<System.Type> ActionItemTypes = new[]
		                                                                   	{
		                                                                   		typeof (BundleEditAction),
		                                                                   		typeof (Separator),
																	 			typeof (BundleInActivateAction),
																	 			typeof (BundleDeleteAction),
		                                                                   	};
		
		public BundleActionMenu(BundleActionMenuDto dto) : base(ActionItemTypes) {
			// Runs only after the base constructor has taken the item types.
			Inject(dto);
		}
	}

	/// <summary>
	/// Bundle state flags read by the edit, inactivate and delete actions.
	/// </summary>
	[AssetType("Bundle")]
	public class BundleActionMenuDto {
		[Oid]
		public string OidToken { get; set; }

		[AttributeDefinition("IsDeleted")]
		public bool IsDeleted { get; set; }

		[AttributeDefinition("IsDeletable")]
		public bool IsDeletable { get; set; }

		[AttributeDefinition("AssetState")]
		public AssetState AssetState { get; set; }
		
		[AttributeDefinition("IsInactive")]
		public bool IsInactive { get; set; }
	}
}
