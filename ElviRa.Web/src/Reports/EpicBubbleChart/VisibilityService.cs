/*
 * Reports whether an attribute definition is visible within a scope by endowing it with visibility
 * behavior and checking it against that scope.
 */
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Reports.EpicBubbleChart {
	public class VisibilityService : IVisibilityService {
		public bool IsVisibleInScope(IAttributeDefinition item, Oid scopeOid) {
			var ambit = new ScopeAmbit(scopeOid);
			return Endowment.EndowWith<AttributeDefinitionVisibility>(item).IsVisible(ambit);
		}
	}
}
