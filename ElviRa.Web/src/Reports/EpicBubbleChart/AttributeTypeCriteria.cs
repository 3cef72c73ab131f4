/*
 * Accepts attributes of text, numeric, long text or long integer type, and single-valued relations
 * whose related asset type is not Scope.
 */
using ElviRa.FilterableRepositories;

namespace ElviRa.Web.Reports.EpicBubbleChart {
	public class AttributeTypeCriteria : IMatchA<IAttributeDefinition> {
		public bool IsAMatch(IAttributeDefinition item) {
			return item.AttributeType == AttributeType.Text
				|| item.AttributeType == AttributeType.Numeric
				|| item.AttributeType == AttributeType.LongText
				|| item.AttributeType == AttributeType.LongInt
				|| (item.AttributeType == AttributeType.Relation && !item.IsMultivalue && item.RelatedAssetType.Token != "Scope");
		}
	}
}
