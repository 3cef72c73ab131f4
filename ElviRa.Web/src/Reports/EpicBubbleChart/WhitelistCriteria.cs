/*
 * Accepts an attribute only when its name appears in a fixed list.
 */
using System.Linq;
using ElviRa.FilterableRepositories;

namespace ElviRa.Web.Reports.EpicBubbleChart {
	public class WhitelistCriteria : IMatchA<IAttributeDefinition> {
		private readonly string[] _whitelist = {
			"Category", "Scope", "Super",
			"CreatedBy", "PlannedStart", "PlannedEnd",
			"Priority", "Risk", "Status", "Source", 
			"Swag", "Value", "Wsjf", "CostOfDelay", "TimeCriticality", "RiskReduction"
		};

		/// <summary>
		/// Matching is exact and case-sensitive on the attribute's Name.
		/// </summary>
		public bool IsAMatch(IAttributeDefinition item) {
			return _whitelist.Contains(item.Name);
		}
	}
}
