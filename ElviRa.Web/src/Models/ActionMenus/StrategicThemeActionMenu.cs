/*
 * Action menu for a strategic theme with edit, inactivate, reactivate and delete actions, and the
 * DTO they read once it is injected. Besides state and check flags, the DTO carries the important
 * field names from the scope's scheme. The inactivate action uses those names to choose between a
 * popup and a direct operation.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus {
	public class StrategicThemeActionMenu : ActionMenu {
	    private static readonly IEnumerable<System.Type> ActionItemTypes = new[] {
			typeof (StrategicThemeEditAction),
			typeof (StrategicThemeInactivateAction),
			typeof (StrategicThemeReactivateAction),
			typeof (StrategicThemeDeleteAction),
		};

		public StrategicThemeActionMenu(StrategicThemeActionMenuDto dto) : base(ActionItemTypes) {
			Inject(dto);
		}
	}
	
    [AssetType("StrategicTheme")]
	public class StrategicThemeActionMenuDto {
		[Oid]
		public string OidToken { get; set; }

		[AttributeDefinition("AssetState")]
		public AssetState AssetState { get; set; }

		[AttributeDefinition("IsReadOnly")]
		public bool IsReadOnly { get; set; }

		[AttributeDefinition("CheckInactivate")]
		public bool CheckInactivate { get; set; }

		[AttributeDefinition("CheckReactivate")]
		public bool CheckReactivate { get; set; }

		[AttributeDefinition("IsDeletable")]
		public bool IsDeletable { get; set; }

		/// <summary>
		/// Enumerated by StrategicThemeInactivateAction with Enumerable.Any, so it must not be null
		/// when that action's Href is read.
		/// </summary>
		[AttributeDefinition("Scope.Scheme.ImportantFields")]
		public IEnumerable<string> ImportantFields { get; set; }
	}
}
