/*
 * Decides which attributes may serve as bubble chart axes: custom attributes are judged by one
 * criteria and built-in attributes by another, by default AttributeTypeCriteria and
 * WhitelistCriteria.
 */
using ElviRa.FilterableRepositories;

namespace ElviRa.Web.Reports.EpicBubbleChart {
	public class BubbleChartAxisCriteria : IMatchA<IAttributeDefinition> {
		private readonly IMatchA<IAttributeDefinition> _customCriteria;
		private readonly IMatchA<IAttributeDefinition> _whitelistCriteria;
		
		public BubbleChartAxisCriteria(IMatchA<IAttributeDefinition> customCriteria, IMatchA<IAttributeDefinition> whitelistCriteria) {
			_customCriteria = customCriteria;
			_whitelistCriteria = whitelistCriteria;
		}

		public BubbleChartAxisCriteria() : this(new AttributeTypeCriteria(), new WhitelistCriteria()) {}

		/// <summary>
		/// The IsCustom flag alone picks which criteria decides.
		/// </summary>
		public virtual bool IsAMatch(IAttributeDefinition item) {
			return item.IsCustom ? _customCriteria.IsAMatch(item) : _whitelistCriteria.IsAMatch(item);
		}
	}
}
