using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// to handle the justification of determining if an expression is a topic.
	/// </summary>
	public class IsExpressionATopic : IAttributeCalculation {
		ExpressionMetaRuleHelper _helper;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_helper = new ExpressionMetaRuleHelper(meta);
		}

		public AttributeType ResultType {
			get { return AttributeType.Boolean; }
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return _helper.ExpressionIsTopic(ctx);
		}
    }
}
